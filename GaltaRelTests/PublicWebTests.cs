/*
 * Drives the public site over HTTP the way a visitor would, through the Site client: posting forms
 * and multipart uploads, then checking JSON answers, redirect targets, page text and captured
 * mails. The helpers chain into the usual visitor path: sign up, have an admin set a status from a
 * separate admin session, log in, and take the eid from the redirect URL for the investor pages.
 * Some checks read the database through the business or data layer to confirm what a request
 * stored. Fresh random e-mail addresses keep facts independent of each other and of earlier runs,
 * and several facts use a second Site to show one visitor's session cannot reach another's data.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GaltaRel.Tests
{
    /// <summary>
    /// The public site (User area) as a visitor uses it: investor sign-up, log-in, onboarding,
    /// documents, customer pages and content pages, through HTTP against the running program.
    /// </summary>
    public class PublicWebTests
    {
        /// <summary>
        /// One password for every sign-up, so LogIn can log any test investor in without extra
        /// state.
        /// </summary>
        private const string Password = "Secret#123";

        /// <summary>
        /// The random suffix keeps each address new, so availability checks and mail lookups see
        /// only this fact's investor.
        /// </summary>
        private static string NewEmail(string name) => name + "." + Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.test";

        /// <summary>
        /// Asserting 200 first makes a redirect or error page fail here with its status, instead of
        /// with a JSON parse error.
        /// </summary>
        private static JObject Json(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(Site.Text(response));
        }

        /// <summary>Signs an investor up through InsertInvestorSignup (status Pending).</summary>
        private static void SignUp(Site site, string email, string firstName = "Ann")
        {
            // Post takes alternating field names and values.
            var answer = Json(site.Post("User/Investors/InsertInvestorSignup", "FirstName", firstName, "LastName", "Lee", "PhoneNo", "555-0100", "Email", email, "Password", Password));
            // Anything but this message means the sign-up was not stored.
            Assert.Equal("Status 1", (string)answer["message"]);
        }

        private static long InvestorId(string email)
        {
            int status = 0;
            // The ref status is ignored; an unknown e-mail would give an entity whose id is 0.
            return new BLL.Investors().GetInvestorsByEmail(email, ref status).InvestorId;
        }

        /// <summary>The admin sets the investor's status, as the admin's investor list does.</summary>
        private static long SetStatus(string email, string status)
        {
            long id = InvestorId(email);
            // A separate admin client changes the status, so the visitor's own session and cookies
            // stay untouched; it is disposed once the change is made.
            using (var admin = new Site().SignInAdmin())
            {
                Assert.True((bool)Json(admin.Post("Admin/Investors/UpdateInvestorStatus", "InvestorId", id.ToString(), "Status", status))["success"]);
            }
            return id;
        }

        /// <summary>Logs in through LogOn; the page the answer sends the investor to.</summary>
        private static string LogIn(Site site, string email)
        {
            var answer = Json(site.Post("User/Investors/LogOn", "Email", email, "Password", Password));
            // On failure the server's message becomes the assertion text, which shows why the
            // log-in was refused.
            Assert.True((bool)answer["success"], (string)answer["message"]);
            // The redirect URL depends on the investor's status; callers check which page it
            // names.
            return (string)answer["redirectUrl"];
        }

        /// <summary>A new investor the admin has approved, logged in on site; answers its eid.</summary>
        private static string ApprovedInvestor(Site site, string email, string firstName = "Ann")
        {
            // Login Approved is the status that sends LogOn to the investor-login page, as the
            // assertion below requires.
            SignUp(site, email, firstName);
            SetStatus(email, "Login Approved");
            string page = LogIn(site, email);
            Assert.StartsWith("/investorlog-in?eid=", page);
            // The eid is the rest of the URL after the prefix and is reused as it stands in later
            // query strings.
            return page.Substring("/investorlog-in?eid=".Length);
        }

        /// <summary>
        /// The whole sign-up path: availability check, one-time e-mail code accepted once, storing
        /// a Pending investor, the thank-you page and its mails.
        /// </summary>
        [Fact]
        public void SignUp_ChecksEmail_SendsCodeAcceptedOnce_StoresInvestor_ThankyouMailsInvestorAndAdmin()
        {
            string email = NewEmail("sign");
            using (var site = new Site())
            {
                Assert.Contains("/signup", Site.Text(site.Get("investors-reg")));
                Assert.Contains("SendEmailOTP", Site.Text(site.Get("signup")));
                // Status true means the address is still free.
                Assert.True((bool)Json(site.Post("User/Investors/CheckEmailAvailability", "Email", email))["Status"]);

                Assert.True((bool)Json(site.Post("User/Investors/SendEmailOTP", "Email", email, "FirstName", "Ann"))["success"]);
                // Single() fails if the address received no mail or more than one, so exactly one
                // code was sent.
                var mail = Site.MailsTo(email).Single();
                Assert.Equal("Your verification code |  GaltaRel", (string)mail["subject"]);
                // The code is the six digits inside the bold tag of the mail body.
                string code = Regex.Match((string)Site.Mail((string)mail["uuid"])["body"], @"<b>(\d{6})</b>").Groups[1].Value;
                // The wrong code always differs from the real one: "111111" is chosen when the
                // real code is "000000", otherwise "000000".
                string wrong = code == "000000" ? "111111" : "000000";
                Assert.False((bool)Json(site.Post("User/Investors/VerifyEmailOTP", "OTP", wrong))["success"]);
                Assert.True((bool)Json(site.Post("User/Investors/VerifyEmailOTP", "OTP", code))["success"]);
                // The same correct code is refused a second time, so a code is accepted only once.
                Assert.False((bool)Json(site.Post("User/Investors/VerifyEmailOTP", "OTP", code))["success"]);

                SignUp(site, email);
                // After the sign-up the address is taken, and the check answers false.
                Assert.False((bool)Json(site.Post("User/Investors/CheckEmailAvailability", "Email", email))["Status"]);
                int found = 0;
                Assert.Equal("Pending", new BLL.Investors().GetInvestorsByEmail(email, ref found).InvestorStatus);

                // The thank-you page takes the encrypted e-mail, not the plain address.
                string eid = (string)Json(site.Post("User/Investors/EncryptEmail", "email", email))["encryptedEmail"];
                // Escaping keeps any reserved characters in the encrypted text intact inside the
                // query string.
                var thanks = site.Get("thankyou?eid=" + Uri.EscapeDataString(eid));
                Assert.Equal(HttpStatusCode.OK, thanks.StatusCode);
                Assert.Contains("Thank you", Site.Text(thanks));
                Assert.Contains(Site.MailsTo(email), m => (string)m["subject"] == "Thank you for registering as an investor");
                // Only the first twenty mails to the admin address are searched for one whose body
                // names the new investor.
                Assert.Contains(Site.MailsTo("admin@investors.example").Take(20), m => ((string)Site.Mail((string)m["uuid"])["body"]).Contains(email));
            }
        }

        /// <summary>
        /// Maps each status to the page LogOn sends the investor to, shows the investor ticket
        /// gives no admin access and that logout ends the session.
        /// </summary>
        [Fact]
        public void LogOn_SendsEachStatusToItsPage_LogoutEndsTheSession()
        {
            string email = NewEmail("log");
            using (var site = new Site())
            {
                Assert.Contains("LogOn", Site.Text(site.Get("log-in")));
                // The password page holds a contact link.
                Assert.Contains("contact", Site.Text(site.Get("User/Investors/Password")));
                SignUp(site, email, "Lena");
                SetStatus(email, "Login Approved");
                string page = LogIn(site, email);
                Assert.StartsWith("/investorlog-in?eid=", page);
                // The investor-login page greets the investor by first and last name.
                Assert.Contains("Invest: Lena Lee", Site.Text(site.Get(page)));
                // The investor's ticket opens no admin page, and the page needs the investor's session.
                Assert.Equal("/Admin", site.Get("Admin/Roles").Headers.Location.OriginalString);
                using (var stranger = new Site())
                {
                    // A client without the investor's session is sent back to the log-in page.
                    Assert.Equal("/log-in", stranger.Get(page).Headers.Location.OriginalString);
                }

                SetStatus(email, "Document Verified");
                // Document Verified sends the investor to the final page, and Active to the view
                // page on the next line.
                Assert.StartsWith("/invest-final?eid=", LogIn(site, email));
                SetStatus(email, "Active");
                Assert.StartsWith("/invest-view?eid=", LogIn(site, email));

                var logout = site.Get("User/Investors/Logout");
                // Logout answers 302 Found and points to the log-in page.
                Assert.Equal(HttpStatusCode.Found, logout.StatusCode);
                Assert.Equal("/log-in", logout.Headers.Location.OriginalString);
                // Without the session a document does not open: back to the log-in page.
                Assert.Equal("/log-in", site.Get("User/Investors/DownloadDocument?documentId=1").Headers.Location.OriginalString);
            }
        }

        /// <summary>
        /// Three refusals and their distinct messages: status not yet approved, wrong password and
        /// unknown e-mail.
        /// </summary>
        [Fact]
        public void LogOn_RefusesWrongPasswordUnknownEmailAndStatusNotYetApproved()
        {
            string email = NewEmail("refuse");
            using (var site = new Site())
            {
                SignUp(site, email);
                // A Pending investor with the right password is refused with the inactive-status
                // message.
                Assert.Equal("Your account status is inactive. Please contact the admin.", (string)Json(site.Post("User/Investors/LogOn", "Email", email, "Password", Password))["message"]);
                SetStatus(email, "Login Approved");
                var wrong = Json(site.Post("User/Investors/LogOn", "Email", email, "Password", "not-" + Password));
                Assert.False((bool)wrong["success"]);
                // A known e-mail with a wrong password gets a different message from an unknown
                // e-mail, as the next check shows.
                Assert.Equal("Email or password is incorrect.", (string)wrong["message"]);
                var unknown = Json(site.Post("User/Investors/LogOn", "Email", NewEmail("nobody"), "Password", Password));
                Assert.False((bool)unknown["success"]);
                Assert.Equal("Invalid email or password.", (string)unknown["message"]);
            }
        }

        /// <summary>
        /// Posts every onboarding step, pays, and checks that the final and view pages show what
        /// was stored.
        /// </summary>
        [Fact]
        public void Onboarding_StoresEachStep_PaymentLeadsToThankyou_FinalAndViewPagesShowIt()
        {
            string email = NewEmail("onboard");
            using (var site = new Site())
            {
                string eid = ApprovedInvestor(site, email);
                // The invest-now page holds the form script for the Trust step.
                Assert.Contains("UpdateInvestorsTrust", Site.Text(site.Get("invest-now?eid=" + eid)));
                Assert.Contains("Terms and conditions", Site.Text(site.Get("terms-conditions")));
                // The first entry of each step is the action name; the rest are name/value pairs.
                string[][] steps =
                {
                    new[] { "UpdateInvestmentAmount", "Quantity", "12", "USDAmount", "6000" },
                    new[] { "UpdateInvestorsMySelf", "InvestType", "Myself", "LegalFirstName", "Annabel", "MyselfCity", "Austin", "DateOfBirth", "1980-02-03", "SSNNo", "111-22-3333" },
                    new[] { "UpdateInvestorsJoint", "InvestType", "Joint", "JointHoldingType", "Tenants in common", "PrimaryFirstName", "Primo", "JointFirstName", "Jonah" },
                    new[] { "UpdateInvestorsCorporation", "InvestType", "Corporation", "CorporationName", "Acme Holdings", "SigningFirstName", "Signe", "BeneficialFirstName", "Benedikt" },
                    new[] { "UpdateInvestorsIRA", "InvestType", "IRA", "IRAName", "Custodian One", "IRAAccountNo", "IRA-778", "IndividualFirstName", "Indira" },
                    new[] { "UpdateInvestorsTrust", "InvestType", "Trust", "TrustName", "Lee Family Trust", "TrustDate", "2001-05-06", "SigningTrusteeFirstName", "Trudy" },
                    new[] { "UpdateInvestorsNewProfile", "NewProfileFirstName", "Nora", "NewProfileCity", "Dallas" },
                    new[] { "SubmitLaywerDocuments" },
                    new[] { "UpdateInvestorConfirmation", "InvestorConfirmation", "Confirmed" },
                };
                foreach (var step in steps)
                {
                    // The Email pair goes first so every step is keyed by the investor's address.
                    var answer = Json(site.Post("User/Investors/" + step[0], new[] { "Email", email }.Concat(step.Skip(1)).ToArray()));
                    // The step name and the server's message make up the failure text.
                    Assert.True((bool)answer["success"], step[0] + ": " + answer["message"]);
                }
                int found = 0;
                // Reads the row directly to confirm the new-profile step stored its city.
                Assert.Equal("Dallas", new DAL.Investors().GetInvestorsByEmail(email, ref found).Rows[0]["NewProfileCity"]);

                // The page posts the payment as an XMLHttpRequest and follows the redirectUrl.
                var payment = Json(site.Post("User/Investors/ProcessPayment", "Email", email, "PaymentType", "Wire Transfer", "X-Requested-With", "XMLHttpRequest"));
                // The answer carries a redirect URL to the thank-you page instead of a redirect
                // response.
                Assert.True((bool)payment["success"]);
                string thanks = (string)payment["redirectUrl"];
                Assert.StartsWith("/thankyou?eid=", thanks);
                // The thank-you page names the chosen payment type.
                Assert.Contains("Wire Transfer", Site.Text(site.Get(thanks)));

                string final = Site.Text(site.Get("invest-final?eid=" + eid));
                // The status is Document Pending because the lawyer-documents step moved Login
                // Approved on, and ">Trust<" is the last investment type posted.
                foreach (var value in new[] { "6000", "Annabel", "Austin", "1980-02-03", "Tenants in common", "Jonah", "Acme Holdings", "Benedikt", "Custodian One", "Indira", "Lee Family Trust", "2001-05-06", "Trudy", "Wire Transfer", "Confirmed", "Document Pending", ">Trust<" })
                {
                    Assert.Contains(value, final);
                }
                // Once the status is Active, the view page shows the stored data and no document
                // upload action.
                SetStatus(email, "Active");
                string view = Site.Text(site.Get("invest-view?eid=" + eid));
                Assert.Contains("Lee Family Trust", view);
                Assert.Contains(">Active<", view);
                Assert.DoesNotContain("InsertInvestorDocumentsAjax", view);
            }
        }

        /// <summary>
        /// Upload, list, open and delete of an investor document, and refusal of every action a
        /// second investor tries on it.
        /// </summary>
        [Fact]
        public void InvestorDocuments_UploadListOpenDelete_AnotherInvestorsDocumentDoesNotOpen()
        {
            string email = NewEmail("docs"), other = NewEmail("other");
            using (var site = new Site())
            using (var otherSite = new Site())
            {
                string eid = ApprovedInvestor(site, email);
                // The content contains the e-mail, so the download check shows these exact bytes
                // came back.
                byte[] bytes = Encoding.UTF8.GetBytes("passport scan " + email);
                // The file field is named "file", and its extension decides the stored name, as
                // the DocumentUrl check shows.
                var form = new MultipartFormDataContent
                {
                    { new StringContent(eid), "eid" },
                    { new StringContent("Passport"), "DocumentName" },
                    { new StringContent("front page"), "InvestorComments" },
                    { new ByteArrayContent(bytes), "file", "passport.pdf" }
                };
                var upload = Json(site.Post("User/Investors/InsertInvestorDocumentsAjax", form));
                Assert.True((bool)upload["success"], (string)upload["message"]);
                // The answer includes the stored document with its new id.
                long documentId = (long)upload["document"]["DocumentId"];
                Assert.Equal(documentId + ".pdf", (string)upload["document"]["DocumentUrl"]);

                var list = Site.Text(site.Get("User/Investors/GetInvestorDocumentsJson?InvestorId=" + InvestorId(email)));
                Assert.Equal(documentId, (long)JObject.Parse(list)["documents"].Single()["DocumentId"]);
                Assert.Contains("Passport", Site.Text(site.Get("invest-final?eid=" + eid)));

                var open = site.Get("User/Investors/DownloadDocument?documentId=" + documentId);
                Assert.Equal(HttpStatusCode.OK, open.StatusCode);
                // The download is served as application/pdf, and its body is the uploaded text.
                Assert.Equal("application/pdf", open.Content.Headers.ContentType.MediaType);
                Assert.Equal("passport scan " + email, Site.Text(open));

                ApprovedInvestor(otherSite, other, "Otto");
                // The second investor is redirected to its own final page with an access-denied
                // message rather than given the file.
                var denied = otherSite.Get("User/Investors/DownloadDocument?documentId=" + documentId);
                Assert.StartsWith("/invest-final?eid=", denied.Headers.Location.OriginalString);
                Assert.Contains("Access denied - This document does not belong to you.", otherSite.Follow(denied));
                // Nor are the first investor's documents, pages or details listed, added to, deleted or changed.
                Assert.False((bool)Json(otherSite.Get("User/Investors/GetInvestorDocumentsJson?InvestorId=" + InvestorId(email)))["success"]);
                Assert.False((bool)Json(otherSite.Post("User/Investors/InsertInvestorDocumentsAjax", new MultipartFormDataContent { { new StringContent(eid), "eid" }, { new StringContent("Forged"), "DocumentName" } }))["success"]);
                Assert.False((bool)Json(otherSite.Post("User/Investors/DeleteInvestorDocuments", "DocumentId", documentId.ToString()))["success"]);
                Assert.Equal("/log-in", otherSite.Get("invest-final?eid=" + eid).Headers.Location.OriginalString);
                Assert.False((bool)Json(otherSite.Post("User/Investors/UpdateInvestmentAmount", "Email", email, "Quantity", "1", "USDAmount", "1"))["success"]);

                // The owner's delete succeeds, and its list is then empty.
                Assert.True((bool)Json(site.Post("User/Investors/DeleteInvestorDocuments", "DocumentId", documentId.ToString()))["success"]);
                Assert.Empty(JObject.Parse(Site.Text(site.Get("User/Investors/GetInvestorDocumentsJson?InvestorId=" + InvestorId(email))))["documents"]);
            }
        }

        /// <summary>
        /// The customer pages: profile insert behind reCAPTCHA, duplicate SSN refusal, profile
        /// edit, document and MOU uploads, the menu and thank-you pages.
        /// </summary>
        [Fact]
        public void CustomerPages_InsertAndEditProfile_UploadAndListDocumentsAndMous_MenuAndThankyouPages()
        {
            string ssn = "SSN-" + Guid.NewGuid().ToString("N").Substring(0, 10), email = NewEmail("cust");
            using (var site = new Site())
            {
                // Nothing is stored before the reCAPTCHA check (the stand-in at ReCaptcha.VerifyUrl refuses an empty response).
                var noCaptcha = site.Post("User/Investors/InsertCustomers", "Name", "Carl Cust", "Email", email, "SSNNo", ssn);
                // Follow returns the page the redirect leads to, which shows the failure message.
                Assert.Contains("Google reCaptcha validation failed!", site.Follow(noCaptcha));
                int found = 0;
                // CustomerId 0 means no customer with this SSN was stored.
                Assert.Equal(0, new BLL.Customers().GetCustomerBySSNNO(ssn, ref found).CustomerId);

                // Any non-empty reCAPTCHA field passes here, so the record is stored and the
                // visitor is sent to the thank-you page.
                var insert = site.Post("User/Investors/InsertCustomers", "Name", "Carl Cust", "Email", email, "PhoneNo", "555-0199", "SSNNo", ssn, "City", "Reno", "g-recaptcha-response", "ok");
                Assert.Equal("/thankyou", insert.Headers.Location.OriginalString);
                Assert.Contains("Successfully Added Record.", site.Follow(insert));
                // The generated password is read back and decrypted through the business layer; it
                // has eight characters.
                string password = BLL.Password.UnEncryptPassword(new BLL.Customers().GetCustomerBySSNNO(ssn, ref found).Password);
                Assert.Equal(8, password.Length);
                Assert.NotEqual("DEFAULT_PASSWORD_PLACEHOLDER", password);

                // The same SSN again is not stored.
                var again = site.Post("User/Investors/InsertCustomers", "Name", "Carl Again", "SSNNo", ssn, "g-recaptcha-response", "ok");
                // A second insert with the same SSN shows the data error page and stores nothing.
                Assert.Contains("Data Error", site.Follow(again));

                string profile = Site.Text(site.Get("profile?SSNNo=" + ssn));
                Assert.Contains("value=\"Reno\"", profile);
                // The customer id comes from the profile form's hidden field.
                string customerId = Regex.Match(profile, "name=\"CustomerId\" value=\"(\\d+)\"").Groups[1].Value;
                // A CustomerId makes this an update, which redirects back to the profile page for
                // the SSN.
                var update = site.Post("User/Investors/InsertCustomers", "CustomerId", customerId, "Name", "Carl Cust", "SSNNo", ssn, "City", "Vegas", "g-recaptcha-response", "ok");
                Assert.Equal("/profile?SSNNo=" + ssn, update.Headers.Location.OriginalString);
                string updated = site.Follow(update);
                Assert.Contains("Successfully Updated Record.", updated);
                Assert.Contains("value=\"Vegas\"", updated);

                var document = site.Post("User/Investors/InsertCustomerDocuments", new MultipartFormDataContent
                {
                    { new StringContent(customerId), "CustomerId" }, { new StringContent(ssn), "SSNNo" }, { new StringContent("Carl"), "Name" },
                    { new StringContent("Driving licence"), "DocumentName" }, { new ByteArrayContent(Encoding.UTF8.GetBytes("licence")), "file", "licence.pdf" }
                });
                // After the upload the visitor returns to the documents page for the same SSN.
                Assert.StartsWith("/documents?SSNNo=" + ssn, document.Headers.Location.OriginalString);
                string documents = site.Follow(document);
                Assert.Contains("Successfully Created Record.", documents);
                Assert.Contains("<td>Driving licence</td>", documents);
                // The customer's document list page shows the new document.
                Assert.Contains("Driving licence", Site.Text(site.Get("User/Investors/CustomerDocumentsList?CustomerId=" + customerId)));

                var mou = site.Post("User/Investors/InsertCustomerMOU", new MultipartFormDataContent
                {
                    { new StringContent(customerId), "CustomerId" }, { new StringContent(ssn), "SSNNo" }, { new StringContent("Carl"), "Name" },
                    { new ByteArrayContent(Encoding.UTF8.GetBytes("signed")), "file", "signed.pdf" }
                });
                Assert.StartsWith("/mou?SSNNo=" + ssn, mou.Headers.Location.OriginalString);
                // The MOU page counts the uploads; this customer now has one.
                Assert.Contains("1 MOU(s)", site.Follow(mou));
                // The stored MOU file is named by its numeric id with the extension of the
                // uploaded file.
                Assert.Matches(@"<td>\d+\.pdf</td>", Site.Text(site.Get("User/Investors/CustomerMOUList?CustomerId=" + customerId)));

                // The menu links to the documents page for the SSN.
                Assert.Contains("/documents?SSNNo=" + ssn, Site.Text(site.Get("User/Investors/InvestorsMenu?SSNNo=" + ssn + "&Name=Carl&tab=mou")));
                Assert.Contains("Your profile is saved", Site.Text(site.Get("profle-thankyou")));
                Assert.Contains("We have received your documents", Site.Text(site.Get("profle-docthankyou")));
            }
        }

        /// <summary>
        /// A seeded content page renders under /p/, and an unknown slug redirects to the 404 page.
        /// </summary>
        [Fact]
        public void ContentPage_ShowsSeededPage_UnknownUrlGoesToError404()
        {
            using (var site = new Site())
            {
                var page = site.Get("p/privacy-policy");
                Assert.Equal(HttpStatusCode.OK, page.StatusCode);
                string text = Site.Text(page);
                Assert.Contains("<h1>Privacy Policy</h1>", text);
                // The seeded page's body text is rendered along with its heading.
                Assert.Contains("never sell them", text);

                var unknown = site.Get("p/no-such-page-" + Guid.NewGuid().ToString("N"));
                Assert.Equal(HttpStatusCode.Found, unknown.StatusCode);
                // An unknown slug answers 302 Found to the error page rather than a 404 status.
                Assert.Equal("/User/Error/Error404", unknown.Headers.Location.OriginalString);
            }
        }
    }
}
