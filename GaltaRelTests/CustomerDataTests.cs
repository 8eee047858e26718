/*
 * Drives the customer data-layer classes against the MariaDB schema and checks their integer
 * answers, their ref out-parameters and the DataTables they return. Each test puts a fresh
 * 12-character hex tag into names, emails and SSNs. It then searches by that tag, so lists and
 * totals count only its own rows. The insert methods share one convention: 1 for a new row, 2 for
 * an update of an existing id, 3 for a duplicate, and 0 when the owner or the row is missing. File
 * names pass in and out through a ref string. Every row a test makes is deleted at the end, and
 * each delete is itself asserted.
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
    /// The customer side of the data layer (GaltaRel.DAL.Customers, CustomerStatus,
    /// CustomerDocuments, CustomerMOU) against the real MariaDB schema: each test makes its own
    /// rows with a unique tag and deletes them at the end.
    /// </summary>
    public class CustomerDataTests
    {
        /// <summary>
        /// The first 12 of the 32 hex digits. Its first four also go into the phone number.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Email and SSNNo both embed the name and the tag, so two customers from one tag differ in
        /// both and duplicates happen only on purpose. Password holds a marker that GetPassword
        /// later returns.
        /// </summary>
        private static Ent.Customers NewCustomer(string tag, string name)
        {
            return new Ent.Customers
            {
                Name = name,
                Email = name.Replace(" ", "") + "." + tag + "@example.test",
                SSNNo = "SSN-" + name.Replace(" ", "") + "-" + tag,
                PhoneNo = "555-" + tag.Substring(0, 4),
                CompanyName = "Company " + tag,
                City = "City " + tag,
                Password = "encrypted-" + tag,
                IsActive = true,
                InsertedBy = "tests",
                UpdatedBy = "tests"
            };
        }

        /// <summary>Inserts a customer with a photo extension and returns its id, read from the file name.</summary>
        private static long InsertCustomerWithPhoto(DAL.Customers dal, Ent.Customers customer)
        {
            // The ref string goes in as the uploaded file's extension and comes back as the stored
            // file name, which is the new id plus that extension.
            string photo = ".jpg";
            Assert.Equal(1, dal.InsertCustomer(customer, ref photo));
            Assert.EndsWith(".jpg", photo);
            // E.g. a returned "57.jpg" loses its four-character ".jpg" and parses as id 57.
            return long.Parse(photo.Substring(0, photo.Length - 4));
        }

        [Fact]
        public void CustomerStatus_InsertUpdateListReadToggleOrderDelete()
        {
            var dal = new DAL.CustomerStatus();
            string tag = Tag();
            // Names start with B and then A, so a Name ASC sort puts the second insert first.
            var status = new Ent.CustomerStatus { Name = "B status " + tag, IsActive = true, UpdatedBy = "tests", UpdatedDate = DateTime.UtcNow };

            Assert.Equal(1, dal.InsertCustomerStatus(status));
            Assert.Equal(1, dal.InsertCustomerStatus(new Ent.CustomerStatus { Name = "A status " + tag, IsActive = true, UpdatedBy = "tests", UpdatedDate = DateTime.UtcNow }));
            // This name repeats the first insert's, so the answer is 3 and no row is added; that
            // is why the total below is 2.
            Assert.Equal(3, dal.InsertCustomerStatus(new Ent.CustomerStatus { Name = "B status " + tag, IsActive = true, UpdatedBy = "tests" }));

            int total = 0;
            // Page 1 with a page size of 1 returns one row, while total still counts every match
            // for the tag.
            DataTable page = dal.GetCustomerStatusListByVariable(tag, "Name ASC", 1, 1, ref total);
            Assert.Equal(2, total);
            Assert.Equal("A status " + tag, page.Rows.Cast<DataRow>().Single()["Name"]);
            DataTable page2 = dal.GetCustomerStatusListByVariable(tag, "Name ASC", 2, 1, ref total);
            Assert.Equal("B status " + tag, page2.Rows[0]["Name"]);
            // RId is the row's position in the whole sorted result, not within the page: page 2 of
            // size 1 gives 2.
            Assert.Equal(2L, Convert.ToInt64(page2.Rows[0]["RId"]));
            long idB = Convert.ToInt64(page2.Rows[0]["Id"]);
            long idA = Convert.ToInt64(page.Rows[0]["Id"]);

            // Update: an Id answers 2; a false IsActive is sent as NULL and stored as 0.
            status.Id = (int)idB;
            status.Name = "B renamed " + tag;
            status.IsActive = false;
            Assert.Equal(2, dal.InsertCustomerStatus(status));
            int found = 0;
            // found is set to 1 when the id exists and to 0 when it does not; in the latter case
            // the table is empty, as the end of the test shows.
            DataTable row = dal.GetCustomerStatusListById(idB, ref found);
            Assert.Equal(1, found);
            Assert.Equal("B renamed " + tag, row.Rows[0]["Name"]);
            Assert.False(Convert.ToBoolean(row.Rows[0]["IsActive"]));

            // Turns the false stored by the update back to true, as the next read confirms.
            Assert.Equal(1, dal.UpdateCustomerStatusStatus(idB));
            Assert.True(Convert.ToBoolean(dal.GetCustomerStatusListById(idB, ref found).Rows[0]["IsActive"]));
            // OrderNo is stored exactly as passed.
            Assert.Equal(1, dal.CustomerStatusUpdateOrderBy(idB, 777));
            Assert.Equal(777, Convert.ToInt32(dal.GetCustomerStatusListById(idB, ref found).Rows[0]["OrderNo"]));

            Assert.Equal(1, dal.DeleteCustomerStatus(idB));
            Assert.Equal(1, dal.DeleteCustomerStatus(idA));
            // A second delete of the same id answers 0, and so do status changes and lookups on
            // the deleted id.
            Assert.Equal(0, dal.DeleteCustomerStatus(idB));
            Assert.Equal(0, dal.UpdateCustomerStatusStatus(idB));
            Assert.Equal(0, dal.GetCustomerStatusListById(idB, ref found).Rows.Count);
            Assert.Equal(0, found);
        }

        [Fact]
        public void CustomerStatus_SeededWorkflowStatusesAreListedInOrder()
        {
            int status = 0;
            DataTable dt = new DAL.CustomerStatus().GetCustomerStatusList(ref status);
            Assert.Equal(1, status);
            var names = dt.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToList();
            // Relies on seeded rows. Only their relative order is checked, not their positions, so
            // extra statuses in the table do not break the test.
            foreach (string name in new[] { "Login Approved", "MOU Sent", "MOU Verified" })
            {
                Assert.Contains(name, names);
            }
            Assert.True(names.IndexOf("Login Approved") < names.IndexOf("MOU Sent"));
            Assert.True(names.IndexOf("MOU Sent") < names.IndexOf("MOU Verified"));
        }

        [Fact]
        public void Customers_InsertUpdateListReadStatusExportDelete()
        {
            var dal = new DAL.Customers();
            string tag = Tag();
            var alice = NewCustomer(tag, "Alice");
            long aliceId = InsertCustomerWithPhoto(dal, alice);

            // Without a file ("NA") the answer is "" and nothing is stored.
            var bob = NewCustomer(tag, "Bob");
            string noPhoto = "NA";
            Assert.Equal(1, dal.InsertCustomer(bob, ref noPhoto));
            Assert.Equal("", noPhoto);

            // Update: 2, values the form did not carry (null) are kept.
            alice.CustomerId = aliceId;
            alice.Name = "Alice Updated";
            alice.Password = null;
            string keep = "NA";
            Assert.Equal(2, dal.InsertCustomer(alice, ref keep));
            int found = 0;
            DataRow row = dal.GetCustomerById(aliceId, ref found).Rows[0];
            Assert.Equal(1, found);
            Assert.Equal("Alice Updated", row["Name"]);
            // The photo name set at insert survives an update sent with "NA".
            Assert.Equal(aliceId + ".jpg", row["ProfileImage"]);
            // A new customer starts with the status "New" without the test setting it.
            Assert.Equal("New", row["CustomerStatus"]);
            // Password was null in the update, so GetPassword still returns the value stored at
            // insert.
            Assert.Equal("encrypted-" + tag, dal.GetPassword(aliceId, ref found).Rows[0]["Password"]);
            Assert.Equal(1, found);

            // SSNNo is unique per customer, so this lookup yields exactly Bob's row and his id.
            DataTable bySsn = dal.GetCustomerBySSNNO(bob.SSNNo, ref found);
            Assert.Equal(1, found);
            long bobId = Convert.ToInt64(bySsn.Rows[0]["CustomerId"]);

            int total = 0;
            DataTable page = dal.GetCustomersListByVariable(tag, "Name DESC", 1, 10, ref total);
            Assert.Equal(2, total);
            // Name DESC puts "Bob" before "Alice Updated".
            Assert.Equal(new[] { bobId, aliceId }, page.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["CustomerId"])).ToArray());

            // Moving to "Login Approved" also fills AcceptedDate, which is checked just below.
            Assert.Equal(1, dal.UpdateCustomerStatus(aliceId, "Login Approved", "tests"));
            row = dal.GetCustomerById(aliceId, ref found).Rows[0];
            Assert.Equal("Login Approved", row["CustomerStatus"]);
            Assert.NotEqual(DBNull.Value, row["AcceptedDate"]);

            // The export searches by text and sorts like the list methods but leaves out the
            // Password column. Total is only required to be at least 1, since other rows may match
            // the same name.
            DataTable export = dal.CustomersExportExcel("Alice Updated", "Name ASC", ref total);
            Assert.True(total >= 1);
            Assert.Contains(export.Rows.Cast<DataRow>(), r => r["Email"].ToString() == alice.Email);
            Assert.False(export.Columns.Contains("Password"));

            Assert.Equal(1, dal.DeleteCustomer(aliceId));
            Assert.Equal(1, dal.DeleteCustomer(bobId));
            // For a deleted id, delete, status update and lookup all answer 0 or nothing.
            Assert.Equal(0, dal.DeleteCustomer(aliceId));
            Assert.Equal(0, dal.UpdateCustomerStatus(aliceId, "MOU Sent", "tests"));
            Assert.Equal(0, dal.GetCustomerById(aliceId, ref found).Rows.Count);
            Assert.Equal(0, found);
        }

        [Fact]
        public void Customers_DuplicateEmailOrSsnAnswersExists()
        {
            var dal = new DAL.Customers();
            string tag = Tag();
            var first = NewCustomer(tag, "Carol");
            long id = InsertCustomerWithPhoto(dal, first);

            var sameEmail = NewCustomer(tag, "Dave");
            sameEmail.Email = first.Email;
            string photo = "NA";
            // A shared Email or a shared SSNNo each gives 3 and stores nothing, which the total of
            // 1 below confirms.
            Assert.Equal(3, dal.InsertCustomer(sameEmail, ref photo));
            var sameSsn = NewCustomer(tag, "Erin");
            sameSsn.SSNNo = first.SSNNo;
            Assert.Equal(3, dal.InsertCustomer(sameSsn, ref photo));

            int total = 0;
            // An empty sort string is accepted; only total is checked here.
            dal.GetCustomersListByVariable(tag, "", 1, 10, ref total);
            Assert.Equal(1, total);
            Assert.Equal(1, dal.DeleteCustomer(id));
        }

        [Fact]
        public void Customers_PagingTotalRowNumbersAndDefaultSort()
        {
            var dal = new DAL.Customers();
            string tag = Tag();
            long[] ids = new long[5];
            for (int i = 0; i < 5; i++)
            {
                ids[i] = InsertCustomerWithPhoto(dal, NewCustomer(tag, "Pager" + i));
            }

            int total = 0;
            // Five rows, page 2 of size 2: RIds 3 and 4 in Name order, i.e. Pager2 and Pager3.
            // Page 3 then holds only Pager4, and page 4 is empty.
            DataTable page2 = dal.GetCustomersListByVariable(tag, "Name ASC", 2, 2, ref total);
            Assert.Equal(5, total);
            Assert.Equal(new long[] { 3, 4 }, page2.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["RId"])).ToArray());
            Assert.Equal(new[] { "Pager2", "Pager3" }, page2.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToArray());
            Assert.Single(dal.GetCustomersListByVariable(tag, "Name ASC", 3, 2, ref total).Rows.Cast<DataRow>());
            Assert.Empty(dal.GetCustomersListByVariable(tag, "Name ASC", 4, 2, ref total).Rows.Cast<DataRow>());

            // Unknown or unsafe sort text falls back to the newest first (UpdatedDate DESC, then id DESC).
            DataTable fallback = dal.GetCustomersListByVariable(tag, "Name; DROP TABLE Customers", 1, 10, ref total);
            // Rows were inserted in ids order, so newest first is the ids array reversed.
            Assert.Equal(ids.Reverse().ToArray(), fallback.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["CustomerId"])).ToArray());

            dal.GetCustomersListByVariable("no-such-customer-" + tag, "Name ASC", 1, 10, ref total);
            // A search text that no row matches sets total to 0.
            Assert.Equal(0, total);

            foreach (long id in ids)
            {
                Assert.Equal(1, dal.DeleteCustomer(id));
            }
        }

        [Fact]
        public void CustomerDocuments_InsertUpdateListReadStatusDelete()
        {
            var customers = new DAL.Customers();
            var dal = new DAL.CustomerDocuments();
            string tag = Tag();
            var owner = NewCustomer(tag, "Doc Owner");
            long customerId = InsertCustomerWithPhoto(customers, owner);

            var doc = new Ent.CustomerDocuments { CustomerId = customerId, DocumentName = "Passport " + tag, InsertedBy = "tests", UpdatedBy = "tests" };
            string url = ".pdf";
            Assert.Equal(1, dal.InsertCustomerDocuments(doc, ref url));
            // The returned name is the new document id plus ".pdf", so removing the extension
            // gives the id.
            long docId = long.Parse(url.Replace(".pdf", ""));
            Assert.Equal(docId + ".pdf", url);
            string none = "NA";
            Assert.Equal(1, dal.InsertCustomerDocuments(new Ent.CustomerDocuments { CustomerId = customerId, DocumentName = "Licence " + tag }, ref none));
            // Without an upload ("NA") the insert still answers 1, and the ref comes back empty.
            Assert.Equal("", none);

            doc.DocumentId = docId;
            doc.DocumentName = "Passport renewed " + tag;
            string keep = "NA";
            Assert.Equal(2, dal.InsertCustomerDocuments(doc, ref keep));
            // An update sent with "NA" keeps the stored DocumentUrl, as the read by id further
            // down shows.
            Assert.Equal("", keep);

            int total = 0;
            // The list is scoped to the customer id, and the text filter narrows it further:
            // "Passport" below matches one of the two.
            DataTable list = dal.GetCustomerDocumentsListByVariable(customerId, "", "DocumentName ASC", 1, 10, ref total);
            Assert.Equal(2, total);
            Assert.Equal(new[] { "Licence " + tag, "Passport renewed " + tag }, list.Rows.Cast<DataRow>().Select(r => r["DocumentName"].ToString()).ToArray());
            dal.GetCustomerDocumentsListByVariable(customerId, "Passport", "", 1, 10, ref total);
            Assert.Equal(1, total);

            // Status and rejection reason are stored as given. The read by id also returns the
            // owner's Email and Name from the customer row.
            Assert.Equal(1, dal.UpdateCustomerDocumentsStatus(docId, "Reject", "tests", "Blurred scan"));
            int found = 0;
            DataRow row = dal.GetCustomerDocumentsListById(docId, ref found).Rows[0];
            Assert.Equal(1, found);
            Assert.Equal("Reject", row["DocumentStatus"]);
            Assert.Equal("Blurred scan", row["RejectionReason"]);
            Assert.Equal(docId + ".pdf", row["DocumentUrl"]);
            Assert.Equal(owner.Email, row["Email"]);
            Assert.Equal("Doc Owner", row["Name"]);

            Assert.Equal(1, dal.DeleteCustomerDocuments(docId));
            Assert.Equal(0, dal.DeleteCustomerDocuments(docId));
            // Null is accepted as the rejection reason.
            Assert.Equal(0, dal.UpdateCustomerDocumentsStatus(docId, "Verified", "tests", null));
            Assert.Equal(0, dal.GetCustomerDocumentsListById(docId, ref found).Rows.Count);
            Assert.Equal(0, found);

            // Deleting the customer removes its remaining documents.
            Assert.Equal(1, customers.DeleteCustomer(customerId));
            dal.GetCustomerDocumentsListByVariable(customerId, "", "", 1, 10, ref total);
            Assert.Equal(0, total);
        }

        [Fact]
        public void CustomerMOU_InsertUpdateListReadStatusDelete()
        {
            var customers = new DAL.Customers();
            var dal = new DAL.CustomerMOU();
            string tag = Tag();
            var owner = NewCustomer(tag, "Mou Owner");
            long customerId = InsertCustomerWithPhoto(customers, owner);

            var mou = new Ent.CustomerMOU { CustomerId = customerId, InsertedBy = "tests", UpdatedBy = "tests" };
            string url = ".pdf";
            Assert.Equal(1, dal.InsertCustomerMOU(mou, ref url));
            long mouId = long.Parse(url.Replace(".pdf", ""));

            // Re-uploading on update renames to the same id with the new extension.
            mou.Id = mouId;
            string signed = "signed copy.docx";
            Assert.Equal(2, dal.InsertCustomerMOU(mou, ref signed));
            // E.g. id 12 with "signed copy.docx" comes back as "12.docx": only the extension of
            // the uploaded name is kept.
            Assert.Equal(mouId + ".docx", signed);

            int total = 0;
            DataTable list = dal.GetCustomerMOUListByVariable(customerId, "", "UpdatedDate DESC", 1, 10, ref total);
            Assert.Equal(1, total);
            Assert.Equal(mouId + ".docx", list.Rows[0]["DocumentUrl"]);
            // A new MOU starts with the status "Pending".
            Assert.Equal("Pending", list.Rows[0]["Status"]);
            // Here the text filter matches the owner's name, giving a total of 1.
            dal.GetCustomerMOUListByVariable(customerId, "Mou Owner", "", 1, 10, ref total);
            Assert.Equal(1, total);

            Assert.Equal(1, dal.UpdateCustomerMOUStatus(mouId, "Reject", "tests", "Not signed"));
            int found = 0;
            DataRow row = dal.GetCustomerMOUListById(mouId, ref found).Rows[0];
            Assert.Equal(1, found);
            Assert.Equal("Reject", row["Status"]);
            Assert.Equal("Not signed", row["RejectionReason"]);
            Assert.Equal(owner.Email, row["Email"]);

            Assert.Equal(1, dal.DeleteCustomerMOU(mouId));
            Assert.Equal(0, dal.DeleteCustomerMOU(mouId));
            Assert.Equal(0, dal.UpdateCustomerMOUStatus(mouId, "Verified", "tests", null));
            Assert.Equal(0, dal.GetCustomerMOUListById(mouId, ref found).Rows.Count);
            Assert.Equal(0, found);
            // The customer is deleted last, after its MOU.
            Assert.Equal(1, customers.DeleteCustomer(customerId));
        }

        [Fact]
        public void Uploads_NeedAnExistingOwnerAndAnExistingRowToUpdate()
        {
            string url = ".pdf";
            // An owner id that no customer has answers 0 and clears the ref string, so no file
            // name comes back.
            Assert.Equal(0, new DAL.CustomerDocuments().InsertCustomerDocuments(new Ent.CustomerDocuments { CustomerId = long.MaxValue, DocumentName = "orphan" }, ref url));
            Assert.Equal("", url);
            url = ".pdf";
            Assert.Equal(0, new DAL.CustomerMOU().InsertCustomerMOU(new Ent.CustomerMOU { CustomerId = long.MaxValue }, ref url));
            Assert.Equal("", url);
            url = "NA";
            // With Id set the call is an update, and an Id with no row answers 0. InsertCustomer
            // below follows the same rule.
            Assert.Equal(0, new DAL.CustomerMOU().InsertCustomerMOU(new Ent.CustomerMOU { Id = long.MaxValue, CustomerId = 1 }, ref url));
            url = "NA";
            Assert.Equal(0, new DAL.Customers().InsertCustomer(new Ent.Customers { CustomerId = long.MaxValue, Name = "ghost" }, ref url));
        }
    }
}
