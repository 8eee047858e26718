/*
 * Admin-area MVC controller that lists, creates, edits, views, deletes and exports investor
 * records and changes an investor's status. Most actions hand the work to the BLL Investors object
 * held in a field. Page actions pass their results to views through ViewBag and carry error text
 * to the next request in TempData, while the AJAX actions answer with JSON objects that hold
 * success, messageType and message. A status change first saves the new status and reloads the
 * investor, and then, for five exact status strings, fills a mail template with that investor's
 * data and sends it. Access is gated by the nested AuthorizeAttribute, which reads a role from a
 * cookie and redirects unless that role is allowed.
 */
using GaltaRel.BLL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using ClosedXML.Excel;


namespace GaltaRel.Areas.Admin.Controllers
{

    /// <summary>
    /// Inside this class the name resolves to the nested filter at the bottom of the file, not to
    /// the MVC attribute of the same name. Applied here, it runs before every action, including
    /// those that carry no attribute of their own.
    /// </summary>
    [InvestorsController.AuthorizeAttribute]
    public class InvestorsController : Controller
    {
        /// <summary>
        /// MVC makes a new controller for each request, so these BLL objects and the list below are
        /// not shared between requests.
        /// </summary>
        GaltaRel.BLL.Investors _Investors = new GaltaRel.BLL.Investors();

        GaltaRel.BLL.InvestorStatus _InvestorStatus = new GaltaRel.BLL.InvestorStatus();
        /// <summary>
        /// Only InvestorsList fills this list. It stays empty if the status lookup throws.
        /// </summary>
        List<GaltaRel.Entities.InvestorStatus> lstInvestorStatus = new List<GaltaRel.Entities.InvestorStatus>();

