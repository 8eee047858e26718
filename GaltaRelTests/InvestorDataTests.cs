/*
 * Exercises the investor data layer directly against the database, checking the integer codes its
 * methods answer and the rows they leave behind. Each fact creates its own investors, statuses,
 * documents or MOU rows, reads them back by id, e-mail, SSN or tagged search, and deletes them
 * before it ends. The codes seen throughout are 1 for a new row, 2 for an update, 3 for a refused
 * duplicate and 0 when nothing matched. Tag() supplies a random suffix shared by every name,
 * e-mail and search term a fact makes, so searches filtered by it see only that fact's rows. Steps
 * inside a fact depend on the state earlier steps left, so their order matters.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using DAL = GaltaRel.DAL;
using Ent = GaltaRel.Entities;

namespace GaltaRel.Tests
{
    /// <summary>
    /// The investor side of the data layer (GaltaRel.DAL.Investors, InvestorStatus,
    /// InvestorDocuments, InvestorMOU) against the real MariaDB schema: each test makes its own
    /// rows with a unique tag and deletes them at the end.
    /// </summary>
    public class InvestorDataTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens; keeping the first 12 still makes
        /// collisions between runs unlikely, and the result is short enough to embed in names and
        /// search for.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// The name prefix lets one fact build several distinct addresses that share a tag, and the
        /// tag inside each address lets the list search find all of them at once.
        /// </summary>
        private static string Email(string tag, string name = "ann") => name + "." + tag + "@example.test";

        /// <summary>Signs an investor up (status 1) and returns its id, read back by e-mail.</summary>
        private static long SignUp(DAL.Investors dal, string email, string firstName = "Ann")
        {
            // The password is stored as given, so later steps can check that an update without a
            // password leaves this exact value in place.
            var investor = new Ent.Investors { FirstName = firstName, LastName = "Lee", Email = email, PhoneNo = "555-0100", Password = "encrypted-1", InsertedBy = email, UpdatedBy = email };
            // Answer 1 means a new row was inserted; a duplicate e-mail would answer 3 and the
            // read-back below would then return the older row.
            Assert.Equal(1, dal.InsertInvestorSignup(investor));
            int found = 0;
            // Rows[0] throws on an empty table, so a sign-up that stored nothing fails here
            // instead of handing back a wrong id.
            return Convert.ToInt64(dal.GetInvestorsByEmail(email, ref found).Rows[0]["InvestorId"]);
        }

        /// <summary>
        /// Reads an investor by id and asserts the found count is exactly 1, so every caller gets a
        /// row or the fact fails at this point.
        /// </summary>
        private static DataRow ById(DAL.Investors dal, long investorId)
        {
            int found = 0;
            DataTable dt = dal.GetInvestorById(investorId, ref found);
            Assert.Equal(1, found);
            return dt.Rows[0];
        }

        /// <summary>
        /// Covers the sign-up insert, the duplicate-e-mail refusal and the update-by-id branch of
        /// the same DAL method.
        /// </summary>
        [Fact]
        public void SignUp_InsertsPendingInvestor_RefusesDuplicateEmail_UpdatesById()
        {
            var dal = new DAL.Investors();
            string email = Email(Tag());
            int found = 0;

            // The e-mail availability check finds nobody before the sign-up.
            Assert.Equal(0, dal.FEInvestorsGetByEmailandSSNO(email, ref found).Rows.Count);
            // The ref count is filled by the call, so zero here confirms that the lookup itself
            // reported no match rather than leaving the initial value.
            Assert.Equal(0, found);

            // Sign-up sets the status to Pending and derives the display fields checked below.
            long id = SignUp(dal, email);
            DataRow row = dal.GetInvestorsByEmail(email, ref found).Rows[0];
            Assert.Equal(1, found);
            Assert.Equal("Pending", row["InvestorStatus"]);
            // The investor number is "INV" plus the id padded to six digits; for example, id 42
            // gives "INV000042".
            Assert.Equal("INV" + id.ToString("000000"), row["InvestorNo"]);
            // The display name joins the first and last names with one space.
            Assert.Equal("Ann Lee", row["InvestorName"]);
            Assert.NotEqual(DBNull.Value, row["RegistrationDate"]);
            // The front-end availability lookup now finds the same row, so a second sign-up with
            // this address can be refused.
            Assert.Equal(id, Convert.ToInt64(dal.FEInvestorsGetByEmailandSSNO(email, ref found).Rows[0]["InvestorId"]));
            Assert.Equal(1, found);

            // Same e-mail (any case) without an id: 3, nothing changed.
            Assert.Equal(3, dal.InsertInvestorSignup(new Ent.Investors { FirstName = "Other", Email = email.ToUpperInvariant(), Password = "x" }));
            // The first name is still the original one, which shows that the refused call changed
            // nothing.
            Assert.Equal("Ann", ById(dal, id)["FirstName"]);

            // With the id: update (2); no password keeps the stored one.
            Assert.Equal(2, dal.InsertInvestorSignup(new Ent.Investors { InvestorId = id, FirstName = "Anna", LastName = "Lee", Email = email, PhoneNo = "555-0101" }));
            // A set InvestorId turns the call into an update of that row rather than an e-mail
            // check.
            Assert.Equal("Anna", ById(dal, id)["FirstName"]);
            // The entity above has no Password, and the stored value is unchanged, so an empty
            // password keeps the old one.
            Assert.Equal("encrypted-1", dal.GetPassword(id, ref found).Rows[0]["Password"]);
            Assert.Equal(1, found);
            // long.MaxValue is used as an id no row has; the update branch then answers 0 instead
            // of inserting.
            Assert.Equal(0, dal.InsertInvestorSignup(new Ent.Investors { InvestorId = long.MaxValue, FirstName = "X", Email = Email(Tag()) }));

            // One row removed answers 1; this is the fact's cleanup as well as a check.
            Assert.Equal(1, dal.DeleteInvestor(id));
        }

        /// <summary>
        /// Walks the onboarding steps, each an update keyed by e-mail, then checks the stored
        /// columns and the status rule of the lawyer-documents step.
        /// </summary>
        [Fact]
        public void SignUpSteps_UpdateByEmail_UnknownEmailAnswersZero()
        {
            var dal = new DAL.Investors();
            string tag = Tag();
            string email = Email(tag);
            long id = SignUp(dal, email);

            // Each step answers 1 when the e-mail matched one investor.
            Assert.Equal(1, dal.UpdateInvestmentAmount(new Ent.Investors { Email = email, Quantity = "10", USDAmount = "25000" }));
            Assert.Equal(1, dal.UpdateInvestorsMySelf(new Ent.Investors { Email = email, InvestType = "Myself", LegalFirstName = "Ann", MyselfCity = "Austin", DateOfBirth = new DateTime(1980, 1, 2), SSNNo = "SSN-" + tag }));
            Assert.Equal(1, dal.UpdateInvestorsJoint(new Ent.Investors { Email = email, JointHoldingType = "Tenants", JointFirstName = "Bob", JointDateOfBirth = new DateTime(1981, 3, 4) }));
            Assert.Equal(1, dal.UpdateInvestorsCorporation(new Ent.Investors { Email = email, CorporationName = "Acme " + tag, BeneficialPhoneNo = "555-0102" }));
            Assert.Equal(1, dal.UpdateInvestorsTrust(new Ent.Investors { Email = email, TrustName = "Trust " + tag, TrustDate = new DateTime(2001, 5, 6) }));
            Assert.Equal(1, dal.UpdateInvestorsIRA(new Ent.Investors { Email = email, IRAName = "Custodian", IRACheckbox = "on" }));
            Assert.Equal(1, dal.UpdateInvestorsNewProfile(new Ent.Investors { Email = email, NewProfileLastName = "Smith" }));
            Assert.Equal(1, dal.FEInvestorsUpdatePaymentConformation(new Ent.Investors { Email = email, PaymentType = "Wire Transfer", TermsConditions = true }));
            Assert.Equal(1, dal.FEInverstorConformationUpdate(new Ent.Investors { Email = email, InvestorConfirmation = "I confirm" }));
            // An e-mail with no investor answers 0, not an error.
            Assert.Equal(0, dal.UpdateInvestmentAmount(new Ent.Investors { Email = Email(Tag()), Quantity = "1" }));
            // A null e-mail matches nobody, so even the lawyer-documents step answers 0 and stores
            // nothing.
            Assert.Equal(0, dal.FEInvestorsLawyerDocument(new Ent.Investors { Email = null, NewProfileFirstName = "true" }));

            // The column names read below must match the schema's spelling exactly, including the
            // unusual ones.
            DataRow row = ById(dal, id);
            Assert.Equal("25000", row["USDAmount"]);
            Assert.Equal(new DateTime(1980, 1, 2), row["DateOfBirth"]);
            Assert.Equal("Bob", row["JiontFirstName"]);
            Assert.Equal("Acme " + tag, row["CorporationName"]);
            Assert.Equal(new DateTime(2001, 5, 6), row["TrustDate"]);
            Assert.Equal("on", row["IRACheckbox"]);
            Assert.Equal("Smith", row["NewProfileLastName"]);
            Assert.Equal("Wire Transfer", row["PaymentType"]);
            Assert.True(Convert.ToBoolean(row["TermsConditions"]));
            // One of the steps above stamped AcceptedDate, so it is no longer NULL.
            Assert.NotEqual(DBNull.Value, row["AcceptedDate"]);
            Assert.Equal("I confirm", row["InverstorConformation"]);
            int found = 0;
            // The SSN stored by the Myself step is searchable and leads back to the same investor.
            Assert.Equal(id, Convert.ToInt64(dal.GetInvestorBySSNNO("SSN-" + tag, ref found).Rows[0]["InvestorId"]));
            Assert.Equal(1, found);

            // Submitting the lawyer documents stores the flag and moves 'Login Approved' on to
            // 'Document Pending'; any other status stays.
            Assert.Equal(1, dal.UpdateInvestorStatus(id, "Login Approved", "tests"));
            Assert.Equal(1, dal.FEInvestorsLawyerDocument(new Ent.Investors { Email = email, UpdatedBy = email, NewProfileFirstName = "true" }));
            row = ById(dal, id);
            Assert.Equal("true", row["NewProfileFirstName"]);
            Assert.Equal("Document Pending", row["InvestorStatus"]);
            // With any other status in place, the same step keeps it unchanged, as the next
            // assertion shows.
            Assert.Equal(1, dal.UpdateInvestorStatus(id, "MOU Sent", "tests"));
            Assert.Equal(1, dal.FEInvestorsLawyerDocument(new Ent.Investors { Email = email, NewProfileFirstName = "true" }));
            Assert.Equal("MOU Sent", ById(dal, id)["InvestorStatus"]);

            // Cleanup; the investor's row and its onboarding columns go with this delete.
            Assert.Equal(1, dal.DeleteInvestor(id));
        }

        /// <summary>
        /// The admin form uses one method for both create and edit: no id inserts, a duplicate
        /// e-mail is refused and an id updates.
        /// </summary>
        [Fact]
        public void AdminForm_InsertUpdate_StatusChange_Delete()
        {
            var dal = new DAL.Investors();
            string tag = Tag();
            var investor = new Ent.Investors { FirstName = "Cara", LastName = "Diaz", Email = Email(tag, "cara"), Password = "pw", Quantity = "5", UpdatedBy = "admin" };

            // InvestorId is still 0 here, so this inserts and answers 1.
            Assert.Equal(1, dal.UpdateInvestor(investor));
            // The same e-mail with no id answers 3, so the admin cannot create a second investor
            // with that address.
            Assert.Equal(3, dal.UpdateInvestor(new Ent.Investors { FirstName = "Dup", Email = investor.Email }));
            int found = 0;
            // Stores the new id on the entity so the next call edits that row.
            investor.InvestorId = Convert.ToInt64(dal.GetInvestorsByEmail(investor.Email, ref found).Rows[0]["InvestorId"]);

            investor.LastName = "Diaz-Ortiz";
            // A null password on update keeps the stored "pw", as checked two lines down.
            investor.Password = null;
            Assert.Equal(2, dal.UpdateInvestor(investor));
            DataRow row = ById(dal, investor.InvestorId);
            Assert.Equal("Diaz-Ortiz", row["LastName"]);
            Assert.Equal("pw", row["Password"]);
            // An unknown id answers 0 and no row is created.
            Assert.Equal(0, dal.UpdateInvestor(new Ent.Investors { InvestorId = long.MaxValue, FirstName = "Nobody" }));

            Assert.Equal(1, dal.UpdateInvestorStatus(investor.InvestorId, "Login Approved", "admin"));
            Assert.Equal("Login Approved", ById(dal, investor.InvestorId)["InvestorStatus"]);
            // A status change for a missing investor answers 0.
            Assert.Equal(0, dal.UpdateInvestorStatus(long.MaxValue, "Hold", "admin"));

            // Deleting an investor removes its documents too.
            string file = ".pdf";
            // The ref file parameter goes in as the extension and comes back as
            // "<documentId>.pdf", which is how the new document id is learned here.
            Assert.Equal(1, new DAL.InvestorDocuments().InsertInvestorDocuments(new Ent.InvestorDocuments { InvestorId = investor.InvestorId, DocumentName = "Passport" }, ref file));
            long documentId = long.Parse(file.Replace(".pdf", ""));
            // This first delete answers 1; the one after it finds nothing and answers 0.
            Assert.Equal(1, dal.DeleteInvestor(investor.InvestorId));
            Assert.Equal(0, dal.DeleteInvestor(investor.InvestorId));
            Assert.Equal(0, dal.GetInvestorById(investor.InvestorId, ref found).Rows.Count);
            Assert.Equal(0, found);
            // The returned table is ignored; only the found count is checked, and 0 shows the
            // document row went with its investor.
            new DAL.InvestorDocuments().GetInvestorDocumentsListById(documentId, ref found);
            Assert.Equal(0, found);
        }

        /// <summary>
        /// Checks the admin list query: paging, search, sort text, the total count, the
        /// business-layer page clamp and the unpaged export.
        /// </summary>
        [Fact]
        public void InvestorList_PagesSearchesSortsAndCounts_ExportTakesEveryMatch()
        {
            var dal = new DAL.Investors();
            string tag = Tag();
            // First names start with B, A and C in that insert order, so a name sort must reorder
            // them and cannot just follow insertion.
            long[] ids = { SignUp(dal, Email(tag, "b"), "B" + tag), SignUp(dal, Email(tag, "a"), "A" + tag), SignUp(dal, Email(tag, "c"), "C" + tag) };

            int total = 0;
            // The arguments are search text, sort text, page number, page size and a ref total;
            // the total counts every match, not just the page.
            DataTable page1 = dal.GetInvestorsListByVariable(tag, "FirstName ASC", 1, 2, ref total);
            Assert.Equal(3, total);
            Assert.Equal(new[] { "A" + tag, "B" + tag }, page1.Rows.Cast<DataRow>().Select(r => (string)r["FirstName"]));
            // RId numbers rows across the whole sorted result: page 1 of size 2 holds rows 1 and
            // 2.
            Assert.Equal(new[] { 1L, 2L }, page1.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["RId"])));
            DataTable page2 = dal.GetInvestorsListByVariable(tag, "FirstName ASC", 2, 2, ref total);
            Assert.Equal("C" + tag, page2.Rows.Cast<DataRow>().Single()["FirstName"]);
            // Page 2 starts at row 3, so RId continues from the previous page rather than
            // restarting at 1.
            Assert.Equal(3L, Convert.ToInt64(page2.Rows[0]["RId"]));
            // Lower-case sort text is accepted and still sorts by the column, so C comes first.
            Assert.Equal("C" + tag, dal.GetInvestorsListByVariable(tag, "firstname desc", 1, 2, ref total).Rows[0]["FirstName"]);

            // The search matches the e-mail too; an unknown sort falls back to the newest first.
            Assert.Equal(1, dal.GetInvestorsListByVariable("a." + tag, "FirstName ASC", 1, 10, ref total).Rows.Count);
            // Only one investor's e-mail contains "a." followed by the tag; the first names have
            // no dot, so the match comes from the e-mail alone.
            Assert.Equal(1, total);
            // Text that is not a known sort still returns all three matching rows under the
            // fallback order.
            Assert.Equal(3, dal.GetInvestorsListByVariable(tag, "1; DROP TABLE Investors", 1, 10, ref total).Rows.Count);

            // Through the business layer, a page past the last one gives the previous page.
            Assert.Equal("C" + tag, new BLL.Investors().GetInvestorsListByVariable(tag, "FirstName ASC", 3, 2, ref total).Single().FirstName);

            // The export has no page arguments and returns every match, with total set to their
            // count.
            DataTable export = dal.InvestorsExportExcel(tag, "FirstName DESC", ref total);
            Assert.Equal(3, total);
            Assert.Equal("C" + tag, export.Rows[0]["FirstName"]);
            // The password column is left out of the exported table.
            Assert.False(export.Columns.Contains("Password"));

            int status = 0;
            // The unfiltered list answers status 1 and contains all three new ids among whatever
            // other investors exist.
            DataTable all = dal.GetInvestorsList(ref status);
            Assert.Equal(1, status);
            Assert.True(ids.All(id => all.Rows.Cast<DataRow>().Any(r => Convert.ToInt64(r["InvestorId"]) == id)));

            // Cleanup of the three investors; each delete must answer 1.
            foreach (long id in ids) Assert.Equal(1, dal.DeleteInvestor(id));
        }

        /// <summary>
        /// The front-end investor page reads one DataSet: the investor in the first table and that
        /// investor's documents in the second.
        /// </summary>
        [Fact]
        public void InvestorPage_ReturnsInvestorThenDocuments_BothTablesEvenWhenNotFound()
        {
            var dal = new DAL.Investors();
            string email = Email(Tag());
            long id = SignUp(dal, email);
            string file = ".png";
            long documentId = 0;
            // The front-end insert hands back both the new document id and the "<id>.png" file
            // name through its ref parameters.
            Assert.Equal(1, new DAL.InvestorDocuments().FEInsertInvestorDocuments(new Ent.InvestorDocuments { InvestorId = id, DocumentName = "Licence" }, ref file, ref documentId));

            int status = 0;
            DataSet ds = dal.FEGetInvestorsByEmail(email, ref status);
            Assert.Equal(1, status);
            // Table 0 holds the investor and table 1 its documents, in that order.
            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal(id, Convert.ToInt64(ds.Tables[0].Rows.Cast<DataRow>().Single()["InvestorId"]));
            Assert.Equal(documentId, Convert.ToInt64(ds.Tables[1].Rows.Cast<DataRow>().Single()["DocumentId"]));

            ds = dal.FEGetInvestorsByEmail(Email(Tag()), ref status);
            // An unknown e-mail answers status 0 but still returns both tables, empty, so callers
            // can index Tables[1] without a count check.
            Assert.Equal(0, status);
            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal(0, ds.Tables[0].Rows.Count + ds.Tables[1].Rows.Count);

            // Cleanup; the document row goes with the investor.
            Assert.Equal(1, dal.DeleteInvestor(id));
        }

        /// <summary>
        /// Full life cycle of a status lookup row: insert, case-insensitive duplicate check, paged
        /// list, update, active toggle, reorder and delete.
        /// </summary>
        [Fact]
        public void InvestorStatus_InsertUpdateListReadToggleOrderDelete()
        {
            var dal = new DAL.InvestorStatus();
            string tag = Tag();

            // UpdatedDate is optional; the second insert leaves it unset and still answers 1.
            Assert.Equal(1, dal.InsertInvestorStatus(new Ent.InvestorStatus { Name = "B status " + tag, IsActive = true, UpdatedBy = "tests", UpdatedDate = DateTime.UtcNow }));
            Assert.Equal(1, dal.InsertInvestorStatus(new Ent.InvestorStatus { Name = "A status " + tag, IsActive = true, UpdatedBy = "tests" }));
            // The name differs from "B status" only in letter case, and it is refused with 3, so
            // name uniqueness ignores case.
            Assert.Equal(3, dal.InsertInvestorStatus(new Ent.InvestorStatus { Name = "b STATUS " + tag, IsActive = true }));

            int total = 0;
            // A page size of 1 puts exactly one status on each page, while the total still counts
            // both matches.
            DataTable page1 = dal.GetInvestorStatusListByVariable(tag, "Name ASC", 1, 1, ref total);
            Assert.Equal(2, total);
            Assert.Equal("A status " + tag, page1.Rows.Cast<DataRow>().Single()["Name"]);
            DataTable page2 = dal.GetInvestorStatusListByVariable(tag, "Name ASC", 2, 1, ref total);
            Assert.Equal("B status " + tag, page2.Rows[0]["Name"]);
            // RId 2 on page 2 shows the row number continues across pages.
            Assert.Equal(2L, Convert.ToInt64(page2.Rows[0]["RId"]));
            Assert.Equal("B status " + tag, dal.GetInvestorStatusListByVariable(tag, "Name DESC", 1, 1, ref total).Rows[0]["Name"]);
            // The ids are taken from the list rows because the insert answers only a code, not the
            // new id.
            int idA = Convert.ToInt32(page1.Rows[0]["Id"]);
            int idB = Convert.ToInt32(page2.Rows[0]["Id"]);
            // A new status gets a positive OrderNo without the caller giving one.
            Assert.True(Convert.ToInt64(page1.Rows[0]["OrderNo"]) > 0);

            // Update: an Id answers 2; a false IsActive reaches the procedure as NULL and is stored as 0.
            Assert.Equal(2, dal.InsertInvestorStatus(new Ent.InvestorStatus { Id = idB, Name = "B renamed " + tag, IsActive = false, UpdatedBy = "tests" }));
            int found = 0;
            // Reading back confirms both the new name and the stored inactive flag.
            DataRow row = dal.GetInvestorStatusListById(idB, ref found).Rows[0];
            Assert.Equal(1, found);
            Assert.Equal("B renamed " + tag, row["Name"]);
            Assert.False(Convert.ToBoolean(row["IsActive"]));
            // int.MaxValue serves as an id with no row; the answer is an empty table and a found
            // count of 0.
            Assert.Equal(0, dal.GetInvestorStatusListById(int.MaxValue, ref found).Rows.Count);
            Assert.Equal(0, found);

            // The status flag is flipped: B was stored inactive above and now reads active.
            Assert.Equal(1, dal.UpdateInvestorStatusStatus(idB));
            Assert.True(Convert.ToBoolean(dal.GetInvestorStatusListById(idB, ref found).Rows[0]["IsActive"]));
            // Sets OrderNo directly; reading it back shows the exact value is stored.
            Assert.Equal(1, dal.InvestorStatusUpdateOrderBy(idB, 777));
            Assert.Equal(777, Convert.ToInt32(dal.GetInvestorStatusListById(idB, ref found).Rows[0]["OrderNo"]));
            // Flipping the flag of a missing row answers 0.
            Assert.Equal(0, dal.UpdateInvestorStatusStatus(int.MaxValue));

            Assert.Equal(1, dal.DeleteInvestorStatus(idA));
            Assert.Equal(1, dal.DeleteInvestorStatus(idB));
            // A second delete of the same id answers 0.
            Assert.Equal(0, dal.DeleteInvestorStatus(idB));
        }

        /// <summary>
        /// Checks that the lookup table holds the expected built-in status names and that a status
        /// an investor still uses cannot be deleted.
        /// </summary>
        [Fact]
        public void InvestorStatus_SeededStatusesAreActive_AStatusInUseIsNotDeleted()
        {
            var dal = new DAL.InvestorStatus();
            int status = 0;
            // Only the names are compared; ids and order of the seeded rows may differ between
            // databases.
            var names = dal.GetInvestorStatusList(ref status).Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToList();
            Assert.Equal(1, status);
            // These names cover the whole investor flow used elsewhere in the tests, from login
            // approval to Active and Hold.
            foreach (string name in new[] { "Login Approved", "Document Pending", "Document Verified", "MOU Sent", "MOU Sign Copy Received", "MOU Verified", "Approved", "Active", "Hold" })
            {
                Assert.Contains(name, names);
            }

            string tag = Tag();
            Assert.Equal(1, dal.InsertInvestorStatus(new Ent.InvestorStatus { Name = "In use " + tag, IsActive = true }));
            int total = 0;
            // An empty sort string is accepted; the tag makes the new status the only match.
            int id = Convert.ToInt32(dal.GetInvestorStatusListByVariable(tag, "", 1, 10, ref total).Rows[0]["Id"]);
            var investors = new DAL.Investors();
            long investorId = SignUp(investors, Email(tag));
            // The investor's status is set by its name text, which ties the investor to this
            // status row.
            Assert.Equal(1, investors.UpdateInvestorStatus(investorId, "In use " + tag, "tests"));
            // The delete answers 0 while the investor holds the status, and the row stays.
            Assert.Equal(0, dal.DeleteInvestorStatus(id));
            Assert.Equal(1, investors.DeleteInvestor(investorId));
            // Once the investor is gone, nothing uses the status and the delete answers 1.
            Assert.Equal(1, dal.DeleteInvestorStatus(id));
        }

        /// <summary>
        /// The admin document insert and update, with the stored file name built from the document
        /// id plus the extension of the name passed in.
        /// </summary>
        [Fact]
        public void InvestorDocuments_AdminInsertUpdate_FileNameFromIdAndExtension()
        {
            var investors = new DAL.Investors();
            var dal = new DAL.InvestorDocuments();
            long investorId = SignUp(investors, Email(Tag()));
            var document = new Ent.InvestorDocuments { InvestorId = investorId, DocumentName = "Passport", InsertedBy = "admin", UpdatedBy = "admin", InsertedDate = DateTime.UtcNow, UpdatedDate = DateTime.UtcNow };

            // Only the extension of "scan.pdf" is kept; the returned name becomes
            // "<documentId>.pdf".
            string file = "scan.pdf";
            Assert.Equal(1, dal.InsertInvestorDocuments(document, ref file));
            Assert.Matches(@"^\d+\.pdf$", file);
            // The new document id is recovered from the returned file name.
            document.DocumentId = long.Parse(file.Replace(".pdf", ""));
            int found = 0;
            DataRow row = dal.GetInvestorDocumentsListById(document.DocumentId, ref found).Rows[0];
            Assert.Equal(1, found);
            // DocumentUrl holds exactly the generated file name.
            Assert.Equal(file, row["DocumentUrl"]);
            // An admin insert with no status given stores Pending.
            Assert.Equal("Pending", row["DocumentStatus"]);
            // Name is the owning investor's first and last name joined with a space.
            Assert.Equal("Ann Lee", row["Name"]);

            // Update without a file: 2, "NA" comes back and the stored file stays; with one: "<id>.<ext>".
            string noFile = "NA";
            document.DocumentName = "Passport (renewed)";
            // An Id on the entity makes this an update; "NA" in the ref parameter means no new
            // file.
            Assert.Equal(2, dal.InsertInvestorDocuments(document, ref noFile));
            Assert.Equal("NA", noFile);
            row = dal.GetInvestorDocumentsListById(document.DocumentId, ref found).Rows[0];
            Assert.Equal("Passport (renewed)", row["DocumentName"]);
            // The stored file name is unchanged because no file came with the update.
            Assert.Equal(file, row["DocumentUrl"]);
            string jpg = ".jpg";
            // A new extension on update gives "<same id>.jpg", so the caller saves the new file
            // under the existing id.
            Assert.Equal(2, dal.InsertInvestorDocuments(document, ref jpg));
            Assert.Equal(document.DocumentId + ".jpg", jpg);

            // Unknown investor or document: 0 and no file name to save under.
            string other = ".pdf";
            Assert.Equal(0, dal.InsertInvestorDocuments(new Ent.InvestorDocuments { InvestorId = long.MaxValue }, ref other));
            // "NA" back means there is no file name to save under.
            Assert.Equal("NA", other);
            other = ".pdf";
            // An unknown document id with a real investor also answers 0.
            Assert.Equal(0, dal.InsertInvestorDocuments(new Ent.InvestorDocuments { DocumentId = long.MaxValue, InvestorId = investorId }, ref other));

            Assert.Equal(1, dal.DeleteInvestorDocuments(document.DocumentId));
            // Deleting an already deleted document answers 0.
            Assert.Equal(0, dal.DeleteInvestorDocuments(document.DocumentId));
            Assert.Equal(1, investors.DeleteInvestor(investorId));
        }

        /// <summary>
        /// Front-end uploads, the per-investor document list with search, sort and paging, and the
        /// admin review that sets status, reason and verification date.
        /// </summary>
        [Fact]
        public void InvestorDocuments_FrontEndInsert_ListReview()
        {
            var investors = new DAL.Investors();
            var dal = new DAL.InvestorDocuments();
            string tag = Tag();
            long investorId = SignUp(investors, Email(tag));
            long[] ids = new long[3];
            string[] names = { "B " + tag, "A " + tag, "C " + tag };
            // Each upload gets its own id and a file name built from it.
            for (int i = 0; i < 3; i++)
            {
                string file = ".png";
                long documentId = 0;
                Assert.Equal(1, dal.FEInsertInvestorDocuments(new Ent.InvestorDocuments { InvestorId = investorId, DocumentName = names[i], InvestorComments = "mine", DocumentStatus = "Pending" }, ref file, ref documentId));
                // The returned file name is the new id plus the extension passed in.
                Assert.Equal(documentId + ".png", file);
                ids[i] = documentId;
            }
            string none = "NA";
            long noId = 0;
            // An unknown investor gets 0 and the ref values stay as they were passed in.
            Assert.Equal(0, dal.FEInsertInvestorDocuments(new Ent.InvestorDocuments { InvestorId = long.MaxValue }, ref none, ref noId));

            int total = 0;
            // The list is filtered by investor id as well as by the search text.
            DataTable page1 = dal.GetInvestorDocumentsListByVariable(investorId, tag, "DocumentName ASC", 1, 2, ref total);
            Assert.Equal(3, total);
            Assert.Equal(new[] { "A " + tag, "B " + tag }, page1.Rows.Cast<DataRow>().Select(r => (string)r["DocumentName"]));
            DataTable page2 = dal.GetInvestorDocumentsListByVariable(investorId, tag, "DocumentName ASC", 2, 2, ref total);
            // The third row by name, with RId 3, is alone on page 2.
            Assert.Equal(3L, Convert.ToInt64(page2.Rows.Cast<DataRow>().Single()["RId"]));
            // An empty search matches all three of this investor's documents, and the total
            // reports 3 even though the page size is 1.
            Assert.Equal("C " + tag, dal.GetInvestorDocumentsListByVariable(investorId, "", "DocumentName DESC", 1, 1, ref total).Rows[0]["DocumentName"]);
            Assert.Equal(3, total);
            Assert.Equal(0, dal.GetInvestorDocumentsListByVariable(investorId, "no such " + tag, "", 1, 10, ref total).Rows.Count);
            // A search with no match answers an empty table and a total of 0.
            Assert.Equal(0, total);

            // Review: the reason is kept only for 'Reject'; verifying stamps VerifiedDate.
            Assert.Equal(1, dal.UpdateInvestorDocumentsStatus(ids[0], "Reject", "admin", "Blurred"));
            int found = 0;
            DataRow row = dal.GetInvestorDocumentsListById(ids[0], ref found).Rows[0];
            Assert.Equal("Reject", row["DocumentStatus"]);
            Assert.Equal("Blurred", row["RejectionReason"]);
            // The single-document read joins in the owner's e-mail.
            Assert.Equal(Email(tag), row["Email"]);
            Assert.Equal(1, dal.UpdateInvestorDocumentsStatus(ids[0], "Verified", "admin", ""));
            row = dal.GetInvestorDocumentsListById(ids[0], ref found).Rows[0];
            // Any status other than Reject clears the rejection reason to NULL.
            Assert.Equal(DBNull.Value, row["RejectionReason"]);
            Assert.NotEqual(DBNull.Value, row["VerifiedDate"]);
            // Reviewing a missing document answers 0.
            Assert.Equal(0, dal.UpdateInvestorDocumentsStatus(long.MaxValue, "Verified", "admin", ""));

            foreach (long id in ids) Assert.Equal(1, dal.DeleteInvestorDocuments(id));
            // The investor is deleted only after its documents, and each delete must answer 1.
            Assert.Equal(1, investors.DeleteInvestor(investorId));
        }

        /// <summary>
        /// MOU rows and wire rows share one table and id space but are inserted, listed and updated
        /// separately; the checks below show a call on one kind never reaches the other.
        /// </summary>
        [Fact]
        public void InvestorMOU_MouAndWireKeptApart_InsertUpdateListReviewDelete()
        {
            var investors = new DAL.Investors();
            var dal = new DAL.InvestorMOU();
            string tag = Tag();
            long investorId = SignUp(investors, Email(tag));

            string mouFile = ".pdf";
            // As with documents, the ref file name goes in as an extension and comes back as
            // "<id>.pdf".
            Assert.Equal(1, dal.InsertInvestorMOU(new Ent.InvestorMOU { InvestorId = investorId, InsertedBy = "admin", UpdatedBy = "admin" }, ref mouFile));
            long mouId = long.Parse(mouFile.Replace(".pdf", ""));
            string wireFile = ".pdf";
            Assert.Equal(1, dal.InvestorWireInsert(new Ent.InvestorMOU { InvestorId = investorId, InsertedBy = "admin", UpdatedBy = "admin" }, ref wireFile));
            long wireId = long.Parse(wireFile.Replace(".pdf", ""));
            // The wire row gets its own id, different from the MOU's.
            Assert.NotEqual(mouId, wireId);
            string noFile = "NA";
            // An insert with "NA" creates a second MOU row with no file name; the ref value stays
            // "NA".
            Assert.Equal(1, dal.InsertInvestorMOU(new Ent.InvestorMOU { InvestorId = investorId }, ref noFile));
            Assert.Equal("NA", noFile);

            int total = 0;
            DataTable mous = dal.GetInvestorMOUListByVariable(investorId, "", "UpdatedDate DESC", 1, 10, ref total);
            // The total is 2, the two MOU rows, and the wire row is absent from the list.
            Assert.Equal(2, total);
            Assert.DoesNotContain(mous.Rows.Cast<DataRow>(), r => Convert.ToInt64(r["Id"]) == wireId);
            DataTable wires = dal.GetInvestorWireListByVariable(investorId, "", "UpdatedDate DESC", 1, 10, ref total);
            Assert.Equal(1, total);
            Assert.Equal(wireId, Convert.ToInt64(wires.Rows[0]["Id"]));
            // Searching for the generated file name matches DocumentUrl, so exactly one MOU is
            // found.
            Assert.Equal(1, dal.GetInvestorMOUListByVariable(investorId, mouId + ".pdf", "DocumentUrl ASC", 1, 10, ref total).Rows.Count);
            Assert.Equal(1, total);

            // A new file for an existing row: 2 and "<id>.<ext>"; a wire update cannot touch an MOU row.
            string docx = ".docx";
            // Id plus a new extension updates the row and answers 2 with the name to save under,
            // "<mouId>.docx".
            Assert.Equal(2, dal.InsertInvestorMOU(new Ent.InvestorMOU { Id = mouId, InvestorId = investorId, UpdatedBy = "admin" }, ref docx));
            Assert.Equal(mouId + ".docx", docx);
            string wrong = ".pdf";
            // A wire update given an MOU id answers 0 and "NA", so a wire call cannot overwrite an
            // MOU file.
            Assert.Equal(0, dal.InvestorWireInsert(new Ent.InvestorMOU { Id = mouId, InvestorId = investorId }, ref wrong));
            Assert.Equal("NA", wrong);

            Assert.Equal(1, dal.UpdateInvestorMOUStatus(mouId, "Reject", "admin", "Not signed"));
            int found = 0;
            DataRow row = dal.GetInvestorMOUListById(mouId, ref found).Rows[0];
            Assert.Equal(1, found);
            // The read-back shows the file name from the update and the rejection reason from the
            // review.
            Assert.Equal(mouId + ".docx", row["DocumentUrl"]);
            Assert.Equal("Not signed", row["RejectionReason"]);
            // Name and Email are joined in from the owning investor.
            Assert.Equal("Ann Lee", row["Name"]);
            Assert.Equal(Email(tag), row["Email"]);
            Assert.Equal(0, dal.UpdateInvestorMOUStatus(long.MaxValue, "Reject", "admin", "x"));

            // Delete works by id, so the MOU delete method also removes the wire row.
            Assert.Equal(1, dal.DeleteInvestorMOU(wireId));
            Assert.Equal(0, dal.DeleteInvestorMOU(wireId));
            Assert.Equal(0, dal.GetInvestorMOUListById(wireId, ref found).Rows.Count);
            Assert.Equal(0, found);
            Assert.Equal(1, investors.DeleteInvestor(investorId));
            // Deleting the investor removed its remaining MOU rows, so the list comes back empty.
            Assert.Equal(0, dal.GetInvestorMOUListByVariable(investorId, "", "", 1, 10, ref total).Rows.Count);
        }
    }
}
