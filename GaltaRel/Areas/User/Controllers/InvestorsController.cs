/*
 * Runs the investor side of the site as one MVC controller. It covers reCAPTCHA-checked customer
 * sign-up, e-mail OTP checks, investor login and the per-status dashboard pages, and profile,
 * payment and document endpoints. LogOn fills the session keys "email", "InvestorId", "username"
 * and others, and these are what the guarded actions check later. IsLoggedIn compares the session
 * e-mail with an e-mail taken from a posted model or from an encrypted "eid" route value decoded
 * by BLL.Common.UnEncryptString. The e-mail OTP flow shares the "OTPPVal" and "OTPPValExpires"
 * session keys, so SendEmailOTP must run in the same session before VerifyEmailOTP. Data work is
 * handed to the BLL service objects; their numeric status codes pick the message and the response.
 */
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaltaRel.Areas.User.Controllers
{
    /// <summary>
    /// Most POST actions answer with JSON built from anonymous objects. They also put an HTML
    /// snippet or a messageType/message pair in TempData for the next rendered view. A BLL status
    /// of 1 (and, for inserts, 2) counts as success; any other value is reported back as "Status
    /// n".
    /// </summary>
    public class InvestorsController : Controller
    {
        /// <summary>
        /// The BLL service objects are created as field initialisers, so each controller instance
        /// gets its own set. The actions share them only within that instance.
        /// </summary>
        private BLL.Customers _Customers = new BLL.Customers();
        private BLL.CustomerDocuments _CustomerDocuments = new BLL.CustomerDocuments();
        private BLL.CustomerMOU _CustomerMOU = new BLL.CustomerMOU();
        private BLL.Investors _Investors = new BLL.Investors();
        private BLL.InvestorDocuments _InvestorDocuments = new BLL.InvestorDocuments();

        /// <summary>True when the investor logged in on this session (LogOn) has that e-mail.</summary>
        private bool IsLoggedIn(string email)
        {
            return Session["email"] != null && string.Equals(Session["email"].ToString(), email, StringComparison.OrdinalIgnoreCase);
        }

        // GET: User/Investors
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult SignUp()
        {
            return View();
        }
        [HttpPost]
        public ActionResult InsertCustomers(Customers objCustomers, HttpPostedFileBase file)
        {
            try
            {
                var response = Request["g-recaptcha-response"];
                // A missing setting makes ToString throw a NullReferenceException, which lands in
                // the catch block and shows the exception text.
                string secreKey = ConfigurationManager.AppSettings["ReCaptcha.SecretKey"].ToString();
                var client = new WebClient();
                // Sends a GET to the configured verify URL with the secret and the browser's token
                // in the query string. The call runs whatever RecaptchaValid says, so a network
                // failure here ends in the catch even when checking is off.
                var result = client.DownloadString(string.Format(ConfigurationManager.AppSettings["ReCaptcha.VerifyUrl"] + "?secret={0}&response={1}", secreKey, response));
                var obj = Newtonsoft.Json.Linq.JObject.Parse(result);
                string recaptchaValid = ConfigurationManager.AppSettings["RecaptchaValid"].ToString();
                bool status = false;
                // "No" turns the check off and "Yes" uses the boolean "success" field of the
                // verify response. Any other value, including different casing such as "yes",
                // leaves status false, so every submission is rejected.
                if (recaptchaValid == "No")
                {
                    status = true;
                }
                else if (recaptchaValid == "Yes")
                {
                    status = (bool)obj.SelectToken("success");
                }

                if (!status)
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Google reCaptcha validation failed!";
                    // A failed check stops here, before the customer record is touched. The
                    // redirect carries only the TempData error and no eid.
                    return RedirectToAction("Thankyou", "Investors");
                }
                // Only the empty string is excluded, so a null Name also enters this branch.
                if (objCustomers.Name != "")
                {
                    // A new customer (CustomerId 0) gets a random 8-character key, encrypted with
                    // BLL.Password.EncryptPassword, as its password. For an existing customer null
                    // is passed instead.
                    objCustomers.Password = objCustomers.CustomerId == 0 ? BLL.Password.EncryptPassword(BLL.Password.GetUniqueKey(8)) : null;
                    string Message = "";
                    // The BLL reports its outcome both through the return code and the Message
                    // out-parameter; only the return code is used here.
                    long Status = _Customers.InsertCustomers(objCustomers, ref Message);
                    if (Status == 1)
                    {
                        TempData["messageType"] = "success";
                        TempData["message"] = "Successfully Added Record.";
                        return RedirectToAction("Thankyou", "Investors");
                    }
                    if (Status == 2)
                    {
                        TempData["messageType"] = "success";
                        TempData["message"] = "Successfully Updated Record.";

                        // After an update the user returns to the profile editor for the same
                        // SSNNo, so the view reloads the saved record.
                        return RedirectToAction("EditCustomerProfile", "Investors", new { SSNNo = objCustomers.SSNNo });
                    }
                }

                objCustomers.InsertedBy = objCustomers.Name;
                objCustomers.InsertedDate = DateTime.UtcNow;
                objCustomers.UpdatedBy = objCustomers.Name;
                objCustomers.UpdatedDate = DateTime.UtcNow;
                objCustomers.IsActive = true;
                objCustomers.Password = BLL.Password.EncryptPassword(objCustomers.Password);

                long Status1 = 0;
                if (Status1 == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Added Record.";
                    return RedirectToAction("Thankyou", "Investors");
                }
                if (Status1 == 2)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Updated Record.";
                    return RedirectToAction("Thankyou", "Investors");
                }

                // Reached when Name is empty or the BLL returned neither 1 nor 2. The message is
                // shown by the page reached through the final redirect.
                TempData["messageType"] = "error";
                TempData["message"] = "Data Error";
                

            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                // The raw exception text goes into TempData and is shown on the next page.
                TempData["message"] = ex.Message;
            }

            // Shared exit for error and exception paths. It uses the SSNNo from the posted form,
            // so the editor reopens the record the user was working on.
            return RedirectToAction("EditCustomerProfile", "Investors", new { SSNNo = objCustomers.SSNNo });
        }
        public ActionResult ProfileThankyou(string eid = "")
        {
            return View();
        }
        /// <summary>
        /// Decodes eid to an e-mail address and loads that investor. It then mails a confirmation
        /// to the investor and a notice to the admin address, each built from a named mail template
        /// with placeholders filled from AppInfo and the investor record. The mails go out on every
        /// request to this action, a reload included.
        /// </summary>
        public ActionResult Thankyou(string eid = "", string paymentMethod = "")
        {

            string emailid = BLL.Common.UnEncryptString(eid);
            int Status = 0;
            Entities.Investors objInvestor = new Entities.Investors();
            // objInvestor is used for the names, e-mail, phone and SSN in both mails. The lookup
            // status is not checked before the fields are read.
            objInvestor = _Investors.GetInvestorsByEmail(emailid, ref Status);
            BLL.MailTemplates objMailTemplates = new BLL.MailTemplates();
            BLL.AppInfo objAppInfo = new BLL.AppInfo();
            Entities.AppInfo objAppInfoEntitie = objAppInfo.GetAppInfoDetails(ref Status);
            // Template names are matched as given: "Investor for User" here and "Investor for
            // Admin" below. A missing template (null) just skips that mail.
            Entities.MailTemplates objMailTemplate = objMailTemplates.GetMailTemplateById("Investor for User", 0, ref Status);
            if (objMailTemplate != null)
            {
                StringBuilder MailText = new StringBuilder();
                MailText.Append(objMailTemplate.Description);
                // StringBuilder.Replace is case-sensitive, so the template must use exactly
                // "[UserName]" here, while the admin template below uses "[USERNAME]". A token in
                // any other casing stays in the mail as written. FirstName and LastName are joined
                // with a space before UppercaseFirst is applied, so "ann lee" becomes whatever
                // that helper makes of the whole string.
                MailText.Replace("[usersiteurl]", objAppInfoEntitie.BaseUrl).Replace("[UserName]", BLL.Common.UppercaseFirst(objInvestor.FirstName + " " + objInvestor.LastName))
                    .Replace("[FBUrl]", objAppInfoEntitie.FacebookUrl).Replace("[TWUrl]", objAppInfoEntitie.TwitterUrl).Replace("[YUrl]", objAppInfoEntitie.YoutubeUrl)
                    .Replace("[GUrl]", objAppInfoEntitie.GooglePlusUrl).Replace("[TPhone]", objAppInfoEntitie.CompanyPhone).Replace("[TEmail]", objAppInfoEntitie.CompanyEmail)
                    .Replace("[SiteName]", objAppInfoEntitie.SiteName);
                string MessageSend = BLL.Common.SendMailBravo(objInvestor.Email, objMailTemplate.Subject, MailText.ToString());

            }


            int Status1 = 0;
            // Status1 keeps the admin-template lookup result apart from the first lookup's status.
            Entities.MailTemplates objMailTemplate1 = objMailTemplates.GetMailTemplateById("Investor for Admin", 0, ref Status1);
            if (objMailTemplate1 != null)
            {
                StringBuilder MailText = new StringBuilder();
                MailText.Append(objMailTemplate1.Description);
                // The admin mail gets the contact fields, [Email], [phoneNumber] and [SSNNo] in
                // addition to the user mail's tokens. [Name] and [USERNAME] both get the same
                // upper-cased full name.
                MailText.Replace("[usersiteurl]", objAppInfoEntitie.BaseUrl).Replace("[USERNAME]", BLL.Common.UppercaseFirst(objInvestor.FirstName + " " + objInvestor.LastName))
                    .Replace("[FBUrl]", objAppInfoEntitie.FacebookUrl).Replace("[TWUrl]", objAppInfoEntitie.TwitterUrl).Replace("[GUrl]", objAppInfoEntitie.GooglePlusUrl)
                    .Replace("[TPhone]", objAppInfoEntitie.CompanyPhone).Replace("[TEmail]", objAppInfoEntitie.CompanyEmail)
                    .Replace("[SiteName]", objAppInfoEntitie.SiteName).Replace("[Email]", objInvestor.Email).Replace("[phoneNumber]", objInvestor.PhoneNo)
                    .Replace("[Name]", BLL.Common.UppercaseFirst(objInvestor.FirstName + " " + objInvestor.LastName)).Replace("[SSNNo]", objInvestor.SSNNo);
                string MessageSend = BLL.Common.SendMailBravo("admin@investors.example", objMailTemplate1.Subject, MailText.ToString()); 

            }

            // paymentMethod arrives from ProcessPayment's redirect or redirectUrl. It is passed to
            // the view unchanged and is empty on other entries.
            ViewBag.PaymentMethod = paymentMethod;
            return View();
        }


        public ActionResult ProfileDocumentThankyou(string eid = "")
        {
            return View();
        }

        public ActionResult Password()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }
        /// <summary>
        /// First dashboard page for the early statuses that LogOn sends here. The eid must decode
        /// to the same e-mail as the logged-in session, otherwise the user is sent to Login.
        /// </summary>
        public ActionResult InvestorLogin(string eid = "")
        {

            string emailid = BLL.Common.UnEncryptString(eid);
            if (!IsLoggedIn(emailid))
            {
                return RedirectToAction("Login", "Investors");
            }
            int Status = 0;
            // Uses FEGetInvestorsByEmail, a different BLL lookup from the GetInvestorsByEmail used
            // in LogOn. The view reads the result from ViewBag.objInvestors.
            Entities.Investors objInvestors = _Investors.FEGetInvestorsByEmail(emailid, ref Status);
            ViewBag.objInvestors = objInvestors;
            return View();
        }

        [HttpPost]
        public ActionResult LogOn(Investors objInvestors, string ReturnUrl = "")
        {
            try
            {
                var Status = 0;
                string storedPassword = "";
                // Status is passed by ref and reused below: GetPassword overwrites it, and only
                // that second value is tested.
                Investors objLogin = _Investors.GetInvestorsByEmail(objInvestors.Email, ref Status);

                // A null result and a placeholder with InvestorId 0 both count as an unknown
                // e-mail.
                if (objLogin != null && objLogin.InvestorId > 0)
                {
                    // Check if the login is successful and status is valid
                    if (objLogin.InvestorStatus == "Login Approved" ||
                        objLogin.InvestorStatus == "Document Pending" ||
                        objLogin.InvestorStatus == "Document Verified" ||
                        objLogin.InvestorStatus == "MOU Sent" ||
                        objLogin.InvestorStatus == "MOU Sign Copy Received" ||
                        objLogin.InvestorStatus == "Approved" ||
                        objLogin.InvestorStatus == "Active" ||
                        objLogin.InvestorStatus == "MOU Verified")
                    {
                        // The password is read separately from the investor record.
                        storedPassword = _Investors.GetPassword(objLogin.InvestorId, ref Status);

                        if (Status == 1)
                        {
                            // The submitted password is trimmed and then encrypted, and the
                            // encrypted strings are compared. Login therefore needs
                            // EncryptPassword to give the same output for the same input as when
                            // the password was stored. A null Password throws here and ends in the
                            // generic failure message.
                            string password = BLL.Password.EncryptPassword(objInvestors.Password.Trim());
                            if (password == storedPassword)
                            {
                                // These session keys hold the logged-in state. "email" feeds
                                // IsLoggedIn, and "InvestorId" feeds the ownership checks in
                                // DeleteInvestorDocuments, GetInvestorDocumentsJson and
                                // DownloadDocument. They must be set before the redirect target is
                                // requested.
                                Session["username"] = objLogin.FirstName + " " + objLogin.LastName;
                                Session["Name"] = objLogin.FirstName + " " + objLogin.LastName;
                                Session["email"] = objLogin.Email;
                                Session["SSNNo"] = objLogin.SSNNo;
                                Session["PhoneNo"] = objLogin.PhoneNo;
                                Session["InvestorId"] = objLogin.InvestorId;

                                // Ticket version 1 carries the SSN as its name and is valid for 2
                                // days from now (UTC). Its persistence flag follows RememberMe.
                                var ticket = new FormsAuthenticationTicket(1, objLogin.SSNNo, DateTime.UtcNow, DateTime.UtcNow.AddDays(2), objInvestors.RememberMe, "");
                                var encTicket = FormsAuthentication.Encrypt(ticket);
                                // The encrypted ticket is stored in a separate cookie named
                                // "UserCookie" that expires 48 hours from local time, independent
                                // of the forms-auth cookie set next.
                                var cookieCurrentUser = new HttpCookie("UserCookie", encTicket) { Expires = DateTime.Now.AddHours(48) };
                                HttpContext.Response.Cookies.Add(cookieCurrentUser);
                                // The forms-auth cookie carries the e-mail, so on later requests
                                // HttpContext.User.Identity.Name is that e-mail;
                                // InsertCustomerDocuments reads it for its audit fields.
                                FormsAuthentication.SetAuthCookie(objLogin.Email, objInvestors.RememberMe);

                                // Redirect based on the investor status
                                string redirectUrl = "";
                                // Maps each allowed status to a page. "Login Approved", "Document
                                // Pending" and "Approved" go to InvestorLogin. The four document
                                // and MOU statuses go to InvestorLoginFinal, and "Active" goes to
                                // the view-only page. All eight allowed statuses are covered, so
                                // redirectUrl is never left empty.
                                if (objLogin.InvestorStatus == "Login Approved" || objLogin.InvestorStatus == "Document Pending" || objLogin.InvestorStatus == "Approved")
                                {
                                    redirectUrl = Url.Action("InvestorLogin", "Investors", new { eid = BLL.Common.EncryptString(objLogin.Email) });
                                }
                                else if (objLogin.InvestorStatus == "Document Verified" || objLogin.InvestorStatus == "MOU Sent" || objLogin.InvestorStatus == "MOU Sign Copy Received" || objLogin.InvestorStatus == "MOU Verified")
                                {
                                    redirectUrl = Url.Action("InvestorLoginFinal", "Investors", new { eid = BLL.Common.EncryptString(objLogin.Email) });
                                }
                                else if (objLogin.InvestorStatus == "Active")
                                {
                                    redirectUrl = Url.Action("InvestorLoginFinalViewMode", "Investors", new { eid = BLL.Common.EncryptString(objLogin.Email) });
                                }

                                // The client is expected to navigate to redirectUrl itself. Each
                                // target action checks IsLoggedIn again against the encrypted
                                // e-mail in the URL.
                                return Json(new { success = true, message = "Login successful", redirectUrl });
                            }
                            else
                            {
                                // A wrong password and a missing stored password (below) give the
                                // same message, so the response does not show which check failed.
                                return Json(new { success = false, message = "Email or password is incorrect." });
                            }
                        }
                        else
                        {
                            return Json(new { success = false, message = "Email or password is incorrect." });
                        }
                    }
                    else
                    {
                        // Any other status, including null, blocks login even with the right
                        // password.
                        return Json(new { success = false, message = "Your account status is inactive. Please contact the admin." });
                    }
                }
                else
                {
                    // An unknown e-mail gets its own wording, which differs from the
                    // wrong-password message.
                    return Json(new { success = false, message = "Invalid email or password." });
                }
            }
            catch (Exception ex)
            {
                // Return an error message to the client
                return Json(new { success = false, message = "Login failed. Please try again or contact support if the problem persists." });
            }
        }


        #region "Session handling"

        /// <summary>
        /// Clear empties the session at once and Abandon ends it, so IsLoggedIn fails for this
        /// browser on every guarded action after this. The cookies set in LogOn are not touched
        /// here.
        /// </summary>
        public ActionResult Logout()
        {
            Session.Clear();
            Session.Abandon();
            return RedirectToAction("Login", "Investors");
        }

        #endregion "Session handling"

        #region "Customer"

        /// <summary>
        /// Loads the customer for the given SSN (empty by default) and hands it to the view through
        /// ViewBag.objCustomer.
        /// </summary>
        public ActionResult EditCustomerProfile(string SSNNo = "")
        {
            var Status = 0;
            Customers objCustomer = _Customers.GetCustomerBySSNNO(SSNNo, ref Status);
            ViewBag.objCustomer = objCustomer;
            return View();
        }


        /// <summary>
        /// The CustomerId given to the view is taken from the record found by SSNNo. Name and SSNNo
        /// are echoed back so the upload form can post them again.
        /// </summary>
        public ActionResult CustomerDocuments(string SSNNo = "", long CustomerId = 0, string Name = "")
        {
            var Status = 0;
            Customers objCustomer = _Customers.GetCustomerBySSNNO(SSNNo, ref Status);
            ViewBag.Name = Name;
            ViewBag.SSNNo = SSNNo;
            ViewBag.CustomerId = objCustomer.CustomerId;
            ViewBag.objCustomer = objCustomer;
            return View();
        }

        /// <summary>
        /// Builds the sort clause as "column order", for example "UpdatedDate DESC" with the
        /// defaults. An empty SortColumn sends no sort at all. PageNo and Items go to the BLL
        /// unchanged, and total comes back by ref for the pager.
        /// </summary>
        public ActionResult CustomerDocumentsList(long CustomerId = 0, string Name = "", string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            var sort = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            var total = 0;
            List<Entities.CustomerDocuments> lstCustomerDocumentsList = new List<Entities.CustomerDocuments>();
            try
            {
             
                lstCustomerDocumentsList = _CustomerDocuments.GetCustomerDocumentsListByVariable(CustomerId, Search, sort, PageNo, Items, ref total);               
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
            // The view gets the order in lower case ("desc"), while the BLL received it as posted.
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }


        [HttpPost]
        public ActionResult DeleteInvestorDocuments(long DocumentId)
        {
            try
            {
                int Found = 0;
                Entities.InvestorDocuments document = _InvestorDocuments.GetInvestorDocumentsListById(DocumentId, ref Found);
                // Access is refused for an unknown DocumentId, for a request with no login, and
                // for a document whose InvestorId differs from the session's. The session value is
                // converted with Convert.ToInt64 for the comparison.
                if (document == null || Session["InvestorId"] == null || document.InvestorId != Convert.ToInt64(Session["InvestorId"]))
                {
                    return Json(new { success = false, messageType = "error", message = "Access denied - This document does not belong to you." });
                }
                // Only a return of 1 counts as deleted; any other code gives the failure JSON.
                long Status = _InvestorDocuments.DeleteInvestorDocuments(DocumentId);

                if (Status == 1)
                {
                    return Json(new { success = true, messageType = "success", message = "Record Deleted successfully" });
                }
                return Json(new { success = false, messageType = "error", message = "Failed Deleting the Record" });
            }
            catch
            {
                return Json(new { success = false, messageType = "error", message = "Failed transaction." });
            }
        }

       
        [HttpPost]
        public ActionResult InsertCustomerDocuments(CustomerDocuments objCustomerDocuments, HttpPostedFileBase file, string Name = "", string SSNNo = "")
        {

            try
            {
                // The audit user is the forms-auth name, which LogOn sets to the investor's
                // e-mail.
                objCustomerDocuments.InsertedBy = HttpContext.User.Identity.Name.ToString();
                objCustomerDocuments.InsertedDate = DateTime.UtcNow;
                objCustomerDocuments.UpdatedBy = HttpContext.User.Identity.Name.ToString();
                objCustomerDocuments.UpdatedDate = DateTime.UtcNow;


                // FileName goes in as the upload's extension (".pdf" for "scan.pdf") or "NA" when
                // nothing was uploaded. It is passed by ref, and the BLL can replace it with the
                // stored file name.
                string FileName = file == null ? ("NA") : Path.GetExtension(file.FileName);

                long Status = _CustomerDocuments.InsertCustomerDocuments(objCustomerDocuments, ref FileName);
                // The file is written only when the BLL hands back a real name. Both "" and "NA"
                // mean no file is saved.
                if (FileName != "" && FileName != ("NA"))
                {
                    // The folder is formed by plain string concatenation, uploadPath +
                    // "\\CustomerDocuments\\". uploadPath should therefore have no trailing
                    // backslash, or the path gets a doubled separator.
                    string savePath = Path.Combine(ConfigurationManager.AppSettings["uploadPath"] + "\\CustomerDocuments\\", FileName);
                    file.SaveAs(savePath);
                }

          
                // 1 means created and 2 means updated; any other code reaches the "Data Error"
                // branch.
                if (Status == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (Status == 2)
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
            return RedirectToAction("CustomerDocuments", "Investors", new { SSNNo = SSNNo, Name = Name });
        }

        /// <summary>
        /// Same lookup as CustomerDocuments, for the MOU page. The view's CustomerId comes from the
        /// record found by SSNNo.
        /// </summary>
        public ActionResult CustomerMOU(string SSNNo = "", long CustomerId = 0, string Name = "")
        {
            var Status = 0;
            Customers objCustomer = _Customers.GetCustomerBySSNNO(SSNNo, ref Status);
            ViewBag.Name = Name;
            ViewBag.SSNNo = SSNNo;
            ViewBag.CustomerId = objCustomer.CustomerId;
            ViewBag.objCustomer = objCustomer;
            return View();
        }

        /// <summary>
        /// Same paging and sorting contract as CustomerDocumentsList, over MOU records. For
        /// example, the defaults send "UpdatedDate DESC", page 1, 25 rows.
        /// </summary>
        public ActionResult CustomerMOUList(long CustomerId = 0, string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
        {
            var sort = SortColumn != "" ? SortColumn + " " + SortOrder : "";
            var total = 0;
            List<Entities.CustomerMOU> lstCustomerMOUList = new List<Entities.CustomerMOU>();
            try
            {

                lstCustomerMOUList = _CustomerMOU.GetCustomerMOUListByVariable(CustomerId, Search, sort, PageNo, Items, ref total);
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }

            ViewBag.total = total;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.lstCustomerMOUList = lstCustomerMOUList;
            ViewBag.sortcolumn = SortColumn;
            ViewBag.sortorder = SortOrder.ToLower();
            ViewBag.Search = Search;
            return View();
        }


        [HttpPost]
        public ActionResult InsertCustomerMOU(CustomerMOU objCustomerMOU, HttpPostedFileBase file, string Name = "", string SSNNo = "")
        {
            try
            {
                // Without a UserName in the session the audit fields are the empty string rather
                // than null.
                objCustomerMOU.InsertedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objCustomerMOU.InsertedDate = DateTime.UtcNow;
                objCustomerMOU.UpdatedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
                objCustomerMOU.UpdatedDate = DateTime.UtcNow;


                // Same FileName exchange as for customer documents: the extension or "NA" goes in,
                // and the stored name comes back by ref.
                string FileName = file == null ? ("NA") : Path.GetExtension(file.FileName);

                long Status = _CustomerMOU.InsertCustomerMOU(objCustomerMOU, ref FileName);
                if (FileName != "" && FileName != ("NA"))
                {
                    // Files go to the CustomerMOU subfolder of uploadPath.
                    string savePath = Path.Combine(ConfigurationManager.AppSettings["uploadPath"] + "\\CustomerMOU\\", FileName);
                    file.SaveAs(savePath);
                }

                if (Status == 1)
                {
                    TempData["messageType"] = "success";
                    TempData["message"] = "Successfully Created Record.";
                }
                else if (Status == 2)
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
            return RedirectToAction("CustomerMOU", "Investors", new { SSNNo = SSNNo, Name = Name });
        }
        #endregion 

     

        /// <summary>
        /// Passes the selected tab, the name and the looked-up CustomerId to the menu view.
        /// </summary>
        public ActionResult InvestorsMenu(string SSNNo = "", long CustomerId = 0, string Name = "", string tab = "")
        {
            var Status = 0;
            Customers objCustomer = _Customers.GetCustomerBySSNNO(SSNNo, ref Status);
            ViewBag.tab = tab;
            ViewBag.Name = Name;
            ViewBag.CustomerId = objCustomer.CustomerId;
            return View();
        }

        [HttpPost]
        public ActionResult InsertInvestorSignup(Investors objInvestor)
        {

            objInvestor.UpdatedBy = objInvestor.Email;
            // This runs before the try block, so an exception from EncryptPassword is not turned
            // into the JSON error below.
            objInvestor.Password = BLL.Password.EncryptPassword(objInvestor.Password);
            try
            {
                
                long Status = _Investors.InsertInvestorSignup(objInvestor);
                // 1 and 2 both count as success. The client sees the raw code, for example "Status
                // 2", and a failure such as 0 gives "Status 0".
                if (Status == 1 || Status == 2)
                {
                    TempData["message"] = "<div class=\"success closable\">Inserted/Updated successfully</div>";
                    return Json(new { success = true, message = "Status " + Status.ToString() });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }
            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }
        [HttpPost]
        
        public JsonResult CheckEmailAvailability(string Email)
        {
            int Found = 0;
            try
            {
                bool Status = false;
                // The lookup receives only the e-mail, although the BLL method's name mentions
                // both e-mail and SSN.
                Entities.Investors objInvestors = _Investors.FEInvestorsGetByEmailandSSNO(Email,ref Found);
                Status = objInvestors == null || objInvestors.InvestorId == 0;               
                // success means the check ran, and Status carries the answer: true for free, false
                // for taken.
                return Json(new { success = true, Status = Status, SearchString = "" });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "<div class=\"error1 closable\">" + ex.Message + "</div>"});
            }
        }

        [HttpPost]
        public JsonResult SendEmailOTP(string Email = "",string FirstName = "")
        {
            try
            {
                BLL.AppInfo objAppInfo = new BLL.AppInfo();
                var status = 0;
                Entities.AppInfo objAppInfoEntitie = objAppInfo.GetAppInfoDetails(ref status);
                Entities.Investors objInvestors = _Investors.GetInvestorsByEmail(Email, ref status);
                string OTP = BLL.Common.GetRandomNumbers(6);


                BLL.MailTemplates objMailTemplates = new BLL.MailTemplates();
                // The code and its expiry live only in this session, so VerifyEmailOTP must be
                // called from the same browser session. The expiry uses local server time,
                // matching the DateTime.Now check in VerifyEmailOTP.
                Session["OTPPVal"] = OTP;
                Session["OTPPValExpires"] = DateTime.Now.AddMinutes(2);
                if (OTP != null)
                {
                    var templateStatus = 0;
                    Entities.MailTemplates objMailTemplate = objMailTemplates.GetMailTemplateById("SendEmail OTP", 0, ref templateStatus);
                    // Without the template no mail is sent, but the response below still reports
                    // success, because only the OTP value decides the result.
                    if (objMailTemplate != null)
                    {
                        StringBuilder MailText = new StringBuilder();
                        MailText.Append(objMailTemplate.Description);
                        // [usersiteurl] and [baseurl] both come from the "baseurl" app setting,
                        // not from AppInfo.BaseUrl as in Thankyou.
                        MailText.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                            .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"]);
                        MailText.Replace("[CustomerName]", FirstName);
                        MailText.Replace("[FBUrl]", objAppInfoEntitie.FacebookUrl);
                        MailText.Replace("[TWUrl]", objAppInfoEntitie.TwitterUrl);
                        MailText.Replace("[YUrl]", objAppInfoEntitie.YoutubeUrl);
                        MailText.Replace("[TPhoneNo]", objAppInfoEntitie.CompanyPhone);
                        MailText.Replace("[TEmail]", objAppInfoEntitie.CompanyEmail);
                        MailText.Replace("[OTP]", OTP);
                        MailText.Replace("[EMAIL]", Email);
                        // [Year] is the server's current local year.
                        MailText.Replace("[Year]", System.DateTime.Now.Year.ToString());
                        var MailSubject = objMailTemplate.Subject;
                        // The subject becomes the template subject plus " |  " and the site name.
                        MailSubject = MailSubject + " |  " + objAppInfoEntitie.SiteName;
                        MailText.Replace("[SiteName]", objAppInfoEntitie.SiteName);
                        string MessageSend = BLL.Common.SendMailBravo(Email, MailSubject, MailText.ToString());                     
                    }
                    return Json(new { success = true, Message = "Success" });
                }
                else
                {
                    return Json(new { success = false, message = "Failed" });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "<div class=\"error closable\"> " + ex.Message + "</div>" });
            }
        }


        /// <summary>
        /// Checks the posted code against the session copy. It succeeds only when a code was sent,
        /// its expiry is set and not yet passed, and the strings match exactly. For example, a code
        /// sent at 10:00:00 expires at 10:02:00, so a check at 10:02:01 fails.
        /// </summary>
        public JsonResult VerifyEmailOTP(string OTP)
        {
            // Sets TLS 1.2 on the process-wide ServicePointManager, so this affects outgoing HTTPS
            // calls made from anywhere in the application after this point.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
               
                // The "as" casts turn a missing or differently typed session value into "" or
                // null, so the check below fails instead of throwing.
                string sentOTP = Session["OTPPVal"] as string ?? "";
                DateTime? otpExpires = Session["OTPPValExpires"] as DateTime?;

                // The comparison is exact, so surrounding spaces in the posted OTP make it fail.
                if (sentOTP != "" && otpExpires.HasValue && DateTime.Now <= otpExpires.Value && sentOTP == OTP)
                {
                    // Removing both keys on success makes the code single-use. On failure they
                    // stay, so another attempt inside the window can still pass.
                    Session.Remove("OTPPVal");
                    Session.Remove("OTPPValExpires");
                    // The client learns of success through an "OTPVerified" cookie that lasts one
                    // hour. HttpOnly is false, so page script can read it.
                    Response.Cookies["OTPVerified"].Value = "true";
                    Response.Cookies["OTPVerified"].Expires = System.DateTime.Now.AddHours(1);
                    Response.Cookies["OTPVerified"].HttpOnly = false;
                    return Json(new { success = true, message = "Success" });
                }
                else
                {
                    return Json(new { success = false, message = "Failed" });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "<div class=\"error closable\">" + ex.Message + "</div>" });
            }
        }
        [HttpPost]
        public ActionResult UpdateInvestmentAmount(Investors objInvestor)
        {
            // The check uses the e-mail from the posted model, so the request must carry the
            // logged-in investor's own e-mail to pass.
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }

            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
                // Any code other than 1 comes back to the client as "Status n", for example
                // "Status 0".
                long Status = _Investors.UpdateInvestmentAmount(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorsMySelf(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }

            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
                long Status = _Investors.UpdateInvestorsMySelf(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult EncryptEmail(string email)
        {
            try
            {
               

                // Null and empty input are refused before encryption is attempted.
                if (string.IsNullOrEmpty(email))
                {
                    return Json(new { success = false, message = "Email is required" });
                }

                string encryptedEmail = BLL.Common.EncryptString(email);
                return Json(new { success = true, encryptedEmail = encryptedEmail });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = ex.Message });
            }
        }
        [HttpPost]
        public ActionResult SubmitLaywerDocuments(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            try
            {
              

                objInvestor.UpdatedBy = objInvestor.Email;
                // NewProfileFirstName is set to the string "true" before the BLL call and is not
                // taken from the form.
                objInvestor.NewProfileFirstName = "true";
                long Status = _Investors.FEInvestorsLawyerDocument(objInvestor);
                // Check if the update was successful
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    // Success is still decided by status 1; the fixed "Status 6" in the message
                    // does not reflect the BLL code.
                    return Json(new { success = true, message = "Status 6" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your request.</div>";
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }
            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }
        [HttpPost]
        public ActionResult ProcessPayment(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            try
            {
              
                objInvestor.UpdatedBy = objInvestor.Email;
                string responseMessage = "";
                bool success = false;
                
                // TermsConditions is forced to true before saving, whatever the form sent.
                objInvestor.TermsConditions = true;

                long status = _Investors.FEInvestorsUpdatePaymentConformation(objInvestor);

                // The type is compared in lower case, so "Wire Transfer" is accepted. A null
                // PaymentType makes each comparison false through the ?. operator, so the result
                // is failure. The BLL update has already run even when the type is not one of the
                // three.
                if (status == 1
                    && (objInvestor.PaymentType?.ToLower() == "bank-to-bank transfer"
                    || objInvestor.PaymentType?.ToLower() == "card payment"
                    || objInvestor.PaymentType?.ToLower() == "wire transfer"))
                {
                    responseMessage = "Payment processed successfully.";
                    success = true;
                }
                else
                {
                    responseMessage = "Failed to process your payment.";
                    success = false;
                }

                // A JSON content type or the AJAX request header selects the JSON reply. Both
                // reply forms point to Thankyou, which sends the confirmation mails when
                // requested.
                if (Request.ContentType?.StartsWith("application/json") == true || Request.IsAjaxRequest())
                {
                    // redirectUrl is included even when success is false, so the client decides
                    // whether to follow it.
                    string redirectUrl = Url.Action("Thankyou", "Investors",
                        new { eid = BLL.Common.EncryptString(objInvestor.Email), paymentMethod = objInvestor.PaymentType });

                    return Json(new
                    {
                        success = success,
                        message = responseMessage,
                        redirectUrl = redirectUrl
                    });
                }

                // Normal POST
                TempData["message"] = $"<div class='{(success ? "success" : "error")} closable'>{responseMessage}</div>";
                return RedirectToAction("Thankyou", "Investors",
                    new
                    {
                        eid = BLL.Common.EncryptString(objInvestor.Email),
                        paymentMethod = objInvestor.PaymentType
                    });

            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;

                // Return AJAX error response
                if (Request.ContentType?.StartsWith("application/json") == true || Request.IsAjaxRequest())
                {
                    return Json(new { success = false, message = errorMessage });
                }

                // If normal form submission fails, return error message in TempData
                TempData["message"] = $"<div class='error closable'>{errorMessage}</div>";
                // A normal post that throws re-renders the view for this action with the posted
                // investor instead of redirecting.
                return View(objInvestor);
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorsNewProfile(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
             
                long Status = _Investors.UpdateInvestorsNewProfile(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorsJoint(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }

            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
               
                long Status = _Investors.UpdateInvestorsJoint(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorsCorporation(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
               
                long Status = _Investors.UpdateInvestorsCorporation(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorsIRA(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
               

                long Status = _Investors.UpdateInvestorsIRA(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }





        [HttpPost]
        public ActionResult UpdateInvestorsTrust(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
               

                long Status = _Investors.UpdateInvestorsTrust(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public ActionResult UpdateInvestorConfirmation(Investors objInvestor)
        {
            if (!IsLoggedIn(objInvestor.Email))
            {
                return Json(new { success = false, message = "Please log in again." });
            }
            objInvestor.UpdatedBy = objInvestor.Email;
            try
            {
               

                long Status = _Investors.FEInverstorConformationUpdate(objInvestor);
                if (Status == 1)
                {
                    TempData["message"] = "<div class=\"success closable\">Updated successfully</div>";
                    return Json(new { success = true, message = "Status 1" });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    
                    return Json(new { success = false, message = "Status " + Status.ToString() });
                }

            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return Json(new { success = false, message = "Error" });
            }
        }

        [HttpPost]
        public JsonResult InsertInvestorDocumentsAjax(HttpPostedFileBase file, string eid = "", string DocumentName = "", string InvestorComments = "")
        {
            try
            {
               

                string email = BLL.Common.UnEncryptString(eid);
                int Status = 0;
                Entities.Investors objInvestor = _Investors.GetInvestorsByEmail(email, ref Status);
                // An unknown e-mail, a placeholder record with InvestorId 0, and a session for
                // someone else all get the same "log in again" reply.
                if (objInvestor == null || objInvestor.InvestorId <= 0 || !IsLoggedIn(email))
                {
                    return Json(new { success = false, message = "Invalid investor information. Please log in again." });
                }
                long InvestorId = objInvestor.InvestorId;
                // Every new document starts as "Pending", with the decoded e-mail as both
                // inserting and updating user.
                Entities.InvestorDocuments objInvestorDocuments = new Entities.InvestorDocuments
                {
                    InvestorId = InvestorId,
                    DocumentName = DocumentName,
                    InvestorComments = InvestorComments,
                    InsertedBy = email,
                    InsertedDate = DateTime.UtcNow,
                    UpdatedBy = email,
                    UpdatedDate = DateTime.UtcNow,
                    DocumentStatus = "Pending"
                };
                long DocumentId = 0;

                // As with customer documents, FileName goes in as the extension (".png" for
                // "id.png") or "NA". The BLL returns the stored name by ref, and DocumentId by ref
                // as well.
                string FileName = file == null ? "NA" : Path.GetExtension(file.FileName);
                long Result = _InvestorDocuments.FEInsertInvestorDocuments(objInvestorDocuments, ref FileName, ref DocumentId);

                // Save file if exists
                if (file != null && FileName != "NA")
                {
                    string uploadPath = Path.Combine(ConfigurationManager.AppSettings["uploadPath"], "InvestorDocuments");
                    // The InvestorDocuments folder under uploadPath is created on first use, so a
                    // fresh deployment does not fail on SaveAs.
                    if (!Directory.Exists(uploadPath))
                        Directory.CreateDirectory(uploadPath);

                    string savePath = Path.Combine(uploadPath, FileName);
                    file.SaveAs(savePath);
                }

                if (Result == 1 || Result == 2)
                {
                    // Get the newly inserted document details
                    int RetStatus = 0;
                    // The record is read back by the DocumentId the BLL returned, so the reply
                    // shows stored values such as DocumentUrl rather than the posted ones.
                    Entities.InvestorDocuments newDocument = _InvestorDocuments.GetInvestorDocumentsListById(DocumentId, ref RetStatus);

                    return Json(new
                    {
                        success = true,
                        message = "Document uploaded successfully",
                        document = new
                        {
                            DocumentId = newDocument.DocumentId,
                            DocumentName = newDocument.DocumentName,
                            DocumentUrl = newDocument.DocumentUrl,
                            DocumentStatus = newDocument.DocumentStatus,
                            RejectionReason = newDocument.RejectionReason,
                            InsertedDate = newDocument.InsertedDate.ToString("yyyy-MM-dd HH:mm:ss")
                        }
                    });
                }

                return Json(new { success = false, message = "Error saving document details." });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = ex.Message });
            }
        }
        [HttpGet]
        public JsonResult GetInvestorDocumentsJson(long InvestorId)
        {
            try
            {
                // The requested InvestorId must equal the one LogOn stored in the session;
                // otherwise nothing is listed.
                if (Session["InvestorId"] == null || Convert.ToInt64(Session["InvestorId"]) != InvestorId)
                {
                    // AllowGet is needed on every reply here because MVC refuses to send JSON for
                    // a GET without it.
                    return Json(new { success = false, message = "Invalid investor information. Please log in again." }, JsonRequestBehavior.AllowGet);
                }
                int total = 0;
                List<Entities.InvestorDocuments> lstInvestorDocumentsList = _InvestorDocuments.GetInvestorDocumentsListByVariable(InvestorId, "", "UpdatedDate DESC", 1, 100, ref total);
                
                // Each document is projected to the same field set as the upload reply, with
                // InsertedDate turned into text.
                var result = lstInvestorDocumentsList.Select(doc => new
                {
                    DocumentId = doc.DocumentId,
                    DocumentName = doc.DocumentName,
                    DocumentUrl = doc.DocumentUrl,
                    DocumentStatus = doc.DocumentStatus,
                    RejectionReason = doc.RejectionReason,
                    InsertedDate = doc.InsertedDate.ToString("yyyy-MM-dd HH:mm:ss")
                }).ToList();

                return Json(new { success = true, documents = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        public ActionResult TermsConditions()
        {
            return View();
        }

        /// <summary>
        /// Dashboard for the document and MOU statuses. It has the same eid-to-session check and
        /// lookup as InvestorLogin but renders its own view.
        /// </summary>
        public ActionResult InvestorLoginFinal(string eid = "")
        {

            string emailid = BLL.Common.UnEncryptString(eid);
            if (!IsLoggedIn(emailid))
            {
                return RedirectToAction("Login", "Investors");
            }
            int Status = 0;
            Entities.Investors objInvestors = _Investors.FEGetInvestorsByEmail(emailid, ref Status);
            ViewBag.objInvestors = objInvestors;
            return View();
        }
        /// <summary>
        /// View-only dashboard that LogOn uses for the "Active" status, guarded and loaded the same
        /// way as InvestorLogin.
        /// </summary>
        public ActionResult InvestorLoginFinalViewMode(string eid = "")
        {

            string emailid = BLL.Common.UnEncryptString(eid);
            if (!IsLoggedIn(emailid))
            {
                return RedirectToAction("Login", "Investors");
            }
            int Status = 0;
            Entities.Investors objInvestors = _Investors.FEGetInvestorsByEmail(emailid, ref Status);
            ViewBag.objInvestors = objInvestors;
            return View();
        }

        [HttpGet]
        public ActionResult DownloadDocument(long documentId)
        {
            try
            {
                
                // Validate user is logged in
                if (Session["InvestorId"] == null || Session["email"] == null)
                {
                    // Debug.WriteLine is written only in debug builds, so in release the redirect
                    // is the only effect.
                    System.Diagnostics.Debug.WriteLine("⚠️ Session lost during document preview");
                    return RedirectToAction("Login", "Investors");
                }

                long loggedInInvestorId = Convert.ToInt64(Session["InvestorId"]);
                string loggedInEmail = Session["email"].ToString();

                // Get document from database
                int Status = 0;
                // Status from this lookup is not read; a null document is treated as not found.
                Entities.InvestorDocuments document = _InvestorDocuments.GetInvestorDocumentsListById(documentId, ref Status);
                
                if (document == null)
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Document not found.";
                    return RedirectToAction("InvestorLoginFinal", "Investors", new { eid = BLL.Common.EncryptString(loggedInEmail) });
                }
                // Validate document belongs to logged-in investor
                if (document.InvestorId != loggedInInvestorId)
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Access denied - This document does not belong to you.";
                    return RedirectToAction("InvestorLoginFinal", "Investors", new { eid = BLL.Common.EncryptString(loggedInEmail) });
                }

                // File path from database
                string filePath = Path.Combine(
                    System.Configuration.ConfigurationManager.AppSettings["uploadPath"],
                    "InvestorDocuments",
                    document.DocumentUrl
                );

                // Check if file exists
                if (!System.IO.File.Exists(filePath))
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "File not found on server.";
                    return RedirectToAction("InvestorLoginFinal", "Investors", new { eid = BLL.Common.EncryptString(loggedInEmail) });
                }

                // Get content type
                string contentType = GetContentType(Path.GetExtension(filePath));

                // Get file name
                string fileName = Path.GetFileName(document.DocumentUrl);

                // Set headers for inline display
                var contentDisposition = new ContentDisposition
                {
                    Inline = true, // Display inline instead of download
                    FileName = fileName
                };

                // Content-Disposition is set by hand to inline with the stored file name. File is
                // then called without a download name, so MVC adds no Content-Disposition of its
                // own and this header is the only one.
                Response.AppendHeader("Content-Disposition", contentDisposition.ToString());
                
                // Return file
                return File(filePath, contentType);
            }
            catch (Exception ex)
            {
                
                TempData["messageType"] = "error";
                TempData["message"] = "Error accessing document: " + ex.Message;
                // Any exception sends the user to Login with the error text, even when the session
                // is still valid.
                return RedirectToAction("Login", "Investors");
            }
        }

        /// <summary>
        /// Maps a file extension to a MIME type, ignoring case, so ".JPG" and ".jpeg" both give
        /// "image/jpeg". An empty extension or any extension not listed gives
        /// "application/octet-stream".
        /// </summary>
        private string GetContentType(string extension)
        {
            switch (extension.ToLower())
            {
                case ".pdf": return "application/pdf";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".doc": return "application/msword";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                default: return "application/octet-stream";
            }
        }
    }
}
