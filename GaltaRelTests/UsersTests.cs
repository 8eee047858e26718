/*
 * Tests the users and roles data layer and the business layer over it against a live database,
 * using the return codes the procedures give: 1 for done, 2 for a role updated, 3 for a name or
 * e-mail already taken or a role still held, and 0 for nothing found. Each test builds its rows
 * from a fresh random tag, so searches by that tag match only its own rows. It inserts first,
 * reads back through several lookups, and deletes in a finally block so the rows go even when an
 * assertion fails. After that it checks that the deleted id answers 0 or empty. UsersBllTests
 * reuses NewUser from UsersTests, so both classes shape users the same way.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using BLL = GaltaRel.BLL;
using DAL = GaltaRel.DAL;
using Ent = GaltaRel.Entities;

namespace GaltaRel.Tests
{
    /// <summary>
    /// Users, roles and the log report through GaltaRel.DAL.Users / GaltaRel.DAL.Roles against the
    /// dev database (GaltaRel.sql). Each test makes its own rows with a unique tag and deletes them.
    /// </summary>
    public class UsersTests
    {
        /// <summary>
        /// The first 12 hex digits of a GUID in "N" format, which has 32 digits and no hyphens.
        /// Names, e-mails and user numbers end in it, so filters by tag find only this run's rows.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Columns that both the by-email and the by-user-name lookups must return; only their
        /// presence is checked, not their order or values.
        /// </summary>
        private static readonly string[] LoginColumns =
        {
            "UserId", "FirstName", "Email", "IsApproved", "IsLockedOut", "FailedPasswordAttemptCount",
            "LastPasswordChangedDate", "LastLoginDate", "IsActivated", "DateActivated", "UpdatedBy",
            "UpdatedDate", "RoleName", "RoleIds", "RegistrationGUID"
        };

        /// <summary>
        /// Fails with the name of the first missing column; extra columns pass.
        /// </summary>
        private static void HasColumns(DataTable dt, params string[] names)
        {
            foreach (string name in names)
                Assert.True(dt.Columns.Contains(name), "missing column " + name);
        }

        /// <summary>
        /// Every unique field comes from the tag, so two users built from one tag clash on e-mail,
        /// which the duplicate check below relies on. Phone takes the tag's first six characters:
        /// tag "0a1b2c3d4e5f" gives "5550a1b2c". The tests expect RoleIds "2" to read back as role
        /// "EndUser".
        /// </summary>
        internal static Ent.Users NewUser(string tag)
        {
            return new Ent.Users
            {
                UserNumber = "N" + tag,
                FirstName = "First" + tag,
                LastName = "Last" + tag,
                Email = tag + "@users.test",
                Password = "secret-" + tag,
                Gender = "M",
                DOB = new DateTime(1990, 5, 17),
                Phone = "555" + tag.Substring(0, 6),
                MonthlySalary = 1234.50m,
                RoleIds = "2",
                IsApproved = true,
                IsActivated = true,
                UpdatedBy = "tests",
                CreatedBy = "tests"
            };
        }

        [Fact]
        public void User_InsertedWithProfile_IsReadBackByIdEmailUserNameAndList()
        {
            var dal = new DAL.Users();
            string tag = Tag();
            Ent.Users user = NewUser(tag);
            // The &amp; entity must come back decoded as "B.Sc & M.Sc", and the second entry has
            // no CollegeName, so missing elements must be accepted.
            string educations = "<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfUserEducations>"
                + "<UserEducations><Qualification>B.Sc &amp; M.Sc</Qualification><CollegeName>C1</CollegeName><BackLogs>2</BackLogs></UserEducations>"
                + "<UserEducations><Qualification>PhD</Qualification><BackLogs>0</BackLogs></UserEducations></ArrayOfUserEducations>";
            // The ToDate of DateTime.MinValue is expected back as DBNull, not as a stored date.
            string experiences = "<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfUserEmploymentHistory>"
                + "<UserEmploymentHistory><Name>Acme</Name><FromDate>2020-05-01T00:00:00</FromDate><ToDate>0001-01-01T00:00:00</ToDate></UserEmploymentHistory></ArrayOfUserEmploymentHistory>";
            long userId = 0;
            // The new id comes back through the ref argument; the call itself returns the status.
            Assert.Equal(1, dal.InsertUser(user, educations, experiences, ref userId));
            Assert.True(userId > 0);
            // Every check after the insert sits inside try, so the finally block removes the user
            // even when one of them fails.
            try
            {
                // Same e-mail again: 3 (exists), nothing inserted.
                long otherId = 0;
                Assert.Equal(3, dal.InsertUser(NewUser(tag), null, null, ref otherId));

                int status = 0;
                // Expects three tables in this order: the user row, the educations and the
                // employment history. Status is 1 when the id is found.
                DataSet ds = dal.GetUsersById(userId, ref status);
                Assert.Equal(1, status);
                Assert.Equal(3, ds.Tables.Count);
                DataRow row = Assert.Single(ds.Tables[0].Rows.Cast<DataRow>());
                Assert.Equal("First" + tag, row["FirstName"]);
                Assert.Equal(new DateTime(1990, 5, 17), Convert.ToDateTime(row["DOB"]));
                Assert.Equal(1234.50m, Convert.ToDecimal(row["MonthlySalary"]));
                Assert.Equal("2", row["RoleIds"].ToString());
                // The educations must come back in the order the XML gave them.
                Assert.Equal(new[] { "B.Sc & M.Sc", "PhD" }, ds.Tables[1].Rows.Cast<DataRow>().Select(r => r["Qualification"].ToString()));
                Assert.Equal(2, Convert.ToInt32(ds.Tables[1].Rows[0]["BackLogs"]));
                DataRow job = Assert.Single(ds.Tables[2].Rows.Cast<DataRow>());
                Assert.Equal("Acme", job["Name"]);
                Assert.Equal(new DateTime(2020, 5, 1), Convert.ToDateTime(job["FromDate"]));
                Assert.Equal(DBNull.Value, job["ToDate"]);

                // The e-mail is upper-cased on purpose: the lookup must still find the lower-case
                // address that was stored.
                DataTable byEmail = dal.GetUserByEmail(tag.ToUpperInvariant() + "@USERS.TEST", ref status);
                Assert.Equal(1, status);
                HasColumns(byEmail, LoginColumns);
                Assert.Equal(userId, Convert.ToInt64(Assert.Single(byEmail.Rows.Cast<DataRow>())["UserId"]));
                // RoleName comes from the role named in RoleIds "2".
                Assert.Equal("EndUser", byEmail.Rows[0]["RoleName"]);

                // The "user name" this lookup matches on is the FirstName given at insert.
                DataTable byName = dal.GetUserByUserName("First" + tag, ref status);
                Assert.Equal(1, status);
                HasColumns(byName, LoginColumns);
                Assert.Equal(userId, Convert.ToInt64(Assert.Single(byName.Rows.Cast<DataRow>())["UserId"]));

                int total = 0;
                // The arguments are: user id 0 for any user, role null for any role, 0 for no
                // activation filter, the search text, the sort, page 1 and page size 10. Total
                // receives the count across all pages, not just this page.
                DataTable list = dal.GetUserListByVariable(0, null, 0, tag, "FirstName ASC", 1, 10, ref total);
                Assert.Equal(1, total);
                DataRow item = Assert.Single(list.Rows.Cast<DataRow>());
                HasColumns(list, "RId", "UserId", "Candidatecount", "FirstName", "LastName", "UserNumber", "Password",
                    "Gender", "DOB", "Phone", "Email", "Status", "IsActivated", "CreatedDate", "UpdatedDate", "RoleName");
                // RId numbers rows in the sorted result, starting at 1.
                Assert.Equal(1L, Convert.ToInt64(item["RId"]));
                Assert.Equal("Active", item["Status"]);
                // The data layer returns the stored password as it is; the business layer's list
                // gives null instead.
                Assert.Equal("secret-" + tag, item["Password"]);
                // Role filter and "not activated only" filter leave it out.
                dal.GetUserListByVariable(0, "1", 0, tag, "", 1, 10, ref total);
                Assert.Equal(0, total);
                dal.GetUserListByVariable(0, null, 2, tag, "", 1, 10, ref total);
                Assert.Equal(0, total);
            }
            finally
            {
                // The delete must report 1 here. The checks after finally then expect an empty
                // lookup with status 0 and a second delete returning 0.
                Assert.Equal(1, dal.DeleteUser(userId));
            }
            int after = 0;
            Assert.Empty(dal.GetUsersById(userId, ref after).Tables[0].Rows);
            Assert.Equal(0, after);
            Assert.Equal(0, dal.DeleteUser(userId));
        }

        [Fact]
        public void User_ListPagesSortsAndCounts()
        {
            var dal = new DAL.Users();
            string tag = Tag();
            long[] ids = new long[3];
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    Ent.Users u = NewUser(tag + i);
                    // Users go in as c, b, a, so an ascending sort must reorder them instead of
                    // echoing the insert order.
                    u.FirstName = "P" + tag + "-" + (char)('c' - i);   // c, b, a
                    Assert.Equal(1, dal.InsertUser(u, null, null, ref ids[i]));
                }
                int total = 0;
                // An empty role string filters nothing, the same as null: all three users count.
                DataTable page1 = dal.GetUserListByVariable(0, "", 0, "P" + tag, "FirstName ASC", 1, 2, ref total);
                Assert.Equal(3, total);
                // Compares only the last letter of each FirstName, the part that differs between
                // the three users.
                Assert.Equal(new[] { "a", "b" }, page1.Rows.Cast<DataRow>().Select(r => r["FirstName"].ToString().Substring(r["FirstName"].ToString().Length - 1)));
                DataTable page2 = dal.GetUserListByVariable(0, "", 0, "P" + tag, "FirstName ASC", 2, 2, ref total);
                DataRow last = Assert.Single(page2.Rows.Cast<DataRow>());
                // On page 2 with page size 2 the row is numbered 3, so RId runs across pages
                // rather than restarting on each page.
                Assert.Equal(3L, Convert.ToInt64(last["RId"]));
                Assert.EndsWith("c", last["FirstName"].ToString());
                // UserId filter: only that user.
                dal.GetUserListByVariable(ids[1], "", 0, "", "", 1, 10, ref total);
                Assert.Equal(1, total);
            }
            finally
            {
                // Skips ids still at 0 for users that never got inserted; each filled id came
                // through the ref argument.
                foreach (long id in ids.Where(x => x != 0)) dal.DeleteUser(id);
            }
        }

        [Fact]
        public void User_AccountChanges_AnswerOneWhenFoundAndZeroWhenNot()
        {
            var dal = new DAL.Users();
            string tag = Tag();
            long userId = 0;
            Assert.Equal(1, dal.InsertUser(NewUser(tag), null, null, ref userId));
            try
            {
                int status = 0;
                // The new password text is stored as given; this layer neither encrypts it nor
                // decrypts it on read.
                Assert.Equal(1, dal.ChangePassword(userId, "new-" + tag));
                Assert.Equal("new-" + tag, Assert.Single(dal.GetPassword(userId, ref status).Rows.Cast<DataRow>())["Password"]);
                Assert.Equal(1, status);

                // Status toggles IsApproved.
                Assert.Equal(1, dal.UpdateUserStatus(userId));
                Assert.False(Convert.ToBoolean(dal.GetUserByEmail(tag + "@users.test", ref status).Rows[0]["IsApproved"]));
                // Each call flips IsApproved, so the second call here returns it to true.
                Assert.Equal(1, dal.UpdateUserStatus(userId));
                Assert.True(Convert.ToBoolean(dal.GetUserByEmail(tag + "@users.test", ref status).Rows[0]["IsApproved"]));
                // Returns 1 for a user who was never locked out; finding the user is enough.
                Assert.Equal(1, dal.UnlockUser(userId));

                // Deactivate with a code, find by the code, activate and clear it.
                Guid code = Guid.NewGuid();
                // The activation flag goes in as the string "false" or "true". With "false" the
                // code is stored, so the user can be found by it.
                Assert.Equal(1, dal.UpdateRegistrationGUID(userId, "false", code));
                DataRow byCode = Assert.Single(dal.GetUsersByGUID(code.ToString(), ref status).Rows.Cast<DataRow>());
                Assert.Equal(1, status);
                Assert.False(Convert.ToBoolean(byCode["IsActivated"]));
                Assert.Equal(code, Guid.Parse(byCode["RegistrationGUID"].ToString()));
                // Activating with Guid.Empty replaces the code, so the lookup below by the old
                // code finds nothing and sets status to 0.
                Assert.Equal(1, dal.UpdateRegistrationGUID(userId, "true", Guid.Empty));
                Assert.Empty(dal.GetUsersByGUID(code.ToString(), ref status).Rows);
                Assert.Equal(0, status);

                // Profile image: stored under the user's id with the extension given.
                string image = "photo.PNG";
                // The image name is passed in and out: "Upload" turns it into the user id plus the
                // given extension with its case kept, so id 57 and "photo.PNG" give "57.PNG".
                // "Remove" empties it.
                Assert.Equal(1, dal.UpdateUserProfileImage(userId, "Upload", ref image));
                Assert.Equal(userId + ".PNG", image);
                Assert.Equal(1, dal.UpdateUserProfileImage(userId, "Remove", ref image));
                Assert.Equal("", image);

                // Update of the profile (flags untouched), and e-mail taken by another user -> 3.
                Ent.Users changed = NewUser(tag);
                changed.UserId = userId;
                changed.FirstName = "Changed" + tag;
                // A null Password keeps the stored one, which the read-back below still shows as
                // "new-" plus the tag.
                changed.Password = null;
                changed.RoleIds = null;
                Assert.Equal(1, dal.UpdateUser(changed));
                DataRow after = dal.GetUserByEmail(tag + "@users.test", ref status).Rows[0];
                Assert.Equal("Changed" + tag, after["FirstName"]);
                Assert.True(Convert.ToBoolean(after["IsActivated"]));
                Assert.Equal("new-" + tag, dal.GetPassword(userId, ref status).Rows[0]["Password"]);
                // This e-mail belongs to the seeded admin account, so the update is refused with
                // 3.
                changed.Email = "admin@galtarel.local";
                Assert.Equal(3, dal.UpdateUser(changed));

                // Rights: the general role row answers for any menu; UpdateUserAccess saves it.
                DataRow rights = Assert.Single(dal.GetRoleDetialsById(userId, 99, ref status).Rows.Cast<DataRow>());
                Assert.Equal(1, status);
                Assert.Equal(2L, Convert.ToInt64(rights["RoleId"]));
                // Only the row id and three flags are set; IsDelete stays false and reads back
                // false.
                var access = new Ent.UserRoles { UserRoleId = Convert.ToInt64(rights["UserRoleId"]), IsAdd = true, IsView = true, IsExport = true };
                Assert.Equal(1, dal.UpdateUserAccess(access));
                rights = dal.GetRoleDetialsById(userId, 99, ref status).Rows[0];
                Assert.True(Convert.ToBoolean(rights["IsAdd"]));
                Assert.False(Convert.ToBoolean(rights["IsDelete"]));

                int total = 0;
                DataTable roles = dal.GetUserRolesListById(userId, ref total);
                Assert.Equal(1, total);
                Assert.Equal("EndUser", Assert.Single(roles.Rows.Cast<DataRow>())["RoleName"]);
                DataTable allRoles = dal.GetUserRolesList(ref total);
                // The total equals the row count, so this list is not paged.
                Assert.Equal(allRoles.Rows.Count, total);
                Assert.Contains(allRoles.Rows.Cast<DataRow>(), r => r["RoleName"].ToString() == "SuperAdmin");
                Assert.Contains(dal.UserGetList(ref status).Rows.Cast<DataRow>(), r => Convert.ToInt64(r["UserId"]) == userId);
                Assert.Equal(1, status);
            }
            finally
            {
                dal.DeleteUser(userId);
            }
            // With the user gone, each account change answers 0 and each read gives no rows and
            // status 0.
            int notFound = 0;
            Assert.Equal(0, dal.ChangePassword(userId, "x"));
            Assert.Equal(0, dal.UpdateUserStatus(userId));
            Assert.Equal(0, dal.UnlockUser(userId));
            Assert.Empty(dal.GetPassword(userId, ref notFound).Rows);
            Assert.Equal(0, notFound);
            Assert.Empty(dal.GetUserByEmail("nobody-" + tag + "@users.test", ref notFound).Rows);
            Assert.Equal(0, notFound);
        }

        [Fact]
        public void LogReport_StoresTheRow()
        {
            var dal = new DAL.Users();
            string xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfLogReport><LogReport><LogTitle>ContactUs</LogTitle>"
                + "<LogDescription>Honeypot Bot activity detected - (" + Tag() + ")</LogDescription></LogReport></ArrayOfLogReport>";
            // The entries travel as one XML array in XMLLogCounts. The tag makes each description
            // distinct. Only the return value is checked; nothing is read back.
            Assert.Equal(1, dal.InsertLogReport(new Ent.LogReport { XMLLogCounts = xml }));
            // The test expects 1 even when the text is not XML.
            Assert.Equal(1, dal.InsertLogReport(new Ent.LogReport { XMLLogCounts = "not xml <" }));
        }

        [Fact]
        public void Roles_InsertUpdateListStatusOrderAndDelete()
        {
            var dal = new DAL.Roles();
            string tag = Tag();
            string name = "Role" + tag;
            // With no RoleId set, InsertRoles inserts and returns 1.
            Assert.Equal(1, dal.InsertRoles(new Ent.Roles { RoleName = name, IsActive = true, UpdatedBy = "tests", UpdatedTime = DateTime.UtcNow }));
            // The same name in lower case gets 3, so the duplicate check ignores case.
            Assert.Equal(3, dal.InsertRoles(new Ent.Roles { RoleName = name.ToLowerInvariant(), IsActive = true }));

            int status = 0;
            DataRow row = Assert.Single(dal.GetRolesByName(name, ref status).Rows.Cast<DataRow>());
            Assert.Equal(1, status);
            long roleId = Convert.ToInt64(row["RoleId"]);
            try
            {
                // With RoleId set, the same call renames the role and returns 2; the old name then
                // finds nothing.
                Assert.Equal(2, dal.InsertRoles(new Ent.Roles { RoleId = roleId, RoleName = name + "x", IsActive = true, UpdatedBy = "tests" }));
                DataRow byId = Assert.Single(dal.GetRolesListById(roleId, ref status).Rows.Cast<DataRow>());
                Assert.Equal(1, status);
                Assert.Equal(name + "x", byId["RoleName"]);
                Assert.Empty(dal.GetRolesByName(name, ref status).Rows);
                Assert.Equal(0, status);

                // A second role for sorting and paging.
                Assert.Equal(1, dal.InsertRoles(new Ent.Roles { RoleName = "Role" + tag + "a", IsActive = true, UpdatedBy = "tests" }));
                int total = 0;
                // The tag matches both roles. Sorted ascending with page size 1, "Role<tag>a"
                // comes before "Role<tag>x".
                DataTable page = dal.GetRolesListByVariable(tag, "RoleName ASC", 1, 1, ref total);
                Assert.Equal(2, total);
                DataRow first = Assert.Single(page.Rows.Cast<DataRow>());
                Assert.Equal("Role" + tag + "a", first["RoleName"]);
                Assert.Equal(1L, Convert.ToInt64(first["RId"]));
                page = dal.GetRolesListByVariable(tag, "RoleName DESC", 1, 10, ref total);
                Assert.Equal(name + "x", page.Rows[0]["RoleName"]);

                // The role was inserted active, so the toggle leaves it inactive.
                Assert.Equal(1, dal.UpdateRolesStatus(roleId));
                Assert.False(Convert.ToBoolean(dal.GetRolesListById(roleId, ref status).Rows[0]["IsActive"]));
                // OrderNo takes the value given, here 42.
                Assert.Equal(1, dal.RolesUpdateOrderBy(roleId, 42));
                Assert.Equal(42, Convert.ToInt32(dal.GetRolesListById(roleId, ref status).Rows[0]["OrderNo"]));

                // A role held by a user is not deleted (3).
                var users = new DAL.Users();
                Ent.Users holder = NewUser(tag);
                holder.RoleIds = roleId.ToString();
                long holderId = 0;
                // A user whose RoleIds names this role makes it undeletable. That user is removed
                // first, so the delete in finally can return 1.
                Assert.Equal(1, users.InsertUser(holder, null, null, ref holderId));
                Assert.Equal(3, dal.DeleteRoles(roleId));
                Assert.Equal(1, users.DeleteUser(holderId));
            }
            finally
            {
                Assert.Equal(1, dal.DeleteRoles(roleId));
                // The second role's id was never kept, so it is found by name. FirstOrDefault
                // gives null if its insert did not happen.
                DataRow other = dal.GetRolesByName("Role" + tag + "a", ref status).Rows.Cast<DataRow>().FirstOrDefault();
                if (other != null) dal.DeleteRoles(Convert.ToInt64(other["RoleId"]));
            }
            // With the role gone, delete and status toggle answer 0 and the id lookup is empty
            // with status 0.
            Assert.Equal(0, dal.DeleteRoles(roleId));
            Assert.Equal(0, dal.UpdateRolesStatus(roleId));
            Assert.Empty(dal.GetRolesListById(roleId, ref status).Rows);
            Assert.Equal(0, status);
        }
    }

    /// <summary>
    /// The business layer as the program calls it: GaltaRel.BLL.Password, BLL.Users (sign-in,
    /// loaders) and BLL.Roles (the roles pages), against the same database.
    /// </summary>
    public class UsersBllTests
    {
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 12);

        [Fact]
        public void Password_IsReversibleAndNotPlain_AndKeysAreRandomOfTheLengthAsked()
        {
            // A fixed password must not come back as plain text.
            string cipher = BLL.Password.EncryptPassword("Admin@123");
            Assert.NotEqual("Admin@123", cipher);
            Assert.Equal(cipher, BLL.Password.EncryptPassword("Admin@123"));   // sign-in compares these
            Assert.Equal("Admin@123", BLL.Password.UnEncryptPassword(cipher));
            Assert.NotEqual(cipher, BLL.Password.EncryptPassword("Admin@124"));
            Assert.Equal("pässwörd ✓", BLL.Password.UnEncryptPassword(BLL.Password.EncryptPassword("pässwörd ✓")));
            // Null passes through as null, and an empty string decrypts to an empty string.
            Assert.Null(BLL.Password.EncryptPassword(null));
            Assert.Equal("", BLL.Password.UnEncryptPassword(""));

            // The key has the length asked and only letters or digits; two calls are expected to
            // differ.
            string key = BLL.Password.GetUniqueKey(8);
            Assert.Equal(8, key.Length);
            Assert.True(key.All(char.IsLetterOrDigit));
            Assert.NotEqual(key, BLL.Password.GetUniqueKey(8));
        }

        [Fact]
        public void Users_LoadersMapWhatTheProceduresReturn()
        {
            var users = new BLL.Users();
            string tag = Tag();
            Ent.Users user = UsersTests.NewUser(tag);
            // The password is stored encrypted and the user inactive with a code, so the
            // activation lookup can be tested below.
            user.Password = BLL.Password.EncryptPassword("pw-" + tag);
            Guid code = Guid.NewGuid();
            user.RegistrationGUID = code;
            user.IsActivated = false;
            long userId = 0;
            // Educations are null and the single employment entry has only a Name.
            Assert.Equal(1, users.InsertUser(user, null,
                "<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfUserEmploymentHistory><UserEmploymentHistory><Name>Acme</Name></UserEmploymentHistory></ArrayOfUserEmploymentHistory>",
                ref userId));
            try
            {
                int status = 0;
                // The three tables returned by id map onto one entity, with the educations and
                // employment history as its two lists.
                Ent.Users byId = users.GetUserDetailsById(userId, ref status);
                Assert.Equal(1, status);
                Assert.Equal(userId, byId.UserId);
                Assert.Equal("Last" + tag, byId.LastName);
                Assert.Equal("M", byId.Gender);
                Assert.Equal(new DateTime(1990, 5, 17), byId.DOB);
                Assert.Equal(1234.50m, byId.MonthlySalary);
                // HireDate was never given, and a null date maps to DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, byId.HireDate);
                Assert.Equal("2", byId.RoleIds);
                // With no educations the list is empty, not null.
                Assert.Empty(byId.lstUserEducations);
                Assert.Equal("Acme", Assert.Single(byId.lstUserEmploymentHistory).Name);

                Ent.Users byEmail = users.GetUserByEmail(tag + "@users.test", ref status);
                Assert.Equal(1, status);
                Assert.Equal(userId, byEmail.UserId);
                Assert.Equal("EndUser", byEmail.RoleName);
                Assert.Equal(code, byEmail.RegistrationGUID);
                // An unknown e-mail gives an entity with UserId 0 rather than null, and status 0.
                Assert.Equal(0, users.GetUserByEmail("nobody-" + tag + "@users.test", ref status).UserId);
                Assert.Equal(0, status);

                Ent.Users byName = users.GetUserByUserName("First" + tag, ref status);
                Assert.Equal(userId, byName.UserId);
                Assert.False(byName.IsActivated);
                // NewUser gives no UpdatedDate, yet a date must come back.
                Assert.NotEqual(DateTime.MinValue, byName.UpdatedDate);

                // The inactive user is found by registration code before activation; afterwards
                // IsActivated reads true.
                Ent.Users byCode = users.GetMembersByGUID(code.ToString(), ref status);
                Assert.Equal(userId, byCode.UserId);
                Assert.Equal(1, users.UpdateRegistrationGUID(userId, "true", Guid.Empty));
                Assert.True(users.GetUserByUserName("First" + tag, ref status).IsActivated);

                int total = 0;
                // Rows map to entities; RId, Status and total carry over from the data layer's
                // list.
                Ent.Users item = Assert.Single(users.GetUserListByVariable(0, null, 0, tag, "Email ASC", 1, 10, ref total));
                Assert.Equal(1, total);
                Assert.Equal(1, item.RId);
                Assert.Equal("Active", item.Status);
                // Unlike the data layer's list, the business layer leaves Password null.
                Assert.Null(item.Password);
                // A page past the last falls back to the previous page.
                Assert.Equal(userId, Assert.Single(users.GetUserListByVariable(0, null, 0, tag, "Email ASC", 2, 10, ref total)).UserId);

                Assert.Equal("EndUser", Assert.Single(users.GetUserRolesListById(userId, ref total)).RoleName);
                Assert.Contains(users.GetUserRolesList(ref total), r => r.RoleName == "SuperAdmin");
                Assert.Contains(users.UserGetList(ref status), u => u.UserId == userId);

                // Menu 7 is answered by role 2's row, which can view but not delete.
                Ent.UserRoles rights = users.GetRoleDetialsById(userId, 7, ref status);
                Assert.Equal(2, rights.RoleId);
                Assert.True(rights.IsView);
                Assert.False(rights.IsDelete);

                Assert.Equal(1, users.ChangePassword(userId, BLL.Password.EncryptPassword("new")));
                // Whitespace is refused with 0, so the stored cipher still decrypts to "new".
                Assert.Equal(0, users.ChangePassword(userId, " "));
                Assert.Equal("new", BLL.Password.UnEncryptPassword(users.GetPassword(userId, ref status)));
                Assert.Equal(1, users.InsertLogReport(new Ent.LogReport { XMLLogCounts = "<ArrayOfLogReport><LogReport><LogTitle>T" + tag + "</LogTitle></LogReport></ArrayOfLogReport>" }));
            }
            finally
            {
                Assert.Equal(1, users.DeleteUser(userId));
            }
            // Id 0 matches no user, so the delete answers 0.
            Assert.Equal(0, users.DeleteUser(0));
        }
    }
}
