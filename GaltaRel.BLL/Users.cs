/*
 * Sits between callers and the data layer for user accounts, roles, permissions and log entries.
 * Each public method checks its arguments, forwards the call to the shared data-layer object and,
 * for reads, copies DataTable or DataSet rows into entity objects. Write methods return the count
 * the data layer hands back, or 0 when the argument guard rejects the input without touching the
 * database. Read methods never return null: when nothing matches they return a freshly constructed
 * entity or an empty list, so callers test a key such as UserId for 0 to detect a miss. Values the
 * data layer reports through ref parameters (status, totals, new ids, image values) pass straight
 * through to the caller.
 */
using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Holds no state apart from the data-layer instance, so every method is independent and none
    /// has to be called before another.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Created together with the business object and reused by every method; all database work
        /// in this class goes through it.
        /// </summary>
        readonly DAL.Users _users = new DAL.Users();

        /// <summary>
        /// Forwards a new user with its qualification and experience text to the data layer, which
        /// fills UserId through the ref parameter. When objUser is null the call is skipped, 0 is
        /// returned and UserId keeps the value the caller passed in. Qualifications and Experiences
        /// are not checked here and may be null.
        /// </summary>
        public long InsertUser(Entities.Users objUser, string Qualifications, string Experiences, ref long UserId)
        {
            long rowsAffected = 0;
            if (objUser != null)
            {
                rowsAffected = _users.InsertUser(objUser, Qualifications, Experiences, ref UserId);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Saves the profile through the data layer's InsertUserProfile_BKP method, not a method of
        /// the same name as this one; a null entity returns 0 without a database call.
        /// </summary>
        public long InsertUserProfile(Entities.Users objUser)
        {
            long rowsAffected = 0;
            if (objUser != null)
            {
                rowsAffected = _users.InsertUserProfile_BKP(objUser);
            }
            return rowsAffected;
        }
        
        /// <summary>
        /// Sends a user's role and permission record to the data layer; null input returns 0
        /// without a call.
        /// </summary>
        public long UpdateUserAccess(Entities.UserRoles objUser)
        {
            long rowsAffected = 0;
            if (objUser != null)
            {
                rowsAffected = _users.UpdateUserAccess(objUser);
            }
            return rowsAffected;
        }

        /// <summary>
        /// A UserId of 0 is treated as no user and returns 0 without a call; any other value,
        /// negative ones included, is forwarded.
        /// </summary>
        public long DeleteUser(long UserId)
        {
            long rowsAffected = 0;
            if (UserId != 0)
            {
                rowsAffected = _users.DeleteUser(UserId);
            }
            return rowsAffected;
        }
        /// <summary>
        /// Unlike the other write methods this one has no guard: every call reaches the data layer
        /// directly and returns whatever count it reports.
        /// </summary>
        public long DeleteAllUser()
        {
            return _users.DeleteAllUser();
        }
        /// <summary>
        /// Only the id is sent, so the new status is decided entirely in the data layer; UserId 0
        /// returns 0 without a call.
        /// </summary>
        public long UpdateUserStatus(long UserId)
        {
            long rowsAffected = 0;
            if (UserId != 0)
            {
                rowsAffected = _users.UpdateUserStatus(UserId);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Uses the same guard as DeleteUser: UserId 0 is rejected with 0, and any other value is
        /// forwarded.
        /// </summary>
        public long UnlockUser(long UserId)
        {
            long rowsAffected = 0;
            if (UserId != 0)
            {
                rowsAffected = _users.UnlockUser(UserId);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Rejects id 0, a null password, or one made only of whitespace, returning 0. The trim is
        /// used only for the test. For example, " abc " passes and is forwarded with its spaces
        /// kept, while "   " is rejected.
        /// </summary>
        public long ChangePassword(long UserId, string Password)
        {
            long rowsAffected = 0;
            if (UserId != 0 && Password != null && Password.Trim() != "")
            {
                rowsAffected = _users.ChangePassword(UserId, Password);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Returns the stored password column as a string, or "" unless the query yields exactly
        /// one row, so zero rows and duplicate rows both give "". _qstatus is filled by the data
        /// layer. There is no id guard here, so 0 is sent to the data layer like any other id.
        /// </summary>
        public string GetPassword(long _userid, ref int _qstatus)
        {
            string sPassword = "";
            DataTable dt = _users.GetPassword(_userid, ref _qstatus);
            // Requiring exactly one row keeps a duplicate match from being read as a valid result.
            if (dt.Rows.Count == 1)
            {
                sPassword = dt.Rows[0]["Password"].ToString();
            }

            return sPassword;
        }

        /// <summary>
        /// Forwards the activation flag and registration GUID for one user. IsActivated is a string
        /// passed through unchanged, and neither it nor the GUID is checked here. UserId 0 returns
        /// 0 without a call.
        /// </summary>
        public long UpdateRegistrationGUID(long UserId, string IsActivated, Guid RegistrationGUID)
        {
            long rowsAffected = 0;
            if (UserId != 0)
            {
                rowsAffected = _users.UpdateRegistrationGUID(UserId, IsActivated, RegistrationGUID);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Needs both a non-null entity and a non-zero UserId, since the id selects the row to
        /// update; if either check fails, 0 is returned.
        /// </summary>
        public long UpdateUser(Entities.Users objUser)
        {
            long rowsAffected = 0;
            if (objUser != null && objUser.UserId != 0)
            {
                rowsAffected = _users.UpdateUser(objUser);
            }
            return rowsAffected;
        }

        /// <summary>
        /// ProfileImage is passed by reference so the data layer can write a value back. When
        /// UserId is 0 nothing is called and the caller's value is left as it was.
        /// </summary>
        public long UpdateUserProfileImage(long UserId, string Type, ref string ProfileImage)
        {
            long rowsAffected = 0;
            if (UserId != 0)
            {
                rowsAffected = _users.UpdateUserProfileImage(UserId, Type, ref ProfileImage);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Maps every row to a Roles entity holding only RoleId and RoleName, and Total is filled
        /// by the data layer. An empty table gives an empty list. RoleId is converted from its
        /// string form, so a null RoleId would read as "" and make Convert.ToInt64 throw
        /// FormatException; rows are expected to carry one.
        /// </summary>
        public List<Entities.Roles> GetUserRolesList(ref int Total)
        {
            List<Entities.Roles> lst = new List<Entities.Roles>();
            DataTable dt = _users.GetUserRolesList(ref Total);

            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Entities.Roles roles = new Entities.Roles();
                    roles.RoleId = Convert.ToInt64(dr["RoleId"].ToString());
                    roles.RoleName = dr["RoleName"].ToString();
                    lst.Add(roles);
                }
            }

            return lst;
        }

        /// <summary>
        /// Builds a lightweight list with only UserId, FirstName and LastName per row. A null
        /// UserId becomes 0 and null names stay null. Callers must therefore allow null names here,
        /// unlike GetUserListByVariable, which substitutes "".
        /// </summary>
        public List<Entities.Users> UserGetList(ref int status)
        {
            List<Entities.Users> lst = new List<Entities.Users>();
            DataTable dt = _users.UserGetList(ref status);

            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Entities.Users user = new Entities.Users();
                    user.UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt64(dr["UserId"].ToString()) : 0;
                    user.FirstName = dr["FirstName"] != DBNull.Value ? dr["FirstName"].ToString() : null;
                    user.LastName = dr["LastName"] != DBNull.Value ? dr["LastName"].ToString() : null;
                    lst.Add(user);
                }
            }

            return lst;
        }

        /// <summary>
        /// Uses the same mapping and RoleId precondition as GetUserRolesList, applied to the rows
        /// returned for one UserId. UserId is not guarded, so 0 is forwarded.
        /// </summary>
        public List<Entities.Roles> GetUserRolesListById(long UserId,ref int Total)
        {
            List<Entities.Roles> lst = new List<Entities.Roles>();
            DataTable dt = _users.GetUserRolesListById(UserId,ref Total);

            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Entities.Roles roles = new Entities.Roles();
                    roles.RoleId = Convert.ToInt64(dr["RoleId"].ToString());
                    roles.RoleName = dr["RoleName"].ToString();
                    lst.Add(roles);
                }
            }

            return lst;
        }

        /// <summary>
        /// Looks up one user by FirstName and copies the login, lock-out, activation and role
        /// fields. A null or blank name skips the query, leaves status untouched and returns an
        /// empty entity. A result other than exactly one row also returns the empty entity, so
        /// UserId 0 means either not found or ambiguous.
        /// </summary>
        public Entities.Users GetUserByUserName(string FirstName, ref int status)
        {
            Entities.Users objUser = new Entities.Users();
            DataTable dt = new DataTable();

            if (FirstName != null && FirstName.Trim() != "")
            {
                dt = _users.GetUserByUserName(FirstName, ref status);
                if (dt.Rows.Count == 1)
                {
                    // UserId, IsApproved, IsLockedOut, IsActivated and UpdatedDate are converted
                    // without a DBNull check, so the query must return them non-null; Convert
                    // applied to DBNull throws InvalidCastException. UpdatedBy uses ToString,
                    // which turns DBNull into "".
                    objUser.UserId = Convert.ToInt64(dt.Rows[0]["UserId"]);
                    objUser.FirstName = dt.Rows[0]["FirstName"].ToString();
                    objUser.Email = dt.Rows[0]["Email"].ToString();
                    objUser.IsApproved = Convert.ToBoolean(dt.Rows[0]["IsApproved"]);
                    objUser.IsLockedOut = Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]);
                    // A null attempt count reads as 0, and null dates fall back to
                    // DateTime.MinValue, which callers should read as no date recorded.
                    objUser.FailedPasswordAttemptCount = dt.Rows[0]["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["FailedPasswordAttemptCount"]) : 0;
                    objUser.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                    objUser.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                    objUser.IsActivated = Convert.ToBoolean(dt.Rows[0]["IsActivated"]);
                    objUser.DateActivated = dt.Rows[0]["DateActivated"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateActivated"]) : DateTime.MinValue;
                    objUser.UpdatedBy = dt.Rows[0]["UpdatedBy"].ToString();
                    objUser.UpdatedDate = Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]);
                    // RoleName and RoleIds default to "" rather than null, so string operations on
                    // them need no null check. RoleIds is kept as the single string the query
                    // returns.
                    objUser.RoleName = dt.Rows[0]["RoleName"] != DBNull.Value ? dt.Rows[0]["RoleName"].ToString() : "";
                    objUser.RoleIds = dt.Rows[0]["RoleIds"] != DBNull.Value ? dt.Rows[0]["RoleIds"].ToString() : "";
                    objUser.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                    // The GUID is parsed from its text form. A null column leaves RegistrationGUID
                    // unset, and text that is not a valid GUID makes Guid.Parse throw
                    // FormatException.
                    if (dt.Rows[0]["RegistrationGUID"] != DBNull.Value)
                    {
                        objUser.RegistrationGUID = Guid.Parse(dt.Rows[0]["RegistrationGUID"].ToString());
                    }
                }
            }
            return objUser;
        }

        /// <summary>
        /// Looks up one user by e-mail and maps the contact, activation, audit and role fields.
        /// Like GetUserByUserName, it returns an empty entity unless exactly one row comes back.
        /// </summary>
        public Entities.Users GetUserByEmail(string Email, ref int status)
        {
            Entities.Users objUser = new Entities.Users();
            // This query runs before the argument check, so even a null or blank Email reaches the
            // data layer and sets status. For a non-blank Email the query runs a second time, and
            // only that second result is mapped.
            DataTable dt = _users.GetUserByEmail(Email, ref status);

            if (Email != null && Email.Trim() != "")
            {
                dt = _users.GetUserByEmail(Email, ref status);
                if (dt.Rows.Count == 1)
                {
                    objUser.UserId = Convert.ToInt64(dt.Rows[0]["UserId"]);
                    objUser.FirstName = dt.Rows[0]["FirstName"].ToString();
                    objUser.LastName = dt.Rows[0]["LastName"].ToString();
                    objUser.Email = dt.Rows[0]["Email"].ToString();
                    // Unlike the user-name lookup, IsLockedOut, IsActivated and the failed-attempt
                    // count are not copied, while UpdatedBy and UpdatedDate are null-checked here.
                    // UserId and IsApproved are still converted without a check and must be
                    // non-null.
                    objUser.IsApproved = Convert.ToBoolean(dt.Rows[0]["IsApproved"]);
                    objUser.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                    objUser.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                    objUser.DateActivated = dt.Rows[0]["DateActivated"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateActivated"]) : DateTime.MinValue;
                    objUser.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                    if (dt.Rows[0]["RegistrationGUID"] != DBNull.Value)
                    {
                        objUser.RegistrationGUID = Guid.Parse(dt.Rows[0]["RegistrationGUID"].ToString());
                    }
                    objUser.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                    objUser.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
                    objUser.RoleName = dt.Rows[0]["RoleName"] != DBNull.Value ? dt.Rows[0]["RoleName"].ToString() : "";
                    objUser.RoleIds = dt.Rows[0]["RoleIds"] != DBNull.Value ? dt.Rows[0]["RoleIds"].ToString() : "";
                }
            }
            return objUser;
        }

        /// <summary>
        /// Returns one page of users filtered by the given id, role ids, activation flag and search
        /// text and ordered by Sort. Total is filled by the data layer. All arguments go to the
        /// data layer unchanged.
        /// </summary>
        public List<Entities.Users> GetUserListByVariable(long UserId, string RoleIds, long IsActivated, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            List<Entities.Users> lst = new List<Entities.Users>();
            DataTable dt = _users.GetUserListByVariable(UserId, RoleIds, IsActivated, Search, Sort, PageNo, Items, ref Total);

            // When the requested page is empty but is not the first, the previous page is fetched
            // instead. For example, with 10 items per page and 21 users, page 3 holds one user; if
            // that user is deleted, page 3 comes back empty and page 2 is returned. Only one step
            // back is tried, and Total is refreshed by the second call.
            if (dt.Rows.Count == 0 && PageNo > 1)
            {
                dt = _users.GetUserListByVariable(UserId, RoleIds, IsActivated, Search, Sort, PageNo - 1, Items, ref Total);
            }
            // A Total of -1 from the data layer suppresses mapping, so the list stays empty even
            // if rows came back.
            if (dt.Rows.Count != 0 && Total != -1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Entities.Users objUser = new Entities.Users();
                    // Every column is null-checked here: numbers default to 0, text to "", dates
                    // to DateTime.MinValue and IsActivated to false, so list rows never carry null
                    // strings.
                    objUser.RId = dr["RId"] != DBNull.Value ? Convert.ToInt64(dr["RId"].ToString()) : 0;
                    objUser.UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt64(dr["UserId"].ToString()) : 0;
                    objUser.Candidatecount  = dr["Candidatecount"] != DBNull.Value ? Convert.ToInt64(dr["Candidatecount"].ToString()) : 0;
                    objUser.FirstName = dr["FirstName"] != DBNull.Value ? dr["FirstName"].ToString() : "";
                    objUser.LastName = dr["LastName"] != DBNull.Value ? dr["LastName"].ToString() : "";
                    objUser.UserNumber = dr["UserNumber"] != DBNull.Value ? dr["UserNumber"].ToString() : "";
                    // The Password column is not copied: a listing hands no stored password to its caller.
                    objUser.Gender = dr["Gender"] != DBNull.Value ? dr["Gender"].ToString() : "";
                    objUser.DOB = dr["DOB"] != DBNull.Value ? Convert.ToDateTime(dr["DOB"]) : DateTime.MinValue;
                    objUser.Phone = dr["Phone"] != DBNull.Value ? dr["Phone"].ToString() : "";
                    objUser.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : "";
                    objUser.Status = dr["Status"] != DBNull.Value ? dr["Status"].ToString() : ""; 
                    objUser.IsActivated = dr["IsActivated"] != DBNull.Value ? Convert.ToBoolean(dr["IsActivated"]) : false;
                    objUser.CreatedDate = dr["CreatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["CreatedDate"]) : DateTime.MinValue;
                    objUser.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    objUser.RoleName = dr["RoleName"] != DBNull.Value ? dr["RoleName"].ToString() : "";
                    lst.Add(objUser);
                }
            }

            return lst;
        }

        /// <summary>
        /// Loads one user's full profile from a DataSet of three tables: table 0 holds the user
        /// row, table 1 the education rows and table 2 the employment-history rows. UserId 0 skips
        /// the query and returns an empty entity whose two lists are not assigned.
        /// </summary>
        public Entities.Users GetUserDetailsById(long UserId, ref int status)
        {
            Entities.Users objUser = new Entities.Users();
            List<UserEducations> lstUserEducations = new List<UserEducations>();
            List<UserEmploymentHistory> lstUserEmpHistory = new List<UserEmploymentHistory>();

            DataSet ds = new DataSet();
            if (UserId != 0)
            {
                ds = _users.GetUsersById(UserId,ref status);

                // Profile fields are copied only when table 0 has exactly one row, but tables 1
                // and 2 are read regardless, so the lists can be filled even when the main row is
                // missing or duplicated. The DataSet must hold at least three tables, or the table
                // indexer throws.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    DataTable dt = ds.Tables[0];

                    // Every field is null-checked. Missing text becomes null (not "" as in the
                    // paged list), dates become DateTime.MinValue and salaries 0. Gender alone is
                    // trimmed of surrounding whitespace.
                    objUser.UserId = dt.Rows[0]["UserId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["UserId"]) : 0;
                    objUser.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                    objUser.MiddleName = dt.Rows[0]["MiddleName"] != DBNull.Value ? dt.Rows[0]["MiddleName"].ToString() : null;
                    objUser.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                    objUser.Gender = dt.Rows[0]["Gender"] != DBNull.Value ? dt.Rows[0]["Gender"].ToString().Trim() : null;
                    objUser.DOB = dt.Rows[0]["DOB"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DOB"]) : DateTime.MinValue;
                    objUser.SSN = dt.Rows[0]["SSN"] != DBNull.Value ? dt.Rows[0]["SSN"].ToString() : null;
                    objUser.Phone = dt.Rows[0]["Phone"] != DBNull.Value ? dt.Rows[0]["Phone"].ToString() : null;
                    objUser.HomePhone = dt.Rows[0]["HomePhone"] != DBNull.Value ? dt.Rows[0]["HomePhone"].ToString() : null;
                    objUser.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                    objUser.Email1 = dt.Rows[0]["Email1"] != DBNull.Value ? dt.Rows[0]["Email1"].ToString() : null;
                    objUser.AadharNumber = dt.Rows[0]["AadharNumber"] != DBNull.Value ? dt.Rows[0]["AadharNumber"].ToString() : null;
                    objUser.PANNumber = dt.Rows[0]["PANNumber"] != DBNull.Value ? dt.Rows[0]["PANNumber"].ToString() : null;
                    objUser.PassportNo = dt.Rows[0]["PassportNo"] != DBNull.Value ? dt.Rows[0]["PassportNo"].ToString() : null;
                    objUser.DateofIssue = dt.Rows[0]["DateofIssue"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateofIssue"]) : DateTime.MinValue;
                    objUser.DateofExpiry = dt.Rows[0]["DateofExpiry"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateofExpiry"]) : DateTime.MinValue;
                    objUser.CountryIssued = dt.Rows[0]["CountryIssued"] != DBNull.Value ? dt.Rows[0]["CountryIssued"].ToString() : null;
                    objUser.CountryName = dt.Rows[0]["CountryName"] != DBNull.Value ? dt.Rows[0]["CountryName"].ToString() : null;
                    objUser.StateName = dt.Rows[0]["StateName"] != DBNull.Value ? dt.Rows[0]["StateName"].ToString() : null;
                    objUser.CityName = dt.Rows[0]["CityName"] != DBNull.Value ? dt.Rows[0]["CityName"].ToString() : null;
                    objUser.ZipCode = dt.Rows[0]["ZipCode"] != DBNull.Value ? dt.Rows[0]["ZipCode"].ToString() : null;
                    objUser.PermanentAddress = dt.Rows[0]["PermanentAddress"] != DBNull.Value ? dt.Rows[0]["PermanentAddress"].ToString() : null;
                    objUser.MailingAddress = dt.Rows[0]["MailingAddress"] != DBNull.Value ? dt.Rows[0]["MailingAddress"].ToString() : null;
                    objUser.EmergencyName = dt.Rows[0]["EmergencyName"] != DBNull.Value ? dt.Rows[0]["EmergencyName"].ToString() : null;
                    objUser.EmergencyName1 = dt.Rows[0]["EmergencyName1"] != DBNull.Value ? dt.Rows[0]["EmergencyName1"].ToString() : null;
                    objUser.EmergencyPhone = dt.Rows[0]["EmergencyPhone"] != DBNull.Value ? dt.Rows[0]["EmergencyPhone"].ToString() : null;
                    objUser.EmergencyPhone1 = dt.Rows[0]["EmergencyPhone1"] != DBNull.Value ? dt.Rows[0]["EmergencyPhone1"].ToString() : null;
                    objUser.EmergencyCountyCode = dt.Rows[0]["EmergencyCountyCode"] != DBNull.Value ? dt.Rows[0]["EmergencyCountyCode"].ToString() : null;
                    objUser.EmergencyCountyCode1 = dt.Rows[0]["EmergencyCountyCode1"] != DBNull.Value ? dt.Rows[0]["EmergencyCountyCode1"].ToString() : null;
                    objUser.EmergencyRelation = dt.Rows[0]["EmergencyRelation"] != DBNull.Value ? dt.Rows[0]["EmergencyRelation"].ToString() : null;
                    objUser.EmergencyRelation1 = dt.Rows[0]["EmergencyRelation1"] != DBNull.Value ? dt.Rows[0]["EmergencyRelation1"].ToString() : null;
                    objUser.CountyCode = dt.Rows[0]["CountyCode"] != DBNull.Value ? dt.Rows[0]["CountyCode"].ToString() : null;
                    objUser.HomePhoneCountryCode = dt.Rows[0]["HomePhoneCountryCode"] != DBNull.Value ? dt.Rows[0]["HomePhoneCountryCode"].ToString() : null;
                    objUser.CreatedBy = dt.Rows[0]["CreatedBy"] != DBNull.Value ? dt.Rows[0]["CreatedBy"].ToString() : null;
                    objUser.CreatedDate = dt.Rows[0]["CreatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["CreatedDate"]) : DateTime.MinValue;
                    objUser.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                    objUser.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
                    objUser.HireDate = dt.Rows[0]["HireDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["HireDate"]) : DateTime.MinValue;
                    objUser.StartDate = dt.Rows[0]["StartDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["StartDate"]) : DateTime.MinValue;
                    objUser.MonthlySalary = dt.Rows[0]["MonthlySalary"] != DBNull.Value ? Convert.ToDecimal(dt.Rows[0]["MonthlySalary"]) : 0;
                    objUser.AnnualSalary = dt.Rows[0]["AnnualSalary"] != DBNull.Value ? Convert.ToDecimal(dt.Rows[0]["AnnualSalary"]) : 0;
                    objUser.PayFrequency = dt.Rows[0]["PayFrequency"] != DBNull.Value ? dt.Rows[0]["PayFrequency"].ToString() : null;
                    // BonusPerPlacement is read as text, while the two salary columns are
                    // converted to decimal. RoleIds stays the raw string from the query.
                    objUser.BonusPerPlacement = dt.Rows[0]["BonusPerPlacement"] != DBNull.Value ? dt.Rows[0]["BonusPerPlacement"].ToString() : null;
                    objUser.RoleIds = dt.Rows[0]["RoleIds"] != DBNull.Value ? dt.Rows[0]["RoleIds"].ToString() : null;
                }

                if (ds.Tables[1].Rows.Count != 0)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        UserEducations objUserEducations = new UserEducations();
                        // Each education row becomes a UserEducations entity. BackLogs is
                        // converted through its string form, so a non-numeric value would make
                        // Convert.ToInt32 throw FormatException.
                        objUserEducations.UserEducationId = dr["UserEducationId"] != DBNull.Value ? Convert.ToInt64(dr["UserEducationId"]) : 0;
                        objUserEducations.UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt64(dr["UserId"]) : 0;
                        objUserEducations.CollegeName = dr["CollegeName"] != DBNull.Value ? dr["CollegeName"].ToString() : null;
                        objUserEducations.Address = dr["Address"] != DBNull.Value ? dr["Address"].ToString() : null;
                        objUserEducations.Qualification = dr["Qualification"] != DBNull.Value ? dr["Qualification"].ToString() : null;
                        objUserEducations.Percentage = dr["Percentage"] != DBNull.Value ? dr["Percentage"].ToString() : null;
                        objUserEducations.BackLogs = dr["BackLogs"] != DBNull.Value ? Convert.ToInt32(dr["BackLogs"].ToString()) : 0;
                        objUserEducations.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
                        objUserEducations.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
                        objUserEducations.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                        objUserEducations.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                        lstUserEducations.Add(objUserEducations);
                    }
                }
                // The list is assigned even when empty, so for any non-zero UserId callers get an
                // empty list rather than an unassigned one.
                objUser.lstUserEducations = lstUserEducations;

                if (ds.Tables[2].Rows.Count != 0)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        UserEmploymentHistory objUserEmpHistory = new UserEmploymentHistory();
                        // Each employment row becomes a UserEmploymentHistory entity. Salaries
                        // stay text, and a missing FromDate or ToDate falls back to
                        // DateTime.MinValue, so an open-ended period shows ToDate as MinValue.
                        objUserEmpHistory.UserEmpHistoryId = dr["UserEmpHistoryId"] != DBNull.Value ? Convert.ToInt64(dr["UserEmpHistoryId"]) : 0;
                        objUserEmpHistory.UserId = dr["UserId"] != DBNull.Value ? Convert.ToInt64(dr["UserId"]) : 0;
                        objUserEmpHistory.Type = dr["Type"] != DBNull.Value ? dr["Type"].ToString() : null;
                        objUserEmpHistory.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
                        objUserEmpHistory.EAddress = dr["EAddress"] != DBNull.Value ? dr["EAddress"].ToString() : null;
                        objUserEmpHistory.Phone = dr["Phone"] != DBNull.Value ? dr["Phone"].ToString() : null;
                        objUserEmpHistory.JobTitle = dr["JobTitle"] != DBNull.Value ? dr["JobTitle"].ToString() : null;
                        objUserEmpHistory.SupervisorName = dr["SupervisorName"] != DBNull.Value ? dr["SupervisorName"].ToString() : null;
                        objUserEmpHistory.SupervisorPhone = dr["SupervisorPhone"] != DBNull.Value ? dr["SupervisorPhone"].ToString() : null;
                        objUserEmpHistory.ReasonForLeaving = dr["ReasonForLeaving"] != DBNull.Value ? dr["ReasonForLeaving"].ToString() : null;
                        objUserEmpHistory.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
                        objUserEmpHistory.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
                        objUserEmpHistory.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                        objUserEmpHistory.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                        objUserEmpHistory.FromDate = dr["FromDate"] != DBNull.Value ? Convert.ToDateTime(dr["FromDate"]) : DateTime.MinValue;
                        objUserEmpHistory.ToDate = dr["ToDate"] != DBNull.Value ? Convert.ToDateTime(dr["ToDate"]) : DateTime.MinValue;
                        objUserEmpHistory.StartSalary = dr["StartSalary"] != DBNull.Value ? dr["StartSalary"].ToString() : null;
                        objUserEmpHistory.EndSalary = dr["EndSalary"] != DBNull.Value ? dr["EndSalary"].ToString() : null;
                        objUserEmpHistory.CountryCode = dr["CountryCode"] != DBNull.Value ? dr["CountryCode"].ToString() : null;
                        objUserEmpHistory.SupervisorCountryCode = dr["SupervisorCountryCode"] != DBNull.Value ? dr["SupervisorCountryCode"].ToString() : null;

                        lstUserEmpHistory.Add(objUserEmpHistory);
                    }
                }
                // The list is assigned even when empty, the same as the education list.
                objUser.lstUserEmploymentHistory = lstUserEmpHistory;
            }

            return objUser;
        }

        /// <summary>
        /// Finds a member by the registration GUID passed as a string, which goes to the data layer
        /// as given without being parsed here. A null or blank string skips the query and returns
        /// an empty entity, as does any result other than exactly one row.
        /// </summary>
        public Entities.Users GetMembersByGUID(string RegistrationGUID, ref int status)
        {
            Entities.Users objUser = new Entities.Users();
            DataTable dt = new DataTable();

            if (RegistrationGUID != null && RegistrationGUID.Trim() != "")
            {
                dt = _users.GetUsersByGUID(RegistrationGUID, ref status);
                if (dt.Rows.Count == 1)
                {
                    // UserId and the three flags are converted without null checks and must be
                    // present; only DateActivated and RegistrationGUID tolerate nulls.
                    objUser.UserId = Convert.ToInt64(dt.Rows[0]["UserId"]);
                    objUser.FirstName = dt.Rows[0]["FirstName"].ToString();
                    objUser.Email = dt.Rows[0]["Email"].ToString();
                    objUser.IsApproved = Convert.ToBoolean(dt.Rows[0]["IsApproved"]);
                    objUser.IsLockedOut = Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]);
                    objUser.IsActivated = Convert.ToBoolean(dt.Rows[0]["IsActivated"]);
                    objUser.DateActivated = dt.Rows[0]["DateActivated"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateActivated"]) : DateTime.MinValue;
                    if (dt.Rows[0]["RegistrationGUID"] != DBNull.Value)
                    {
                        objUser.RegistrationGUID = Guid.Parse(dt.Rows[0]["RegistrationGUID"].ToString());
                    }
                }
            }
            return objUser;
        }

        /// <summary>
        /// Reads the add, edit, view, delete and export permissions stored for a user and the given
        /// mid value, both forwarded to the data layer. UserId 0 skips the query and returns an
        /// entity with its default values.
        /// </summary>
        public Entities.UserRoles GetRoleDetialsById(long UserId, long mid, ref int Status)
        {
            DataTable dt = null;
            Entities.UserRoles objUserRoleMenus = new Entities.UserRoles();

            if (UserId != 0)
            {
                dt = _users.GetRoleDetialsById(UserId, mid, ref Status);
                // Only a single matching row is mapped; no match or several matches return the
                // default entity. UserRoleId and RoleId must be non-null. Each permission flag
                // reads as false when null, so a missing value never grants a permission.
                if (dt.Rows.Count == 1)
                {
                    objUserRoleMenus.UserRoleId = Convert.ToInt64(dt.Rows[0]["UserRoleId"]);
                    objUserRoleMenus.RoleId = Convert.ToInt64(dt.Rows[0]["RoleId"]);
                    objUserRoleMenus.IsAdd = dt.Rows[0]["IsAdd"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsAdd"]) : false;
                    objUserRoleMenus.IsEdit = dt.Rows[0]["IsEdit"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsEdit"]) : false;
                    objUserRoleMenus.IsView = dt.Rows[0]["IsView"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsView"]) : false;
                    objUserRoleMenus.IsDelete = dt.Rows[0]["IsDelete"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsDelete"]) : false;
                    objUserRoleMenus.IsExport = dt.Rows[0]["IsExport"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsExport"]) : false;
                }
            }

            return objUserRoleMenus;
        }

        /// <summary>
        /// Forwards a log entry to the data layer; null input returns 0 and makes no call.
        /// </summary>
        public long InsertLogReport(Entities.LogReport objLogReport)
        {
            long rowsAffected = 0;
            if (objLogReport != null)
            {
                rowsAffected = _users.InsertLogReport(objLogReport);
            }
            return rowsAffected;
        }
    }
}
