/*
 * Drives the admin customer pages over HTTP through a Site session that has signed in as admin,
 * and checks the HTML, JSON, files and mails that come back. Each test makes its records under a
 * fresh Tag(), so it only finds its own rows when it searches. AddCustomer posts the insert form
 * and then reads the new CustomerId back from the searched list. Later requests take that id,
 * along with the ids scraped by regex from the list markup. Mail and Json parse the site's replies
 * and its mail log. ZipText opens the xlsx export by scanning the raw zip bytes for one entry.
 */
using System;
using System.IO;
using System.IO.Compression;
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
    /// The admin customer pages (Admin/Customers, CustomerStatus, CustomerDocuments, CustomerMOU)
    /// through the running site, signed in as the seeded SuperAdmin. Every test makes its own
    /// customers and statuses with a unique tag.
    /// </summary>
    public class AdminCustomersWebTests
    {
        /// <summary>
        /// Route prefix for the customer controller; each action name is appended to it, as in C +
        /// "InsertCustomers".
        /// </summary>
        private const string C = "Admin/Customers/";

        /// <summary>
        /// Gives the first 12 of the 32 hex digits of a new GUID. Names, emails and searches built
        /// from it can't collide with other tests' rows, so counts such as "3 record(s)" hold even
        /// when the database already holds data.
        /// </summary>
        private static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>A multipart form as a browser posts it: the fields, and the file (if any) as "file".</summary>
        private static MultipartFormDataContent Form(string fileName, byte[] file, params string[] nameValues)
        {
            // Walks nameValues in pairs, so { "Id", "0", "Name", "x" } gives the two fields Id=0
            // and Name=x; an odd trailing name has no value and is skipped by the i + 1 bound.
            var form = new MultipartFormDataContent();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                var field = new StringContent(nameValues[i + 1]);
                // Clears the text/plain type that StringContent sets, so the field part carries
                // only its Content-Disposition, like a plain form field.
                field.Headers.ContentType = null;
                field.Headers.TryAddWithoutValidation("Content-Disposition", "form-data; name=\"" + nameValues[i] + "\"");
                form.Add(field);
            }
            // With a null file no file part is added and fileName goes unused, which is how the
            // edit tests post Form(null, null, ...) to change fields while keeping the stored
            // file.
            if (file != null)
            {
                var part = new ByteArrayContent(file);
                part.Headers.TryAddWithoutValidation("Content-Disposition", "form-data; name=\"file\"; filename=\"" + fileName + "\"");
                part.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                form.Add(part);
            }
            return form;
        }

        /// <summary>Adds a customer through InsertCustomers and returns its CustomerId, read from the list.</summary>
        private static long AddCustomer(Site site, string name, string email, string password = "Pw-1", string ssn = "")
        {
            // Uses the Post overload with name/value pairs rather than a multipart form, so the
            // customer is added with no photo.
            var added = site.Post(C + "InsertCustomers", "CustomerId", "0", "Name", name, "Email", email, "Password", password, "SSNNo", ssn);
            Assert.Contains("Successfully Added Record.", site.Follow(added));
            // Takes the first EditCustomers link in the list searched by the email; because the
            // site refuses a second customer with the same email, that link is this customer. If
            // nothing matches, the group is empty and long.Parse throws, which fails the test.
            return long.Parse(Regex.Match(List(site, email), @"EditCustomers\?CustomerId=(\d+)").Groups[1].Value);
        }

        private static string List(Site site, string search)
        {
            // The search text is escaped because it goes into the query string, and emails contain
            // '@'.
            return Site.Text(site.Get(C + "CustomersList?Search=" + Uri.EscapeDataString(search)));
        }

        private static byte[] Bytes(HttpResponseMessage response)
        {
            // Blocks on the async read, because the tests run synchronously.
            return response.Content.ReadAsByteArrayAsync().Result;
        }

        private static JObject Json(HttpResponseMessage response)
        {
            return JObject.Parse(Site.Text(response));
        }

        /// <summary>The newest mail to that address with that subject (its details), or null.</summary>
        private static JObject Mail(string email, string subject)
        {
            // The subject must match exactly, so one mail type can be told from another in the
            // same inbox; the summary is then swapped for the full record, with body and
            // attachments, fetched by its uuid.
            var mail = Site.MailsTo(email).FirstOrDefault(m => (string)m["subject"] == subject);
            return mail == null ? null : Site.Mail((string)mail["uuid"]);
        }

        /// <summary>Uploads an active sample MOU (every other one goes inactive) as Admin/SampleMOUFile does; returns its Id.</summary>
        private static long ActiveSample(Site site)
        {
            // The content starts with a PDF header and adds a fresh tag, so each upload is a
            // different file.
            var saved = site.Post("Admin/SampleMOUFile/InsertSampleMOUFile", Form("sample.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 " + Tag()), "Id", "0", "IsActive", "true"));
            Assert.Equal("/Admin/SampleMOUFile", saved.Headers.Location.OriginalString);
            // Sorted by Id descending with one item per page, so the single row is the sample just
            // uploaded, and its id is read from its file link.
            string list = Site.Text(site.Get("Admin/SampleMOUFile/SampleMOUFileList?SortColumn=Id&SortOrder=DESC&Items=1"));
            return long.Parse(Regex.Match(list, @"/Content/SampleMOUFile/(\d+)\.pdf").Groups[1].Value);
        }

        /// <summary>The admin sign-in page is the area's default route, /Admin.</summary>
        [Fact]
        public void AdminCustomerPages_WithoutSignIn_SendToSignIn()
        {
            using (var site = new Site())
            {
                foreach (var page in new[] { C + "Index", "Admin/Customers", "Admin/CustomerStatus/Index", "Admin/CustomerDocuments/Index?CustomerId=1", "Admin/CustomerMOU/Index?CustomerId=1" })
                {
                    // A Site that never signed in gets a 302 for each page; the test checks the
                    // redirect's Location, not the page it leads to.
                    var response = site.Get(page);
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                    Assert.EndsWith("/Admin", response.Headers.Location.OriginalString);
                }
            }
        }

        [Fact]
        public void CustomersIndex_SearchesSortsAndPages_ShowingEachStatus()
        {
            string tag = Tag();
            using (var site = new Site().SignInAdmin())
            {
                // Three customers named tag+A, tag+B and tag+C. Sorted by name descending with 2
                // per page, page 1 shows C then B and page 2 shows A, because ceil(3 / 2) = 2
                // pages.
                foreach (var n in new[] { "A", "B", "C" })
                {
                    AddCustomer(site, tag + n, tag + n + "@x.test");
                }
                string page1 = Site.Text(site.Get(C + "Index?Search=" + tag + "&SortColumn=Name&SortOrder=DESC&Items=2&PageNo=1"));
                Assert.Contains("3 record(s), page 1 of 2.", page1);
                // IndexOf returns -1 for a missing name, so the > 0 check makes sure B is on the
                // page; C must then come before it.
                Assert.True(page1.IndexOf(tag + "C") < page1.IndexOf(tag + "B") && page1.IndexOf(tag + "B") > 0);
                Assert.DoesNotContain(tag + "A", page1);
                // A newly added customer shows "New" selected in its status dropdown.
                Assert.Contains("<option selected=\"selected\">New</option>", page1);
                // With the list sorted by Name DESC, the Name header links to the ASC order; &amp;
                // is how the page's HTML writes the '&'.
                Assert.Contains("SortColumn=Name&amp;SortOrder=ASC", page1);
                Assert.Contains("PageNo=2\">Next", page1);

                string page2 = Site.Text(site.Get(C + "Index?Search=" + tag + "&SortColumn=Name&SortOrder=DESC&Items=2&PageNo=2"));
                Assert.Contains(tag + "A", page2);
                Assert.DoesNotContain(tag + "B", page2);
            }
        }

        [Fact]
        public void AddCustomer_WithPhoto_SavesIt_AndRefusesTheSameEmailTwice()
        {
            string tag = Tag(), email = tag + "@x.test";
            byte[] photo = Encoding.ASCII.GetBytes("photo " + tag);
            using (var site = new Site().SignInAdmin())
            {
                Assert.Contains("name=\"SSNNo\"", Site.Text(site.Get(C + "AddCustomers")));
                // Posted as multipart with the photo under the name "file", plus an optional City
                // field.
                var added = site.Post(C + "InsertCustomers", Form("me.png", photo, "CustomerId", "0", "Name", tag, "Email", email, "Password", "Pw-" + tag, "City", "Paris"));
                Assert.Contains("Successfully Added Record.", site.Follow(added));
                string list = List(site, email);
                // The photo is kept under /Content/CustomerPhoto with a numeric name and the
                // upload's .png extension; the bytes served back must equal the bytes sent.
                string photoUrl = Regex.Match(list, @"/Content/CustomerPhoto/\d+\.png").Value;
                Assert.Equal(photo, Bytes(site.Get(photoUrl)));

                // Same email, different name: the insert is refused with "Data Error", and the
                // search by that email still finds only one row with an edit link.
                var again = site.Post(C + "InsertCustomers", "CustomerId", "0", "Name", tag + "2", "Email", email, "Password", "x");
                Assert.Contains("Data Error", site.Follow(again));
                Assert.Single(Regex.Matches(List(site, email), "EditCustomers").Cast<Match>());
            }
        }

        [Fact]
        public void EditCustomer_KeepsThePasswordWhenLeftEmpty_GetPasswordShowsIt()
        {
            string tag = Tag(), email = tag + "@x.test";
            using (var site = new Site().SignInAdmin())
            {
                long id = AddCustomer(site, tag, email, "Secret-" + tag);
                Assert.Contains("value=\"" + email + "\"", Site.Text(site.Get(C + "EditCustomers?CustomerId=" + id)));
                // An empty Password on update keeps the old one; the name and city do change.
                var saved = site.Post(C + "InsertCustomers", "CustomerId", id.ToString(), "Name", tag + "x", "Email", email, "Password", "", "City", "Milan");
                Assert.Contains("Successfully Updated Record.", site.Follow(saved));

                string list = List(site, email);
                Assert.Contains("<td>" + tag + "x</td>", list);
                Assert.Contains("<td>Milan</td>", list);
                // The list holds the stored password in a data-password attribute, HTML-encoded;
                // it is decoded before being posted, so GetPassword gets the exact stored value
                // and returns the plain password in "data".
                string stored = WebUtility.HtmlDecode(Regex.Match(list, "data-password=\"([^\"]*)\"").Groups[1].Value);
                var shown = Json(site.Post(C + "GetPassword", "Password", stored));
                Assert.Equal("Secret-" + tag, (string)shown["data"]);
            }
        }

        [Fact]
        public void DeleteCustomer_RemovesIt_ASecondDeleteFails()
        {
            string tag = Tag();
            using (var site = new Site().SignInAdmin())
            {
                long id = AddCustomer(site, tag, tag + "@x.test");
                // Delete answers with JSON, not a redirect; a second delete of the same id reports
                // success false, since the row is gone.
                Assert.True((bool)Json(site.Post(C + "DeleteCustomers", "CustomerId", id.ToString()))["success"]);
                Assert.Contains("0 record(s)", List(site, tag));
                Assert.False((bool)Json(site.Post(C + "DeleteCustomers", "CustomerId", id.ToString()))["success"]);
            }
        }

        [Fact]
        public void CustomerStatus_LoginApprovedAndMOUVerified_SendTheirMails_OthersNone()
        {
            string tag = Tag(), email = tag + "@x.test";
            using (var site = new Site().SignInAdmin())
            {
                // An SSN is given because the Login Approved mail must show it as well as the
                // password.
                long id = AddCustomer(site, tag, email, "Pw-" + tag, "SSN" + tag);
                var approved = Json(site.Post(C + "UpdateCustomerStatus", "CustomerId", id.ToString(), "Status", "Login Approved"));
                Assert.True((bool)approved["success"]);
                Assert.Contains("<option selected=\"selected\">Login Approved</option>", List(site, email));
                string body = (string)Mail(email, "Your login is approved")["body"];
                Assert.Contains("Pw-" + tag, body);
                Assert.Contains("SSN" + tag, body);

                Assert.True((bool)Json(site.Post(C + "UpdateCustomerStatus", "CustomerId", id.ToString(), "Status", "MOU Verified"))["success"]);
                Assert.NotNull(Mail(email, "Your signed MOU is verified"));

                // A status with no mail of its own: the count of 2 covers only the approval and
                // MOU-verified mails, so no third mail was sent.
                Assert.True((bool)Json(site.Post(C + "UpdateCustomerStatus", "CustomerId", id.ToString(), "Status", "Document Pending"))["success"]);
                Assert.Contains("<option selected=\"selected\">Document Pending</option>", List(site, email));
                Assert.Equal(2, Site.MailsTo(email).Count);
            }
        }

        [Fact]
        public void CustomerStatus_MOUSent_AttachesTheActiveSample_OrSaysThereIsNone()
        {
            string tag = Tag(), email = tag + "@x.test";
            using (var site = new Site().SignInAdmin())
            {
                long id = AddCustomer(site, tag, email);
                // The MOU Sent mail attaches the active sample, so one is uploaded first.
                long sample = ActiveSample(site);
                Assert.True((bool)Json(site.Post(C + "UpdateCustomerStatus", "CustomerId", id.ToString(), "Status", "MOU Sent"))["success"]);
                var mail = Mail(email, "Your documents are verified: please sign the MOU");
                // One attachment, with a fixed name rather than the uploaded sample.pdf.
                Assert.Equal(1, (int)mail["attachmentCount"]);
                Assert.Equal("Taltalix-Robotics-MOU.pdf", (string)mail["attachments"][0]);

                // UpdateSampleMOUFileStatus flips the sample's active flag, so this call turns the
                // just-activated sample off and leaves no active sample.
                Assert.True((bool)Json(site.Post("Admin/SampleMOUFile/UpdateSampleMOUFileStatus", "Id", sample.ToString()))["success"]);
                try
                {
                    var none = Json(site.Post(C + "UpdateCustomerStatus", "CustomerId", id.ToString(), "Status", "MOU Sent"));
                    Assert.False((bool)none["success"]);
                    Assert.Equal("No active sample MOU file found.", (string)none["msg"]);
                    // The refused status change sent no mail, so the inbox still holds only the
                    // first MOU Sent mail.
                    Assert.Single(Site.MailsTo(email));
                }
                finally
                {
                    // The same toggle switches the sample back on, in finally so that it runs even
                    // when an assertion above fails.
                    site.Post("Admin/SampleMOUFile/UpdateSampleMOUFileStatus", "Id", sample.ToString());
                }
            }
        }

        [Fact]
        public void ExportToCustomers_GivesAnXlsxWithTheListedRows()
        {
            string tag = Tag();
            using (var site = new Site().SignInAdmin())
            {
                // Added in reverse name order, so the ascending sort, not the insert order, has to
                // put A before B in the export.
                AddCustomer(site, tag + "B", tag + "b@x.test");
                AddCustomer(site, tag + "A", tag + "a@x.test");
                var response = site.Get(C + "ExportToCustomers?Search=" + tag + "&SortColumn=Name&SortOrder=ASC");
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", response.Content.Headers.ContentType.MediaType);
                Assert.EndsWith(".xlsx", response.Content.Headers.ContentDisposition.FileName);

                byte[] xlsx = Bytes(response);
                // The sheet name is written in the workbook part of the xlsx zip.
                Assert.Contains("Customers-Export", ZipText(xlsx, "xl/workbook.xml"));
                string strings = ZipText(xlsx, "xl/sharedStrings.xml");
                // The shared strings are checked in order: the CustomerNo header first, then A,
                // then B, as the ascending name sort gives.
                Assert.True(strings.IndexOf(tag + "A") > strings.IndexOf("CustomerNo") && strings.IndexOf(tag + "A") < strings.IndexOf(tag + "B"));
                Assert.DoesNotContain("Password", strings);
                // After the export, the Index page shows no error alert.
                Assert.DoesNotContain("alert-danger", Site.Text(site.Get(C + "Index")));
            }
        }

        /// <summary>One entry of a zip file as text (stored or deflated), read from its local header.</summary>
        private static string ZipText(byte[] zip, string name)
        {
            // Scans each byte offset for a zip local file header, signature 0x04034b50 ("PK\3\4").
            // The loop stops when fewer than 30 bytes are left, since the fixed part of the header
            // is 30 bytes.
            for (int i = 0; i + 30 < zip.Length; i++)
            {
                if (BitConverter.ToInt32(zip, i) != 0x04034b50)
                {
                    continue;
                }
                // Offsets 26 and 28 of the local header hold the file name length and the extra
                // field length; the data starts after the header, the name and the extra field.
                int nameLength = BitConverter.ToUInt16(zip, i + 26), extraLength = BitConverter.ToUInt16(zip, i + 28);
                // Entries with another name are skipped; a chance match of the signature inside
                // compressed data would normally fail this name check too.
                if (Encoding.UTF8.GetString(zip, i + 30, nameLength) != name)
                {
                    continue;
                }
                int start = i + 30 + nameLength + extraLength;
                Stream data = new MemoryStream(zip, start, zip.Length - start);
                // Offset 8 is the compression method, and 8 means deflate; any other method is
                // read as stored bytes.
                if (BitConverter.ToUInt16(zip, i + 8) == 8)
                {
                    data = new DeflateStream(data, CompressionMode.Decompress);
                }
                using (var reader = new StreamReader(data))
                {
                    return reader.ReadToEnd();
                }
            }
            // No local header carried the name, so the entry is missing from the archive.
            throw new InvalidDataException(name + " is not in the file");
        }

        [Fact]
        public void CustomerStatuses_AddEditSwitchReorderDelete()
        {
            string name = "St" + Tag();
            const string S = "Admin/CustomerStatus/";
            using (var site = new Site().SignInAdmin())
            {
                // Statuses use their own messages ("Data Inserted", "Data Updated") and a
                // duplicate name gives "Data Error".
                Assert.Contains("Data Inserted", site.Follow(site.Post(S + "InsertCustomerStatus", "Id", "0", "Name", name)));
                Assert.Contains("Data Error", site.Follow(site.Post(S + "InsertCustomerStatus", "Id", "0", "Name", name)));
                // The new status's Id is read from its delete call in the list markup.
                string id = Regex.Match(Site.Text(site.Get(S + "CustomerStatusList?Search=" + name)), @"DeleteCustomerStatus', \{ Id: (\d+)").Groups[1].Value;
                Assert.Equal(name, (string)Json(site.Post(S + "EditCustomerStatus", "Id", id))["data"]["Name"]);

                Assert.Contains("Data Updated", site.Follow(site.Post(S + "InsertCustomerStatus", "Id", id, "Name", name + "x")));
                AddCustomer(site, name, name + "@x.test");
                // The renamed status shows as an unselected option in a customer's status
                // dropdown.
                Assert.Contains("<option>" + name + "x</option>", List(site, name + "@x.test"));
                // CustomerStatusStatus flips the status off ("st" true), and then the option is
                // gone from the customer dropdown.
                Assert.True((bool)Json(site.Post(S + "CustomerStatusStatus", "Id", id))["st"]);
                Assert.DoesNotContain("<option>" + name + "x</option>", List(site, name + "@x.test"));
                Assert.True((bool)Json(site.Post(S + "CustomerStatusUpdateOrderBy", "Id", id, "OrderNo", "77"))["st"]);
                string row = Site.Text(site.Get(S + "Index?Search=" + name));
                Assert.Contains("<td>" + name + "x</td>", row);
                Assert.Contains("value=\"77\"", row);
                // The order number 77 and the Off button show on the status's Index row.
                Assert.Contains("\">Off</button>", row);

                Assert.True((bool)Json(site.Post(S + "DeleteCustomerStatus", "Id", id))["st"]);
                Assert.Contains("0 record(s)", Site.Text(site.Get(S + "CustomerStatusList?Search=" + name)));
                Assert.False((bool)Json(site.Post(S + "DeleteCustomerStatus", "Id", id))["st"]);
            }
        }

        [Fact]
        public void CustomerDocuments_UploadToTheCustomerFolder_ListAndEdit()
        {
            string tag = Tag();
            const string D = "Admin/CustomerDocuments/";
            byte[] file = Encoding.ASCII.GetBytes("document " + tag);
            using (var site = new Site().SignInAdmin())
            {
                long customer = AddCustomer(site, tag, tag + "@x.test");
                // The Name field is the customer name, and after the redirect the page heading
                // shows "Documents of" that name.
                var saved = site.Post(D + "InsertCustomerDocuments", Form("passport.pdf", file, "DocumentId", "0", "CustomerId", customer.ToString(), "Name", tag, "DocumentName", "Passport " + tag));
                string page = site.Follow(saved);
                Assert.Contains("Successfully Created Record.", page);
                Assert.Contains("<h1>Documents of " + tag + "</h1>", page);
                Assert.Contains("<td>Passport " + tag + "</td><td>Pending</td>", page);
                // The document file is served under /Content/CustomerDocuments with a numeric name
                // and the .pdf extension.
                string url = Regex.Match(page, @"/Content/CustomerDocuments/\d+\.pdf").Value;
                Assert.Equal(file, Bytes(site.Get(url)));

                string id = Regex.Match(page, @"DeleteCustomerDocuments', \{ DocumentId: (\d+)").Groups[1].Value;
                Assert.Equal("Passport " + tag, (string)Json(site.Post(D + "EditCustomerDocuments", "DocumentId", id))["objCustomerDocuments"]["DocumentName"]);
                // An edit with no file part changes only the document name; the old file URL is
                // still on the page.
                var edited = site.Post(D + "InsertCustomerDocuments", Form(null, null, "DocumentId", id, "CustomerId", customer.ToString(), "Name", tag, "DocumentName", "Licence " + tag));
                page = site.Follow(edited);
                Assert.Contains("Successfully Updated Record.", page);
                Assert.Contains("<td>Licence " + tag + "</td>", page);
                Assert.Contains(url, page);
            }
        }

        [Fact]
        public void CustomerDocuments_AcceptReject_MailTheReason_Delete_AndVerifyMail()
        {
            string tag = Tag(), email = tag + "@x.test";
            const string D = "Admin/CustomerDocuments/";
            using (var site = new Site().SignInAdmin())
            {
                long customer = AddCustomer(site, tag, email);
                // Added without a file, as plain fields, since only the status flow is under test.
                site.Post(D + "InsertCustomerDocuments", "DocumentId", "0", "CustomerId", customer.ToString(), "DocumentName", "Doc " + tag);
                string list = D + "CustomerDocumentsList?CustomerId=" + customer;
                string id = Regex.Match(Site.Text(site.Get(list)), @"DeleteCustomerDocuments', \{ DocumentId: (\d+)").Groups[1].Value;

                // Accept sends no mail, as the empty inbox shows.
                Assert.True((bool)Json(site.Post(D + "UpdateCustomerDocumentsStatus", "DocumentId", id, "Status", "Accept", "CustomerId", customer.ToString()))["success"]);
                Assert.Contains("<td>Accept</td>", Site.Text(site.Get(list)));
                Assert.Empty(Site.MailsTo(email));
                Assert.True((bool)Json(site.Post(D + "UpdateCustomerDocumentsStatus", "DocumentId", id, "Status", "Reject", "CustomerId", customer.ToString(), "RejectionReason", "blurry " + tag))["success"]);
                Assert.Contains("<td>Reject</td><td>blurry " + tag + "</td>", Site.Text(site.Get(list)));
                // The mail capitalises the reason's first letter: "blurry ..." as posted appears
                // as "Blurry ..." in the body.
                Assert.Contains("Blurry " + tag, (string)Mail(email, "Your document was not accepted")["body"]);

                // The verify mail attaches the active sample, so one is uploaded before it is
                // sent.
                ActiveSample(site);
                var sent = Json(site.Post(D + "CustomerVerifySendMail", "CustomerId", customer.ToString()));
                Assert.Equal("Sent Mail successfully.", (string)sent["message"]);
                Assert.Equal(1, (int)Mail(email, "Your documents are verified: please sign the MOU")["attachmentCount"]);

                // Delete answers with JSON; after it the list has no rows, and a second delete
                // fails.
                Assert.True((bool)Json(site.Post(D + "DeleteCustomerDocuments", "DocumentId", id))["success"]);
                Assert.Contains("0 record(s)", Site.Text(site.Get(list)));
                Assert.False((bool)Json(site.Post(D + "DeleteCustomerDocuments", "DocumentId", id))["success"]);
            }
        }

        [Fact]
        public void CustomerMOU_UploadListAndReplaceTheFile()
        {
            string tag = Tag();
            const string M = "Admin/CustomerMOU/";
            using (var site = new Site().SignInAdmin())
            {
                long customer = AddCustomer(site, tag, tag + "@x.test");
                // After the redirect, the page heading shows "MOUs of" the posted Name.
                var saved = site.Post(M + "InsertCustomerMOU", Form("signed.pdf", Encoding.ASCII.GetBytes("mou " + tag), "Id", "0", "CustomerId", customer.ToString(), "Name", tag));
                string page = site.Follow(saved);
                Assert.Contains("Successfully Created Record.", page);
                Assert.Contains("<h1>MOUs of " + tag + "</h1>", page);
                string id = Regex.Match(page, @"DeleteCustomerMOU', \{ Id: (\d+)").Groups[1].Value;
                // The MOU file is stored as its record Id plus the upload's extension, so the list
                // links id.pdf and the row starts as Pending.
                Assert.Matches(id + @"\.pdf</a>\s*</td>\s*<td>Pending</td>", page);
                Assert.Equal("mou " + tag, Site.Text(site.Get("Content/CustomerMOU/" + id + ".pdf")));

                Assert.Equal(id + ".pdf", (string)Json(site.Post(M + "EditCustomerMOU", "Id", id))["Details"]["DocumentUrl"]);
                // Replacing with a .docx upload renames the stored file to id.docx, and that new
                // file is served with the new content.
                var replaced = site.Post(M + "InsertCustomerMOU", Form("signed.docx", Encoding.ASCII.GetBytes("mou2 " + tag), "Id", id, "CustomerId", customer.ToString(), "Name", tag));
                page = site.Follow(replaced);
                Assert.Contains("Successfully Updated Record.", page);
                Assert.Contains("/Content/CustomerMOU/" + id + ".docx", page);
                Assert.Equal("mou2 " + tag, Site.Text(site.Get("Content/CustomerMOU/" + id + ".docx")));
            }
        }

        [Fact]
        public void CustomerMOU_AcceptReject_MailTheReason_Delete_AndVerifyMail()
        {
            string tag = Tag(), email = tag + "@x.test";
            const string M = "Admin/CustomerMOU/";
            using (var site = new Site().SignInAdmin())
            {
                long customer = AddCustomer(site, tag, email);
                // No Name field here, since only the statuses and mails are tested.
                site.Post(M + "InsertCustomerMOU", Form("signed.pdf", Encoding.ASCII.GetBytes("mou"), "Id", "0", "CustomerId", customer.ToString()));
                string list = M + "CustomerMOUList?CustomerId=" + customer;
                string id = Regex.Match(Site.Text(site.Get(list)), @"DeleteCustomerMOU', \{ Id: (\d+)").Groups[1].Value;

                Assert.True((bool)Json(site.Post(M + "UpdateCustomerMOUStatus", "Id", id, "Status", "Accept", "CustomerId", customer.ToString()))["success"]);
                Assert.Contains("<td>Accept</td>", Site.Text(site.Get(list)));
                Assert.Empty(Site.MailsTo(email));
                // As with documents, the reason is stored as posted and capitalised in the mail
                // body.
                Assert.True((bool)Json(site.Post(M + "UpdateCustomerMOUStatus", "Id", id, "Status", "Reject", "CustomerId", customer.ToString(), "RejectionReason", "unsigned " + tag))["success"]);
                Assert.Contains("<td>Reject</td><td>unsigned " + tag + "</td>", Site.Text(site.Get(list)));
                Assert.Contains("Unsigned " + tag, (string)Mail(email, "Your signed MOU was not accepted")["body"]);

                Assert.Equal("Sent Mail successfully.", (string)Json(site.Post(M + "CustomerVerifySendMail", "CustomerId", customer.ToString()))["message"]);
                Assert.NotNull(Mail(email, "Your signed MOU is verified"));
                // A mail that could not be sent (no such customer, no address) is not reported as sent.
                Assert.False((bool)Json(site.Post(M + "CustomerVerifySendMail", "CustomerId", "0"))["success"]);

                // The second delete of the same Id reports success false.
                Assert.True((bool)Json(site.Post(M + "DeleteCustomerMOU", "Id", id))["success"]);
                Assert.Contains("0 record(s)", Site.Text(site.Get(list)));
                Assert.False((bool)Json(site.Post(M + "DeleteCustomerMOU", "Id", id))["success"]);
            }
        }
    }
}
