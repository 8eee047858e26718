/*
 * Lists, inspects and resends an investor's transactional emails through an external mail API
 * whose base URL comes from the BrevoApiUrl app setting. Index loads the investor and exposes its
 * email to the view. EmailsList builds a query from that email and the date filters, fetches a
 * block of a hundred messages, then filters, sorts and pages them in memory before rendering a
 * partial view. ViewEmailDetails fetches one message by uuid, with its events, for either an AJAX
 * partial or a full page. ResendEmail posts new HTML content to a recipient and answers with JSON,
 * and every action runs through the nested cookie-checking filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using GaltaRel.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class EmailLogsController : Controller
    {
        /// <summary>
        /// Business-layer accessor used only by Index to load the investor record.
        /// </summary>
        private BLL.Investors _Investors = new BLL.Investors();

        [Authorize]
        public ActionResult Index(long InvestorId = 0, string Name = "")
        {
            // The new instance is replaced by the lookup result; total is filled by reference but
            // not used here.
            Entities.Investors objInvestor = new Entities.Investors();
            int total = 0;
            objInvestor = _Investors.GetInvestorById(InvestorId, ref total);
            // A null email becomes an empty string, so the view gets a usable value even for an
            // investor without one.
            ViewBag.Email = objInvestor.Email ?? "";
            ViewBag.objInvestor = objInvestor;
            return View();
        }

        [Authorize]
        public async Task<ActionResult> EmailsList(
            string Email = "",
            string Search = "",
            string StartDate = "",
            string EndDate = "",
            int PageNo = 1,
            int Items = 25,
            string SortColumn = "SentDate",
            string SortOrder = "DESC")
        {
            // The ViewBag defaults below are set before any work, so every early return and every
            // caught exception still renders the partial with an empty list, a zero total and the
            // caller's paging and sort values.
            List<SentEmail> sentEmails = new List<SentEmail>();
            ViewBag.total = 0L;
            ViewBag.pageno = PageNo;
            ViewBag.items = Items;
            ViewBag.sortcolumn = SortColumn ?? "SentDate";
            ViewBag.sortorder = SortOrder ?? "DESC";
            ViewBag.Search = Search ?? "";
            ViewBag.Email = Email ?? "";
            ViewBag.StartDate = StartDate ?? "";
            ViewBag.EndDate = EndDate ?? "";
            ViewBag.SentEmails = sentEmails;
            ViewBag.ErrorMessage = "";

            try
            {
                System.Diagnostics.Debug.WriteLine("=== START: EmailsList ===");
                System.Diagnostics.Debug.WriteLine("Email: " + Email);
                System.Diagnostics.Debug.WriteLine("Search: " + Search);

                List<string> queryParams = new List<string>();
                // Each request asks for a fixed block of a hundred messages, whatever the page
                // size.
                queryParams.Add("limit=100");
                // The hundred that hold this page; the page is taken from them below.
                queryParams.Add("offset=" + ((PageNo - 1) * Items / 100 * 100));

                if (!string.IsNullOrEmpty(Email))
                    queryParams.Add("email=" + Uri.EscapeDataString(Email));
                else
                {
                    System.Diagnostics.Debug.WriteLine("Email is empty - fetching all emails (no filter)");
                    ViewBag.InfoMessage = "Showing all sent emails (no email filter applied).";
                }

                // === DATE PARSING (supports MM/dd/yyyy, dd-MM-yyyy, yyyy-MM-dd etc.) ===
                string[] dateFormats = {
            "MM/dd/yyyy", "M/d/yyyy", "MM-dd-yyyy", "M-d-yyyy",
            "dd/MM/yyyy", "d/M/yyyy", "dd-MM-yyyy", "d-M-yyyy",
            "yyyy-MM-dd", "yyyy/MM/dd"
        };

                if (!string.IsNullOrEmpty(StartDate))
                {
                    string trimmedStart = StartDate.Trim();

                    // Formats are tried in order, and the month-first forms come before the
                    // day-first ones. "03/04/2024" therefore means 4 March, while "13/04/2024"
                    // fails month-first and is read as 13 April. Only when no exact format matches
                    // does the culture-aware TryParse get a chance.
                    if (DateTime.TryParseExact(trimmedStart, dateFormats, null, DateTimeStyles.None, out DateTime parsedDate) ||
                        DateTime.TryParse(trimmedStart, out parsedDate))
                    {
                        // A date later than today is left out of the query and recorded as a
                        // message, but the request still runs without that bound.
                        if (parsedDate.Date <= DateTime.Today)
                        {
                            queryParams.Add($"dateFrom={parsedDate:yyyy-MM-dd}");
                            System.Diagnostics.Debug.WriteLine($"Parsed & added StartDate: {trimmedStart} → {parsedDate:yyyy-MM-dd}");
                        }
                        else
                        {
                            // Messages are appended with a leading space, so a bad start date and
                            // a bad end date both show in one string.
                            ViewBag.ErrorMessage += " StartDate cannot be in the future.";
                        }
                    }
                    else
                    {
                        ViewBag.ErrorMessage += " Invalid StartDate format.";
                    }
                }

                if (!string.IsNullOrEmpty(EndDate))
                {
                    string trimmedEnd = EndDate.Trim();

                    if (DateTime.TryParseExact(trimmedEnd, dateFormats, null, DateTimeStyles.None, out DateTime parsedDate) ||
                        DateTime.TryParse(trimmedEnd, out parsedDate))
                    {
                        if (parsedDate.Date <= DateTime.Today)
                        {
                            queryParams.Add($"dateTo={parsedDate:yyyy-MM-dd}");
                            System.Diagnostics.Debug.WriteLine($"Parsed & added EndDate: {trimmedEnd} → {parsedDate:yyyy-MM-dd}");
                        }
                        else
                        {
                            ViewBag.ErrorMessage += " EndDate cannot be in the future.";
                        }
                    }
                    else
                    {
                        ViewBag.ErrorMessage += " Invalid EndDate format.";
                    }
                }

                // The setting is joined directly to the path, so it has to end with a slash.
                string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BrevoApiUrl"] + "smtp/emails?" + string.Join("&", queryParams);

                System.Diagnostics.Debug.WriteLine("=== API CALL ===");
                System.Diagnostics.Debug.WriteLine("API URL: " + apiUrl);

                using (HttpClient client = new HttpClient())
                {
                    // A slower API makes SendAsync throw a cancellation, which lands in the outer
                    // catch and is shown as "Error fetching emails".
                    client.Timeout = TimeSpan.FromSeconds(30);

                    var request = new HttpRequestMessage(HttpMethod.Get, apiUrl);
                    request.Headers.Add("accept", "application/json");
                    request.Headers.Add("api-key", "BREVO_API_KEY_PLACEHOLDER");

                    var response = await client.SendAsync(request);
                    string jsonResponse = await response.Content.ReadAsStringAsync();

                    System.Diagnostics.Debug.WriteLine($"API Response Status: {(int)response.StatusCode}");
                    // Math.Min keeps Substring within range for bodies shorter than 500
                    // characters.
                    System.Diagnostics.Debug.WriteLine("Response Preview: " + jsonResponse?.Substring(0, Math.Min(500, jsonResponse?.Length ?? 0)));

                    if (!response.IsSuccessStatusCode)
                    {
                        // This replaces, rather than extends, any date messages gathered above.
                        ViewBag.ErrorMessage = $"API Error: {response.StatusCode} - {jsonResponse}";
                        return PartialView("EmailsList");
                    }

                    if (string.IsNullOrWhiteSpace(jsonResponse))
                    {
                        ViewBag.ErrorMessage = "Received empty response from API";
                        return PartialView("EmailsList");
                    }

                    try
                    {
                        var jsonObject = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);
                        // A missing or empty "transactionalEmails" array falls to the else branch.
                        // That branch replaces any date messages with a no-results notice.
                        var emailsArray = jsonObject["transactionalEmails"];

                        if (emailsArray != null && emailsArray.Any())
                        {
                            foreach (var emailItem in emailsArray)
                            {
                                var sentEmail = new SentEmail
                                {
                                    Uuid = emailItem["uuid"]?.ToString(),
                                    MessageId = emailItem["messageId"]?.ToString(),
                                    Subject = emailItem["subject"]?.ToString(),
                                    FromEmail = emailItem["from"]?.ToString(),
                                    ToEmail = emailItem["email"]?.ToString(),
                                    SentDate = DateTime.MinValue
                                };

                                string dateString = emailItem["date"]?.ToString();
                                if (!string.IsNullOrEmpty(dateString) && DateTime.TryParse(dateString, out DateTime parsedSentDate))
                                {
                                    sentEmail.SentDate = parsedSentDate;
                                }

                                sentEmails.Add(sentEmail);
                            }

                            System.Diagnostics.Debug.WriteLine($"Parsed {sentEmails.Count} emails");
                        }
                        else
                        {
                            ViewBag.ErrorMessage = "No emails found matching the criteria.";
                        }

                        // Search filter (client-side)
                        if (sentEmails.Count > 0 && !string.IsNullOrEmpty(Search))
                        {
                            string searchLower = Search.ToLower();
                            sentEmails = sentEmails.Where(x =>
                                (x.Subject != null && x.Subject.ToLower().Contains(searchLower)) ||
                                (x.FromEmail != null && x.FromEmail.ToLower().Contains(searchLower)) ||
                                (x.ToEmail != null && x.ToEmail.ToLower().Contains(searchLower))
                            ).ToList();
                        }

                        // Sorting reorders only the fetched block, after filtering and before the
                        // page is cut.
                        sentEmails = SortSentEmails(sentEmails, SortColumn, SortOrder);
                        // Without a search, the API's own "count" gives the total for the pager,
                        // falling back to the list size if it is absent. With a search, only the
                        // filtered in-memory count is known.
                        ViewBag.total = string.IsNullOrEmpty(Search) ? (jsonObject["count"]?.Value<long>() ?? sentEmails.Count) : sentEmails.Count;

                        // This gives the page's position inside the fetched hundred. For PageNo 3
                        // and Items 25, (2*25)%100 = 50, so messages 50 to 74 are shown. For
                        // PageNo 5, 100%100 = 0, and the block was fetched at offset 100.
                        int skipCount = (PageNo - 1) * Items % 100;
                        sentEmails = sentEmails.Skip(skipCount).Take(Items).ToList();
                    }
                    catch (JsonException jsonEx)
                    {
                        ViewBag.ErrorMessage = "Error parsing API response: " + jsonEx.Message;
                        System.Diagnostics.Debug.WriteLine("JSON Parse Error: " + jsonEx.Message);
                    }
                }

                // Filtering, sorting and paging each build a new list, so the ViewBag must be
                // pointed at the final one. Otherwise the view would still see the list stored at
                // the start.
                ViewBag.SentEmails = sentEmails;
            }
            catch (Exception ex)
            {
                ViewBag.ErrorMessage = "Error fetching emails: " + ex.Message;
                System.Diagnostics.Debug.WriteLine("Exception: " + ex.Message);
            }

            return PartialView("EmailsList");
        }

        /// <summary>
        /// Returns a new ordered list and leaves the input untouched. Null or empty input is handed
        /// back as-is.
        /// </summary>
        private List<SentEmail> SortSentEmails(List<SentEmail> emails, string sortColumn, string sortOrder)
        {
            if (emails == null || emails.Count == 0) return emails;

            try
            {
                // Only the exact, case-sensitive "ASC" sorts ascending; any other order value
                // sorts descending. With ascending string keys, null subjects or addresses come
                // first.
                switch (sortColumn)
                {
                    case "Subject":
                        return sortOrder == "ASC"
                            ? emails.OrderBy(x => x.Subject).ToList()
                            : emails.OrderByDescending(x => x.Subject).ToList();
                    case "SentDate":
                        return sortOrder == "ASC"
                            ? emails.OrderBy(x => x.SentDate).ToList()
                            : emails.OrderByDescending(x => x.SentDate).ToList();
                    case "FromEmail":
                        return sortOrder == "ASC"
                            ? emails.OrderBy(x => x.FromEmail).ToList()
                            : emails.OrderByDescending(x => x.FromEmail).ToList();
                    case "ToEmail":
                        return sortOrder == "ASC"
                            ? emails.OrderBy(x => x.ToEmail).ToList()
                            : emails.OrderByDescending(x => x.ToEmail).ToList();
                    // An unknown column falls back to sent date, matching the action's default.
                    default:
                        return sortOrder == "ASC"
                            ? emails.OrderBy(x => x.SentDate).ToList()
                            : emails.OrderByDescending(x => x.SentDate).ToList();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Sorting Error: " + ex.Message);
                // If sorting throws, the list comes back in the API's order instead of failing the
                // request.
                return emails;
            }
        }

        /// <summary>
        /// This is a POST that needs a valid antiforgery token. ValidateInput(false) lets the HTML
        /// body through request validation. The caller gets a JSON object with success and message
        /// in every case.
        /// </summary>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public async Task<ActionResult> ResendEmail(string uuid, string subject, string toEmail, string htmlContent)
        {
            try
            {
                // An empty recipient or body is refused before any network call.
                if (string.IsNullOrEmpty(toEmail) || string.IsNullOrEmpty(htmlContent))
                {
                    return Json(new { success = false, message = "Missing required fields." });
                }

                string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BrevoApiUrl"] + "smtp/email";

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(30);

                    // The subject gets a "Resent: " prefix, and the recipient display name is
                    // fixed rather than taken from the original message.
                    var requestBody = new
                    {
                        sender = new { name = "Your Company", email = "no-reply@yourdomain.com" },
                        to = new[] { new { email = toEmail, name = "Recipient" } },
                        subject = "Resent: " + subject,
                        htmlContent = htmlContent,
                    };

                    string jsonContent = JsonConvert.SerializeObject(requestBody);

                    var content = new StringContent(jsonContent, System.Text.Encoding.UTF8, "application/json");

                    var request = new HttpRequestMessage(HttpMethod.Post, apiUrl)
                    {
                        Content = content
                    };
                    request.Headers.Add("accept", "application/json");
                    request.Headers.Add("api-key", "BREVO_API_KEY_PLACEHOLDER");

                    var response = await client.SendAsync(request);

                    string responseContent = await response.Content.ReadAsStringAsync();
                    System.Diagnostics.Debug.WriteLine($"Resend Response Status: {(int)response.StatusCode}");
                    System.Diagnostics.Debug.WriteLine("Resend Response: " + responseContent);

                    if (response.IsSuccessStatusCode)
                    {
                        return Json(new { success = true, message = "Email resent successfully!" });
                    }
                    else
                    {
                        // On a non-success status, the API's raw response body is passed back as
                        // the message.
                        return Json(new { success = false, message = "Failed to resend: " + responseContent });
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Resend Exception: " + ex.Message);
                // Timeouts and network failures end here, so the client still receives the same
                // JSON shape.
                return Json(new { success = false, message = "Error resending email: " + ex.Message });
            }
        }

        [Authorize]
        public async Task<ActionResult> ViewEmailDetails(string uuid, bool isPartial = false)
        {
            // Without a uuid, an AJAX caller gets the partial with no model, and a browser is sent
            // back to Index.
            if (string.IsNullOrEmpty(uuid))
            {
                if (isPartial)
                    return PartialView("EmailDetailsPartial", null);   // ← for AJAX
                return RedirectToAction("Index");                      // ← for direct browser access
            }

            // The model stays null unless parsing reaches the object initialiser. Both views must
            // therefore cope with a null model plus ErrorMessage.
            SentEmail emailDetails = null;
            ViewBag.ErrorMessage = "";

            try
            {
                // The uuid becomes the last path segment of the details endpoint.
                string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BrevoApiUrl"] + $"smtp/emails/{uuid}";

                System.Diagnostics.Debug.WriteLine("=== API CALL for Details ===");
                System.Diagnostics.Debug.WriteLine("API URL: " + apiUrl);

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(30);

                    var request = new HttpRequestMessage(HttpMethod.Get, apiUrl);
                    request.Headers.Add("accept", "application/json");
                    request.Headers.Add("api-key", "BREVO_API_KEY_PLACEHOLDER");

                    var response = await client.SendAsync(request);
                    string jsonResponse = await response.Content.ReadAsStringAsync();

                    System.Diagnostics.Debug.WriteLine($"API Response Status: {(int)response.StatusCode}");
                    System.Diagnostics.Debug.WriteLine("Response Preview: " + jsonResponse?.Substring(0, Math.Min(500, jsonResponse?.Length ?? 0)));

                    if (!response.IsSuccessStatusCode)
                    {
                        ViewBag.ErrorMessage = $"API Error: {response.StatusCode} - {jsonResponse}";
                        if (isPartial)
                            return PartialView("EmailDetailsPartial", null);
                        return View("ViewEmailDetails", null);
                    }

                    if (string.IsNullOrWhiteSpace(jsonResponse))
                    {
                        ViewBag.ErrorMessage = "Received empty response from API";
                        if (isPartial)
                            return PartialView("EmailDetailsPartial", null);
                        return View("ViewEmailDetails", null);
                    }

                    try
                    {
                        var jsonObject = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);

                        emailDetails = new SentEmail
                        {
                            Uuid = uuid,
                            Subject = jsonObject["subject"]?.ToString(),
                            ToEmail = jsonObject["email"]?.ToString(),
                            SentDate = DateTime.MinValue,
                            Body = HttpUtility.HtmlDecode(jsonObject["body"]?.ToString()),
                            AttachmentCount = jsonObject["attachmentCount"]?.Value<int>() ?? 0
                        };

                        string dateString = jsonObject["date"]?.ToString();
                        if (!string.IsNullOrEmpty(dateString) && DateTime.TryParse(dateString, out DateTime parsedDate))
                        {
                            emailDetails.SentDate = parsedDate;
                        }

                        var eventsArray = jsonObject["events"];
                        // Each event gets its time only if it parses, otherwise MinValue. A
                        // missing IP shows as "N/A".
                        if (eventsArray != null && eventsArray.Any())
                        {
                            foreach (var eventItem in eventsArray)
                            {
                                var emailEvent = new EmailEvent
                                {
                                    Name = eventItem["name"]?.ToString(),
                                    Time = DateTime.MinValue,
                                    Ip = eventItem["ip"]?.ToString() ?? "N/A"
                                };

                                string eventTimeString = eventItem["time"]?.ToString();
                                if (!string.IsNullOrEmpty(eventTimeString) && DateTime.TryParse(eventTimeString, out DateTime parsedEventTime))
                                {
                                    emailEvent.Time = parsedEventTime;
                                }

                                emailDetails.Events.Add(emailEvent);
                            }
                        }

                        System.Diagnostics.Debug.WriteLine("Parsed email details for UUID: " + uuid);
                    }
                    catch (JsonException jsonEx)
                    {
                        // A JSON error during event parsing leaves emailDetails as far as it was
                        // built, so the view may show a message with partial details.
                        ViewBag.ErrorMessage = "Error parsing API response: " + jsonEx.Message;
                        System.Diagnostics.Debug.WriteLine("JSON Parse Error: " + jsonEx.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ViewBag.ErrorMessage = "Error fetching email details: " + ex.Message;
                System.Diagnostics.Debug.WriteLine("Exception: " + ex.Message);
            }

            // If AJAX request → return ONLY the partial view
            if (isPartial)
            {
                return PartialView("EmailDetailsPartial", emailDetails);
            }

            // Normal full page load (direct URL access)
            return View("ViewEmailDetails", emailDetails);
        }

        /// <summary>
        /// Because this nested type shares its name with the MVC attribute, the [Authorize] marks
        /// in this controller resolve to it. They check the UserCookie ticket instead of the
        /// built-in authorisation.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // A missing cookie, a null ticket or empty UserData all lead to the redirect.
                if (string.IsNullOrEmpty(Models.SessionClass.UserTicket(filterContext.HttpContext.Request.Cookies["UserCookie"])?.UserData))
                {
                    UrlHelper urlHelper = new UrlHelper(filterContext.RequestContext);
                    // Setting Result stops the action from running and sends the user to the Admin
                    // area's LogOn page.
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" }));
                }
                base.OnActionExecuting(filterContext);
            }
        }
    }
}
