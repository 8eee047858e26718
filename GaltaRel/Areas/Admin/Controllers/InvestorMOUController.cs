using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Entities = GaltaRel.Entities;

namespace GaltaRel.Areas.Admin.Controllers
{
    /// <summary>
    /// Admin actions for investor MOU records and wire records: paged lists, insert or update with
    /// an optional uploaded file, loading one record for editing, status changes with a rejection
    /// mail, deletion, and a verification mail sent to the investor.
    /// </summary>
    public class InvestorMOUController : Controller
    {
        /// <summary>
        /// One business-layer instance per controller object, shared by every action that reads or
        /// writes MOU rows.
        /// </summary>
        private BLL.InvestorMOU _InvestorMOU = new BLL.InvestorMOU();

        /// <summary>
        /// Because AuthorizeAttribute is nested in this controller, [Authorize] here binds to that
        /// nested filter and not to the MVC one.
        /// </summary>
        [Authorize]
        public ActionResult Index(long InvestorId = 0, string Name = "")
        {
            ViewBag.Name = Name;
            ViewBag.InvestorId = InvestorId;
           
            return View();
        }

        /// <summary>
        /// Builds the sort clause from the column and order, for example "UpdatedDate" and "DESC"
        /// give "UpdatedDate DESC", while an empty column gives "". The business layer fills total
        /// by ref for paging.
        /// </summary>
        [Authorize]
        public ActionResult InvestorMOUList(long InvestorId = 0, string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            string sortExpression = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            int total = 0;
            List<InvestorMOU> obj = new List<InvestorMOU>();
            // If the query throws, obj stays an empty list and total stays 0, so the view still
            // renders and the error travels in TempData.
            try
            {
                obj = _InvestorMOU.GetInvestorMOUListByVariable(InvestorId, Search, sortExpression, PageNo, Items, ref total);
            }
            catch (Exception e)
            {
                TempData["messageType"] = "error";
                TempData["message"] = e.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstInvestorMOUList = obj;
            ViewBag.sortcolumn = SortColumn;
            // The view gets the order lowercased, so "DESC" becomes "desc".
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        /// <summary>
        /// One action serves both create and update. The business layer reports which one happened
        /// through rowCount: 1 means created, 2 means updated, and anything else is shown as a data
        /// error.
        /// </summary>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertInvestorMOU(InvestorMOU objInvestorMOU, HttpPostedFileBase file, string Name = "")
        {
            try
            {

                // Both the inserted and the updated audit fields are stamped, since the same call
                // may insert or update. A missing session user becomes "".
                objInvestorMOU.InsertedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objInvestorMOU.InsertedDate = DateTime.UtcNow;
                objInvestorMOU.UpdatedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objInvestorMOU.UpdatedDate = DateTime.UtcNow;
                // Passes the upload's extension, or "NA" when no file was posted. The business
                // layer may rewrite this ref value, and whatever it leaves is used as the stored
                // file name.
                string InvestorMOUFile = file == null ? "NA" : Path.GetExtension(file.FileName);
                long rowCount = _InvestorMOU.InsertInvestorMOU(objInvestorMOU, ref InvestorMOUFile);
                // The file is saved only after the insert has run, because the insert supplies the
                // final name. A returned "" or "NA" means nothing is written to disk.
                if (InvestorMOUFile != "" && InvestorMOUFile != "NA")
                {
                    // The target folder is the uploadPath app setting plus an InvestorMOU
                    // subfolder.
                    var path = Path.Combine("" + ConfigurationManager.AppSettings["uploadPath"] + "\\InvestorMOU\\", InvestorMOUFile);
                    file.SaveAs(path);
                }
                if (rowCount == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (rowCount == 2)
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

            // Redirects back to the list page for the same investor, carrying Name so the page
            // keeps its heading.
            return RedirectToAction("Index", "InvestorMOU", new { InvestorId = objInvestorMOU.InvestorId, Name = Name});
        }
        /// <summary>
        /// Follows the same flow as InsertInvestorMOU, but stores through InvestorWireInsert, uses
        /// the same InvestorMOU upload folder, and redirects to the wire transfer page.
        /// </summary>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InvestorWireInsert(InvestorMOU objInvestorMOU, HttpPostedFileBase file, string Name = "")
        {
            try
            {
                objInvestorMOU.InsertedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objInvestorMOU.InsertedDate = DateTime.UtcNow;
                objInvestorMOU.UpdatedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objInvestorMOU.UpdatedDate = DateTime.UtcNow;
                string InvestorMOUFile = file == null ? "NA" : Path.GetExtension(file.FileName);
                // The ref file-name contract and the 1/2 rowCount meanings match
                // InsertInvestorMOU.
                long rowCount = _InvestorMOU.InvestorWireInsert(objInvestorMOU, ref InvestorMOUFile);
                if (InvestorMOUFile != "" && InvestorMOUFile != "NA")
                {
                    var path = Path.Combine("" + ConfigurationManager.AppSettings["uploadPath"] + "\\InvestorMOU\\", InvestorMOUFile);
                    file.SaveAs(path);
                }
                if (rowCount == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (rowCount == 2)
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

            return RedirectToAction("wireTransfer", "InvestorMOU", new { InvestorId = objInvestorMOU.InvestorId, Name = Name });
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CustomerVerifySendMail(long InvestorId=0)
        {
            try
            {
                int flag = 0;
                Entities.Investors _Investor = new Entities.Investors();
                BLL.Investors _BLLInvestors = new BLL.Investors();
                // flag is set by the lookup and later chooses between the two success messages.
                _Investor = _BLLInvestors.GetInvestorById(InvestorId, ref flag);

                BLL.MailTemplates _objMail = new BLL.MailTemplates();
                int flag2 = 0;
                // Loads the "MOU Verify" template. A null template ends the request before any
                // mail is sent.
                Entities.MailTemplates obj = _objMail.GetMailTemplateById("MOU Verify", 9, ref flag2);
                if (obj == null)
                {
                    return Json(new { success = false, message = "Mail template not found." });
                }

                // A null Description becomes an empty body, and the placeholders are replaced in
                // place. Both [usersiteurl] and [baseurl] receive the same baseurl setting.
                System.Text.StringBuilder EmailBody = new System.Text.StringBuilder(obj.Description ?? "");
                EmailBody.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                .Replace("[CustomerName]", BLL.Common.UppercaseFirst( _Investor.FirstName+" "+ _Investor.LastName))
                 .Replace("[Email]", _Investor.Email)
                .Replace("[ApplicationName]", "TellaTec");

                string result = BLL.Common.SendMailBravo( _Investor.Email, obj.Subject, EmailBody.ToString());
                // The mail helper reports failure through a string that starts with
                // MailErrorPrefix rather than by throwing, so the prefix check is the only way a
                // send error reaches the client.
                if (result.StartsWith(BLL.Common.MailErrorPrefix))
                {
                    return Json(new { success = false, alertType = "error", message = result });
                }
                // Once the mail has gone out, both branches return success = true and differ only
                // in message text, depending on the lookup flag.
                if (flag == 1)
                {
                    return Json(new { success = true, alertType = "success", message = "Sent Mail successfully.", InvestorId = InvestorId });
                }
                else
                {
                    return Json(new { success = true, alertType = "success", message = "Updated Status successfully  .", InvestorId = InvestorId });
                }
            }
            catch
            {
                return Json(new { success = false, alertType = "error", message = "Failed Status the Record" });
            }
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditInvestorMOU(long Id)
        {
            string html = "";
            try
            {
                int flag = 0;
                InvestorMOU obj = _InvestorMOU.GetInvestorMOUListById(Id, ref flag);
                if (flag == 1)
                {
                    return Json(new { success = true, data = obj });
                }
                else
                {
                    html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" +
                      "Failed Transaction." +
                      "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button>" +
                      "</ div>";
                    return Json(new { success = false, data = html });
                }
            }
            catch (Exception ex)
            {
                html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" +
                  ex.Message +
                  "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button>" +
                  "</ div>";
                return Json(new { success = false, data = html });
            }
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateInvestorMOUStatus(long Id, string Status = "", long InvestorId = 0, string RejectionReason = "")
        {

            try
            {
                string userName = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                int flag=0;
                // i is the business layer's result, and only 1 counts as success in the final
                // response.
                long i = _InvestorMOU.UpdateInvestorMOUStatus(Id, Status, userName, RejectionReason);
                InvestorMOU objInvestorMOU = _InvestorMOU.GetInvestorMOUListById(Id, ref flag);
               
                // Only "Reject" triggers a mail, and it uses the "MOU Rejection" template.
                if (Status == "Reject")
                {
                    BLL.MailTemplates _objMail = new BLL.MailTemplates();
                    int flag2 = 0;
                    Entities.MailTemplates obj = _objMail.GetMailTemplateById("MOU Rejection", 7, ref flag2);
                    // This early return happens after the status update has already run.
                    if (obj == null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }

                    System.Text.StringBuilder EmailBody = new System.Text.StringBuilder(obj.Description ?? "");
                    EmailBody.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                    .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                    .Replace("[CustomerName]", BLL.Common.UppercaseFirst( objInvestorMOU.Name))
                    .Replace("[RejectReason]", BLL.Common.UppercaseFirst(objInvestorMOU.RejectionReason))
                     .Replace("[Email]", objInvestorMOU.Email)
                    .Replace("[ApplicationName]", "TellaTec");

                    // The send result is not checked, so success below depends only on the update
                    // result.
                    string result = BLL.Common.SendMailBravo(objInvestorMOU.Email, obj.Subject, EmailBody.ToString());
                }
                if (i == 1)
                {
                    return Json(new { success = true, alertType = "success", message = "Updated Status successfully.", CurrentStatus = Status, InvestorId = InvestorId });
                }
                else
                {
                    return Json(new { success = false, alertType = "error", message = "Failed Status the Record" });
                }
            }
            catch
            {
                return Json(new { success = false, alertType = "error", message = "Failed Status the Record" });
            }
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteInvestorMOU(long Id)
        {
            try
            {
                long i = _InvestorMOU.DeleteInvestorMOU(Id);
                if (i == 1)
                {
                    return Json(new { success = true, alertType = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, alertType = "error", message = "Failed Deleting the Record" });
                }
            }
            catch
            {
                return Json(new { success = false, alertType = "error", message = "Failed transaction." });
            }
        }

        [Authorize]
        public ActionResult wireTransfer(long InvestorId = 0, string Name = "")
        {
            ViewBag.Name = Name;
            ViewBag.InvestorId = InvestorId;
            return View();
        }

        [Authorize]
        public ActionResult wireTransferList(long InvestorId = 0, string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            string sortExpression = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            int total = 0;
            List<InvestorMOU> obj = new List<InvestorMOU>();
            try
            {
                obj = _InvestorMOU.GetInvestorWireListByVariable(InvestorId, Search, sortExpression, PageNo, Items, ref total);
            }
            catch (Exception e)
            {
                TempData["messageType"] = "error";
                TempData["message"] = e.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstInvestorMOUList = obj;
            ViewBag.sortcolumn = SortColumn;
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        /// <summary>
        /// Action filter that reads the role from the UserData of the ticket held in the UserCookie
        /// cookie. Setting filterContext.Result stops the action and redirects.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                string userrole = null;
                var cookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (cookie != null)
                {
                    var ticket = Models.SessionClass.UserTicket(cookie);
                    if (ticket != null)
                    {
                        userrole = ticket.UserData; // UserData holds the user role
                    }
                }

                // A missing cookie, an unreadable ticket or empty UserData all lead to the LogOn
                // page in the Admin area.
                if (string.IsNullOrEmpty(userrole))
                {
                    UrlHelper urlHelper = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                else
                {
                    

                    // Splitting "SuperAdmin," gives "SuperAdmin" and "". Empty roles were already
                    // rejected above, so only the exact role "SuperAdmin" passes, and any other
                    // role goes to Unauthorized.
                    if (!("SuperAdmin," ).Split(',').Contains(userrole))
                    {
                        UrlHelper urlHelper = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));
                    }


                    else
                    
                    base.OnActionExecuting(filterContext);
                    }
            }
        }
    }
}
