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
    /// Business-layer helpers: mail through the Brevo stand-in, mail templates, the URL token,
    /// the reCAPTCHA check and sample MOU files. Needs the database (galtarel) and the stand-in
    /// (stubs/GaltaRel.Stubs) on the appSettings' BrevoApiUrl / ReCaptcha.VerifyUrl.
    /// </summary>
    public class CommonTests
    {
        private static readonly HttpClient Http = new HttpClient();

        private static string UniqueAddress(string what)
        {
            return what + "-" + Guid.NewGuid().ToString("N") + "@test.galtarel.local";
        }

        /// <summary>The stand-in's record of every mail sent to that address, newest first.</summary>
        private static JArray SentTo(string email)
        {
            string url = ConfigurationManager.AppSettings["BrevoApiUrl"].TrimEnd('/') + "/smtp/emails?email=" + Uri.EscapeDataString(email);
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
                request.Headers.Add("api-key", ConfigurationManager.AppSettings["BrevoApiKey"]);
                using (var response = Http.SendAsync(request).Result)
                {
                    Assert.True(response.IsSuccessStatusCode, url + " answered " + (int)response.StatusCode);
                    return JObject.Parse(response.Content.ReadAsStringAsync().Result);
                }
            }
        }

        [Fact]
        public void TemplateMail_IsFoundByNameAndId_AndLandsWithPlaceholdersFilled()
        {
            var templates = new MailTemplates();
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
            var body = new StringBuilder(template.Description);
            body.Replace("[usersiteurl]", "http://site.test/").Replace("[baseurl]", "http://site.test/")
                .Replace("[TEmail]", ConfigurationManager.AppSettings["adminemailid"])
                .Replace("[NewUserEmail]", to).Replace("[UserName]", "Ann Lee").Replace("[Password]", password);

            string result = Common.SendMailBravo(to, template.Subject, body.ToString());

            Assert.False(result.StartsWith(Common.MailErrorPrefix), result);
            JArray sent = SentTo(to);
            Assert.Single(sent);
            Assert.Equal(template.Subject, (string)sent[0]["subject"]);
            Assert.Equal(ConfigurationManager.AppSettings["adminemailid"], (string)sent[0]["from"]);
            string sentBody = (string)SentMail((string)sent[0]["uuid"])["body"];
            Assert.Contains("Ann Lee", sentBody);
            Assert.Contains(password, sentBody);
            Assert.Contains(to, sentBody);
            Assert.DoesNotMatch(@"\[[A-Za-z]+\]", sentBody);
        }

        [Fact]
        public void MailWithAttachment_ArrivesWithIt_AndSendMailGoesTheSameWay()
        {
            string to = UniqueAddress("mou");
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n% sample MOU\n%%EOF\n");

            string result = Common.SendMailBravoWithAttachment(to, "MOU", "<p>Please sign.</p>", pdf, "Taltalix-Robotics-MOU.pdf");

            Assert.False(result.StartsWith(Common.MailErrorPrefix), result);
            JArray sent = SentTo(to);
            Assert.Single(sent);
            JObject mail = SentMail((string)sent[0]["uuid"]);
            Assert.Equal(1, (int)mail["attachmentCount"]);
            Assert.Equal("Taltalix-Robotics-MOU.pdf", (string)mail["attachments"][0]);

            string plainTo = UniqueAddress("plain");
            Assert.False(Common.SendMail(plainTo, "Activation", "<p>Hello</p>").StartsWith(Common.MailErrorPrefix));
            Assert.Single(SentTo(plainTo));
            // No recipient: an error answer, not an exception.
            Assert.StartsWith(Common.MailErrorPrefix, Common.SendMailBravo("", "x", "y"));
        }

        [Fact]
        public void EncryptString_RoundTripsThroughAUrlSafeToken()
        {
            const string email = "investor+1@example.com";
            string token = Common.EncryptString(email);

            Assert.NotEqual(email, token);
            Assert.Matches("^[A-Za-z0-9_-]+$", token);
            Assert.Equal(email, Common.UnEncryptString(token));
            Assert.Equal("", Common.UnEncryptString(""));

            // The other value helpers the controllers rest on.
            Assert.Matches("^[0-9]{6}$", Common.GetRandomNumbers(6));
            Assert.Matches("^[A-Za-z0-9]{8}$", Common.GetRandomString(8));
            Assert.Equal("John smith", Common.UppercaseFirst("john smith"));
            Assert.Equal("", Common.UppercaseFirst(null));
            string xml = Common.CreateXMLForObject(new List<Entities.LogReport>
            {
                new Entities.LogReport { LogTitle = "ContactUs", LogDescription = "Bot <detected>" }
            });
            Assert.Equal("<ArrayOfLogReport><LogReport><LogTitle>ContactUs</LogTitle><LogDescription>Bot &lt;detected&gt;</LogDescription></LogReport></ArrayOfLogReport>", xml);
        }

        [Fact]
        public async Task ValidateCaptcha_IsTrueOnlyWhenTheServiceSaysSuccess()
        {
            Assert.True(await Common.ValidateCaptchaAsync("token-" + Guid.NewGuid(), "localhost"));
            Assert.False(await Common.ValidateCaptchaAsync("", "localhost"));
            Assert.False(await Common.ValidateCaptchaAsync(null, "localhost"));

        }

        [Fact]
        public void SampleMOUFile_InsertListSwitchActiveAndDelete()
        {
            var files = new SampleMOUFile();
            string by = "moutest-" + Guid.NewGuid().ToString("N");
            int status = 0;
            var previouslyActive = files.GetSampleMOUFileList(ref status).FirstOrDefault(f => f.IsActive);
            long first = 0, second = 0;
            try
            {
                // Insert answers 1 and hands back "<Id>.pdf"; without a file, or with a file type
                // other than pdf/doc/docx, nothing is written.
                string doc = ".pdf";
                Assert.Equal(1, files.InsertSampleMOUFile(new Entities.SampleMOUFile { IsActive = true, UpdatedBy = by }, ref doc));
                Assert.Matches(@"^\d+\.pdf$", doc);
                first = long.Parse(doc.Split('.')[0]);
                doc = ".pdf";
                Assert.Equal(1, files.InsertSampleMOUFile(new Entities.SampleMOUFile { IsActive = false, UpdatedBy = by }, ref doc));
                second = long.Parse(doc.Split('.')[0]);
                doc = "NA";
                Assert.Equal(0, files.InsertSampleMOUFile(new Entities.SampleMOUFile { UpdatedBy = by }, ref doc));
                Assert.Equal("NA", doc);
                doc = ".aspx";
                Assert.Equal(0, files.InsertSampleMOUFile(new Entities.SampleMOUFile { UpdatedBy = by }, ref doc));
                Assert.Equal("NA", doc);

                // Update answers 2; without a new file the stored name stays.
                doc = "NA";
                Assert.Equal(2, files.InsertSampleMOUFile(new Entities.SampleMOUFile { Id = second, IsActive = false, UpdatedBy = by }, ref doc));
                Assert.Equal("NA", doc);
                var read = files.GetSampleMOUFileListById(second, ref status);
                Assert.Equal(1, status);
                Assert.Equal(second + ".pdf", read.Documenturl);

                int total = 0;
                var page = files.GetSampleMOUFileListByVariable(by, "Id ASC", 1, 1, ref total);
                Assert.Equal(2, total);
                Assert.Equal(first, Assert.Single(page).Id);
                page = files.GetSampleMOUFileListByVariable(by, "Id DESC", 1, 10, ref total);
                Assert.Equal(new[] { second, first }, page.Select(f => f.Id));

                // The first active file of the list is the one the MOU mails attach; switching
                // another on switches the first off.
                Assert.Equal(first, files.GetSampleMOUFileList(ref status).First(f => f.IsActive).Id);
                Assert.Equal(1, files.UpdateSampleMOUFileStatus(second));
                var all = files.GetSampleMOUFileList(ref status);
                Assert.Equal(1, status);
                Assert.Equal(second, Assert.Single(all, f => f.IsActive).Id);

                Assert.Equal(1, files.DeleteSampleMOUFile(second));
                Assert.Equal(0, files.DeleteSampleMOUFile(second));
                files.GetSampleMOUFileListById(second, ref status);
                Assert.Equal(0, status);
                Assert.Equal(0, files.UpdateSampleMOUFileStatus(second));
            }
            finally
            {
                if (first != 0) files.DeleteSampleMOUFile(first);
                if (second != 0) files.DeleteSampleMOUFile(second);
                if (previouslyActive != null && !files.GetSampleMOUFileListById(previouslyActive.Id, ref status).IsActive)
                {
                    files.UpdateSampleMOUFileStatus(previouslyActive.Id);
                }
            }
        }
    }
}
