/*
 * Exercises the business-layer mail, template, token and captcha helpers against a live database
 * and the mail service named by BrevoApiUrl, then reads back what that service recorded. Each mail
 * test sends to a fresh GUID-based address. SentTo therefore sees only that test's mail, and
 * Assert.Single can hold even when the service keeps mail from earlier runs. SentTo lists mails by
 * recipient and SentMail fetches one mail by its uuid. Both go through Get, which blocks on the
 * shared HttpClient and fails the test on any non-success status.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GaltaRel.BLL;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GaltaRel.Tests
{
    /// <summary>
    /// Business-layer helpers: mail through the Brevo stand-in, mail templates, the URL token and
    /// the reCAPTCHA check. Needs the database (galtarel) and the stand-in
    /// (stubs/GaltaRel.Stubs) on the appSettings' BrevoApiUrl / ReCaptcha.VerifyUrl.
    /// </summary>
    public class CommonTests
    {
        /// <summary>
        /// Shared by every Get call in the class, so all tests reuse one client instead of creating
        /// one per request.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        private static string UniqueAddress(string what)
        {
            // The N format gives 32 hex digits without hyphens, e.g. forgot-<32
            // hex>@test.galtarel.local, so no earlier run has mailed the address.
            return what + "-" + Guid.NewGuid().ToString("N") + "@test.galtarel.local";
        }

        /// <summary>The stand-in's record of every mail sent to that address, newest first.</summary>
        private static JArray SentTo(string email)
        {
            // TrimEnd avoids a double slash when the setting ends in '/'. The address is escaped
            // so that characters such as '+' survive in the query string.
            string url = ConfigurationManager.AppSettings["BrevoApiUrl"].TrimEnd('/') + "/smtp/emails?email=" + Uri.EscapeDataString(email);
            // The transactionalEmails array is the per-recipient list that the assertions count
            // and index into.
            return (JArray)Get(url)["transactionalEmails"];
        }

        private static JObject SentMail(string uuid)
        {
            return Get(ConfigurationManager.AppSettings["BrevoApiUrl"].TrimEnd('/') + "/smtp/emails/" + uuid);
        }

        private static JObject Get(string url)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // Every read carries the configured BrevoApiKey in the api-key header.
                request.Headers.Add("api-key", ConfigurationManager.AppSettings["BrevoApiKey"]);
                // .Result blocks synchronously, which keeps these helpers callable from the
                // non-async facts.
                using (var response = Http.SendAsync(request).Result)
                {
                    // The message joins the URL and the numeric status, e.g. "... answered 404",
                    // so a failure names the call that failed.
                    Assert.True(response.IsSuccessStatusCode, url + " answered " + (int)response.StatusCode);
                    return JObject.Parse(response.Content.ReadAsStringAsync().Result);
                }
            }
        }

        [Fact]
        public void TemplateMail_IsFoundByNameAndId_AndLandsWithPlaceholdersFilled()
        {
            var templates = new MailTemplates();
            // Starts at -1 so that both the 0 for an unknown name and the 1 for a found template
            // are real assignments that the asserts check.
            int status = -1;
            Assert.Null(templates.GetMailTemplateById("No such template " + Guid.NewGuid(), 0, ref status));
            Assert.Equal(0, status);
            Assert.NotNull(templates.GetMailTemplateById("SendEmail OTP", 0, ref status));
            Assert.Equal(1, status);

            // As AccountController.ForgotPassword fills it.
            var template = templates.GetMailTemplateById("Forgot Password", 5, ref status);
            Assert.Equal(1, status);
            string to = UniqueAddress("forgot");
            string password = Common.GetRandomString(8);
            // The placeholders are replaced inside the template's Description, which serves as the
            // mail body.
            var body = new StringBuilder(template.Description);
            body.Replace("[usersiteurl]", "http://site.test/").Replace("[baseurl]", "http://site.test/")
                .Replace("[TEmail]", ConfigurationManager.AppSettings["adminemailid"])
                .Replace("[NewUserEmail]", to).Replace("[UserName]", "Ann Lee").Replace("[Password]", password);

            // Success is judged by the returned text not starting with MailErrorPrefix. As the
            // empty-recipient case below shows, failure comes back as text, not as an exception.
            string result = Common.SendMailBravo(to, template.Subject, body.ToString());

            Assert.False(result.StartsWith(Common.MailErrorPrefix), result);
            JArray sent = SentTo(to);
            Assert.Single(sent);
            Assert.Equal(template.Subject, (string)sent[0]["subject"]);
            // The sender is expected to be the adminemailid setting.
            Assert.Equal(ConfigurationManager.AppSettings["adminemailid"], (string)sent[0]["from"]);
            string sentBody = (string)SentMail((string)sent[0]["uuid"])["body"];
            Assert.Contains("Ann Lee", sentBody);
            Assert.Contains(password, sentBody);
            Assert.Contains(to, sentBody);
            // A leftover bracketed word such as [UserName] would mean a placeholder was not
            // filled.
            Assert.DoesNotMatch(@"\[[A-Za-z]+\]", sentBody);
        }

        [Fact]
        public void MailWithAttachment_ArrivesWithIt_AndSendMailGoesTheSameWay()
        {
            string to = UniqueAddress("mou");
            // A few ASCII bytes with a PDF header and trailer are enough here. Only the attachment
            // count and file name are checked, not the content.
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n% sample MOU\n%%EOF\n");

            string result = Common.SendMailBravoWithAttachment(to, "MOU", "<p>Please sign.</p>", pdf, "Taltalix-Robotics-MOU.pdf");

            Assert.False(result.StartsWith(Common.MailErrorPrefix), result);
            JArray sent = SentTo(to);
            Assert.Single(sent);
            JObject mail = SentMail((string)sent[0]["uuid"]);
            Assert.Equal(1, (int)mail["attachmentCount"]);
            Assert.Equal("Taltalix-Robotics-MOU.pdf", (string)mail["attachments"][0]);

            string plainTo = UniqueAddress("plain");
            // SendMail is judged only by its answer and by exactly one mail reaching the address.
            Assert.False(Common.SendMail(plainTo, "Activation", "<p>Hello</p>").StartsWith(Common.MailErrorPrefix));
            Assert.Single(SentTo(plainTo));
            // No recipient: an error answer, not an exception.
            Assert.StartsWith(Common.MailErrorPrefix, Common.SendMailBravo("", "x", "y"));
        }

        [Fact]
        public void EncryptString_RoundTripsThroughAUrlSafeToken()
        {
            const string email = "investor+1@example.com";
            // The token must differ from the input and contain only letters, digits, '_' and '-'
            // so it can sit in a URL. It must also decrypt to the exact input, '+' and '@'
            // included.
            string token = Common.EncryptString(email);

            Assert.NotEqual(email, token);
            Assert.Matches("^[A-Za-z0-9_-]+$", token);
            Assert.Equal(email, Common.UnEncryptString(token));
            // Empty input gives empty output rather than an error.
            Assert.Equal("", Common.UnEncryptString(""));

            // The other value helpers the controllers rest on.
            Assert.Matches("^[0-9]{6}$", Common.GetRandomNumbers(6));
            Assert.Matches("^[A-Za-z0-9]{8}$", Common.GetRandomString(8));
            // Only the first character is upper-cased and the rest is left as it is. Null gives an
            // empty string.
            Assert.Equal("John smith", Common.UppercaseFirst("john smith"));
            Assert.Equal("", Common.UppercaseFirst(null));
            string xml = Common.CreateXMLForObject(new List<Entities.LogReport>
            {
                new Entities.LogReport { LogTitle = "ContactUs", LogDescription = "Bot <detected>" }
            });
            // The expected XML has no declaration or namespace attributes, and '<' and '>' inside
            // values come out as entities.
            Assert.Equal("<ArrayOfLogReport><LogReport><LogTitle>ContactUs</LogTitle><LogDescription>Bot &lt;detected&gt;</LogDescription></LogReport></ArrayOfLogReport>", xml);
        }

        [Fact]
        public async Task ValidateCaptcha_IsTrueOnlyWhenTheServiceSaysSuccess()
        {
            // A fresh non-empty token is expected to pass. Empty and null tokens must return false
            // without throwing.
            Assert.True(await Common.ValidateCaptchaAsync("token-" + Guid.NewGuid(), "localhost"));
            Assert.False(await Common.ValidateCaptchaAsync("", "localhost"));
            Assert.False(await Common.ValidateCaptchaAsync(null, "localhost"));

        }
    }
}
