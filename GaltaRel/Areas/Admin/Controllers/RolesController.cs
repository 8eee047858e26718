/*
 * Admin-area MVC controller for managing roles: a listing page, create or update through a form
 * post, and AJAX endpoints that load, toggle, delete, reorder and check role names. Each action
 * delegates to one shared BLL Roles instance and turns its numeric result into either a TempData
 * flash message or a JSON payload, where 1 usually means success. Every action is guarded by the
 * nested login filter, which redirects to the admin LogOn page when the user cookie yields no
 * ticket data. The POST actions also require an anti-forgery token, so callers must send it with
 * each AJAX request.
 */
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Filters;

namespace GaltaRel.Areas.Admin.Controllers
{
    /// <summary>
    /// Within this class, the [AuthorizeAttribute] name resolves to the nested action filter below,
    /// not to the MVC authorization attribute.
    /// </summary>
    public class RolesController : Controller
    {
        // GET: Admin/Roles

        #region "** Authorize Attribute **"
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // If UserTicket returns null, the ?. operator makes this null, so a missing or
                // unreadable ticket is handled the same as empty UserData.
                if (string.IsNullOrEmpty(Models.SessionClass.UserTicket(filterContext.HttpContext.Request.Cookies["UserCookie"])?.UserData))
                {
                    UrlHelper urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result here stops the action from running, and the user is sent to
                    // Account/LogOn in the Admin area.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                base.OnActionExecuting(filterContext);
            }
        }
        #endregion

        /// <summary>
        /// A single BLL object is created with each controller instance and used by every action
        /// below.
        /// </summary>
        GaltaRel.BLL.Roles _Roles = new GaltaRel.BLL.Roles();

        [AuthorizeAttribute]
        public ActionResult Index()
        {
            return View();
        }

        [AuthorizeAttribute]
        public ActionResult RolesList(string Search = "", string SortColumn = "UpdatedTime", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // With the defaults this gives "UpdatedTime DESC". An empty SortColumn yields ""
            // whatever SortOrder is.
            string _SortExpression = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            int total = 0;
            List<Roles> lstRolesList = new List<Roles>();

            try
            {
                // The total count of matching rows comes back through the out parameter. If this
                // call throws, total stays 0 and the view gets an empty list plus the error in
                // TempData.
                lstRolesList = _Roles.GetRolesListByVariable(Search, _SortExpression, PageNo, Items, out total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstRolesList = lstRolesList;
            ViewBag.sortcolumn = SortColumn;
            // The sort order is lower-cased only for the view, after the BLL has already received
            // it as given.
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertRoles(Roles objRoles)
        {
            try
            {
                // An empty string is stored as the editor when the session has no UserName.
                objRoles.UpdatedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objRoles.UpdatedTime = DateTime.UtcNow;
                objRoles.IsActive = true;
                // The same post serves both create and edit. The BLL returns 1 for an insert, 2
                // for an update, and any other value counts as an error.
                long result = _Roles.InsertRoles(objRoles);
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
            // TempData survives this redirect, so Index can show the flash message on the next
            // request.
            return RedirectToAction("Index", "Roles");
        }



        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditRoles(long RoleId)
        {
            string m = "";
            try
            {
                int total = 0;
                Roles Editobj = _Roles.GetRolesListById(RoleId, out total);
                // Only exactly one matching row counts as success. Zero rows, or more than one,
                // return the failure alert.
                if (total == 1)
                {
                    // The role entity itself is serialized as "message" so the client can fill the
                    // edit form.
                    return Json(new { result = true, message = Editobj });
                }
                else
                {
                    m = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed Transaction.<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    return Json(new { result = false, message = m });
                }
            }
            catch (Exception ex)
            {
                // The exception text is placed inside the same dismissible alert markup that the
                // client inserts.
                m = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                return Json(new { result = false, message = m });
            }
        }

        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult RolesStatus(long RoleId)
        {
            try
            {
                // Only a BLL result of 1 is reported as success. Any other value becomes the error
                // JSON.
                long result = _Roles.UpdateRolesStatus(RoleId);
                if (result == 1)
                {
                    return Json(new { result = true, type = "success", message = "status Updated successfully" });
                }
                else
                {
                    return Json(new { result = false, type = "error", message = "Failed updating user status" });
                }
            }
            catch (Exception ex)
            {
                return Json(new { result = false, type = "error", message = ex.Message });
            }

        }

        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteRoles(long RoleId)
        {
            try
            {
                long result = _Roles.DeleteRoles(RoleId);
                if (result == 1)
                {
                    return Json(new { result = true, type = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { result = false, type = "error", message = "Failed Deleting the Record" });
                }
            }
            catch
            {
                return Json(new { result = false, type = "error", message = "Failed transaction." });
            }
        }

        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateOrderNo(long RoleId, int OrderNo)
        {
            string m = "";
            try
            {
                // Like the other updates, only 1 means the display order was changed.
                long answer = _Roles.UpdateRolesDisplayOrder(RoleId, OrderNo);
                if (answer == 1)
                {
                    m = "<div class=\"alert alert-success alert-dismissible fade show\" role=\"alert\">Updated OrderNo Successfully.<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    return Json(new { result = true, message = m });
                }
                else
                {
                    m = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed to OrderNo Record.<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    return Json(new { result = false, message = m });
                }
            }
            catch (Exception ex)
            {
                m = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                return Json(new { result = false, message = m });
            }
        }

        [AuthorizeAttribute][HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CheckRolesByAvailability(string RoleName)
        {
            int total = 0;
            try
            {
                Roles obj = _Roles.GetRolesByName(RoleName, out total);
                // The name is available when the lookup finds no role, meaning RoleId is 0.
                bool IsAvailable = obj.RoleId == 0;
                // This is an ordinal, case-sensitive comparison. For example, if "admin" finds the
                // stored "Admin", the result is available false and previous true.
                bool PreData = obj.RoleName != RoleName;
                return Json(new { result = true, available = IsAvailable, previous = PreData });
            }
            catch
            {
                return Json(new { result = false, message = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed transaction.<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>" });
            }
        }


    }
}
