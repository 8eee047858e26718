/*
 * Serves the admin screens for sample MOU file records: a page shell, a paged and sorted list, and
 * POST actions that insert or update a record with an optional upload, toggle its status, load one
 * record for editing and delete one. Every action first passes the nested AuthorizeAttribute
 * filter, which reads the user type from the UserCookie ticket and admits only SuperAdmin. Each
 * action hands its work to one shared BLL.SampleMOUFile instance and turns the returned number
 * into a TempData message or a JSON reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using GaltaRel.Entities;
using System.IO;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class SampleMOUFileController : Controller
    {
        #region Set Roles
        /// <summary>
        /// Because this nested class has the same name as the MVC AuthorizeAttribute, the
        /// [AuthorizeAttribute] tags in this controller resolve to it and not to the framework
        /// filter.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                string UserType = null;

                // Retrieve the cookie value
                HttpCookie cookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (cookie != null)
                {
                    // Decrypt the authentication ticket; null when unreadable or expired
                    FormsAuthenticationTicket ticket = Models.SessionClass.UserTicket(cookie);
                    if (ticket != null)
                    {
                        // Access the user data
                        UserType = ticket.UserData;
                    }
                }

                // A missing cookie, a ticket that does not decrypt or has expired, or empty user data all count
                // as not signed in and go to Login.
                if (string.IsNullOrEmpty(UserType))
                {
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result before the action runs stops the action, so it never executes
                    // for this request.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));

                    // Returning here skips the base call, so nothing further runs in this filter.
                    return;
                }
                else
                {
                    // Splitting "SuperAdmin," gives "SuperAdmin" and an empty entry, but empty
                    // user types were already redirected above, so in effect only SuperAdmin
                    // passes.
                    var roles = "SuperAdmin,";
                    if (!roles.Split(',').Contains(UserType))
                    {
                        var urlHelper = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));

                        return;
                    }

                    // Only an allowed user reaches the base call and the action itself.
                    base.OnActionExecuting(filterContext);
                }
            }
        }
        #endregion
        /// <summary>
        /// One business-layer object serves every action of this controller instance.
        /// </summary>
        BLL.SampleMOUFile _SampleMOUFile = new BLL.SampleMOUFile();
        #region SampleMOUFile Methods
        [AuthorizeAttribute]
        public ActionResult Index()
        {

            return View();
        }

        [AuthorizeAttribute]
        public ActionResult SampleMOUFileList(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // Matches SortColumn against the entity's public property names, ignoring case, and
            // keeps the property's own spelling, so "updateddate" becomes "UpdatedDate". Only a
            // real property name can reach the sort expression.
            string sortField = typeof(Entities.SampleMOUFile).GetProperties()
                .Select(p => p.Name)
                .FirstOrDefault(n => string.Equals(n, SortColumn, StringComparison.OrdinalIgnoreCase));
            // Any value other than ASC in any casing, such as "desc" or "xyz", falls back to DESC.
            string sortDirection = string.Equals(SortOrder, "ASC", StringComparison.OrdinalIgnoreCase) ? "ASC" : "DESC";
            // An unknown column gives an empty sort expression, for example "Foo" gives "". A known one
            // gives, for example, "UpdatedDate DESC".
            string sortExpression = (sortField != null) ? sortField + " " + sortDirection : "";
            int total = 0;
            List<Entities.SampleMOUFile> lstSampleMOUFileList = new List<Entities.SampleMOUFile>();
            try
            {
                // total is filled by ref with the full row count for paging. If the call throws,
                // the list stays empty and total stays 0, and the error text goes to TempData.
                lstSampleMOUFileList = _SampleMOUFile.GetSampleMOUFileListByVariable(Search, sortExpression, PageNo, Items, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstSampleMOUFileList = lstSampleMOUFileList;
            // These pass on the raw request values, not the checked sort field, so the view shows
            // what was asked for.
            ViewBag.sortcolumn = SortColumn;
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }
        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]

        public ActionResult InsertSampleMOUFile(Entities.SampleMOUFile objSampleMOUFile,  HttpPostedFileBase file)
        {

            try
            {
                // Stamps the record with the signed-in user's name and UTC time before it is
                // stored.
                objSampleMOUFile.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objSampleMOUFile.UpdatedDate = DateTime.UtcNow;
                // Doc starts as the upload's extension, for example ".pdf", or "NA" when no file
                // was posted.
                string Doc = (file == null ? "NA" : Path.GetExtension(file.FileName));
                
                // Doc is passed by ref, and its value after the call decides whether and under
                // what name the file is saved. res is 1 for a created record and 2 for an updated
                // one; anything else is shown as a data error.
                long res = _SampleMOUFile.InsertSampleMOUFile(objSampleMOUFile , ref Doc);
                if (Doc != "" && Doc != "NA")
                {
                    // The file goes into the SampleMOUFile folder under the uploadPath app
                    // setting, named by Doc.
                    string path = Path.Combine(System.Configuration.ConfigurationManager.AppSettings["uploadPath"] + "\\SampleMOUFile\\" + Doc);
                    file.SaveAs(path);
                }
                if (res == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (res == 2)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Updated Record.";
                }
                else
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Data Error";
                }
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            // Redirects in every case; TempData carries the message across this one redirect to
            // Index.
            return RedirectToAction("Index", "SampleMOUFile");
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateSampleMOUFileStatus(long Id)
        {
            try
            {
                // Only a return of 1 counts as success; any other number gives the failure reply.
                long result = _SampleMOUFile.UpdateSampleMOUFileStatus(Id);
                if (result == 1)
                {
                    return Json(new { success = true, type = "success", message = "status Updated successfully" });
                }
                else
                {
                    return Json(new { success = false, type = "error", message = "Failed updating user status" });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, type = "error", message = ex.Message });
            }
        }


        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditSampleMOUFile(long Id)
        {
            string strMessage = "";
            try
            {
                int count = 0;
                // count is set by ref, and the record is sent back only when exactly one match was
                // found.
                Entities.SampleMOUFile objEdit = _SampleMOUFile.GetSampleMOUFileListById(Id, ref count);
                if (count == 1)
                {
                    return Json(new { success = true, objsampleMOUFile = objEdit });
                }
                else
                {
                    // The failure message is sent as a Bootstrap dismissible alert for the client
                    // to insert into the page.
                    strMessage = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + "Failed Transaction." + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    return Json(new { success = false, message = strMessage });
                }
            }
            catch (Exception ex)
            {
                strMessage = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                return Json(new { success = false, message = strMessage });
            }
        }


        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteSampleMOUFile(long Id)
        {
            try
            {
                long count = _SampleMOUFile.DeleteSampleMOUFile(Id);
                if (count == 1)
                {
                    return Json(new { success = true, type = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, type = "error", message = "Failed Deleting the Record" });
                }
            }
            catch
            {
                // Unlike the other actions, this one sends a fixed message and not the exception
                // text.
                return Json(new { success = false, type = "error", message = "Failed transaction." });
            }
        }
        #endregion
    }
}