        #region "List Of Investors"
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// Builds a sort expression such as "UpdatedDate DESC" from the defaults. An empty
        /// SortColumn gives "", meaning no sort. Search, paging and sort values are echoed back
        /// through ViewBag so the view can redraw its controls.
        /// </summary>
        public ActionResult InvestorsList(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {

            string sortExpression = (SortColumn != "" ? SortColumn + " " + SortOrder : "");
            int total = 0;
            List<GaltaRel.Entities.Investors> lstInvestors = new List<GaltaRel.Entities.Investors>();
            try
            {

                // The same total variable is passed by ref to both calls, so whatever the later
                // investor query writes is what reaches ViewBag.total.
                lstInvestorStatus = _InvestorStatus.GetInvestorStatusList(ref total);
                lstInvestors = _Investors.GetInvestorsListByVariable(Search, sortExpression, PageNo, Items, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;

            ViewBag.lstInvestorStatus = lstInvestorStatus;
            ViewBag.lstInvestors = lstInvestors;

            ViewBag.sortcolumn = SortColumn;
            // Lower-cased so the view compares against "asc" or "desc".
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }

        [AuthorizeAttribute]
        public ActionResult AddInvestors()
        {
            return View();
        }

        /// <summary>
        /// Handles both create and edit: it stamps audit fields with the current user and UTC time,
        /// then calls UpdateInvestor, whose return value picks the message. A return of 1 means
        /// added, 2 means updated, and anything else is reported as a data error. Every path,
        /// including an exception, redirects to Index, so the message reaches the list page through
        /// TempData.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertInvestors(GaltaRel.Entities.Investors objInvestors, HttpPostedFileBase file)
        {
            try
            {
                objInvestors.InsertedBy = HttpContext.User.Identity.Name.ToString();
                objInvestors.InsertedDate = DateTime.UtcNow;
                objInvestors.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objInvestors.UpdatedDate = DateTime.UtcNow;
                objInvestors.IsLockedOut = false;
                // The plain password from the form is encrypted before saving. UnEncryptPassword
                // reverses this later, which is how status mails and GetPassword can show it in
                // plain text.
                objInvestors.Password = Password.EncryptPassword(objInvestors.Password);

                // fileExtention becomes "NA" when no file was posted.
                string fileExtention = file == null ? "NA" : Path.GetExtension(file.FileName);
                long Result = _Investors.UpdateInvestor(objInvestors);

                if (Result == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Added Record.";
                }
                else if (Result == 2)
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
            return RedirectToAction("Index", "Investors");
        }

        [AuthorizeAttribute]
        public ActionResult InvestorMenu(long InvestorId = 0, string Name = "", string tab = "")
        {
            ViewBag.Name = Name;
            ViewBag.InvestorId = InvestorId;
            ViewBag.tab = tab;
            return View();
        }

        [HttpGet]
        [AuthorizeAttribute]
        public ActionResult EditInvestors(long InvestorId)
        {
            // If the lookup throws, the view receives this empty investor together with the
            // TempData error.
            GaltaRel.Entities.Investors objInvestor = new GaltaRel.Entities.Investors();
            try
            {
                int total = 0;
                objInvestor = _Investors.GetInvestorById(InvestorId, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.objInvestor = objInvestor;
            return View();
        }

        [HttpGet]
        [AuthorizeAttribute]
        public ActionResult ViewInvestors(long InvestorId)
        {
            // Same loading and fallback as EditInvestors, but it renders the read-only view.
            GaltaRel.Entities.Investors objInvestor = new GaltaRel.Entities.Investors();
            try
            {
                int total = 0;
                objInvestor = _Investors.GetInvestorById(InvestorId, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.objInvestor = objInvestor;
            return View();
        }

        [AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateInvestorStatus(long InvestorId, string Status = "")
        {
            try
            {
                string usersname = "";
                // Falls back to an empty updater name when the session has no user name.
                if (Session["UserName"] != null)
                {
                    usersname = Session["UserName"].ToString();
                }
                
                int total = 0;

                long Result = _Investors.UpdateInvestorStatus(InvestorId, Status, usersname);
                if (Result != 1)
                {
                    return Json(new { success = false, messageType = "error", message = "Failed to update status." });
                }

                var objInvestors = new GaltaRel.Entities.Investors();

                objInvestors = _Investors.GetInvestorById(InvestorId, ref total);

                // Each mail block looks up its template by a name and a numeric id. It then
                // replaces placeholders in the template body. StringBuilder.Replace changes every
                // occurrence, and placeholders missing from the template are simply skipped.
                if (Status == "Hold")
                {
                    var _MailTemplatesBLL = new GaltaRel.BLL.MailTemplates();
                    var objMailTemplates = new GaltaRel.Entities.MailTemplates();

                    int templateStatus = 0;
                    objMailTemplates = _MailTemplatesBLL.GetMailTemplateById("Hold", 19, ref templateStatus);
                    if (objMailTemplates is null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }
                    // "?? \"\"" turns a null template body into an empty mail instead of an
                    // exception.
                    var body = new StringBuilder(objMailTemplates.Description ?? "");

                    
                    body.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[InvestorName]", Common.UppercaseFirst(objInvestors.FirstName + " " + objInvestors.LastName))
                        .Replace("[SSNNo]", objInvestors.SSNNo)
                        .Replace("[Password]", Password.UnEncryptPassword(objInvestors.Password))
                        .Replace("[Email]", objInvestors.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    // The send result is kept in a variable but never checked, so this action
                    // still reports success whatever the mail service returns.
                    var sendresult1 = Common.SendMailBravo(objInvestors.Email, objMailTemplates.Subject, body.ToString());  
                }


                if (Status == "Login Approved")
                {
                    var _MailTemplatesBLL = new GaltaRel.BLL.MailTemplates();
                    var objMailTemplates = new GaltaRel.Entities.MailTemplates();

                    int templateStatus = 0;
                    objMailTemplates = _MailTemplatesBLL.GetMailTemplateById("Login Approved", 10, ref templateStatus);

                    if (objMailTemplates is null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }
                    var body = new StringBuilder(objMailTemplates.Description ?? "");

                    body.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[InvestorName]", Common.UppercaseFirst(objInvestors.FirstName + " " + objInvestors.LastName))
                        .Replace("[SSNNo]", objInvestors.SSNNo)
                        .Replace("[Password]", Password.UnEncryptPassword(objInvestors.Password))
                        .Replace("[Email]", objInvestors.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    var sendresult = Common.SendMailBravo(objInvestors.Email, objMailTemplates.Subject, body.ToString());
                }

                if (Status == "Document Verified")
                {
                    var _MailTemplatesBLL = new GaltaRel.BLL.MailTemplates();
                    var objMailTemplates = new GaltaRel.Entities.MailTemplates();

                    int templateStatus = 0;
                    objMailTemplates = _MailTemplatesBLL.GetMailTemplateById("Document Verification Successful", 18, ref templateStatus);
                    if (objMailTemplates is null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }
                    var body = new StringBuilder(objMailTemplates.Description ?? "");


                    body.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[CustomerName]", Common.UppercaseFirst(objInvestors.FirstName + " " + objInvestors.LastName))
                        .Replace("[Email]", objInvestors.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    var sendresult1 = Common.SendMailBravo(objInvestors.Email, objMailTemplates.Subject, body.ToString());  
                }

                // Sends the mail with an attachment. The file is the first active entry in the
                // sample MOU file list. The block fails in three separate ways: the list is empty,
                // no entry is active, or the file is missing on disk.
                if (Status == "MOU Sent")
                {
                    var _MailTemplatesBLL = new GaltaRel.BLL.MailTemplates();
                    var objMailTemplates = new GaltaRel.Entities.MailTemplates();

                    int templateStatus = 0;
                    objMailTemplates = _MailTemplatesBLL.GetMailTemplateById("Document Verify", 8, ref templateStatus);

                    if (objMailTemplates is null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }
                    var body = new StringBuilder(objMailTemplates.Description ?? "");

                    body.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[InvestorName]", Common.UppercaseFirst(objInvestors.FirstName + " " + objInvestors.LastName))
                        .Replace("[Email]", objInvestors.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    var objSampleMOUFileBLL = new GaltaRel.BLL.SampleMOUFile();
                    List<GaltaRel.Entities.SampleMOUFile> lstSampleMOUFile = new List<GaltaRel.Entities.SampleMOUFile>();

                    lstSampleMOUFile = objSampleMOUFileBLL.GetSampleMOUFileList(ref total);
                    if (lstSampleMOUFile == null || lstSampleMOUFile.Count == 0)
                    {
                        return Json(new { success = false, message = "No sample MOU file found." });
                    }

                    var sampleMOU = lstSampleMOUFile.FirstOrDefault(x => x.IsActive);

                    if (sampleMOU == null)
                    {
                        return Json(new { success = false, message = "No active sample MOU file found." });
                    }

                    // Maps the stored Documenturl to a physical path under the application's
                    // Content/SampleMOUFile folder.
                    var filePath = Server.MapPath("~/Content/SampleMOUFile/" + sampleMOU.Documenturl);


                    if (!System.IO.File.Exists(filePath))
                    {
                        return Json(new { success = false, message = "Sample MOU file not found on server." });
                    }

                    var fileBytes = System.IO.File.ReadAllBytes(filePath);

                    // The attachment always gets this fixed name, whatever the stored file's own
                    // name or extension is.
                    var fileName = "Taltalix-Robotics-MOU.pdf";

                    // with attachment
                    var sendresult = Common.SendMailBravoWithAttachment(objInvestors.Email, objMailTemplates.Subject, body.ToString(), fileBytes, fileName);


                }

                if (Status == "MOU Verified")
                {
                    var _MailTemplatesBLL = new GaltaRel.BLL.MailTemplates();
                    var objMailTemplates = new GaltaRel.Entities.MailTemplates();

                    int templateStatus = 0;
                    objMailTemplates = _MailTemplatesBLL.GetMailTemplateById("MOU Verify", 9, ref templateStatus);

                    if (objMailTemplates is null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }
                    var body = new StringBuilder(objMailTemplates.Description ?? "");

                    body.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[InvestorName]", Common.UppercaseFirst(objInvestors.FirstName + " " + objInvestors.LastName))
                        .Replace("[Email]", objInvestors.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    var sendresult1 = Common.SendMailBravo(objInvestors.Email, objMailTemplates.Subject, body.ToString());                  
                }

            
                // At this point Result is already known to be 1. The new Status is echoed in the
                // JSON.
                if (Result == 1)
                {
                    return Json(new { success = true, messageType = "success", message = "Updated Status successfully.", Status = Status });
                }
                else
                {
                    return Json(new { success = true, messageType = "success", message = "Updated Status successfully.", Status = Status, InvestorId = InvestorId });
                }


            }
            catch
            {
                return Json(new { success = false, messageType = "error", message = "Failed to update status." });
            }
        }

        #endregion

        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult GetPassword(string Password = "")
        {
            string result = "";
            try
            {
                result = GaltaRel.BLL.Password.UnEncryptPassword(Password);

                return Json(new { success = true, message = result });
            }
            catch (Exception ex)
            {
                result = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                return Json(new { success = false, message = result });
            }
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteInvestors(long InvestorId)
        {
            try
            {
                long Result = _Investors.DeleteInvestors(InvestorId);

                if (Result == 1)
                {
                    return Json(new { success = true, messageType = "success", message = "Record deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, messageType = "error", message = "Failed deleting the record" });
                }
            }
            catch
            {
                return Json(new { success = false, messageType = "error", message = "Failed transaction." });
            }
        }

        [AuthorizeAttribute]
        public void ExportToInvestors(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC")
        {
            try
            {

                int total = 0;
                GaltaRel.DAL.Investors objInvestors1 = new GaltaRel.DAL.Investors();
                string sortExpression = (SortColumn != "" ? SortColumn + " " + SortOrder : "");

                DataTable dt = objInvestors1.InvestorsExportExcel(Search, sortExpression, ref total);

                using (XLWorkbook wb = new XLWorkbook())
                {
                    // ClosedXML builds the sheet from the DataTable, taking its header row from
                    // the column names.
                    wb.Worksheets.Add(dt, "Investors-Export");

                    // Clearing first keeps any content already buffered out of the file. The
                    // content type and header then make the browser download it as a dated .xlsx.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

                    // The file name ends with today's UTC date written as day-month-year.
                    Response.AddHeader("content-disposition", "attachment;filename=Investors-Export-" + DateTime.UtcNow.ToString("dd-MM-yyyy") + ".xlsx");

                    using (MemoryStream MyMemoryStream = new MemoryStream())
                    {
                        // The workbook is saved to memory first and then copied to the output
                        // stream in one write.
                        wb.SaveAs(MyMemoryStream);
                        MyMemoryStream.WriteTo(Response.OutputStream);
                        Response.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                // Passing false to Response.Redirect lets the request end without aborting the
                // thread. The TempData message here is HTML markup, not plain text.
                Response.Redirect(Url.Action("Index", "Investors"), false);
            }
        }

        public class AuthorizeAttribute : ActionFilterAttribute
        {

            /// <summary>
            /// Runs before the action. Setting filterContext.Result redirects the request and skips
            /// the action, and only an allowed role reaches base.OnActionExecuting.
            /// </summary>
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                string userrole = null;
                var cookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (cookie != null)
                {
                    // The role is taken from the ticket's UserData, which SessionClass.UserTicket
                    // recovers from the cookie. A missing cookie or ticket leaves the role null.
                    var ticket = Models.SessionClass.UserTicket(cookie);
                    if (ticket != null)
                    {
                        userrole = ticket.UserData;
                    }
                }

                // No role at all sends the user to the Admin LogOn page, not to Unauthorized.
                if (string.IsNullOrEmpty(userrole))
                {
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                else
                {
                    // Split gives {"SuperAdmin", ""}, and Contains matches exactly and with case.
                    // So "SuperAdmin" passes and "superadmin" goes to Unauthorized, while an empty
                    // role never gets here because of the check above.
                    string requiredRole = "SuperAdmin,";

                    if (!requiredRole.Split(',').Contains(userrole))
                    {
                        var urlHelper = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));
                    }
                    else
                    {
                        base.OnActionExecuting(filterContext);
                    }
                }
            }

        }
    }
}
