/*
 * An admin-area MVC controller that lists, inserts, loads for editing, toggles, reorders and
 * deletes customer status records, handing each operation to one business-layer object held in a
 * field. Every action carries a nested filter that redirects to the Admin LogOn action when the
 * "UserCookie" ticket yields no user data. The list action renders a view, and insert redirects to
 * Index with an outcome message in TempData. Edit, status, order and delete answer posts with JSON
 * carrying an st flag. Each data action catches exceptions and reports them instead of letting
 * them propagate.
 */
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class CustomerStatusController : Controller
    {
        /// <summary>
        /// All actions share this one business-layer object.
        /// </summary>
        GaltaRel.BLL.CustomerStatus _CustomerStatus = new GaltaRel.BLL.CustomerStatus();
        /// <summary>
        /// Declared inside the controller, this class shadows System.Web.Mvc.AuthorizeAttribute, so
        /// the [AuthorizeAttribute()] marks below resolve to this cookie check.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override
            void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // A null ticket and empty UserData both count as not signed in; the ?. covers only
                // the null ticket.
                if (string.IsNullOrEmpty(Models.SessionClass.UserTicket(filterContext.HttpContext.Request.Cookies["UserCookie"])?.UserData))
                {
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result is what keeps the action from running, so the request gets
                    // the redirect instead.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                // The base call still runs after a redirect has been chosen; it does not clear
                // Result.
                base.OnActionExecuting(filterContext);
            }
        }
        [AuthorizeAttribute()]
        public ActionResult Index()
        {
            return View();
        }

        //Get CustomerStatus List
        [AuthorizeAttribute()]
        public ActionResult CustomerStatusList(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // For example, SortColumn "Name" with SortOrder "ASC" gives "Name ASC". An empty
            // SortColumn passes an empty expression and ignores SortOrder.
            var sortExpression = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            var total = 0;
            var list = new List<CustomerStatus>();

            try
            {
                // total comes back through ref alongside the list. If the call throws, total stays
                // 0 and the list stays empty, so the view still renders along with the error
                // message.
                list = _CustomerStatus.GetCustomerStatusListByVariable(Search, sortExpression, PageNo, Items, ref total);

            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstCustomerStatusList = list;
            ViewBag.sortcolumn = SortColumn;
            // Only the ViewBag copy is lowercased; the sort expression sent to the query keeps the
            // caller's casing.
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        //Insert CustomerStatus
        [AuthorizeAttribute()]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertCustomerStatus(CustomerStatus objCustomerStatus)
        {
            try
            {
                // Audit fields and IsActive are set on the server, so any values posted for them
                // are overwritten; the date is in UTC.
                objCustomerStatus.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objCustomerStatus.UpdatedDate = DateTime.UtcNow;
                objCustomerStatus.IsActive = true;
                var response = _CustomerStatus.InsertCustomerStatus(objCustomerStatus);
                // The business call's return code picks the message: 1 reports an insert, 2 an
                // update, and anything else an error. Every outcome then redirects to Index.
                if (response == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Data Inserted";
                }
                else if (response == 2)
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
            return RedirectToAction("Index", "CustomerStatus");
        }

        //Edit CustomerStatus
        [AuthorizeAttribute()]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditCustomerStatus(long Id)
        {
            string HTMLResult = "";
            try
            {
                int cnt = 0;
                // cnt comes back through ref. Only exactly one match returns the entity as data.
                // Zero or several matches return an HTML alert string in the same data field, so
                // the client must check st before using data.
                CustomerStatus result = _CustomerStatus.GetCustomerStatusListById(Id, ref cnt);
                if (cnt == 1)
                {
                    return Json(new { st = true, data = result });
                }
                else
                {
                    HTMLResult = @"<div class='alert alert-danger alert-dismissible fade show' role='alert'>Failed Transaction.<button type='button' class='btn-close' data-bs-dismiss='alert' aria-label='Close'></button></ div>";
                    return Json(new { st = false, data = HTMLResult });
                }

            }
            catch (Exception ex)
            {
                // Failures keep the same JSON shape as the no-match case, with the exception text
                // placed inside the alert markup.
                HTMLResult = @"<div class='alert alert-danger alert-dismissible fade show' role='alert'>" + ex.Message + "<button type='button' class='btn-close' data-bs-dismiss='alert' aria-label='Close'></button></ div>";
                return Json(new { st = false, data = HTMLResult });
            }
        }

        //CustomerStatus Status
        [AuthorizeAttribute()]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CustomerStatusStatus(long Id)
        {
            try
            {
                // Only a return of 1 counts as success; any other value returns st false.
                var response = _CustomerStatus.UpdateCustomerStatusStatus(Id);
                if (response == 1)
                {
                    return Json(new { st = true, status = "success", message = "status Updated successfully" });
                }
                else
                {
                    return Json(new { st = false, status = "error", message = "Failed updating user status" });
                }

            }
            catch (Exception ex)
            {
                return Json(new { st = false, status = "error", message = ex.Message });
            }
        }
        [AuthorizeAttribute()]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CustomerStatusUpdateOrderBy(long Id,long OrderNo)
        {
            try
            {
                // Id and OrderNo are passed on unchanged, and the same rule applies: 1 is success,
                // anything else is failure.
                var response = _CustomerStatus.CustomerStatusUpdateOrderBy(Id,OrderNo);
                if (response == 1)
                {
                    return Json(new { st = true, status = "success", message = "status Updated successfully" });
                }
                else
                {
                    return Json(new { st = false, status = "error", message = "Failed updating user status" });
                }

            }
            catch (Exception ex)
            {
                return Json(new { st = false, status = "error", message = ex.Message });
            }
        }

        //Delete CustomerStatus
        [AuthorizeAttribute()]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteCustomerStatus(long Id)
        {
            try
            {
                var response = _CustomerStatus.DeleteCustomerStatus(Id);
                if (response == 1)
                {
                    return Json(new { st = true, status = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { st = false, status = "error", message = "Failed Deleting the Record" });
                }

            }
            catch
            {
                // Unlike the other actions, this catch drops the exception, so the client gets
                // only a generic failure text.
                return Json(new { st = false, status = "error", message = "Failed transaction." });
            }
        }
    }
}
