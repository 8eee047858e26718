using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace GaltaRel.Tests
{
    /// <summary>An investor's documents, MOUs and wire transfers, and the e-mail logs.</summary>
    public class AdminInvestorsFilesWebTests
    {
        [Fact]
        public void Document_IsUploadedListedEditedAndDeleted()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long investor = AdminInv.NewInvestor(site, tag);
                // The document Index needs both the investor id and a display Name in its query.
                string index = "Admin/InvestorDocuments/Index?InvestorId=" + investor + "&Name=Ann";
                var upload = site.Post("Admin/InvestorDocuments/InsertInvestorDocuments", AdminInv.Upload("passport.pdf",
                    "InvestorId", investor.ToString(), "Name", "Ann", "DocumentId", "0", "DocumentName", "Passport " + tag));
                Assert.Contains("Successfully Created Record.", site.Follow(upload));
                string page = Site.Text(site.Get(index));
                // The single invEdit(id) call on the page gives the new document's id.
                long id = AdminInv.Ids(site.Get(index), @"invEdit\((\d+)\)").Single();
                Assert.Contains("<td>Passport " + tag + "</td>", page);
                // The New button resets DocumentId to 0, so the form then inserts instead of
                // updating.
                Assert.Contains("onclick=\"this.form.DocumentId.value = 0\">New<", page);
                // The served file must contain "%PDF-1.4 " followed by the upload's file name,
                // which is the content Upload puts in the file.
                Assert.Contains("%PDF-1.4 passport.pdf", Site.Text(site.Get("Content/InvestorDocuments/" + id + ".pdf")));

                var edit = AdminInv.Json(site.Post("Admin/InvestorDocuments/EditInvestorDocuments", "DocumentId", id.ToString()));
                Assert.Equal("Passport " + tag, (string)edit["data"]["DocumentName"]);
                // An update with no file part, which changes only the document name.
                var update = site.Post("Admin/InvestorDocuments/InsertInvestorDocuments", "InvestorId", investor.ToString(), "Name", "Ann",
                    "DocumentId", id.ToString(), "DocumentName", "Visa " + tag);
                Assert.Contains("<td>Visa " + tag + "</td>", site.Follow(update));

                // This controller replies with "result" rather than "success".
                Assert.True((bool)AdminInv.Json(site.Post("Admin/InvestorDocuments/DeleteInvestorDocuments", "DocumentId", id.ToString()))["result"]);
                Assert.Contains("No documents found.", Site.Text(site.Get(index)));
            }
        }

        [Fact]
        public void Document_AcceptedQuietly_RejectedWithReasonByMail()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long investor = AdminInv.NewInvestor(site, tag);
                site.Post("Admin/InvestorDocuments/InsertInvestorDocuments", AdminInv.Upload("id.pdf", "InvestorId", investor.ToString(), "DocumentName", "Id card"));
                string list = "Admin/InvestorDocuments/InvestorDocumentsList?InvestorId=" + investor;
                string id = AdminInv.Ids(site.Get(list), @"invEdit\((\d+)\)").Single().ToString();
                string review = "Admin/InvestorDocuments/UpdateInvestorDocumentsStatus";

                // Verified changes the row but sends no mail.
                Assert.True((bool)AdminInv.Json(site.Post(review, "DocumentId", id, "Status", "Verified", "InvestorId", investor.ToString()))["result"]);
                Assert.Contains("<td>Verified</td>", Site.Text(site.Get(list)));
                Assert.Empty(Site.MailsTo(tag + "@inv.test"));

                site.Post(review, "DocumentId", id, "Status", "Reject", "InvestorId", investor.ToString(), "RejectionReason", "blurry " + tag);
                Assert.Contains("<td>blurry " + tag + "</td>", Site.Text(site.Get(list)));
                // Saving the document again, with a new name, keeps the stored rejection reason on
                // the row.
                site.Post("Admin/InvestorDocuments/InsertInvestorDocuments", "InvestorId", investor.ToString(), "DocumentId", id, "DocumentName", "Id card 2");
                Assert.Contains("<td>blurry " + tag + "</td>", Site.Text(site.Get(list)));
                // Single() proves the Reject sent exactly one mail, in which the reason is
                // capitalised.
                var mail = Site.MailsTo(tag + "@inv.test").Single();
                Assert.Equal("Your document was not accepted", (string)mail["subject"]);
                Assert.Contains("Blurry " + tag, (string)Site.Mail((string)mail["uuid"])["body"]);
            }
        }

        [Fact]
        public void Mou_IsUploadedReplacedRejectedAcceptedMailedAndDeleted()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long investor = AdminInv.NewInvestor(site, tag);
                var upload = site.Post("Admin/InvestorMOU/InsertInvestorMOU", AdminInv.Upload("signed.pdf", "InvestorId", investor.ToString(), "Name", "Ann", "Id", "0"));
                Assert.Contains("Successfully Created Record.", site.Follow(upload));
                string index = "Admin/InvestorMOU/Index?InvestorId=" + investor + "&Name=Ann";
                string id = AdminInv.Ids(site.Get(index), @"invEdit\((\d+)\)").Single().ToString();
                // The MOU file is stored as id plus the upload's extension; replacing it with
                // signed.docx gives id.docx.
                Assert.Equal(id + ".pdf", (string)AdminInv.Json(site.Post("Admin/InvestorMOU/EditInvestorMOU", "Id", id))["data"]["DocumentUrl"]);
                var replaced = site.Post("Admin/InvestorMOU/InsertInvestorMOU", AdminInv.Upload("signed.docx", "InvestorId", investor.ToString(), "Id", id));
                Assert.Contains("/Content/InvestorMOU/" + id + ".docx", site.Follow(replaced));

                string review = "Admin/InvestorMOU/UpdateInvestorMOUStatus";
                site.Post(review, "Id", id, "Status", "Reject", "InvestorId", investor.ToString(), "RejectionReason", "unsigned " + tag);
                string rejected = Site.Text(site.Get(index));
                Assert.Contains("<td>Reject</td>", rejected);
                Assert.Contains("<td>unsigned " + tag + "</td>", rejected);
                // After a Reject, the page still offers New to upload a fresh MOU.
                Assert.Contains("onclick=\"this.form.Id.value = 0\">New<", rejected);
                Assert.Contains("Unsigned " + tag, (string)Site.Mail((string)Site.MailsTo(tag + "@inv.test").Single()["uuid"])["body"]);
                Assert.True((bool)AdminInv.Json(site.Post(review, "Id", id, "Status", "Verified", "InvestorId", investor.ToString()))["success"]);
                string accepted = Site.Text(site.Get(index));
                Assert.Contains("<td>Verified</td>", accepted);
                // After Verified, the earlier rejection reason is no longer on the page.
                Assert.DoesNotContain("unsigned " + tag, accepted);
                // A status that is not stored (no such MOU, no such investor) is not reported as done.
                Assert.False((bool)AdminInv.Json(site.Post(review, "Id", "0", "Status", "Verified", "InvestorId", investor.ToString()))["success"]);
                // Status on investor 0 returns the failure text instead of the success message.
                Assert.Equal("Failed to update status.", AdminInv.Status(site, 0, "MOU Verified"));

                Assert.Equal("Sent Mail successfully.", (string)AdminInv.Json(site.Post("Admin/InvestorMOU/CustomerVerifySendMail", "InvestorId", investor.ToString()))["message"]);
                // First is taken as the latest mail, which must be the verify mail just sent.
                Assert.Equal("Your signed MOU is verified", (string)Site.MailsTo(tag + "@inv.test").First["subject"]);

                Assert.True((bool)AdminInv.Json(site.Post("Admin/InvestorMOU/DeleteInvestorMOU", "Id", id))["success"]);
                Assert.Contains("No files found.", Site.Text(site.Get(index)));
            }
        }

        [Fact]
        public void WireTransfer_IsUploadedAndListedApartFromMous()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                long investor = AdminInv.NewInvestor(site, tag);
                var upload = site.Post("Admin/InvestorMOU/InvestorWireInsert", AdminInv.Upload("wire.pdf", "InvestorId", investor.ToString(), "Name", "Ann", "Id", "0"));
                // A wire transfer is posted to the MOU controller, but the redirect lands on the
                // wire transfer list.
                Assert.Contains("Wire transfers of Ann", site.Follow(upload));
                long id = AdminInv.Ids(site.Get("Admin/InvestorMOU/wireTransfer?InvestorId=" + investor), @"invEdit\((\d+)\)").Single();
                Assert.Contains("%PDF-1.4 wire.pdf", Site.Text(site.Get("Content/InvestorMOU/" + id + ".pdf")));
                // The wire file is served from the same Content/InvestorMOU folder, yet the MOU
                // list stays empty.
                Assert.Contains("No files found.", Site.Text(site.Get("Admin/InvestorMOU/InvestorMOUList?InvestorId=" + investor)));
            }
        }

        [Fact]
        public void EmailLogs_ListFilterSortPageDetailsAndResend()
        {
            string tag = AdminInv.Tag(), email = tag + "@inv.test";
            using (var site = new Site().SignInAdmin())
            {
                long investor = AdminInv.NewInvestor(site, tag);
                // Hold and MOU Verified each send one logged mail, so this investor has two.
                AdminInv.Status(site, investor, "Hold");
                AdminInv.Status(site, investor, "MOU Verified");
                Assert.Contains("value=\"" + email + "\"", Site.Text(site.Get("Admin/EmailLogs/Index?InvestorId=" + investor)));

                // The log is filtered by this investor's address and by today as the start date.
                string list = "Admin/EmailLogs/EmailsList?Email=" + email + "&StartDate=" + DateTime.Today.ToString("yyyy-MM-dd");
                // With one item per page and an ascending sort by subject, "Your application is on
                // hold" comes before "Your signed MOU is verified" ('a' before 's'), so page 1 of
                // 2 shows the hold mail; the descending sort shows the other.
                string page = Site.Text(site.Get(list + "&SortColumn=Subject&SortOrder=ASC&Items=1"));
                Assert.Contains("<td>Your application is on hold</td>", page);
                Assert.Contains("2 record(s), page 1 of 2.", page);
                Assert.Contains("<td>Your signed MOU is verified</td>", Site.Text(site.Get(list + "&SortColumn=Subject&SortOrder=DESC&Items=1")));
                Assert.DoesNotContain("on hold", Site.Text(site.Get(list + "&Search=MOU")));

                // Past a hundred mails: the last page lists the rest, and a search counts what it found.
                string many = tag + "@many.test";
                // 101 mails to one new address; at 25 per page that is ceil(101 / 25) = 5 pages,
                // and page 5 holds 101 - 100 = 1 row.
                for (int i = 0; i < 101; i++)
                {
                    BLL.Common.SendMailBravo(many, "Note", "<p>" + i + "</p>");
                }
                string last = Site.Text(site.Get("Admin/EmailLogs/EmailsList?Email=" + many + "&Items=25&PageNo=5"));
                Assert.Contains("101 record(s), page 5 of 5.", last);
                Assert.Single(Regex.Matches(last, "<td>Note</td>").Cast<Match>());
                // With a search, the test expects a count of 100 over four pages.
                Assert.Contains("100 record(s), page 1 of 4.", Site.Text(site.Get("Admin/EmailLogs/EmailsList?Email=" + many + "&Search=Note")));

                // The uuid comes from the one-row ascending page, so it names the on-hold mail.
                string uuid = Regex.Match(page, @"invDetails\('([^']+)'\)").Groups[1].Value;
                string details = Site.Text(site.Get("Admin/EmailLogs/ViewEmailDetails?uuid=" + uuid));
                Assert.Contains("has been put on hold", details);
                Assert.Contains("<td>delivered</td>", details);
                // The isPartial view shows the same body.
                Assert.Contains("has been put on hold", Site.Text(site.Get("Admin/EmailLogs/ViewEmailDetails?isPartial=true&uuid=" + uuid)));

                string body = (string)Site.Mail(uuid)["body"];
                // Not from the site's page (no token, see Site.Post): nothing is sent.
                Assert.Equal(HttpStatusCode.InternalServerError, site.Post("/Admin/EmailLogs/ResendEmail", "uuid", uuid, "subject", "Forged", "toEmail", email, "htmlContent", body).StatusCode);
                // Resent with the logged body: the new mail's subject gets a "Resent: " prefix and
                // its body matches the original.
                var resent = site.Post("Admin/EmailLogs/ResendEmail", "uuid", uuid, "subject", "Your application is on hold", "toEmail", email, "htmlContent", body);
                Assert.True((bool)AdminInv.Json(resent)["success"]);
                var again = Site.MailsTo(email).First;
                Assert.Equal("Resent: Your application is on hold", (string)again["subject"]);
                Assert.Equal(body, (string)Site.Mail((string)again["uuid"])["body"]);
            }
        }

        [Fact]
        public void EmailLogs_RefuseADateInTheFuture()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                AdminInv.Status(site, AdminInv.NewInvestor(site, tag), "Hold");
                string tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
                // A future EndDate shows a warning, yet the list still shows the mail sent today.
                string page = Site.Text(site.Get("Admin/EmailLogs/EmailsList?Email=" + tag + "@inv.test&EndDate=" + tomorrow));
                Assert.Contains("EndDate cannot be in the future.", page);
                Assert.Contains("<td>Your application is on hold</td>", page);
            }
        }
    }

    /// <summary>
    /// The sample MOU files and the mails that attach the active one. The active sample is one for
    /// the whole site; the tests run one at a time (AssemblyInfo.cs).
    /// </summary>
    [Collection("SampleMOU")]
    public class AdminInvestorsSampleMouWebTests
    {
        /// <summary>
        /// Newest first and up to 500 rows, so a new sample is the first id found on the list.
        /// </summary>
        private const string List = "Admin/SampleMOUFile/SampleMOUFileList?SortColumn=Id&SortOrder=DESC&Items=500";

        private static long UploadSample(Site site, bool active, string fileName = "mou.pdf", long id = 0)
        {
            // Id 0 creates a sample; any other id updates that one, and each case has its own
            // success message.
            var saved = site.Post("Admin/SampleMOUFile/InsertSampleMOUFile", AdminInv.Upload(fileName, "Id", id.ToString(), "IsActive", active ? "true" : "false"));
            Assert.Contains(id == 0 ? "Successfully Created Record." : "Successfully Updated Record.", site.Follow(saved));
            // Gives back the id that was passed when updating; otherwise it takes the newest id
            // from the list.
            return id != 0 ? id : AdminInv.Ids(site.Get(List), @"invEdit\((\d+)\)").First();
        }

        [Fact]
        public void SampleMou_IsUploadedListedSwitchedEditedAndDeleted()
        {
            using (var site = new Site().SignInAdmin())
            {
                long id = UploadSample(site, true);
                // The markup of this sample's toggle button, up to its label; the text that
                // follows is Active or Inactive.
                string toggle = "UpdateSampleMOUFileStatus', { Id: " + id + " })\">";
                string index = Site.Text(site.Get("Admin/SampleMOUFile/Index?SortColumn=Id&SortOrder=DESC"));
                Assert.Contains(toggle + "Active<", index);
                Assert.Contains("onclick=\"this.form.Id.value = 0\">New<", index);
                Assert.Contains("%PDF-1.4 mou.pdf", Site.Text(site.Get("Content/SampleMOUFile/" + id + ".pdf")));
                // The edit JSON uses the key "Documenturl", spelled as the site returns it.
                Assert.Equal(id + ".pdf", (string)AdminInv.Json(site.Post("Admin/SampleMOUFile/EditSampleMOUFile", "Id", id.ToString()))["objsampleMOUFile"]["Documenturl"]);

                // The toggle switches the active sample to Inactive.
                Assert.True((bool)AdminInv.Json(site.Post("Admin/SampleMOUFile/UpdateSampleMOUFileStatus", "Id", id.ToString()))["success"]);
                Assert.Contains(toggle + "Inactive<", Site.Text(site.Get(List)));
                // Re-uploading as .docx with IsActive true gives it the file id.docx and makes it
                // Active again.
                UploadSample(site, true, "mou.docx", id);
                string page = Site.Text(site.Get(List));
                Assert.Contains(">" + id + ".docx</a>", page);
                Assert.Contains(toggle + "Active<", page);

                Assert.True((bool)AdminInv.Json(site.Post("Admin/SampleMOUFile/DeleteSampleMOUFile", "Id", id.ToString()))["success"]);
                // After delete, the sample's toggle is gone from the list.
                Assert.DoesNotContain(toggle, Site.Text(site.Get(List)));
            }
        }

        [Fact]
        public void MouSent_AttachesTheActiveSample()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                UploadSample(site, true);
                long investor = AdminInv.NewInvestor(site, tag);
                Assert.Equal("Updated Status successfully.", AdminInv.Status(site, investor, "MOU Sent"));
                var mail = Site.Mail((string)Site.MailsTo(tag + "@inv.test").Single()["uuid"]);
                Assert.Equal("Your documents are verified: please sign the MOU", (string)mail["subject"]);
                // The one attachment has a fixed name rather than the uploaded mou.pdf.
                Assert.Equal("Taltalix-Robotics-MOU.pdf", (string)mail["attachments"].Single());
            }
        }

        [Fact]
        public void DocumentsVerifiedMail_AttachesTheActiveSample()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                UploadSample(site, true);
                long investor = AdminInv.NewInvestor(site, tag);
                // The documents controller's verify mail replies with "result" and attaches the
                // active sample.
                var sent = AdminInv.Json(site.Post("Admin/InvestorDocuments/CustomerVerifySendMail", "InvestorId", investor.ToString()));
                Assert.True((bool)sent["result"]);
                var mail = Site.Mail((string)Site.MailsTo(tag + "@inv.test").Single()["uuid"]);
                Assert.Equal(1, (int)mail["attachmentCount"]);
                Assert.Contains(tag + "@inv.test", (string)mail["body"]);
            }
        }

        [Fact]
        public void MouSent_WithoutAnActiveSample_SaysSoAndSendsNothing()
        {
            string tag = AdminInv.Tag();
            using (var site = new Site().SignInAdmin())
            {
                UploadSample(site, false);
                // The regex matches only toggles labelled Active; each one is flipped off, so no
                // sample stays active. Nothing turns them back on afterwards.
                foreach (long active in AdminInv.Ids(site.Get(List), @"UpdateSampleMOUFileStatus', \{ Id: (\d+) \}\)"">Active<"))
                {
                    site.Post("Admin/SampleMOUFile/UpdateSampleMOUFileStatus", "Id", active.ToString());
                }
                long investor = AdminInv.NewInvestor(site, tag);
                Assert.Equal("No active sample MOU file found.", AdminInv.Status(site, investor, "MOU Sent"));
                // The refused status sent no mail.
                Assert.Empty(Site.MailsTo(tag + "@inv.test"));
            }
        }
    }
}
