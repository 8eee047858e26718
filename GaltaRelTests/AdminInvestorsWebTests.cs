/*
 * Drives the admin investor, investor-status and role pages over HTTP as a signed-in admin, and
 * checks the HTML, JSON answers, redirect messages, outgoing mails and exported workbook they
 * produce. Each test opens its own signed-in Site in a using block. It makes its own rows with a
 * random tag, so searching on that tag isolates them from other data. The AdminInv helpers create
 * investors through the add form and read their ids back from the list page. They also parse JSON
 * answers and pull single entries out of a zip without a zip library.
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
    /// <summary>Steps the admin investor tests share: make an investor, read ids and JSON answers.</summary>
    internal static class AdminInv
    {
        /// <summary>
        /// Takes the first ten hex digits of a new Guid (format "N" has no hyphens), so the emails,
        /// last names and SSN values built from it are distinct on every run.
        /// </summary>
        public static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>Adds an investor through the add form (InsertInvestors); answers its id.</summary>
        public static long NewInvestor(Site site, string tag, string first = "Ann", string password = "Pw-1")
        {
            // InvestorId "0" asks for a new record; the edit test posts the same action with a
            // real id to update. Every identifying field is built from the tag, so a later search
            // on the tag finds this investor.
            var added = site.Post("Admin/Investors/InsertInvestors", "InvestorId", "0", "FirstName", first, "LastName", "L" + tag,
                "Email", tag + "@inv.test", "Password", password, "SSNNo", "S" + tag, "USDAmount", "1000");
            // The add must report success before the lookup, or the Single below would fail with a
            // less telling error.
            Assert.Contains("Successfully Added Record.", site.Follow(added));
            // Each list row carries an invStatus(id, ...) call, and the regex captures the number
            // before its first comma. Single() needs exactly one row, so creation order matters.
            // In the paging test the tag investor is made before tag+"b", because a search for the
            // tag later matches both ("2 record(s)").
            return Ids(site.Get("Admin/Investors/InvestorsList?Search=" + tag), @"invStatus\((\d+),").Single();
        }

        public static long[] Ids(HttpResponseMessage page, string pattern)
        {
            // Parses group 1 of every match as a long. A page with no match gives an empty array,
            // and a non-numeric capture throws from long.Parse.
            return Regex.Matches(Site.Text(page), pattern).Cast<Match>().Select(m => long.Parse(m.Groups[1].Value)).ToArray();
        }

        public static JObject Json(HttpResponseMessage response)
        {
            // Checking for 200 first turns an error page into a status failure instead of a JSON
            // parse exception.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(Site.Text(response));
        }

        public static string Status(Site site, long investorId, string status)
        {
            // Answers the JSON "message" string of the status update, or null when the answer has
            // no such key.
            return (string)Json(site.Post("Admin/Investors/UpdateInvestorStatus", "InvestorId", investorId.ToString(), "Status", status))["message"];
        }

        /// <summary>The text of one entry of a zip file (an .xlsx), read from its local header; null when absent.</summary>
        public static string ZipEntry(byte[] zip, string name)
        {
            // Tries every byte offset for the zip local-header signature. The bound keeps all
            // reads of the fixed 30-byte header inside the array.
            for (int i = 0; i + 30 < zip.Length; i++)
            {
                if (BitConverter.ToUInt32(zip, i) != 0x04034b50) continue;
                // In the local header, offset 8 holds the compression method and offset 18 the
                // compressed size.
                int method = BitConverter.ToUInt16(zip, i + 8), size = BitConverter.ToInt32(zip, i + 18);
                // Data begins after the 30-byte header, the name (length at 26) and the extra
                // field (length at 28). For example, "xl/sharedStrings.xml" (20 bytes) with no
                // extra field starts at i + 50.
                int nameLength = BitConverter.ToUInt16(zip, i + 26), start = i + 30 + nameLength + BitConverter.ToUInt16(zip, i + 28);
                // A signature-like byte run whose name differs is skipped, and the scan goes on to
                // the next offset.
                if (Encoding.UTF8.GetString(zip, i + 30, nameLength) != name) continue;
                // Method 0 is stored, so the size bytes are the text itself.
                if (method == 0) return Encoding.UTF8.GetString(zip, start, size);
                // Any other method is read as raw deflate over the rest of the array. The stream
                // stops at the end of the compressed data, so the size is not needed here.
                using (var inflated = new StreamReader(new DeflateStream(new MemoryStream(zip, start, zip.Length - start), CompressionMode.Decompress)))
                {
                    return inflated.ReadToEnd();
                }
            }
            return null;
        }

        /// <summary>A multipart form with one file named "file" and the given fields.</summary>
        public static MultipartFormDataContent Upload(string fileName, params string[] nameValues)
        {
            var form = new MultipartFormDataContent();
            // Reads nameValues as name, value pairs. A trailing name without a value is dropped,
            // because the loop needs i + 1 in range.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                form.Add(new StringContent(nameValues[i + 1]), nameValues[i]);
            }
            // The file body starts with a PDF header followed by the file name.
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("%PDF-1.4 " + fileName)), "file", fileName);
            return form;
        }
    }

    public class AdminInvestorsWebTests
    {
        [Fact]
        public void InvestorsList_SearchesSortsAndPages()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                AdminInv.NewInvestor(site, tag, "Alpha");
                AdminInv.NewInvestor(site, tag + "b", "Beta");
                // Items=1 puts one row on each page, and the page number is appended per request.
                string q = "Admin/Investors/Index?Search=" + tag + "&SortColumn=FirstName&Items=1&PageNo=";
                string first = Site.Text(site.Get(q + "1&SortOrder=DESC")), second = Site.Text(site.Get(q + "2&SortOrder=DESC"));
                Assert.Contains("<td>Beta</td>", first);
                Assert.DoesNotContain("<td>Alpha</td>", first);
                Assert.Contains("<td>Alpha</td>", second);
                Assert.Contains("2 record(s), page 2 of 2.", second);
                Assert.Contains("<td>Alpha</td>", Site.Text(site.Get(q + "1&SortOrder=ASC")));
            }
        }

        [Fact]
        public void InvestorsList_WithNoMatch_SaysSo()
        {
            using (var site = new Site().SignInAdmin())
            {
                // A fresh tag matches no investor, so the list must show its empty-state text and
                // a zero count.
                string page = Site.Text(site.Get("Admin/Investors/Index?Search=" + AdminInv.Tag()));
                Assert.Contains("No investors found.", page);
                Assert.Contains("0 record(s)", page);
            }
        }

        [Fact]
        public void AddedInvestor_IsEditedViewedAndShowsItsPassword()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                // The add page must offer the SSNNo field that NewInvestor posts.
                Assert.Contains("name=\"SSNNo\"", Site.Text(site.Get("Admin/Investors/AddInvestors")));
                long id = AdminInv.NewInvestor(site, tag, "Ann", "Secret-" + tag);
                Assert.Contains("value=\"L" + tag + "\"", Site.Text(site.Get("Admin/Investors/EditInvestors?InvestorId=" + id)));

                // An edit posted with an empty Password still lets GetPassword below return the
                // original secret, so an empty password keeps the stored one.
                var edited = site.Post("Admin/Investors/InsertInvestors", "InvestorId", id.ToString(), "FirstName", "Anna",
                    "LastName", "L" + tag, "Email", tag + "@inv.test", "Password", "");
                Assert.Contains("Successfully Updated Record.", site.Follow(edited));
                Assert.Contains("<td>Anna</td>", Site.Text(site.Get("Admin/Investors/ViewInvestors?InvestorId=" + id)));

                // The list carries the stored password HTML-encoded in a data-p attribute. It must
                // differ from the plain text, and GetPassword must turn it back into that text.
                string stored = Regex.Match(Site.Text(site.Get("Admin/Investors/InvestorsList?Search=" + tag)), "data-p=\"([^\"]+)\"").Groups[1].Value;
                Assert.NotEqual("Secret-" + tag, WebUtility.HtmlDecode(stored));
                var shown = AdminInv.Json(site.Post("Admin/Investors/GetPassword", "Password", WebUtility.HtmlDecode(stored)));
                Assert.Equal("Secret-" + tag, (string)shown["message"]);
            }
        }

        [Fact]
        public void DeletedInvestor_LeavesTheList()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long id = AdminInv.NewInvestor(site, tag);
                Assert.True((bool)AdminInv.Json(site.Post("Admin/Investors/DeleteInvestors", "InvestorId", id.ToString()))["success"]);
                Assert.Contains("No investors found.", Site.Text(site.Get("Admin/Investors/InvestorsList?Search=" + tag)));
                // A second delete of the same id answers success false.
                Assert.False((bool)AdminInv.Json(site.Post("Admin/Investors/DeleteInvestors", "InvestorId", id.ToString()))["success"]);
            }
        }

        [Fact]
        public void StatusChanges_SendTheirTemplateMails()
        {
            string tag = AdminInv.Tag();
            // Each pair holds a status name and the mail subject its template must produce.
            var steps = new[] { new[] { "Hold", "Your application is on hold" }, new[] { "Login Approved", "Your login is approved" },
                new[] { "Document Verified", "Your documents are verified" }, new[] { "MOU Verified", "Your signed MOU is verified" } };
            using (var site = new Site().SignInAdmin())
            {
                long id = AdminInv.NewInvestor(site, tag, "Ann", "Secret-" + tag);
                foreach (var step in steps)
                {
                    Assert.Equal("Updated Status successfully.", AdminInv.Status(site, id, step[0]));
                    // Taking First and matching this step's subject relies on MailsTo listing the
                    // newest mail first.
                    var mail = Site.MailsTo(tag + "@inv.test").First;
                    Assert.Equal(step[1], (string)mail["subject"]);
                    string body = (string)Site.Mail((string)mail["uuid"])["body"];
                    Assert.Contains(tag + "@inv.test", body);
                    // No [Word] placeholder may survive in the sent body.
                    Assert.DoesNotMatch(@"\[\w+\]", body);
                    // Only the Login Approved mail must carry the plain password.
                    if (step[0] == "Login Approved") Assert.Contains("Secret-" + tag, body);
                }
                // One mail per step, four in all, so no status sent a duplicate.
                Assert.Equal(4, Site.MailsTo(tag + "@inv.test").Count);
                Assert.Contains("<option selected=\"selected\">MOU Verified</option>", Site.Text(site.Get("Admin/Investors/InvestorsList?Search=" + tag)));
            }
        }

        [Fact]
        public void StatusWithoutTemplate_IsSetWithoutMail()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long id = AdminInv.NewInvestor(site, tag);
                Assert.Equal("Updated Status successfully.", AdminInv.Status(site, id, "Active"));
                Assert.Contains("<option selected=\"selected\">Active</option>", Site.Text(site.Get("Admin/Investors/InvestorsList?Search=" + tag)));
                Assert.Empty(Site.MailsTo(tag + "@inv.test"));
            }
        }

        [Fact]
        public void Export_IsAnXlsxWithTheListedRows()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                AdminInv.NewInvestor(site, tag, "Alpha");
                AdminInv.NewInvestor(site, tag + "b", "Beta");
                var export = site.Get("Admin/Investors/ExportToInvestors?Search=" + tag + "&SortColumn=FirstName&SortOrder=ASC");
                // The export answers with the OOXML spreadsheet media type, not an HTML page.
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", export.Content.Headers.ContentType.MediaType);
                byte[] xlsx = export.Content.ReadAsByteArrayAsync().Result;
                Assert.NotNull(AdminInv.ZipEntry(xlsx, "xl/worksheets/sheet1.xml"));
                // Text cells of an .xlsx are kept in the shared-strings part, so the emails and
                // names are searched there.
                string strings = AdminInv.ZipEntry(xlsx, "xl/sharedStrings.xml");
                Assert.Contains(">" + tag + "@inv.test<", strings);
                Assert.Contains(">" + tag + "b@inv.test<", strings);
                // Ascending FirstName sort must list Alpha before Beta in the shared strings.
                Assert.True(strings.IndexOf(">Alpha<") < strings.IndexOf(">Beta<"));
                Assert.DoesNotContain("alert-danger", Site.Text(site.Get("Admin/Investors/Index")));
            }
        }

        [Fact]
        public void InvestorStatus_IsAddedEditedSwitchedReorderedAndDeleted()
        {
            string name = "St" + AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                Assert.Contains("Data Inserted", site.Follow(site.Post("Admin/InvestorStatus/InsertInvestorStatus", "Id", "0", "Name", name)));
                string list = "Admin/InvestorStatus/Index?Search=" + name;
                // Each row's edit button calls invEdit(id), which yields the new status's id.
                long id = AdminInv.Ids(site.Get(list), @"invEdit\((\d+)\)").Single();
                Assert.Equal(name, (string)AdminInv.Json(site.Post("Admin/InvestorStatus/EditInvestorStatus", "Id", id.ToString()))["InvestorStatus"]["Name"]);
                Assert.Contains("Data Updated", site.Follow(site.Post("Admin/InvestorStatus/InsertInvestorStatus", "Id", id.ToString(), "Name", name + "x")));

                // The switch turns the new status off, which the list shows as an Off button for
                // this id.
                Assert.True((bool)AdminInv.Json(site.Post("Admin/InvestorStatus/InvestorStatusStatus", "Id", id.ToString()))["result"]);
                // The order number is stored and shows in the list as an input with value 77.
                Assert.True((bool)AdminInv.Json(site.Post("Admin/InvestorStatus/InvestorStatusUpdateOrderBy", "Id", id.ToString(), "OrderNo", "77"))["result"]);
                string page = Site.Text(site.Get(list));
                Assert.Contains("<td>" + name + "x</td>", page);
                Assert.Contains("Id: " + id + " })\">Off</button>", page);
                Assert.Contains("value=\"77\"", page);
                // The New button clears the form's Id to 0, so the next save inserts.
                Assert.Contains("onclick=\"this.form.Id.value = 0\">New<", page);

                // A post that no page of the site made (a leading slash sends it without the pages' token) deletes nothing.
                Assert.Equal(HttpStatusCode.InternalServerError, site.Post("/Admin/InvestorStatus/DeleteInvestorStatus", "Id", id.ToString()).StatusCode);
                // The same delete posted through the pages' own path succeeds.
                Assert.True((bool)AdminInv.Json(site.Post("Admin/InvestorStatus/DeleteInvestorStatus", "Id", id.ToString()))["result"]);
                Assert.Contains("No statuses found.", Site.Text(site.Get(list)));
            }
        }

        [Fact]
        public void Role_IsAddedEditedSwitchedReorderedCheckedAndDeleted()
        {
            string name = "Ro" + AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                // Asks the availability action whether a role name is unused.
                Func<string, bool> available = n => (bool)AdminInv.Json(site.Post("Admin/Roles/CheckRolesByAvailability", "RoleName", n))["available"];
                Assert.True(available(name));
                Assert.Contains("Data Inserted", site.Follow(site.Post("Admin/Roles/InsertRoles", "RoleId", "0", "RoleName", name)));
                // Once inserted, the name is no longer available.
                Assert.False(available(name));
                string list = "Admin/Roles/Index?Search=" + name;
                long id = AdminInv.Ids(site.Get(list), @"invEdit\((\d+)\)").Single();
                Assert.Equal(name, (string)AdminInv.Json(site.Post("Admin/Roles/EditRoles", "RoleId", id.ToString()))["message"]["RoleName"]);
                Assert.Contains("Data Updated", site.Follow(site.Post("Admin/Roles/InsertRoles", "RoleId", id.ToString(), "RoleName", name + "x")));

                Assert.True((bool)AdminInv.Json(site.Post("Admin/Roles/RolesStatus", "RoleId", id.ToString()))["result"]);
                // UpdateOrderNo answers with a message string rather than a boolean result.
                Assert.Contains("Updated OrderNo", (string)AdminInv.Json(site.Post("Admin/Roles/UpdateOrderNo", "RoleId", id.ToString(), "OrderNo", "5"))["message"]);
                string page = Site.Text(site.Get(list));
                Assert.Contains("<td>" + name + "x</td>", page);
                // After the switch, the row shows an Off button keyed by RoleId.
                Assert.Contains("RoleId: " + id + " })\">Off</button>", page);
                Assert.Contains("onclick=\"this.form.RoleId.value = 0\">New<", page);

                Assert.True((bool)AdminInv.Json(site.Post("Admin/Roles/DeleteRoles", "RoleId", id.ToString()))["result"]);
                Assert.Contains("No roles found.", Site.Text(site.Get(list)));
            }
        }
    }
}
