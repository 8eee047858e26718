/*
 * Drives the public Home pages of the running site through Site, whose Get, Post and Follow calls
 * return pages and whose MailsTo lists mail sent to an address. Stored enquiries are checked
 * through the business layer. The contact tests first load a page and scrape its anti-forgery
 * token and ValidationCode with regexes, then send them back with the form. One test switches the
 * "Our CEO Live Chat" mail template off directly in MySQL and restores it in a finally block.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;
using BLL = GaltaRel.BLL;

namespace GaltaRel.Tests
{
    /// <summary>
    /// The public landing and contact pages (User area Home) through the running site. Tests in
    /// this class run one after another, so the one that hides the "Our CEO Live Chat" template
    /// does not meet the one that needs it.
    /// </summary>
    public class HomeWebTests
    {
        /// <summary>
        /// 12 hex digits give each test its own enquiry email, so lookups by email find only that
        /// test's rows.
        /// </summary>
        private static string NewEmail() => Guid.NewGuid().ToString("N").Substring(0, 12) + "@home.test";

        [Fact]
        public void Landing_ShowsSiteAndTheFiveSeededSections()
        {
            using (var site = new Site())
            {
                // The root and "index" are both expected to serve the same landing page.
                foreach (string path in new[] { "", "index" })
                {
                    string page = Site.Text(site.Get(path));
                    Assert.Contains("<h1>GaltaRel</h1>", page);
                    foreach (string heading in new[] { "Scaling with Confidence", "For Investors", "Join Our Journey", "What Can Be Built", "Taltalix Robotics" })
                    {
                        Assert.Contains("<h2>" + heading + "</h2>", page);
                    }
                }
            }
        }

        [Fact]
        public void ContactUs_FormEnquiryIsStored_AndLandsOnThankYou()
        {
            string email = NewEmail();
            using (var site = new Site())
            {
                string form = Site.Text(site.Get("contact-us"));
                // Group 1 is the hidden field's value; the pattern expects the name, type and
                // value attributes in that order.
                string token = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
                string code = Regex.Match(form, "name=\"ValidationCode\" value=\"([^\"]+)\"").Groups[1].Value;
                // An empty Honeypot and a non-empty g-recaptcha-response make this the accepted
                // submission; the other fields fill the enquiry.
                var sent = site.Post("User/Home/ContactUs", "__RequestVerificationToken", token, "ValidationCode", code, "Honeypot", "",
                    "Name", "Visitor", "Email", email, "PhoneNo", "555", "Subject", "Hello", "Description", "A question", "g-recaptcha-response", "ok");
                // A successful post redirects to /home-thankyou, and Follow loads that target.
                Assert.Equal("/home-thankyou", sent.Headers.Location.OriginalString);
                Assert.Contains("Sent your enquiry successfully", site.Follow(sent));
            }
            int status = 0;
            // Single fails if the enquiry was stored zero times or more than once.
            var stored = new BLL.Enquiries().GetEnquiriesList(ref status).Single(e => e.Email == email);
            Assert.Equal("A question", stored.Description);
        }

        [Fact]
        public void ContactUs_ABotTheCaptchaOrAnInvalidForm_StoresNothing()
        {
            string email = NewEmail();
            using (var site = new Site())
            {
                string form = Site.Text(site.Get("contact-us"));
                string token = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
                string code = Regex.Match(form, "name=\"ValidationCode\" value=\"([^\"]+)\"").Groups[1].Value;
                string[] enquiry = { "__RequestVerificationToken", token, "ValidationCode", code, "Name", "Visitor", "Email", email, "Description", "Spam" };
                // A filled Honeypot is treated as a bot, and the post is sent back to /contact-us.
                var bot = site.Post("User/Home/ContactUs", enquiry.Concat(new[] { "Honeypot", "filled", "g-recaptcha-response", "ok" }).ToArray());
                Assert.Equal("/contact-us", bot.Headers.Location.OriginalString);
                // "maybe" is not a valid IsActive value, so the form fails validation and also
                // redirects back.
                var invalid = site.Post("User/Home/ContactUs", enquiry.Concat(new[] { "IsActive", "maybe", "ClientValidationStatus", "true", "g-recaptcha-response", "ok" }).ToArray());
                Assert.Equal("/contact-us", invalid.Headers.Location.OriginalString);
                // An empty captcha response leads to a page showing "reCAPTCHA validation failed".
                Assert.Contains("reCAPTCHA validation failed", site.Follow(site.Post("User/Home/ContactUs", enquiry.Concat(new[] { "g-recaptcha-response", "" }).ToArray())));
            }
            int status = 0;
            // None of the three posts may have stored an enquiry.
            Assert.DoesNotContain(new BLL.Enquiries().GetEnquiriesList(ref status), e => e.Email == email);
        }

        [Fact]
        public void ContactUsJson_StoresAndMailsTheTemplate_OrSaysTheTemplateIsMissing()
        {
            using (var site = new Site())
            {
                string email = NewEmail();
                // Not from the site's own page (no anti-forgery token): refused, nothing sent.
                Assert.NotEqual(HttpStatusCode.OK, site.Post("User/Home/insertContactusjson", "Name", "Chat", "Email", email, "Description", "Hi").StatusCode);
                Assert.Empty(Site.MailsTo(email));
                // A token scraped from the landing page is accepted by this endpoint.
                string token = Regex.Match(Site.Text(site.Get("")), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
                var answer = JObject.Parse(Site.Text(site.Post("User/Home/insertContactusjson", "__RequestVerificationToken", token, "Name", "Chat", "Email", email, "Description", "Hi")));
                Assert.True((bool)answer["Status"]);
                // On success the reply carries Status true, and exactly one mail with this subject
                // reaches the address.
                Assert.Equal("Thank you for contacting us", (string)Site.MailsTo(email).Single()["subject"]);

                string missing = NewEmail();
                // The template is off only around this one post; the finally block turns it back
                // on even if the post throws.
                SetTemplateActive(false);
                try
                {
                    answer = JObject.Parse(Site.Text(site.Post("User/Home/insertContactusjson", "__RequestVerificationToken", token, "Name", "Chat", "Email", missing, "Description", "Hi")));
                }
                finally
                {
                    SetTemplateActive(true);
                }
                // With no active template, the JSON answer uses lowercase success and message keys
                // instead of Status, and no mail is sent.
                Assert.False((bool)answer["success"]);
                Assert.Equal("Mail template not found.", (string)answer["message"]);
                Assert.Empty(Site.MailsTo(missing));
            }
        }

        private static void SetTemplateActive(bool active)
        {
            using (var con = new MySqlConnection(ConfigurationManager.ConnectionStrings["GaltaRel"].ConnectionString))
            using (var cmd = new MySqlCommand("UPDATE MailTemplates SET IsActive = @a WHERE Name = 'Our CEO Live Chat'", con))
            {
                cmd.Parameters.AddWithValue("@a", active);
                con.Open();
                // Exactly one template row must carry that name; any other count fails the test.
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
        }
    }
}
