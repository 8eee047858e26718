/*
 * Admin pages and JSON endpoints for an investor's documents: list, insert or update, fetch one
 * for editing, change status, delete, and email a verification message with a sample MOU attached.
 * Every action carries the nested role filter, which reads the roles from the "UserCookie" ticket
 * before the action runs. Listing and fetching go through the shared InvestorDocuments business
 * object, and the result of each write is shown as TempData messages or JSON objects with result,
 * alertType and message. Both mail actions load a template, fill its bracketed placeholders and
 * send it through the Common mail helpers.
 */
using ClosedXML.Excel;
using GaltaRel.BLL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class InvestorDocumentsController : Controller
    {
        /// <summary>
        /// A single business-layer instance, created with the controller and shared by every
        /// action.
        /// </summary>
        GaltaRel.BLL.InvestorDocuments _InvestorDocuments = new GaltaRel.BLL.InvestorDocuments();
        /// <summary>
        /// Declared inside the controller, so the [AuthorizeAttribute] marks below resolve to this
        /// nested filter and not to the MVC AuthorizeAttribute.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            /// <summary>
            /// Runs before each marked action and blocks it by setting filterContext.Result; the
            /// action runs only when execution reaches base.OnActionExecuting.
            /// </summary>
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // Stays null if the cookie or its ticket is missing, so both of those cases take
                // the login redirect below.
                string userData = null;
                HttpCookie authCookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (authCookie != null)
                {
                    // UserTicket is null for a malformed value and for an expired ticket.
                    FormsAuthenticationTicket authTicket = Models.SessionClass.UserTicket(authCookie);
                    if (authTicket != null)
                    {
                        userData = authTicket.UserData; // Retrieve the userData (Roles)
                    }
                }

                // A missing role is sent to LogOn, while a role that is present but not allowed is
                // sent to Unauthorized.
                if (string.IsNullOrEmpty(userData))
                {
                    // If userData is empty, redirect to the login page with area only
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                    return;
                }
                string roless = "SuperAdmin,";
                // Splitting "SuperAdmin," yields "SuperAdmin" and an empty entry, and Contains
                // compares whole strings with case, so "SuperAdmin" passes and "superadmin" or
                // "SuperAdmin,Editor" does not. The empty entry never matches because empty
                // userData has already returned.
                bool isAuthorized = roless.Split(',').Contains(userData);
                if (!isAuthorized)
                {
                    // If the user is not authorized, redirect
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));
                    return;
                }
                base.OnActionExecuting(filterContext);
            }
        }
        /// <summary>
        /// True only for names made of letters, digits, '_' and '.', which keeps spaces, quotes and
        /// semicolons out of the sort text; an empty name also passes and gives no sort.
        /// </summary>
        private static bool IsSortColumnName(string name)
        {
            return string.IsNullOrEmpty(name) || name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.');
        }

        #region InvestorDocuments 
        [AuthorizeAttribute]
        public ActionResult Index(long InvestorId = 0, string Name = "")
        {
            ViewBag.Name = Name;
            ViewBag.InvestorId = InvestorId;
            return View();
        }

        [AuthorizeAttribute]
        public ActionResult InvestorDocumentsList(long InvestorId = 0, string Name = "", string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // For example "Name;drop" contains ';' and falls back to "UpdatedDate".
            if (!IsSortColumnName(SortColumn))
            {
                SortColumn = "UpdatedDate";
            }
            // Any order other than ASC or DESC, in any casing, becomes "DESC".
            if (!string.Equals(SortOrder, "ASC", StringComparison.OrdinalIgnoreCase) && !string.Equals(SortOrder, "DESC", StringComparison.OrdinalIgnoreCase))
            {
                SortOrder = "DESC";
            }
            // SortColumn "Name" with SortOrder "asc" gives "Name asc"; the order keeps its casing
            // here and is lowercased only for the view.
            string sortExpression = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            int total = 0;
            List<GaltaRel.Entities.InvestorDocuments> lstInvestorDocumentsList = new List<GaltaRel.Entities.InvestorDocuments>();
            try
            {
                // total is filled by reference with the full row count, which the view uses for
                // paging together with PageNo and Items.
                lstInvestorDocumentsList = _InvestorDocuments.GetInvestorDocumentsListByVariable(InvestorId, Search, sortExpression, PageNo, Items, ref total);
            }
            catch (Exception e)
            {
                // On failure the page still renders, with an empty list and total 0, and the error
                // text goes to TempData.
                TempData["messageType"] = "error";
                TempData["message"] = e.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstInvestorDocumentsList = lstInvestorDocumentsList;
            ViewBag.sortcolumn = SortColumn;
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }
        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertInvestorDocuments(GaltaRel.Entities.InvestorDocuments objInvestorDocuments, HttpPostedFileBase file, string Name = "")
        {
            try
            {
                // Insert and update stamps are both set to the current user and UTC time; the
                // business layer decides which of them apply.
                objInvestorDocuments.InsertedBy = this.HttpContext.User.Identity.Name.ToString();
                objInvestorDocuments.InsertedDate = DateTime.UtcNow;
                objInvestorDocuments.UpdatedBy = this.HttpContext.User.Identity.Name.ToString();
                objInvestorDocuments.UpdatedDate = DateTime.UtcNow;
                // The extension, or "NA" when no file was posted, is passed by reference so the
                // business layer can return the stored file name.
                string fileName = file == null ? "NA" : Path.GetExtension(file.FileName);
                long result = _InvestorDocuments.InsertInvestorDocuments(objInvestorDocuments, ref fileName);
                // The upload is written only after the record call returns a usable name, into the
                // InvestorDocuments folder under the configured uploadPath.
                if (fileName != "" && fileName != "NA")
                {
                    var InputFileName = Path.Combine(ConfigurationManager.AppSettings["uploadPath"] + "\\InvestorDocuments\\", fileName);
                    file.SaveAs(InputFileName);
                }
                // 1 means a new row and 2 an update to an existing one; any other value is shown
                // as a data error.
                if (result == 1)
                {

                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (result == 2)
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
            catch (Exception e)
            {
                TempData["messageType"] = "error";
                TempData["message"] = e.Message;
            }
            // Returns to the list for the same investor, and the message set above is shown there.
            return RedirectToAction("Index", "InvestorDocuments", new { InvestorId = objInvestorDocuments.InvestorId, Name = Name });
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditInvestorDocuments(long DocumentId)
        {
            string html = "";
            try
            {
                int total = 0;
                // total tells whether the id matched; only exactly 1 returns the document as JSON
                // data.
                var objInvestorDocument = _InvestorDocuments.GetInvestorDocumentsListById(DocumentId, ref total);
                if (total == 1)
                {
                    var result = new { result = true, data = objInvestorDocument };
                    return Json(result);
                }
                else
                {
                    // On a miss or an exception the client gets result false and a dismissable
                    // alert HTML fragment to insert.
                    html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed Transaction.<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    var result = new { result = false, msg = html };
                    return Json(result);
                }
            }
            catch (Exception ex)
            {
                html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                var result = new { result = false, msg = html };
                return Json(result);
            }
        }
        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CustomerVerifySendMail(long InvestorId = 0)
        {


            try
            {
                int total = 0;
                GaltaRel.Entities.Investors objInvestor = new GaltaRel.Entities.Investors();
                GaltaRel.BLL.Investors _InvestorsOperations = new GaltaRel.BLL.Investors();

                // The investor supplies the name and address for the message.
                objInvestor = _InvestorsOperations.GetInvestorById(InvestorId, ref total);

                GaltaRel.Entities.MailTemplates objMailTemplate = new GaltaRel.Entities.MailTemplates();
                GaltaRel.BLL.MailTemplates _MailTemplateOperations = new GaltaRel.BLL.MailTemplates();
                int total1 = 0;
                // The template is found by the name "Document Verify" and the number 8; a null
                // result ends the action before anything is sent.
                objMailTemplate = _MailTemplateOperations.GetMailTemplateById("Document Verify", 8, ref total1);

                if (objMailTemplate == null)
                    return Json(new { result = false, message = "Mail template not found." });

                // Replace placeholders
                var sb = new StringBuilder(objMailTemplate.Description ?? "");
                sb.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                  .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                  .Replace("[CustomerName]", GaltaRel.BLL.Common.UppercaseFirst(objInvestor.FirstName))
                  .Replace("[Email]", objInvestor.Email)
                  .Replace("[ApplicationName]", "Taltalix Robotics");

                // Fetch Sample MOU file
                GaltaRel.BLL.SampleMOUFile _SampleMOUFile = new GaltaRel.BLL.SampleMOUFile();

                List<GaltaRel.Entities.SampleMOUFile> lstFiles = new List<GaltaRel.Entities.SampleMOUFile>();

                // This call receives the same total variable the investor lookup used, so the
                // later total check reads whatever this call leaves in it.
                lstFiles = _SampleMOUFile.GetSampleMOUFileList(ref total);

                if (lstFiles == null || lstFiles.Count == 0)
                    return Json(new { result = false, message = "No sample MOU file found." });

                // The first active entry in list order is attached; other active entries are
                // ignored.
                var objFile = lstFiles.FirstOrDefault(x => x.IsActive);
                if (objFile == null)
                    return Json(new { result = false, message = "No active sample MOU file found." });

                // Get physical path of the file
                string filePath = Server.MapPath($"~/Content/SampleMOUFile/{objFile.Documenturl}");
                if (!System.IO.File.Exists(filePath))
                    return Json(new { result = false, message = "Sample MOU file not found on server." });

                // Read file bytes
                byte[] attachmentBytes = System.IO.File.ReadAllBytes(filePath);
                // The attachment always goes out under this fixed name, whatever the stored file
                // is called.
                string attachmentFileName = "Taltalix-Robotics-MOU.pdf";

                // Send email 
                string sendResult = GaltaRel.BLL.Common.SendMailBravoWithAttachment(objInvestor.Email, objMailTemplate.Subject, sb.ToString(), attachmentBytes, attachmentFileName);
                // The helper reports failure through its returned text, not an exception, so a
                // result beginning with MailErrorPrefix is passed back to the client as is.
                if (sendResult.StartsWith(GaltaRel.BLL.Common.MailErrorPrefix))
                {
                    return Json(new { result = false, alertType = "error", message = sendResult });
                }

                // Both branches report success. The text differs only on whether `total` equals 1.
                if (total == 1)
                {
                    return Json(new { result = true, alertType = "success", message = "Sent Mail successfully.", InvestorId = InvestorId });
                }
                else
                {
                    return Json(new { result = true, alertType = "success", message = "Updated Status successfully.", InvestorId = InvestorId });
                }

            }
            catch (Exception ex)
            {
                return Json(new { result = false, alertType = "error", message = "Failed to send the email: " + ex.Message });
            }
        }
        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateInvestorDocumentsStatus(long DocumentId, string Status = "", long InvestorId = 0, string RejectionReason = "")
        {
            try
            {
                var total = 0;
                // An empty session name is passed on unchanged when no UserName is in the session.
                string sessionName = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                // The status is written first; the record is read again afterwards so the
                // rejection mail uses the stored name, email and reason.
                long result = _InvestorDocuments.UpdateInvestorDocumentsStatus(DocumentId, Status, sessionName, RejectionReason);

                var objInvestorDocument = _InvestorDocuments.GetInvestorDocumentsListById(DocumentId, ref total);


                // Only the exact text "Reject" triggers a mail; the success of that send is not
                // checked.
                if (Status == "Reject")
                {
                    GaltaRel.Entities.MailTemplates objMailTemplate = new GaltaRel.Entities.MailTemplates();
                    GaltaRel.BLL.MailTemplates _MailTemplateOperations = new GaltaRel.BLL.MailTemplates();
                    int total1 = 0;
                    objMailTemplate = _MailTemplateOperations.GetMailTemplateById("Document Rejection", 6, ref total1);

                    // The status update has already been called by the time this early return is
                    // taken.
                    if (objMailTemplate == null)
                        return Json(new { result = false, message = "Mail template not found." });

                    // Replace placeholders
                    var sb = new StringBuilder(objMailTemplate.Description ?? "");
                    sb.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                      .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                      .Replace("[CustomerName]", GaltaRel.BLL.Common.UppercaseFirst(objInvestorDocument.Name))
                      .Replace("[RejectReason]", GaltaRel.BLL.Common.UppercaseFirst(objInvestorDocument.RejectionReason))
                      .Replace("[Email]", objInvestorDocument.Email)
                      .Replace("[ApplicationName]", "Taltalix Robotics");


                    // Send email 
                    GaltaRel.BLL.Common.SendMailBravo(objInvestorDocument.Email, objMailTemplate.Subject, sb.ToString());

                }

                // A status that was not stored (result other than 1) is reported as a failure.
                if (result == 1)
                {
                    return Json(new { result = true, alertType = "success", message = "Updated Status successfully.", Status = Status, InvestorId = InvestorId });
                }
                else
                {
                    return Json(new { result = false, alertType = "error", message = "Failed Status the Record" });
                }

            }
            catch (Exception ex)
            {
                // The exception text is not passed to the client; every failure gives the same
                // message.
                return Json(new { result = false, alertType = "error", message = "Failed Status the Record" });
            }
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteInvestorDocuments(long DocumentId)
        {
            try
            {
                // Only a result of 1 counts as a successful delete.
                long result = _InvestorDocuments.DeleteInvestorDocuments(DocumentId);

                if (result == 1)
                {
                    return Json(new { result = true, alertType = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { result = false, alertType = "error", message = "Failed Deleting the Record" });
                }
            }
            catch
            {
                // Any exception, whatever its type, is turned into a generic failure response.
                return Json(new { result = false, alertType = "error", message = "Failed transaction." });
            }
        }

        #endregion
    }
}
