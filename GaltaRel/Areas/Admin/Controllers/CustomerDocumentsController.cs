/*
 * Admin-area MVC controller for a customer's documents. It lists them with search, sort and
 * paging, creates or updates a record and saves its upload, loads one record as JSON for editing,
 * changes a record's status and mails the customer on rejection, deletes records, and mails a
 * verification message with a sample MOU file attached. Every action carries the nested filter,
 * which reads a forms ticket from a cookie and lets only the SuperAdmin role through. Data work
 * goes through the business-layer field. Page actions report back through ViewBag and TempData,
 * and AJAX posts get JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using GaltaRel.BLL;
using GaltaRel.Entities;
using System.Web.UI.WebControls;
using System.IO;
using System.Configuration;
using System.Text;
using System.Data.SqlClient;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class CustomerDocumentsController : Controller
    {
        /// <summary>
        /// Created along with the controller, so every action on this instance shares this one
        /// business object.
        /// </summary>
        BLL.CustomerDocuments _CustomerDocuments = new BLL.CustomerDocuments();

        /// <summary>
        /// Inside this controller, [AuthorizeAttribute] finds this nested filter before the MVC
        /// attribute of the same name. So the checks below run before each decorated action.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                string userRole = null;

                // A missing cookie, or a ticket that cannot be read, leaves userRole null, and the
                // request goes to the login page.
                HttpCookie authCookie = filterContext.HttpContext.Request.Cookies["UserCookie"];

                if (authCookie != null)
                {
                    FormsAuthenticationTicket ticket = Models.SessionClass.UserTicket(authCookie);
                    if (ticket != null)
                    {
                        // The ticket's UserData carries the role name that is compared below.
                        userRole = ticket.UserData;
                    }
                }

                if (String.IsNullOrEmpty(userRole))
                {
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result here stops the action from running and sends the browser to
                    // the Admin LogOn page.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                else
                {
                    // The trailing comma makes an empty entry, and RemoveEmptyEntries drops it, so
                    // the allowed list is just "SuperAdmin". Contains is an exact, case-sensitive
                    // match, so "superadmin" is sent to Unauthorized.
                    string roles = "SuperAdmin,";
                    if (roles.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Contains(userRole) == false)
                    {
                        var urlHelper = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));
                    }
                    else
                    {
                        // This is the only branch that lets the action run.
                        base.OnActionExecuting(filterContext);
                    }
                }
            }
        }

        [AuthorizeAttribute]
        public ActionResult Index(long CustomerId = 0, string Name = "")
        {

            // Only the customer id and name are handed to the view here; no documents are loaded.
            ViewBag.Name = Name;
            ViewBag.CustomerId = CustomerId;

            return View();
        }

        [AuthorizeAttribute]
        public ActionResult CustomerDocumentsList(long CustomerId = 0, string Name = "", string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            // With the defaults this builds "UpdatedDate DESC" (string plus char plus string). An
            // empty SortColumn gives an empty expression and drops the order too.
            string sortcol = SortColumn != "" ? SortColumn + ' ' + SortOrder : "";
            // Filled by ref with the full match count, which the view uses for paging.
            int total = 0;
            List<Entities.CustomerDocuments> lstCustomerDocumentsList = new List<Entities.CustomerDocuments>();
            // If the query throws, the list stays empty, total stays 0, and the error shows
            // through TempData while the view still renders.
            try
            {
                lstCustomerDocumentsList = _CustomerDocuments.GetCustomerDocumentsListByVariable(CustomerId, Search, sortcol, PageNo, Items, ref total);

            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }

            ViewBag.total = total;

            ViewBag.pageno = PageNo;

            ViewBag.items = Items;
            ViewBag.lstCustomerDocumentsList = lstCustomerDocumentsList;

            ViewBag.sortcolumn = SortColumn;
            // Lowercased only for the view, for example "DESC" becomes "desc". The query above
            // used the casing as received.
            ViewBag.sortorder = SortOrder.ToLower();

            ViewBag.Search = Search;

            return View();
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertCustomerDocuments(Entities.CustomerDocuments objCustomerDocuments, HttpPostedFileBase file, string Name = "")
        {
            try
            {
                // The same action both creates and updates, so the inserted and updated stamps are
                // all set to the current user and UTC time.
                objCustomerDocuments.InsertedBy = HttpContext.User.Identity.Name.ToString();
                objCustomerDocuments.InsertedDate = DateTime.UtcNow;
                objCustomerDocuments.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objCustomerDocuments.UpdatedDate = DateTime.UtcNow;


                // Document goes in as the upload's extension, such as ".pdf", or "NA" when no file
                // was posted. It is passed by ref so the business layer can return the name the
                // file is saved under.
                string Document = file == null ? "NA" : Path.GetExtension(file.FileName);
                long result = _CustomerDocuments.InsertCustomerDocuments(objCustomerDocuments, ref Document);

                // The file is written only when Document comes back neither empty nor "NA". The
                // write happens after the record call, so if SaveAs throws, the catch shows its
                // message after the record call has already run.
                if (Document != "" && Document != "NA")
                {
                    // The target is the uploadPath setting plus "\CustomerDocuments\" plus the
                    // returned name.
                    string filePath = Path.Combine(ConfigurationManager.AppSettings["uploadPath"] + "\\CustomerDocuments\\", Document);
                    file.SaveAs(filePath);

                }

                // A result of 1 means created and 2 means updated. Anything else, such as 0, is
                // reported as "Data Error".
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
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            // Every outcome, exceptions included, returns to Index with the same CustomerId and
            // Name so the customer's page reopens.
            return RedirectToAction("Index", "CustomerDocuments", new { CustomerId = objCustomerDocuments.CustomerId, Name = Name });
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditCustomerDocuments(long DocumentId)
        {
            string html = "";
            try
            {
                int total = 0;
                Entities.CustomerDocuments objCustomerDocuments = _CustomerDocuments.GetCustomerDocumentsListById(DocumentId, ref total);

                // Only exactly one matching row counts as found. Zero rows or several both return
                // res false with a dismissible alert.
                if (total == 1)
                {
                    return Json(new { res = true, objCustomerDocuments = objCustomerDocuments });
                }
                else
                {
                    html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">Failed Transaction." + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                    return Json(new { res = false, html = html });
                }
            }
            catch (Exception ex)
            {

                // The exception text is placed directly inside the alert markup the client
                // displays.
                html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                return Json(new { res = false, html = html });
            }
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CustomerVerifySendMail(long CustomerId = 0)
        {
            // The steps run in order: customer, template, placeholder swap, active MOU file, file
            // read, send. Any missing piece returns success false with its own message before any
            // mail goes out.
            try
            {
                var totalRecords = 0;

                // Get customer details
                var customer = new Entities.Customers();
                var objCustomers = new BLL.Customers();
                customer = objCustomers.GetCustomerById(CustomerId, ref totalRecords);

                // Fetch the mail template
                var mt = new BLL.MailTemplates();
                int total = 0;
                // The template is looked up by this name together with the number passed with it.
                var msg = mt.GetMailTemplateById("Document Verify", 8, ref total);
                if (msg == null)
                {
                    return Json(new { success = false, message = "Mail template not found." });
                }

                // A null template body is treated as empty, so the Replace calls below still run.
                var desc = new StringBuilder(msg.Description ?? "");

                // Replace placeholders in the mail body
                desc.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                    .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                    .Replace("[CustomerName]", Common.UppercaseFirst(customer.Name))
                    .Replace("[Email]", customer.Email)
                    .Replace("[ApplicationName]", "TellaTec");

                // Fetch sample MOU file
                var mouFile = new BLL.SampleMOUFile();
                List<Entities.SampleMOUFile> lstSampleMOUFile = new List<Entities.SampleMOUFile>();
                int sampleTotal = 0;
                lstSampleMOUFile = mouFile.GetSampleMOUFileList(ref sampleTotal);
                if (lstSampleMOUFile == null || lstSampleMOUFile.Count == 0)
                {
                    return Json(new { success = false, message = "No sample MOU file found." });
                }

                // Fetch the active file
                var activeFile = lstSampleMOUFile.FirstOrDefault(x => x.IsActive);
                if (activeFile == null)
                {
                    return Json(new { success = false, message = "No active sample MOU file found." });
                }

                // Read the file
                string filePath = Server.MapPath("~/Content/SampleMOUFile/" + activeFile.Documenturl);
                if (!System.IO.File.Exists(filePath))
                {
                    return Json(new { success = false, message = "Sample MOU file not found on server." });
                }

                byte[] attachmentBytes = System.IO.File.ReadAllBytes(filePath);
                // The attachment keeps this fixed name whatever the stored file is called.
                string attachmentName = "TellaTec-MOU.pdf";

                // Send email with the attachment
                string mailResponse = Common.SendMailBravoWithAttachment(
                    customer.Email,
                    msg.Subject,
                    desc.ToString(),
                    attachmentBytes,
                    attachmentName
                );
                // The mail helper reports failure as a returned string that starts with
                // MailErrorPrefix, not as an exception, so the check happens here.
                if (mailResponse.StartsWith(Common.MailErrorPrefix))
                {
                    return Json(new { success = false, status = "error", message = mailResponse });
                }

                // Return success response
                if (totalRecords == 1)
                {
                    return Json(new { success = true, status = "success", message = "Sent Mail successfully.", CustomerId });
                }
                else
                {
                    return Json(new { success = true, status = "success", message = "Updated Status successfully.", CustomerId });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, status = "error", message = "Failed to send the email: " + ex.Message });
            }
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateCustomerDocumentsStatus(long DocumentId, string Status = "", long CustomerId = 0, string RejectionReason = "")
        {

            try
            {
                int recordCount = 0;
                // A missing session entry records an empty user name instead of throwing.
                string SessionUserName = Session["UserName"] != null ? Session["UserName"].ToString() : "";

                // The status is written first and the record is read back afterwards, so the
                // rejection mail uses the stored name, email and reason.
                long result = _CustomerDocuments.UpdateCustomerDocumentsStatus(DocumentId, Status, SessionUserName, RejectionReason);

                Entities.CustomerDocuments objCustomerDocuments = _CustomerDocuments.GetCustomerDocumentsListById(DocumentId, ref recordCount);

                // Send email if the document is rejected
                if (Status == "Reject")
                {
                    var mt = new BLL.MailTemplates();
                    int total = 0;
                    var msg = mt.GetMailTemplateById("Document Rejection", 6, ref total);
                    if (msg == null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }

                    var desc = new StringBuilder(msg.Description ?? "");
                    desc.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[CustomerName]", Common.UppercaseFirst(objCustomerDocuments.Name))
                        .Replace("[RejectReason]", Common.UppercaseFirst(objCustomerDocuments.RejectionReason))
                        .Replace("[Email]", objCustomerDocuments.Email)
                        .Replace("[ApplicationName]", "TellaTec");

                    string mailResponse = Common.SendMailBravo(objCustomerDocuments.Email, msg.Subject, desc.ToString());
                }

                // The result only changes the message text. Both branches return success and echo
                // Status and CustomerId to the client.
                if (result == 1)
                {
                    return Json(new { success = true, status = "success", message = "Updated Status successfully.", Status, CustomerId });
                }
                else
                {
                    return Json(new { success = true, status = "success", message = "Updated Status successfully  .", Status, CustomerId });
                }
            }
            catch
            {
                return Json(new { success = false, status = "error", message = "Failed Status the Record" });
            }
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteCustomerDocuments(long DocumentId)
        {
            try
            {


                long result = _CustomerDocuments.DeleteCustomerDocuments(DocumentId);

                // Only a result of exactly 1 counts as deleted. Any other value returns success
                // false.
                if (result == 1)
                {
                    return Json(new { success = true, status = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, status = "error", message = "Failed Deleting the Record" });
                }
            }
            catch
            {
                return Json(new { success = false, status = "error", message = "Failed transaction." });
            }
        }
    }
}
