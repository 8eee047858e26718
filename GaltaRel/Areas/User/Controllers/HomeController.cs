/*
 * Serves the user area's home page and its contact flows. Index loads app info and five
 * page-detail objects in one business-layer call and hands them to the view through ViewBag.
 * Contact enquiries come in two ways: insertContactusjson stores the enquiry and sends a templated
 * mail, answering in JSON. ContactUs handles the form post and runs honeypot, model-state,
 * reCAPTCHA and cookie checks before storing. ContactUsNew must be served first, since it issues
 * the validation cookie that ContactUs compares with the posted ValidationCode; outcomes reach the
 * next page as HTML snippets in TempData.
 */
using ClosedXML;
using GaltaRel.BLL;
using GaltaRel.DAL;
using GaltaRel.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using static GaltaRel.Entities.Enums;

namespace GaltaRel.Areas.User.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Business-layer helpers live on the controller instance, which MVC by default creates per
        /// request.
        /// </summary>
        GaltaRel.BLL.AppInfo _AppInfo = new GaltaRel.BLL.AppInfo();
        GaltaRel.BLL.Enquiries _Enquiries = new GaltaRel.BLL.Enquiries();

        // GET: User/Home
        public ActionResult Index(string str = "", string type = "", string ttype = "",
            long ChapterId = 0, string cname = "", string w = "")
        {
            string url = Request.Url.AbsoluteUri;

            GaltaRel.Entities.AppInfo objAppInfo = new GaltaRel.Entities.AppInfo();
            PageDetails objScalingInnerPages = new PageDetails();
            PageDetails objInvestersInnerPages = new PageDetails();
            PageDetails objJoinourInnerPages = new PageDetails();
            PageDetails objWhatCanbeInnerPages = new PageDetails();
            PageDetails objTaltalixRoboticsInnerPages = new PageDetails();

            int flag = 0;
            try
            {
                // One call fills all five page objects, objAppInfo and flag through ref
                // parameters, so they must be created beforehand rather than left null.
                _AppInfo.InvestorsFEFinalGetListInitialLoad(ref objScalingInnerPages, ref objInvestersInnerPages,
                    ref objJoinourInnerPages, ref objWhatCanbeInnerPages, ref objTaltalixRoboticsInnerPages,
                    ref objAppInfo, ref flag);
            }
            catch (Exception ex)
            {
                // TempData survives one redirect, so the next request can read this HTML message.
                TempData["message"] = "<div class=\"error1 closable\">" + ex.Message + "</div>";
                return RedirectToAction("Error404", "Error");
            }

            ViewBag.objAppInfo = objAppInfo;

            // Query values go to the view unchanged; their defaults are empty strings and zero.
            ViewBag.str = str;
            ViewBag.ChapterId = ChapterId;
            ViewBag.cname = cname;
            ViewBag.w = w;
            ViewBag.objScalingInnerPages = objScalingInnerPages;
            ViewBag.objInvestersInnerPages = objInvestersInnerPages;
            ViewBag.objJoinourInnerPages = objJoinourInnerPages;
            ViewBag.objWhatCanbeInnerPages = objWhatCanbeInnerPages;
            ViewBag.objTaltalixRoboticsInnerPages = objTaltalixRoboticsInnerPages;

            return View();
        }

        // Contact Us Page
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult insertContactusjson(GaltaRel.Entities.Enquiries objEnquiry)
        {
            long enquiryId = 0;
            try
            {
                // InsertEnquiries reports its outcome as a number and sets enquiryId by reference;
                // both 1 and 2 count as success here, and ContactUs treats them as sent and
                // updated.
                long status = _Enquiries.InsertEnquiries(objEnquiry, ref enquiryId);
                if (status == 1 || status == 2)
                {
                    // ✅ Fetch mail template from table
                    var mailTemplateBLL = new GaltaRel.BLL.MailTemplates();
                    int flag = 0;
                    // Loads the mail template by name and id 20; if none is found, the enquiry has
                    // already been stored when the failure is returned.
                    var template = mailTemplateBLL.GetMailTemplateById("Our CEO Live Chat", 20, ref flag);

                    if (template == null)
                    {
                        return Json(new { success = false, message = "Mail template not found." });
                    }

                    // ✅ Build mail body using placeholder replacement
                    var mailBody = new StringBuilder(template.Description ?? "");
                    // Both URL placeholders take the same baseurl setting; if that setting is
                    // absent, StringBuilder.Replace removes the placeholders.
                    mailBody.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                            .Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"])
                            .Replace("[ApplicationName]", "Taltalix Robotics");

                    // ✅ Send mail
                    string mailStatus = Common.SendMailBravo(objEnquiry.Email, template.Subject, mailBody.ToString());

                    

                    TempData["message"] = "<div class=\"success closable\">Inserted/Updated successfully</div>";
                    // The message carries the raw status, e.g. "Status 2" after an update.
                    return Json(new { Status = true, message = "Status " + status });
                }
                else
                {
                    TempData["message"] = "<div class=\"error closable\">Failed processing your Request.</div>";
                    return Json(new { Status = false, message = "Status " + status });
                }
            }
            catch (Exception ex)
            {
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                // Any exception, including one raised while sending mail after the insert, is
                // reported as Status false.
                return Json(new { Status = false, message = "Error" });
            }
        }

        public ActionResult Thankyou()
        {
            return View();
        }

        public ActionResult ContactUsNew()
        {
            // Format "N" gives 32 hex digits with no dashes, and the first 16 are kept as the
            // code.
            string validationCode = Guid.NewGuid().ToString("N").Substring(0, 16);

            // Create cookie with HttpOnly flag
            HttpCookie validationCookie = new HttpCookie("FormValidationCode", validationCode)
            {
                HttpOnly = true,
                Secure = Request.IsSecureConnection
            };

            Response.Cookies.Add(validationCookie);
            // The same code goes to the view, so the form can post it back for comparison with the
            // cookie.
            ViewBag.ValidationCode = validationCode;

            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> ContactUs(GaltaRel.Entities.Enquiries objEnquiry, string Notifications = "", string recaptchaToken = "",string Honeypot="", string ValidationCode = "")
        {
            // Log entries are gathered in a list and stored as one XML document per report.
            List<LogReport> lstLog = new List<LogReport>();
            LogReport objLog = new LogReport();
            GaltaRel.BLL.Users Users = new GaltaRel.BLL.Users();
            long LogID = 0;

            try
            {
                // Any non-blank honeypot value is logged with the submitted name and redirects
                // back to the form without storing anything.
                if (!string.IsNullOrWhiteSpace(Honeypot))
                {
                    objLog.LogTitle = "ContactUs";
                    objLog.LogDescription = "Honeypot Bot activity detected - (" + objEnquiry.Name + " )";
                    lstLog.Add(objLog);

                    if (lstLog != null && lstLog.Count > 0)
                    {
                        LogReport LogReport = new LogReport();
                        // The log list is serialized to XML before insertion; LogID receives the
                        // new log row's id.
                        LogReport.XMLLogCounts = Common.CreateXMLForObject(lstLog);
                       
                        LogID = Users.InsertLogReport(LogReport);
                        LogReport = null;
                    }

                    ModelState.AddModelError("", "Bot activity detected.");
                    return RedirectToAction("ContactUsNew", "Home");
                }

                // Detect client-side validation overrides: a client that says it passed keeps the server's errors
                if (Request.Form["ClientValidationStatus"] == "true" && !ModelState.IsValid)
                {
                    ModelState.AddModelError("", "Client-side validation override detected.");
                }

                // Invalid model state is logged with the name and sends the user back to the form.
                if (!ModelState.IsValid)
                {

                    objLog.LogTitle = "ContactUs";
                    objLog.LogDescription = "Validate model state Failed - (" + objEnquiry.Name + ")";
                    lstLog.Add(objLog);

                    if (lstLog != null && lstLog.Count > 0)
                    {
                        LogReport LogReport = new LogReport();
                        LogReport.XMLLogCounts = Common.CreateXMLForObject(lstLog);
                  
                        LogID = Users.InsertLogReport(LogReport);
                        LogReport = null;
                    }

                    return RedirectToAction("ContactUsNew", "Home");
                }

                string siteKey = ConfigurationManager.AppSettings["ReCaptcha.SiteKey"];

                var showCaptcha = ConfigurationManager.AppSettings["ShowCapcha"];
                var captchaResponse = Request["g-recaptcha-response"];
                var currentDomain = Request.Url.Host;

                // The token is always checked against the current host, and the result is then
                // overridden when ShowCapcha is exactly "No" (case-sensitive).
                bool isValidCaptcha = await Common.ValidateCaptchaAsync(captchaResponse, currentDomain);
                if (showCaptcha == "No")
                {
                    isValidCaptcha = true;
                }

                if (!isValidCaptcha)
                {
                    TempData["message"] = "<div class=\"error closable\">reCAPTCHA validation failed. Please try again.</div>";
                    return RedirectToAction("ContactUsNew", "Home");
                }

                // ContactUsNew sets this cookie; a post made without loading that page first, or
                // after the cookie is gone, fails here.
                var cookie = Request.Cookies["FormValidationCode"];
                if (cookie == null || string.IsNullOrEmpty(cookie.Value))
                {
                    TempData["message"] = "<div class=\"error closable\">Security validation failed.</div>";
                     return RedirectToAction("ContactUsNew", "Home");
                }

                // Exact ordinal match; because an empty cookie was already rejected, an omitted
                // ValidationCode (default "") cannot pass.
                if (cookie.Value != ValidationCode)
                {
                    TempData["message"] = "<div class=\"error closable\">Security validation failed.</div>";
                      return RedirectToAction("ContactUsNew", "Home");
                }

                // A null Name also enters this branch, since null is not equal to "".
                if (objEnquiry.Name != "")
                {
                    long EnquiryID = 0;
                    // Status 1 means a new enquiry and 2 an update; both lead to the Thankyou
                    // page.
                    long status = _Enquiries.InsertEnquiries(objEnquiry, ref EnquiryID);
                    if (status == 1)
                    {
                        TempData["message"] = "<div class=\"success closable\">Sent your enquiry successfully</div>";
                        return RedirectToAction("Thankyou", "Home");
                    }
                    else if (status == 2)
                    {
                        TempData["message"] = "<div class=\"success closable\">Updated Enquiry Details Successfully</div>";
                        return RedirectToAction("Thankyou", "Home");
                    }
                    // Any other status returns the user to the form with an error.
                    TempData["message"] = "<div class=\"error closable\">Failed uploading Enquiry Details.</div>";
                    return RedirectToAction("ContactUsNew", "Home");

                }

                // Reached only when Name is exactly the empty string; the insert and status
                // handling are the same as above.
                if (ModelState.IsValid)
                {
                    long EnquiryID = 0;
                    long status = _Enquiries.InsertEnquiries(objEnquiry, ref EnquiryID);
                    if (status == 1)
                    {
			            TempData["message"] = "<div class=\"success closable\">Sent your enquiry successfully</div>";
                        return RedirectToAction("Thankyou", "Home");
                    }
                    else if (status == 2)
                    {
                        TempData["message"] = "<div class=\"success closable\">Updated Enquiry Details Successfully</div>";
                        return RedirectToAction("Thankyou", "Home");
                    }
                }
                // Falls through to this error when the second insert returns neither 1 nor 2.
                TempData["message"] = "<div class=\"error closable\">Failed uploading Enquiry Details.</div>";
                return RedirectToAction("ContactUsNew", "Home");

            }
            catch (Exception ex)
            {
                // The exception text is shown on the form page after the redirect.
                TempData["message"] = "<div class=\"error closable\">" + ex.Message + "</div>";
                return RedirectToAction("ContactUsNew", "Home");
            }
        }

    }
}
