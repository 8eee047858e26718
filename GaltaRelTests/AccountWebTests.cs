using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using BLL = GaltaRel.BLL;

namespace GaltaRel.Tests
{
    /// <summary>
    /// The admin account pages (Admin/Account) through the running site. Each test signs in or
    /// creates its own admin user (BLL.Users.InsertUser, role SuperAdmin) with a unique e-mail.
    /// </summary>
    public class AccountWebTests
    {
        /// <summary>
        /// Relative to Site.Url, and joined with action names.
        /// </summary>
        private const string A = "Admin/Account/";

        /// <summary>A new SuperAdmin user with that password; returns its e-mail.</summary>
        private static string NewAdmin(string password, bool approved = true, bool activated = true, string roleIds = "1")
        {
            // Twelve hex characters keep each user unique; the tests later read them back as the
            // first 12 characters of the e-mail.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 12);
            var user = UsersTests.NewUser(tag);
            user.RoleIds = roleIds;
            user.IsApproved = approved;
            user.IsActivated = activated;
            // Stored in encrypted form, the same way sign-in compares it.
            user.Password = BLL.Password.EncryptPassword(password);
            long id = 0;
            // InsertUser returns 1 on success; anything else fails the test here.
            Assert.Equal(1, new BLL.Users().InsertUser(user, null, null, ref id));
            return user.Email;
        }

        private static void SignsIn(string email, string password)
        {
            using (var site = new Site())
            {
                var response = site.Post(A + "LogOn", "Email", email, "Password", password);
                // Only a successful admin sign-in redirects to /Admin/Investors.
                Assert.Equal("/Admin/Investors", response.Headers.Location.OriginalString);
            }
        }

        /// <summary>The newest mail to that address with that subject: its body.</summary>
        private static string MailBody(string email, string subject)
        {
            // First throws if no mail with that subject has arrived.
            var mail = Site.MailsTo(email).First(m => (string)m["subject"] == subject);
            return (string)Site.Mail((string)mail["uuid"])["body"];
        }

