/*
 * Admin-area MVC controller for customer records: paged and sorted listing, creating customers
 * with an optional photo, editing, deleting, changing a customer's status with a matching
 * notification email, decrypting a stored password on request, and exporting the filtered list to
 * an Excel workbook. Actions call the BLL customer and status services, except the export, which
 * reads a DataTable straight from the DAL. The list and export share BuildSort, so both order rows
 * the same way. Results reach the views through ViewBag, reach redirected pages through TempData,
 * or go back to script callers as JSON. Every action first passes the nested role filter declared
 * at the bottom of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using GaltaRel.BLL;
using GaltaRel.Entities;
using System.IO;
using System.Data;
using GaltaRel.DAL;
using System.Text;
using System.Configuration;
using System.Reflection;
using ClosedXML.Excel;

namespace GaltaRel.Areas.Admin.Controllers
{
    /// <summary>
    /// Refers to the nested filter below rather than the MVC AuthorizeAttribute, whose simple name
    /// it hides inside this class.
    /// </summary>
    [CustomersController.AuthorizeAttribute]
    public class CustomersController : Controller
    {
        /// <summary>
        /// Business-layer services are created with the controller instance, and MVC builds a
        /// controller per request, so nothing here is shared across requests.
        /// </summary>
        BLL.Customers _Customers = new BLL.Customers();
        BLL.CustomerStatus _CustomerStatus = new BLL.CustomerStatus();
        /// <summary>
        /// Only CustomersList fills this list, and it hands it to its view through ViewBag.
        /// </summary>
        List<Entities.CustomerStatus> lstCustomerStatus = new List<Entities.CustomerStatus>();
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Turns request values into an "Column ORDER" string, letting through only names that
        /// match a public instance property of Entities.Customers. The match ignores case, and the
        /// property's own spelling is returned, so ("updateddate", "desc") gives "UpdatedDate
        /// DESC". An empty or unknown column gives "". Any order other than DESC, after trimming
        /// and ignoring case, becomes ASC.
        /// </summary>
        private static string BuildSort(string SortColumn, string SortOrder)
        {
            if (string.IsNullOrEmpty(SortColumn))
                return "";
            PropertyInfo property = typeof(Entities.Customers).GetProperty(SortColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
                return "";
            string order = string.Equals((SortOrder ?? "").Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            return property.Name + " " + order;
        }

        

        /// <summary>
        /// Builds the paged customer grid. PageNo and Items are passed on to the BLL unchanged, and
        /// the sort and search values go back to the view so it can redraw its controls.
        /// </summary>
        public ActionResult CustomersList(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            string Sort = BuildSort(SortColumn, SortOrder);
            int total = 0;
            List<Entities.Customers> lstCustomers = new List<Entities.Customers>();
            try
            {
                // Both calls write into total, so the status call's count is overwritten and the
                // value shown is the customer count from the second call.
                lstCustomerStatus = _CustomerStatus.GetCustomerStatusList(ref total);
                lstCustomers = _Customers.GetCustomersListByVariable(Search, Sort, PageNo, Items, ref total);
            }
            catch (Exception ex)
            {


                // On failure the view still renders, with an empty list, total 0 and the error in
                // TempData.
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;

            }
            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstCustomerStatus = lstCustomerStatus;
            ViewBag.lstCustomers = lstCustomers;
            ViewBag.sortcolumn = SortColumn;
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }


        [CustomersController.AuthorizeAttribute]
        public ActionResult AddCustomers()
        {

            return View();
        }
        /// <summary>
        /// Creates a customer from the posted form and redirects to Index whatever the outcome,
        /// with the result message carried in TempData.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult InsertCustomers(Entities.Customers objCustomers, HttpPostedFileBase file)
        {
            try
            {
                objCustomers.InsertedBy = HttpContext.User.Identity.Name.ToString();
                objCustomers.InsertedDate = DateTime.UtcNow;
                objCustomers.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objCustomers.UpdatedDate = DateTime.UtcNow;
                objCustomers.IsActive =true ;
                // The password is stored in encrypted form; UpdateCustomerStatus and GetPassword
                // reverse this with UnEncryptPassword.
                objCustomers.Password = Password.EncryptPassword(objCustomers.Password);
                // Photo goes in as the upload's extension, or "NA" when no file was posted, and
                // the BLL call may replace it through ref with the file name to save under.
                String Photo = (file == null ? "NA" : Path.GetExtension(file.FileName));
                long result = _Customers.InsertCustomers(objCustomers,ref Photo);
                // The file is written only after the insert has returned, and only when a real
                // name came back; file is non-null here whenever Photo was set from an extension.
                if (Photo != "" && Photo != "NA")
                {
                    var uploadPath = Path.Combine(ConfigurationManager.AppSettings["uploadPath"] + "\\CustomerPhoto\\", Photo);
                    file.SaveAs(uploadPath);
                }
                // The insert reports 1 for a new record and 2 for an update of an existing one;
                // any other value is shown as a data error.
                if (result == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Added Record.";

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

            return RedirectToAction("Index", "Customers");
        }

        [CustomersController.AuthorizeAttribute]
        public ActionResult CustomerMenu(long CustomerId = 0,string Name="",string tab="")
        {
            ViewBag.Name = Name;
            ViewBag.CustomerId = CustomerId;
            ViewBag.tab = tab;
            return View();
        }

        [CustomersController.AuthorizeAttribute]
        [HttpGet]
        public ActionResult EditCustomers(long CustomerId)
        {
            Entities.Customers objCustomer = new Entities.Customers();
            try
            {
                int total = 0;
                objCustomer = _Customers.GetCustomerById(CustomerId, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }
            ViewBag.objCustomer = objCustomer;
            return View();
        }

        [CustomersController.AuthorizeAttribute]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateCustomerStatus(long CustomerId, string Status = "")
        {
            try
            {
                // The user name comes from Session, not from the auth cookie; if the key is
                // absent, an empty string is recorded.
                string UserName = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                int total = 0;
                long returnval = _Customers.UpdateCustomerStatus(CustomerId, Status, UserName);

                Entities.Customers objCustomer = new Entities.Customers();
                objCustomer = _Customers.GetCustomerById(CustomerId, ref total);

                // Template id 10 is filled with the site URL, the customer's name, SSN, email and
                // decrypted password. The mail helper's result is kept in a variable but never
                // checked.
                if (Status == "Login Approved")
                {
                    BLL.MailTemplates _MailTemplates = new BLL.MailTemplates();
                    int count = 0;
                    var objMailTemplate = _MailTemplates.GetMailTemplateById("Login Approved", 10, ref count);
                    if (objMailTemplate == null)
                        return Json(new { success = false, msg = "Mail template not found." });

                    StringBuilder msgBody = new StringBuilder(objMailTemplate.Description ?? "");

                    msgBody.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                           .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                           .Replace("[CustomerName]", BLL.Common.UppercaseFirst(objCustomer.Name))
                           .Replace("[SSNNo]", objCustomer.SSNNo)
                           .Replace("[Password]", BLL.Password.UnEncryptPassword(objCustomer.Password))
                           .Replace("[Email]", objCustomer.Email)
                           .Replace("[ApplicationName]", "Taltalix Robotics");

                    var mailResult = BLL.Common.SendMailBravo(objCustomer.Email, objMailTemplate.Subject, msgBody.ToString());
                }


                // Sends template id 8 with the first active sample MOU file attached. Each of the
                // four early returns below reports the missing piece while the status stays
                // updated.
                if (Status == "MOU Sent")
                {
                    BLL.MailTemplates _MailTemplates = new BLL.MailTemplates();
                    int count = 0;
                    var objMailTemplate = _MailTemplates.GetMailTemplateById("Document Verify", 8, ref count);
                    if (objMailTemplate == null)
                        return Json(new { success = false, msg = "Mail template not found." });

                    StringBuilder msgContent = new StringBuilder(objMailTemplate.Description ?? "");
                    msgContent.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[CustomerName]", BLL.Common.UppercaseFirst(objCustomer.Name))
                        .Replace("[Email]", objCustomer.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    // Get Active Sample MOU File Path
                    BLL.SampleMOUFile _SampleMOUFile = new BLL.SampleMOUFile();
                    List<Entities.SampleMOUFile> lstSampleMOUFile = new List<Entities.SampleMOUFile>();
                    lstSampleMOUFile = _SampleMOUFile.GetSampleMOUFileList(ref total);

                    if (lstSampleMOUFile == null || lstSampleMOUFile.Count == 0)
                        return Json(new { success = false, msg = "No sample MOU file found." });

                    // Only the first entry with IsActive set is used, in the order the list query
                    // returns rows.
                    var objSampleMOUFile = lstSampleMOUFile.FirstOrDefault(x => x.IsActive);
                    if (objSampleMOUFile == null)
                        return Json(new { success = false, msg = "No active sample MOU file found." });

                    string attachmentFilePath = Server.MapPath("~/Content/SampleMOUFile/" + objSampleMOUFile.Documenturl);

                    if (!System.IO.File.Exists(attachmentFilePath))
                        return Json(new { success = false, msg = "Sample MOU file not found on server." });

                    byte[] attachmentBytes = System.IO.File.ReadAllBytes(attachmentFilePath);
                    // The attachment always takes this fixed name, whatever the stored file is
                    // called.
                    string attachmentFileName = "Taltalix-Robotics-MOU.pdf";

                    var mailResult = BLL.Common.SendMailBravoWithAttachment(
                        objCustomer.Email,
                        objMailTemplate.Subject,
                        msgContent.ToString(),
                        attachmentBytes,
                        attachmentFileName
                    );
                }
                // Template id 9 gets the same fields as the MOU email, without an attachment.
                if (Status == "MOU Verified")
                {
                    BLL.MailTemplates _MailTemplates = new BLL.MailTemplates();
                    int count = 0;
                    var objMailTemplate = _MailTemplates.GetMailTemplateById("MOU Verify", 9, ref count);
                    if (objMailTemplate == null)
                        return Json(new { success = false, msg = "Mail template not found." });

                    StringBuilder msgContent = new StringBuilder(objMailTemplate.Description ?? "");
                    msgContent.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
                        .Replace("[CustomerName]", BLL.Common.UppercaseFirst(objCustomer.Name))
                        .Replace("[Email]", objCustomer.Email)
                        .Replace("[ApplicationName]", "Taltalix Robotics");

                    var mailResult = BLL.Common.SendMailBravo(objCustomer.Email, objMailTemplate.Subject, msgContent.ToString());
                }
                // Both branches report success; the only difference is that CustomerId is echoed
                // when the update returned something other than 1.
                if (returnval == 1)
                {
                    return Json(new { success = true, type = "success", message = "Updated Status successfully.", Status });
                }
                else
                {
                    return Json(new { success = true, type = "success", message = "Updated Status successfully.", Status, CustomerId });
                }
            }
            catch (Exception ex)
            {
                // The exception text is dropped and the caller gets a fixed message.
                return Json(new { success = false, type = "error", message = "Failed to update status." });
            }
        }

     


        /// <summary>
        /// Returns the plain text of an encrypted password sent by the page. On a decrypt error,
        /// data holds a dismissible alert block with the exception message, ready to insert into
        /// the page.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult GetPassword(string Password = "")
        {
            string structure = "";
            try
            {
                structure = BLL.Password.UnEncryptPassword(Password);
                return Json(new { success = true, data = structure });
            }
            catch (System.Exception ex)
            {
                structure = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>"; ;
                return Json(new { success = false, data = structure });
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteCustomers(long CustomerId)
        {
            try
            {

                // Only a return value of 1 counts as deleted; any other value, including a success
                // code from a different numbering, reports failure.
                long result = _Customers.DeleteCustomers(CustomerId);
                if (result == 1)
                {
                    return Json(new { success = true, type = "success", message = "Record deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, type = "error", message = "Failed deleting the record" });
                }
            }
            catch (System.Exception ex)
            {

                return Json(new { success = false, type = "error", message = "Failed transaction." });
            }
        }

        /// <summary>
        /// Writes the workbook straight to the response instead of returning an ActionResult. It
        /// uses the same search and BuildSort rules as CustomersList but no paging, so every
        /// matching row is exported.
        /// </summary>
        [CustomersController.AuthorizeAttribute]
        public void ExportToCustomers(string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC")
        {
            try
            {
                int total = 0;
                DAL.Customers objlist = new DAL.Customers();
                string Sort = BuildSort(SortColumn, SortOrder);
                DataTable dt = objlist.CustomersExportExcel(Search, Sort, ref total);
                using (XLWorkbook wb = new XLWorkbook())
                {
                    // ClosedXML turns the DataTable's columns into the header row and its rows
                    // into the sheet named here.
                    wb.Worksheets.Add(dt, "Customers-Export");
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    // The download name carries the current UTC date in day-month-year order.
                    Response.AddHeader("content-disposition", "attachment;filename=Customers-Export-" + DateTime.UtcNow.ToString("dd-MM-yyyy") + ".xlsx");
                    using (MemoryStream MyMemoryStream = new MemoryStream())
                    {
                        // The workbook is saved into memory first and then copied to the output
                        // stream.
                        wb.SaveAs(MyMemoryStream);
                        MyMemoryStream.WriteTo(Response.OutputStream);
                        Response.Flush();
                    }
                }


            }
            catch (Exception ex)
            {
                // On failure the alert is stored in TempData for the Index page, and the redirect
                // passes false so the response is not ended with an exception.
                TempData["message"] = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message + "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";
                Response.Redirect(Url.Action("Index", "Customers"), false);
            }
        }



        /// <summary>
        /// Role gate for this controller, run before every action. The role is read from the
        /// UserData of the ticket in the "UserCookie" cookie. With no cookie, no ticket, or empty
        /// data, the user is sent to LogOn; a role not in the allowed list is sent to Unauthorized.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                var UserRole = "";
                var MyCookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (MyCookie != null)
                {
                    var ticket = Models.SessionClass.UserTicket(MyCookie);
                    if (ticket != null)
                    {
                        UserRole = ticket.UserData;
                    }
                }
                

                // This check also covers the empty item that splitting "SuperAdmin," leaves, so
                // SuperAdmin is the only role that gets through.
                if (String.IsNullOrEmpty(UserRole))
                {
                    var objurl = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(objurl.Action("LogOn", "Account", new { area = "Admin" }));
                }
                else
                {
                    string roles = "SuperAdmin,";
                    // Contains compares case-sensitively, so a role stored with different casing
                    // is refused.
                    if (!roles.Split(',').Contains(UserRole))
                    {
                        var objurl = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(objurl.Action("Unauthorized", "Account", new { area = "Admin" }));
                    }
                    else
                        base.OnActionExecuting(filterContext);
                }
            }
        }
    }
}
