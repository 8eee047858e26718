/*
 * Handles sign-in, sign-out, password change and reset, account activation and a few AJAX helpers
 * for the admin area, sending all user and mail-template lookups through the two business-layer
 * objects held in fields. A successful log-on fills several session keys and issues two cookies:
 * "UserCookie", which holds an encrypted forms-authentication ticket whose user data is the role
 * name, and the standard forms-authentication cookie. The nested AuthorizeAttribute reads
 * "UserCookie" back and redirects to LogOn when the ticket has no user data, so actions marked
 * with it rely on LogOn having run first. LogOff removes that cookie, signs out and clears the
 * session. Most actions report outcomes through a TempData "messageType"/"message" pair or a
 * ViewBag HTML fragment, then redirect or render a view.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using GaltaRel.Entities;
using GaltaRel.BLL;
using System.Web.Routing;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using GaltaRel.Models;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class AccountController : Controller
    {

        /// <summary>
        /// New instances are created with each controller instance; every user lookup, password
        /// read or write, unlock and activation update in this controller goes through _user.
        /// </summary>
        BLL.Users _user = new BLL.Users();
        BLL.MailTemplates _MailTemplates = new BLL.MailTemplates();


        /// <summary>
        /// The str value picks a banner: "session" and "noaccess" put an HTML alert in
        /// ViewBag.Message, while any other value, such as "Admin" from AuthorizeAttribute or "emp"
        /// from LogOff, leaves it unset; t is passed to the view unchanged.
        /// </summary>
        public ActionResult LogOn(string str = "",string t="")
        {

            if (str == "session")
            {
                ViewBag.Message = "<div class=\"alert alert-danger alert-dismissable\">Session Expired.</div>";
            }

            if (str == "noaccess")
            {
                ViewBag.Message = "<div class=\"alert alert-danger alert-dismissable\">Admin need to provide role access.</div>";
            }

            ViewBag.t = t;

            return View();
        }

        /// <summary>
        /// Checks run in order: the user exists with a nonzero id and a role other than "EndUser",
        /// the account is approved, a stored password was read (isvalidpwd == 1), and the encrypted
        /// trimmed input equals the stored string. Unknown email, EndUser role, unreadable password
        /// and mismatch all share one message; only an unapproved account gets its own. Every
        /// failure redirects to GET LogOn with str set to model.Ltype.
        /// </summary>
        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            try
            {
                int temp = 0;
                // The temp status is not checked here; the null and UserId tests decide whether
                // the user exists.
                Entities.Users objusers = _user.GetUserByEmail(model.Email, ref temp);

                if (objusers != null && objusers.UserId != 0 && objusers.RoleName != "EndUser")
                {
                    if (objusers.IsApproved)
                    {
                        int isvalidpwd = 0;
                        string password = _user.GetPassword(objusers.UserId, ref isvalidpwd);
                        if (isvalidpwd == 1)
                        {
                            // The match is done on encrypted text, so EncryptPassword must give
                            // the same output for the same input; trimming means leading or
                            // trailing spaces typed in the password are ignored.
                            string encpwd = Password.EncryptPassword(model.Password.Trim());
                            if (encpwd == password)
                            {
                                {
                                    // "username" comes from the identity already on this request,
                                    // not from the user just authenticated, because the new forms
                                    // cookie only takes effect on later requests; the other keys
                                    // come from the user record, and empid and vendorid are reset
                                    // to 0.
                                    Session["username"] = HttpContext.User.Identity.Name.ToString();
                                    Session["UserName"] = objusers.FirstName;
                                    Session["name"] = objusers.FirstName;
                                    Session["email"] = objusers.Email;
                                    Session["userrole"] = objusers.RoleName;
                                    Session["userid"] = objusers.UserId;


                                    Session["empid"] = 0;
                                    Session["vendorid"] = 0;
                                    // Ticket version 1, named by email, valid for two days from
                                    // now in UTC, persistent per RememberMe, with the role name as
                                    // user data. AuthorizeAttribute treats non-empty user data as
                                    // signed in, so a user whose role name is empty would be sent
                                    // back to LogOn.
                                    FormsAuthenticationTicket authticket = new FormsAuthenticationTicket(1, objusers.Email,
                                    DateTime.UtcNow, DateTime.UtcNow.AddDays(2), model.RememberMe, objusers.RoleName);
                                    string encticket = FormsAuthentication.Encrypt(authticket);
                                    HttpCookie cookie = new HttpCookie("UserCookie", encticket);
                                    // The cookie's own expiry, 48 hours in local time, is set
                                    // apart from the ticket's expiry; both come to two days.
                                    cookie.Expires = System.DateTime.Now.AddHours(48);
                                    HttpContext.Response.Cookies.Add(cookie);

                                    // Issues the standard forms-authentication cookie for the
                                    // email alongside UserCookie; the user is then sent to
                                    // Investors/Index.
                                    FormsAuthentication.RedirectFromLoginPage(objusers.Email, model.RememberMe);

                                    return RedirectToAction("Index", "Investors");
                                }
                            }
                            else
                            {
                                TempData["messageType"] = "error";
                                TempData["message"] = "Email or password is incorrect.";
                            }

                        }
                        else
                        {
                            TempData["messageType"] = "error";
                            TempData["message"] = "Email or password is incorrect.";

                        }
                    }
                    else
                    {
                        TempData["messageType"] = "success";
                        TempData["message"] = "Your status has been deactivated.Please contact to admin.";
                    }
                }
                else
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Email or password is incorrect.";
                }

            }
            catch (Exception ex)
            {
                // Any exception message is shown as is; for example a null model.Password makes
                // Trim throw, and that message is displayed.
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }

            return RedirectToAction("LogOn", "Account", new { str = model.Ltype });

        }
       

        /// <summary>
        /// The role must be read before ClearSession empties the session. A role containing
        /// "Employer", for example "Employer" or "SubEmployer", gives ltype "emp", which is passed
        /// to LogOn as str; any other role gives an empty str.
        /// </summary>
        public ActionResult LogOff()
        {

            HttpCookie reqCookies = Request.Cookies["UserCookie"];
            string srole = Session["userrole"]?.ToString();
            string ltype = "";
          
            if (!string.IsNullOrEmpty(srole))
            {

                if (srole.Contains("Employer"))
                {
                    ltype = "emp";
                }
                
            }


            // Decrypt only checks that the cookie can be read, and its result is discarded. A
            // CryptographicException from a tampered or stale cookie leads to the same cleanup and
            // redirect as the normal path.
            try
            {
                if (reqCookies != null)
                {
                    var ticket = FormsAuthentication.Decrypt(reqCookies.Value);
                }


            }
            catch
                (CryptographicException)
            {
                ClearAuthCookie();
                FormsAuthentication.SignOut();
                ClearSession();
                return RedirectToAction("LogOn", "Account", new {str =ltype});
            }


            ClearAuthCookie();
            FormsAuthentication.SignOut();
            ClearSession();
            return RedirectToAction("LogOn", "Account", new { str = ltype });
        }

        /// <summary>
        /// A browser replaces a cookie only when the new one has the same name and path, so the
        /// expired copy uses FormsCookiePath; nothing is sent when the request carried no
        /// UserCookie.
        /// </summary>
        private void ClearAuthCookie()
        {
            if (Request.Cookies["UserCookie"] != null)
            {
                var c = new HttpCookie("UserCookie");
                c.Expires = DateTime.Now.AddDays(-1);
                c.Path = FormsAuthentication.FormsCookiePath;
                Response.Cookies.Add(c);
            }
        }
        /// <summary>
        /// Clear and RemoveAll empty the session for the rest of this request, Abandon ends it so
        /// the next request starts a new session, and setting User to null leaves no identity for
        /// any code that runs later in this request.
        /// </summary>
        private void ClearSession()
        {
            Session.Clear();
            Session.RemoveAll();
            Session.Abandon();
            HttpContext.User = null;
        }

        /// <summary>
        /// This nested class is distinct from System.Web.Mvc.AuthorizeAttribute and is applied as
        /// AccountController.Authorize to avoid the name clash. It checks only that the UserCookie
        /// ticket has user data and does not test which role it holds; a missing cookie or ticket
        /// gives null through ?. and redirects to LogOn with str "Admin".
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                if (string.IsNullOrEmpty(Models.SessionClass.UserTicket(filterContext.HttpContext.Request.Cookies["UserCookie"])?.UserData))
                {
                    UrlHelper url = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(url.Action("LogOn", "Account",new {str="Admin" }));
                }
                // The base call runs on both paths; a Result set above already stops the action
                // from running.
                base.OnActionExecuting(filterContext);
            }
        }



        /// <summary>
        /// Needs the custom cookie check, the session filter and an anti-forgery token. A posted
        /// UserId of 0 skips every check and redirects to Profile with no message. The old password
        /// is compared in encrypted form, as in LogOn, and a ChangePassword return of 1 counts as
        /// success; the three failure cases share one message.
        /// </summary>
        [AccountController.Authorize]
        [Models.SessionClass.SessionExpireFilter]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            try
            {
                if (model.UserId != 0)
                {
                    int temp1 = 0;
                    string dbpassword = _user.GetPassword(model.UserId, ref temp1);
                    if (temp1 == 1)
                    {
                        string oldpwd = Password.EncryptPassword(model.OldPassword.Trim());
                        if (oldpwd == dbpassword)
                        {
                            string pwd = Password.EncryptPassword(model.NewPassword.Trim());

                            long temp = _user.ChangePassword(model.UserId, pwd);
                            if (temp == 1)
                            {
                                TempData["messageType"] = "success";
                                TempData["message"] = "Password changed successfully.";
                            }
                            else
                            {
                                TempData["messageType"] = "error";
                                TempData["message"] = "The current password is incorrect or the new password is invalid.";
                            }

                        }
                        else
                        {
                            TempData["messageType"] = "error";
                            TempData["message"] = "The current password is incorrect or the new password is invalid.";
                        }
                    }
                    else
                    {
                        TempData["messageType"] = "error";
                        TempData["message"] = "The current password is incorrect or the new password is invalid.";
                    }
                }

                // Every outcome returns to Profile, which can show the TempData message.
                return RedirectToAction("Profile", "Account");
            }
            catch
            {
                TempData["messageType"] = "error";
                TempData["message"] = "Failed transaction.";
                return RedirectToAction("Profile", "Account");
            }
        }


        /// <summary>
        /// Loads the record for the forms identity name, which LogOn sets to the email; temp == 1
        /// is taken as success. Any other status redirects to Home with an HTML message, while an
        /// exception still renders the view with ViewBag.objuser unset.
        /// </summary>
        [AccountController.Authorize]
        public ActionResult Profile()
        {
            try
            {
                int temp = 0;
                Entities.Users objuser = _user.GetUserByEmail(HttpContext.User.Identity.Name.ToString(), ref temp);
                if (temp == 1)
                {
                    ViewBag.objuser = objuser;
                }
                else
                {
                    TempData["message"] = "<div class=\"alert alert-danger alert-dismissable\">Failed transaction.</div>";
                    return RedirectToAction("Index", "Home");
                }
            }
            catch
            {
                TempData["message"] = "<div class=\"alert alert-danger alert-dismissable\">Failed transaction.</div>";
            }

            return View();
        }
     
        /// <summary>
        /// Needs no sign-in. The email counts as unknown only when UserId is 0 and the returned
        /// Email also differs from the input. If the lookup returns null, reading UserId throws and
        /// the catch shows the exception message.
        /// </summary>
        [HttpPost]
        public ActionResult ForgotPassword(string Email = "",string Ftype="")
        {
            try
            {
                int temp = 0;
                Entities.Users objUser = new Entities.Users();
                objUser = _user.GetUserByEmail(Email, ref temp);
                if (objUser.UserId == 0 && objUser.Email != Email)
                {
                    TempData["messageType"] = "error";
                    TempData["message"] = "Email is not valid.";
                }
                else
                {

                    // Only locked SuperAdmin accounts are unlocked before the reset; other locked
                    // accounts get a new password but stay locked, and the result of UnlockUser is
                    // not checked.
                    if (objUser.IsLockedOut && objUser.RoleName.Contains("SuperAdmin"))
                    {
                        long unlock = _user.UnlockUser(objUser.UserId);
                    }

                    // The 8-character plain password is kept only for the mail, and the encrypted
                    // form is stored. The password is changed before the template is fetched, so
                    // if the template lookup returns null the new password is stored, no mail is
                    // sent, and the success message still shows.
                    string newPasswordgen = Common.GetRandomString(8);
                    string encryptPassword = Password.EncryptPassword(newPasswordgen);

                    long uspwd = _user.ChangePassword(objUser.UserId, encryptPassword);
                    if (uspwd == 1)
                    {
                        // temp is reused as the status for the template lookup.
                        Entities.MailTemplates temptemplate = _MailTemplates.GetMailTemplateById("Forgot Password", 5, ref temp);
                        if (temptemplate != null)
                        {
                            StringBuilder bodytext = new StringBuilder();
                            bodytext.Append(temptemplate.Description);
                            // The baseurl and adminemailid app settings must exist, or ToString
                            // throws and the catch shows the exception message after the password
                            // has already been changed.
                            bodytext.Replace("[usersiteurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"].ToString());
                            bodytext.Replace("[baseurl]", System.Configuration.ConfigurationManager.AppSettings["baseurl"].ToString());
                            bodytext.Replace("[TEmail]", System.Configuration.ConfigurationManager.AppSettings["adminemailid"].ToString());
                            bodytext.Replace("[NewUserEmail]", objUser.Email);
                            bodytext.Replace("[UserName]", objUser.FirstName + " " + objUser.LastName);
                            bodytext.Replace("[Password]", newPasswordgen);
                            Common.SendMailBravo(objUser.Email, temptemplate.Subject, bodytext.ToString());
                        }

                        TempData["messageType"] = "success";
                        TempData["message"] = "Password details sent to Email Id registered.";
                    }
                    else
                    {
                        TempData["messageType"] = "error";
                        TempData["message"] = "Failed generating password.";
                    }
                }
            }
            catch (Exception ex)
            {
                TempData["messageType"] = "error";
                TempData["message"] = ex.Message;
            }

            // Ftype is sent back as str so LogOn can show the matching banner.
            return RedirectToAction("LogOn", "Account", new { str=Ftype });
        }

        /// <summary>
        /// Handles activation links without sign-in; the links built here put FirstName in name and
        /// either "reactivate" or the registration GUID in id. A "reactivate" id issues a new GUID
        /// and mails a link. An id that matches the GUID of a user who is not yet activated resets
        /// the password, activates the account and mails the details. Other cases only set a
        /// message.
        /// </summary>
        public ActionResult UserValidate(string name, string id = "")
        {
            try
            {
                int error = 0;
                Entities.Users obuser = _user.GetUserByUserName(name, ref error);

                // A record whose FirstName is null is treated as a removed account.
                if (obuser.FirstName != null)
                {
                    // An error value of -1 marks a failed lookup.
                    if (error != -1 && obuser != null)
                    {
                        //user reactivation request
                        if (id == "reactivate")
                        {
                            // A new GUID is stored with activation set to "false", so any earlier
                            // link no longer matches. baseurl is joined directly to "Admin/...",
                            // so it is expected to end with a slash.
                            Guid guid = Common.generateGUID();

                            obuser.IsActivated = false;
                            obuser.RegistrationGUID = guid;
                            long isreactivate = _user.UpdateRegistrationGUID(obuser.UserId, "false", guid);

                            if (isreactivate != -1)
                            {
                                StringBuilder bodyText = new StringBuilder();
                                bodyText.Append("<p>Dear " + obuser.FirstName + ", <br /><br />" +
                                    "Request for reactivation is accepted, please find the activation link <a href=\"" +
                                    ConfigurationManager.AppSettings["baseurl"] + "Admin/Account/UserValidate?name=" +
                                    obuser.FirstName + "&id=" + guid.ToString() + "\">here</a>. <br />");
                                bodyText.Append("Thank You,<br />Professional  Team</p>");

                                Common.SendMail(obuser.Email, "Account Reactivation Link - Professional  Team", bodyText.ToString());
                                ViewBag.message = "<div >Activation details sent to mail.</div>";

                            }
                            else
                            {
                                ViewBag.message = "<div >Failed reactivating account.</div>";
                            }

                        }
                        else
                        {
                            // Activation needs a user who is not yet activated and a non-empty
                            // GUID. The GUID is compared as text in Guid.ToString() form, lower
                            // case with hyphens, so an upper-case or braced form of the same GUID
                            // does not match.
                            if (obuser.IsActivated == false && obuser.RegistrationGUID != System.Guid.Empty)
                            {
                                if (obuser.RegistrationGUID.ToString() == id)
                                {
                                    //time to active and send default password //
                                    string newPassword = Password.GetUniqueKey(8);
                                    // Any existing password is replaced. On success the GUID is
                                    // set to Guid.Empty and the account is marked active, so
                                    // opening the same link again reaches the "already activated"
                                    // branch. If ChangePassword returns -1, no message is set.
                                    string password = Password.EncryptPassword(newPassword);

                                    long isvalue = _user.ChangePassword(obuser.UserId, password);
                                    if (isvalue != -1)
                                    {
                                        long activeuser = _user.UpdateRegistrationGUID(obuser.UserId, "true", System.Guid.Empty);


                                        StringBuilder bodyText = new StringBuilder();

                                        // message to user
                                        bodyText.Append("<p>Dear " + obuser.FirstName + ", <br /><br />" +
                                           "Your account is activated and password is reset, please find the details below. <br />");
                                        bodyText.Append("<br />Email: " + obuser.Email + "<br />Password: " + newPassword +
                                            " <br /><br /><a href=\"" + ConfigurationManager.AppSettings["baseurl"] + "Admin/Account/LogOn\">Click here to Login.</a><br /><br />");
                                        bodyText.Append("Thank You,<br />Professional  Team</p>");
                                        Common.SendMail(obuser.Email, "Activation Details From Professional  Team", bodyText.ToString());

                                        ViewBag.message = "<div >Hi " + obuser.FirstName + ", <br/> Your account is activated successfully. Futher details are posted to mail registered.</div>";
                                    }
                                }
                                else
                                {
                                    // The relative href resolves against the current URL and
                                    // points back to this action with id=reactivate.
                                    ViewBag.message = "<div >Activation link is not valid. Please try <a href=\"UserValidate?name=" +
                                        obuser.FirstName + "&id=reactivate\">reactivating</a> account.</div>";
                                }
                            }
                            else
                            {
                                // Shown both for activated users and for users who are not
                                // activated but have an empty GUID.
                                ViewBag.message = "<div >User is already activated. <br/>Please click here to <a class=\"red-t\" href='" + Url.Action("LogOn", "Account") + "'>login</a></div>";
                            }
                        }



                    }
                    else
                    {
                        ViewBag.message = "<div >Invalid activation link. Please try again from mail.</div>";
                    }
                }
                else
                {
                    ViewBag.message = "<div >Your account has been removed. So please contact to admin.</div>";
                }


            }
            catch
            {
                ViewBag.message = "<div class=\"alert alert-danger alert-dismissable\">Failed transaction.</div>";
            }
            return View();
        }


        /// <summary>
        /// The email is available when no user has it (UserId 0) or when it belongs to the same
        /// user. For example, user 7 keeping its own email gets true, and an email owned by user 9
        /// gets false.
        /// </summary>
        [AccountController.Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult CheckProfileEmailAvailability(long UserId, string Email)
        {
            try
            {
                int temp = 0;
                Entities.Users objuser = _user.GetUserByEmail(Email, ref temp);

                bool response = objuser.UserId == UserId || objuser.UserId == 0;

                return Json(new { success = true, available = response, message = "" });
            }
            catch
            {
                return Json(new { success = false, message = "<div class=\"alert alert-danger alert-dismissable\">Failed transaction.</div>" });
            }
        }

        public CaptchaImageResult ShowCaptchaImage()
        {
            return new CaptchaImageResult();
        }

        [AccountController.Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult GetCaptcha()
        {
            try
            {
                // If "captchastring" is not in the session, ToString on null throws and the catch
                // returns success false with that exception message.
                string cptch = HttpContext.Session["captchastring"].ToString();
                
                return Json(new { success = true, stat = cptch, message = "" });
            }
            catch (System.Exception ex)
            {
                return Json(new { success = false, stat = "error", message = ex.Message });
            }
        }

        [AccountController.Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult GerPassword(string Password)
        {
            try
            {
              // Returns in stat whatever UnEncryptPassword yields for the posted string; any
              // exception gives success false.
              string plainPassword = BLL.Password.UnEncryptPassword(Password);

                return Json(new { success = true, stat = plainPassword, message = "" });
            }
            catch (System.Exception ex)
            {
                return Json(new { success = false, stat = "error", message = ex.Message });
            }
        }

        /// <summary>
        /// JSON on GET needs AllowGet. Each call is a request that uses session state, which
        /// restarts the session's idle timeout.
        /// </summary>
        [HttpGet]
        public ActionResult KeepSessionAlive()
        {
            return Json(new { success = true }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Only renders the view, with no checks.
        /// </summary>
        public ActionResult Unauthorized()
        {
            return View();
        }

    }
}
