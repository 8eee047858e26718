/*
 * Admin-area MVC controller for managing investor-status records through a single business-layer
 * object shared by its actions. Index renders the page shell, and InvestorStatusList fills ViewBag
 * with one searched, sorted page of records plus the paging state. The POST actions insert or
 * update, load one record for editing, change status, change order and delete. Insert reports its
 * outcome as TempData flash messages and then redirects, while the others answer AJAX calls with
 * JSON objects. Every action carries the nested filter, which sends requests without cookie user
 * data to the Admin LogOn page.
 */
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class InvestorStatusController : Controller
    {
        /// <summary>
        /// Because this nested class has the same name as the MVC AuthorizeAttribute, the
        /// [AuthorizeAttribute] tags in this controller resolve to it rather than to the framework
        /// attribute.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {

            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // The null-conditional makes a missing ticket produce null UserData, which counts
                // as not logged in, just like an empty value.
                if (string.IsNullOrEmpty(Models.SessionClass.UserTicket(filterContext.HttpContext.Request.Cookies["UserCookie"])?.UserData))
                {
                    UrlHelper urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result stops the action from running and returns this redirect
                    // instead.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                base.OnActionExecuting(filterContext);
            }
        }

        GaltaRel.BLL.InvestorStatus _InvestorStatus = new GaltaRel.BLL.InvestorStatus();

        [AuthorizeAttribute]
        public ActionResult Index()
        {
            return View();
        }

        [AuthorizeAttribute]
        public ActionResult InvestorStatusList(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // SortColumn "Name" with SortOrder "ASC" gives "Name ASC", and the defaults give
            // "UpdatedDate DESC". An empty column yields "", so the sort order is dropped along
            // with it.
            string SortOrderBy = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            int TotalItems = 0;
            // The list starts empty so the view still gets a list when the lookup throws.
            List<InvestorStatus> lstInvestorStatusList = new List<InvestorStatus>();
            try
            {
                // TotalItems is filled through ref with the full match count, and the pager uses
                // it alongside PageNo and Items.
                lstInvestorStatusList = _InvestorStatus.GetInvestorStatusListByVariable(Search, SortOrderBy, PageNo, Items, ref TotalItems);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.total = TotalItems;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstInvestorStatusList = lstInvestorStatusList;
            ViewBag.sortcolumn = SortColumn;
            // Lower-cased here, so the view sees "desc" or "asc" whatever case the request used.
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        [AuthorizeAttribute, HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertInvestorStatus(InvestorStatus objInvestorStatus)
        {
            try
            {
                // Audit fields and IsActive are set on the server, replacing any posted values.
                objInvestorStatus.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objInvestorStatus.UpdatedDate = DateTime.UtcNow;
                objInvestorStatus.IsActive = true;
                long result = _InvestorStatus.InsertInvestorStatus(objInvestorStatus);
                // The business layer returns 1 for an insert and 2 for an update of an existing
                // record. Any other value is treated as an error.
                if (result == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Data Inserted";
                }
                else if (result == 2)
                {
                    TempData["messageType"] = "warning";
                    TempData["message"] = "Data Updated";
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
            // Redirecting lets the TempData message survive into the next request, where Index
            // shows it.
            return RedirectToAction("Index", "InvestorStatus");
        }

        [AuthorizeAttribute, HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditInvestorStatus(long Id)
        {
            string htmlControls = "";
            try
            {
                int Success = 0;
                // Success is set through ref, and only 1 means the record was found and can be
                // returned.
                var InvestorStatus = _InvestorStatus.GetInvestorStatusListById(Id, ref Success);
                if (Success == 1)
                {
                    return Json(new { result = true, InvestorStatus });
                }

                // On failure the client receives ready-made Bootstrap dismissible alert markup to
                // insert into the page.
                htmlControls = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed Transaction." +
                                "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button>" +
                                "</div>";
                return Json(new { result = false, message = htmlControls });
            }
            catch (Exception ex)
            {
                // The exception text is placed inside the same alert markup.
                htmlControls = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" +
                                ex.Message +
                                "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button>" +
                                "</div>";
                return Json(new { result = false, message = htmlControls });
            }
        }

        [AuthorizeAttribute, HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult InvestorStatusStatus(long Id)
        {
            try
            {
                // Only a result of 1 counts as success. Any other value gives the generic failure
                // reply.
                long result = _InvestorStatus.UpdateInvestorStatusStatus(Id);
                if (result == 1)
                {
                    return Json(new { result = true, type = "success", message = "status Updated successfully" });
                }
                return Json(new { result = false, type = "error", message = "Failed updating user status" });
            }
            catch (Exception ex)
            {
                return Json(new { result = false, type = "error", message = ex.Message });
            }
        }

        [AuthorizeAttribute, HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult InvestorStatusUpdateOrderBy(long Id, long OrderNo)
        {
            try
            {
                // OrderNo is passed straight to the business layer as the record's new position.
                long result = _InvestorStatus.InvestorStatusUpdateOrderBy(Id, OrderNo);
                if (result == 1)
                {
                    return Json(new { result = true, type = "success", message = "status Updated successfully" });
                }
                return Json(new { result = false, type = "error", message = "Failed updating user status" });
            }
            catch (Exception ex)
            {
                return Json(new { result = false, type = "error", message = ex.Message });
            }
        }

        [AuthorizeAttribute, HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteInvestorStatus(long Id)
        {
            try
            {
                long Success = _InvestorStatus.DeleteInvestorStatus(Id);
                if (Success == 1)
                {
                    return Json(new { result = true, type = "success", message = "Record Deleted successfully" });
                }
                return Json(new { result = false, type = "error", message = "Failed Deleting the Record" });
            }
            catch
            {
                return Json(new { result = false, type = "error", message = "Failed transaction." });
            }
        }
    }
}
