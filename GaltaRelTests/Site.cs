using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GaltaRel.Tests
{
    /// <summary>
    /// A visitor of the running site (appSetting SiteUrl): keeps its cookies, does not follow
    /// redirects, so a test can read where a page sends it.
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string Url = ConfigurationManager.AppSettings["SiteUrl"];
        private readonly HttpClient _http;
        private readonly CookieContainer _cookies = new CookieContainer();
        private string _token;

        public Site()
        {
            _http = new HttpClient(new HttpClientHandler { CookieContainer = _cookies, AllowAutoRedirect = false })
            {
                BaseAddress = new Uri(Url),
                Timeout = TimeSpan.FromMinutes(3)
            };
        }

        /// <summary>Sets a cookie for the site, as a browser that kept it would send it.</summary>
        public void SetCookie(string name, string value)
        {
            _cookies.Add(new Uri(Url), new Cookie(name, value));
        }

        public HttpResponseMessage Get(string path)
        {
            if (path.Contains("LogOff")) _token = null;
            return _http.GetAsync(path).Result;
        }

        /// <summary>
        /// The anti-forgery token the admin pages carry for this visitor as signed in now; posts to
        /// the admin area send it, as the pages' forms and scripts do.
        /// </summary>
        private string Token()
        {
            return _token ?? (_token = Regex.Match(Text(_http.GetAsync("Admin/Account/LogOn").Result),
                "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value);
        }

        public HttpResponseMessage Post(string path, params string[] nameValues)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            }
            if (path.StartsWith("Admin/")) form.Add(new KeyValuePair<string, string>("__RequestVerificationToken", Token()));
            var response = _http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
            if (path.EndsWith("LogOn")) _token = null; // signed in anew: the token changes with the user
            return response;
        }

        public HttpResponseMessage Post(string path, HttpContent content)
        {
            if (path.StartsWith("Admin/") && content is MultipartFormDataContent multipart) multipart.Add(new StringContent(Token()), "__RequestVerificationToken");
            return _http.PostAsync(path, content).Result;
        }

        public static string Text(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The page a redirect points to, followed with the same cookies.</summary>
        public string Follow(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return Text(Get(response.Headers.Location.OriginalString));
        }

        /// <summary>Signs in as the seeded SuperAdmin through Account/LogOn.</summary>
        public Site SignInAdmin()
        {
            var response = Post("Admin/Account/LogOn", "Email", "admin@galtarel.local", "Password", "Admin@123");
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Contains("/Admin/Investors", response.Headers.Location.OriginalString);
            return this;
        }

        /// <summary>The mails the stand-in holds for that address, newest first.</summary>
        public static JArray MailsTo(string email)
        {
            using (var http = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, ConfigurationManager.AppSettings["BrevoApiUrl"] + "smtp/emails?email=" + Uri.EscapeDataString(email)))
            {
                request.Headers.Add("api-key", ConfigurationManager.AppSettings["BrevoApiKey"]);
                return (JArray)JObject.Parse(http.SendAsync(request).Result.Content.ReadAsStringAsync().Result)["transactionalEmails"];
            }
        }

        /// <summary>One mail's details (subject, body, attachmentCount, events).</summary>
        public static JObject Mail(string uuid)
        {
            using (var http = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, ConfigurationManager.AppSettings["BrevoApiUrl"] + "smtp/emails/" + uuid))
            {
                request.Headers.Add("api-key", ConfigurationManager.AppSettings["BrevoApiKey"]);
                return JObject.Parse(http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            }
        }

        public void Dispose()
        {
            _http.Dispose();
        }
    }
}