        [Fact]
        public void SignIn_GoesToInvestors_SignOut_AdminPagesSendToSignIn()
        {
            using (var site = new Site().SignInAdmin())
            {
                Assert.Contains("admin@galtarel.local", Site.Text(site.Get(A + "Profile")));
                var off = site.Get(A + "LogOff");
                Assert.Equal(HttpStatusCode.Found, off.StatusCode);
                Assert.Contains("<h1>Sign in</h1>", site.Follow(off));
                var profile = site.Get(A + "Profile");
                // Once signed out, admin pages redirect to /Admin?str=Admin.
                Assert.Equal("/Admin?str=Admin", profile.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void AdminPages_RefuseAMadeUpCookie_AndAnotherRoleWhoseNameIsPartOfSuperAdmin()
        {
            using (var site = new Site())
            {
                // This value is no ticket the site wrote, so every page must redirect.
                site.SetCookie("UserCookie", "abc");
                foreach (string page in new[] { "Admin/CustomerStatus", "Admin/EmailLogs", "Admin/InvestorStatus", "Admin/Roles", "Admin/Investors", A + "Profile" })
                {
                    Assert.StartsWith("/Admin", site.Get(page).Headers.Location.OriginalString);
                }
            }
            var roles = new BLL.Roles();
            // "Admin" is part of "SuperAdmin", yet this role must be kept out of SuperAdmin pages.
            roles.InsertRoles(new Entities.Roles { RoleName = "Admin", IsActive = true, UpdatedBy = "tests" });
            int found;
            string email = NewAdmin("Adm@123", roleIds: roles.GetRolesByName("Admin", out found).RoleId.ToString());
            using (var site = new Site())
            {
                site.Post(A + "LogOn", "Email", email, "Password", "Adm@123");
                Assert.Contains(email, Site.Text(site.Get(A + "Profile")));
                // Someone who is signed in but lacks the role goes to Unauthorized, not back to
                // sign-in.
                Assert.Equal("/Admin/Account/Unauthorized", site.Get("Admin/Customers").Headers.Location.OriginalString);
                Assert.Equal("/Admin/Account/Unauthorized", site.Get("Admin/InvestorMOU?InvestorId=1").Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void SignIn_WrongPasswordOrUnknownOrUnapproved_IsRefused()
        {
            string unapproved = NewAdmin("Pass@123", approved: false);
            using (var site = new Site())
            {
                var wrong = site.Post(A + "LogOn", "Email", "admin@galtarel.local", "Password", "nope");
                // A wrong password and an unknown e-mail give the same message.
                Assert.Contains("Email or password is incorrect.", site.Follow(wrong));
                var unknown = site.Post(A + "LogOn", "Email", Guid.NewGuid() + "@nobody.test", "Password", "x");
                Assert.Contains("Email or password is incorrect.", site.Follow(unknown));
                var off = site.Post(A + "LogOn", "Email", unapproved, "Password", "Pass@123");
                Assert.Contains("Your status has been deactivated", site.Follow(off));
            }
        }

        [Fact]
        public void ForgotPassword_MailsANewPasswordThatSignsIn_UnknownEmailIsRefused()
        {
            string email = NewAdmin("Old@123");
            using (var site = new Site())
            {
                // Ftype is posted empty.
                Assert.Contains("Password details sent", site.Follow(site.Post(A + "ForgotPassword", "Email", email, "Ftype", "")));
                string body = MailBody(email, "Your new password");
                string tag = email.Substring(0, 12);
                Assert.Contains("Dear First" + tag + " Last" + tag + ",", body);
                // Signing in with the mailed password shows that it replaced the stored one.
                SignsIn(email, Regex.Match(body, "Password: <b>([^<]+)</b>").Groups[1].Value);

                var unknown = site.Post(A + "ForgotPassword", "Email", Guid.NewGuid() + "@nobody.test", "Ftype", "");
                Assert.Contains("Email is not valid.", site.Follow(unknown));
            }
        }

        [Fact]
        public void Profile_ShowsTheUser_ChecksEmail_ChangesPassword()
        {
            string email = NewAdmin("Old@123");
            using (var site = new Site())
            {
                site.Post(A + "LogOn", "Email", email, "Password", "Old@123");
                string page = Site.Text(site.Get(A + "Profile"));
                Assert.Contains(email, page);
                string userId = Regex.Match(page, "name=\"UserId\" value=\"(\\d+)\"").Groups[1].Value;

                // Another user's e-mail is reported as taken, while the user's own e-mail is
                // available.
                var taken = JObject.Parse(Site.Text(site.Post(A + "CheckProfileEmailAvailability", "UserId", userId, "Email", "admin@galtarel.local")));
                Assert.False((bool)taken["available"]);
                var own = JObject.Parse(Site.Text(site.Post(A + "CheckProfileEmailAvailability", "UserId", userId, "Email", email)));
                Assert.True((bool)own["available"]);

                var bad = site.Post(A + "ChangePassword", "UserId", userId, "OldPassword", "wrong", "NewPassword", "New@456");
                Assert.Contains("The current password is incorrect", site.Follow(bad));
                var good = site.Post(A + "ChangePassword", "UserId", userId, "OldPassword", "Old@123", "NewPassword", "New@456");
                Assert.Contains("Password changed successfully.", site.Follow(good));
            }
            // A fresh session signs in with the new password.
            SignsIn(email, "New@456");
        }

        [Fact]
        public void UserValidate_ReactivateMailsALink_ThatActivatesAndMailsAPassword()
        {
            string email = NewAdmin("Old@123", activated: false);
            string name = "First" + email.Substring(0, 12);
            using (var site = new Site())
            {
                // The name is the user's first name, "First" plus the tag.
                Assert.Contains("Activation details sent to mail.", Site.Text(site.Get(A + "UserValidate?name=" + name + "&id=reactivate")));
                string link = Regex.Match(MailBody(email, "Account Reactivation Link - Professional  Team"), "href=\"([^\"]+)\"").Groups[1].Value;
                Assert.StartsWith(Site.Url + A + "UserValidate?name=" + name + "&id=", link);

                Assert.Contains("Your account is activated successfully.", Site.Text(site.Get(link)));
                // A second visit to the same link only reports the account as already activated.
                string again = Site.Text(site.Get(link));
                Assert.Contains("User is already activated.", again);
                Assert.Contains("<h1>Sign in</h1>", Site.Text(site.Get(Regex.Match(again, "href='([^']+)'").Groups[1].Value.TrimStart('/'))));
                string body = MailBody(email, "Activation Details From Professional  Team");
                Assert.Contains("<h1>Sign in</h1>", Site.Text(site.Get(Regex.Match(body, "href=\"([^\"]+)\"").Groups[1].Value)));
                // The password is read up to the next space.
                SignsIn(email, Regex.Match(body, "Password: (\\S+) ").Groups[1].Value);
            }
        }

        [Fact]
        public async Task Captcha_Password_KeepAlive_Unauthorized_Answer()
        {
            using (var site = new Site())
            {
                var image = site.Get(A + "ShowCaptchaImage");
                Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
                byte[] bytes = await image.Content.ReadAsByteArrayAsync();
                // Every JPEG starts with the bytes FF D8.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2).ToArray());
                // Signed out, neither the captcha's text nor a decrypted password is given.
                Assert.Equal(HttpStatusCode.Found, site.Post(A + "GetCaptcha").StatusCode);
                // Signed out, the request is redirected instead of answered.
                Assert.Equal(HttpStatusCode.Found, site.Post(A + "GerPassword", "Password", BLL.Password.EncryptPassword("Pw@987")).StatusCode);
                site.SignInAdmin();
                var code = JObject.Parse(Site.Text(site.Post(A + "GetCaptcha")));
                // The code held in the session matches what GetCaptchaString(5) can produce.
                Assert.Matches("^[0-9A-Z]{5}$", (string)code["stat"]);

                var pwd = JObject.Parse(Site.Text(site.Post(A + "GerPassword", "Password", BLL.Password.EncryptPassword("Pw@987"))));
                // Signed in, the encrypted value comes back decrypted.
                Assert.Equal("Pw@987", (string)pwd["stat"]);
                Assert.True((bool)JObject.Parse(Site.Text(site.Get(A + "KeepSessionAlive")))["success"]);
                Assert.Contains("<h1>Unauthorized</h1>", Site.Text(site.Get(A + "Unauthorized")));
            }
        }
    }
}
