using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Users, their roles, per-menu rights and the log report. One public method a stored
    /// procedure; status codes come back through the output parameters.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Every method replaces and then reads this shared array, so calls on one instance must
        /// not overlap.
        /// </summary>
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        private static object Value(string s)
        {
            return s != null ? (object)s : DBNull.Value;
        }

        private static object Value(DateTime d)
        {
            return d == DateTime.MinValue ? DBNull.Value : (object)d;
        }

        /// <summary>
        /// The profile columns, in the order UsersInsert, UsersInsertProfile and UsersUpdate take
        /// them right after their id parameter.
        /// </summary>
        private static List<SqlParameter> ProfileParameters(Entities.Users objUser)
        {
            return new List<SqlParameter>
            {
                new SqlParameter("@UserNumber", Value(objUser.UserNumber)),
                new SqlParameter("@FirstName", Value(objUser.FirstName)),
                new SqlParameter("@MiddleName", Value(objUser.MiddleName)),
                new SqlParameter("@LastName", Value(objUser.LastName)),
                new SqlParameter("@Email", Value(objUser.Email)),
                new SqlParameter("@Email1", Value(objUser.Email1)),
                new SqlParameter("@Password", Value(objUser.Password)),
                new SqlParameter("@Gender", Value(objUser.Gender)),
                new SqlParameter("@DOB", Value(objUser.DOB)),
                new SqlParameter("@Phone", Value(objUser.Phone)),
                new SqlParameter("@CountyCode", Value(objUser.CountyCode)),
                new SqlParameter("@HomePhone", Value(objUser.HomePhone)),
                new SqlParameter("@HomePhoneCountryCode", Value(objUser.HomePhoneCountryCode)),
                new SqlParameter("@MailingAddress", Value(objUser.MailingAddress)),
                new SqlParameter("@PermanentAddress", Value(objUser.PermanentAddress)),
                new SqlParameter("@CityName", Value(objUser.CityName)),
                new SqlParameter("@StateName", Value(objUser.StateName)),
                new SqlParameter("@CountryName", Value(objUser.CountryName)),
                new SqlParameter("@ZipCode", Value(objUser.ZipCode)),
                new SqlParameter("@SSN", Value(objUser.SSN)),
                new SqlParameter("@AadharNumber", Value(objUser.AadharNumber)),
                new SqlParameter("@PANNumber", Value(objUser.PANNumber)),
                new SqlParameter("@PassportNo", Value(objUser.PassportNo)),
                new SqlParameter("@CountryIssued", Value(objUser.CountryIssued)),
                new SqlParameter("@DateofIssue", Value(objUser.DateofIssue)),
                new SqlParameter("@DateofExpiry", Value(objUser.DateofExpiry)),
                new SqlParameter("@EmergencyName", Value(objUser.EmergencyName)),
                new SqlParameter("@EmergencyRelation", Value(objUser.EmergencyRelation)),
                new SqlParameter("@EmergencyCountyCode", Value(objUser.EmergencyCountyCode)),
                new SqlParameter("@EmergencyPhone", Value(objUser.EmergencyPhone)),
                new SqlParameter("@EmergencyName1", Value(objUser.EmergencyName1)),
                new SqlParameter("@EmergencyRelation1", Value(objUser.EmergencyRelation1)),
                new SqlParameter("@EmergencyCountyCode1", Value(objUser.EmergencyCountyCode1)),
                new SqlParameter("@EmergencyPhone1", Value(objUser.EmergencyPhone1)),
                new SqlParameter("@HireDate", Value(objUser.HireDate)),
                new SqlParameter("@StartDate", Value(objUser.StartDate)),
                new SqlParameter("@PayFrequency", Value(objUser.PayFrequency)),
                new SqlParameter("@MonthlySalary", objUser.MonthlySalary),
                new SqlParameter("@AnnualSalary", objUser.AnnualSalary),
                new SqlParameter("@BonusPerPlacement", Value(objUser.BonusPerPlacement)),
                new SqlParameter("@RoleIds", Value(objUser.RoleIds)),
                new SqlParameter("@UpdatedBy", Value(objUser.UpdatedBy))
            };
        }

        /// <summary>
        /// The account flags and registration code UsersInsert and UsersInsertProfile take after
        /// the profile columns.
        /// </summary>
        private static List<SqlParameter> AccountParameters(Entities.Users objUser)
        {
            return new List<SqlParameter>
            {
                new SqlParameter("@IsApproved", objUser.IsApproved),
                new SqlParameter("@IsLockedOut", objUser.IsLockedOut),
                new SqlParameter("@IsActivated", objUser.IsActivated),
                new SqlParameter("@RegistrationGUID", objUser.RegistrationGUID == Guid.Empty ? DBNull.Value : (object)objUser.RegistrationGUID.ToString()),
                new SqlParameter("@CreatedBy", Value(objUser.CreatedBy))
            };
        }

        /// <summary>
        /// Inserts a user when UserId is 0 (answers 1 and hands back the new id through UserId) or
        /// updates that user (answers 2); 3 when another user already has the e-mail. RoleIds
        /// (comma-separated) replaces the user's roles when given; Qualifications and Experiences
        /// are the XML of a List of UserEducations / UserEmploymentHistory and replace those rows
        /// when given.
        /// </summary>
        public long InsertUser(Entities.Users objUser, string Qualifications, string Experiences, ref long UserId)
        {
            long output = 0;
            try
            {
                List<SqlParameter> lst = new List<SqlParameter>
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@UserId", UserId == 0 ? DBNull.Value : (object)UserId)
                };
                lst.AddRange(ProfileParameters(objUser));
                lst.AddRange(AccountParameters(objUser));
                lst.Add(new SqlParameter("@Qualifications", Value(Qualifications)));
                lst.Add(new SqlParameter("@Experiences", Value(Experiences)));
                _sqlP = lst.ToArray();

                _sqlP[0].Direction = ParameterDirection.Output;
                _sqlP[1].SqlDbType = SqlDbType.BigInt;
                _sqlP[1].Direction = ParameterDirection.InputOutput;
                _dbAccess.SP_ExecuteScalar("UsersInsert", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
                UserId = _sqlP[1].Value != DBNull.Value && _sqlP[1].Value != null ? Convert.ToInt64(_sqlP[1].Value) : 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Saves the profile of objUser (insert when objUser.UserId is 0, else update), without
        /// educations or employment history. Same answers as InsertUser.
        /// </summary>
        public long InsertUserProfile_BKP(Entities.Users objUser)
        {
            long output = 0;
            try
            {
                List<SqlParameter> lst = new List<SqlParameter>
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@UserId", objUser.UserId == 0 ? DBNull.Value : (object)objUser.UserId)
                };
                lst.AddRange(ProfileParameters(objUser));
                lst.AddRange(AccountParameters(objUser));
                _sqlP = lst.ToArray();

                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersInsertProfile", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Updates the profile columns of objUser.UserId (the password only when objUser.Password
        /// is set, the roles only when RoleIds is set). Answers 1 when the user exists, 3 when
        /// another user has the e-mail, else 0. The account flags are not touched.
        /// </summary>
        public long UpdateUser(Entities.Users objUser)
        {
            long output = 0;
            try
            {
                List<SqlParameter> lst = new List<SqlParameter>
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@UserId", objUser.UserId)
                };
                lst.AddRange(ProfileParameters(objUser));
                _sqlP = lst.ToArray();

                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUpdate", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Saves the rights flags of one UserRoles row (by UserRoleId). Answers 1 when found.
        /// </summary>
        public long UpdateUserAccess(Entities.UserRoles objUserRoles)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@UserRoleId", objUserRoles.UserRoleId),
                    new SqlParameter("@RoleId", objUserRoles.RoleId == 0 ? DBNull.Value : (object)objUserRoles.RoleId),
                    new SqlParameter("@IsAdd", objUserRoles.IsAdd),
                    new SqlParameter("@IsEdit", objUserRoles.IsEdit),
                    new SqlParameter("@IsView", objUserRoles.IsView),
                    new SqlParameter("@IsDelete", objUserRoles.IsDelete),
                    new SqlParameter("@IsExport", objUserRoles.IsExport)
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUpdateAccess", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Deletes the user with roles, educations and history. Answers 1 when found.
        /// </summary>
        public long DeleteUser(long UserId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersDelete", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Deletes every user that has no SuperAdmin role; answers the number deleted.
        /// </summary>
        public long DeleteAllUser()
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersDeleteAll", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Toggles IsApproved (the flag sign-in checks). Answers 1 when found.
        /// </summary>
        public long UpdateUserStatus(long UserId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUpdateStatus", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Clears IsLockedOut and the failed attempt count. Answers 1 when found.
        /// </summary>
        public long UnlockUser(long UserId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUnlock", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Stores Password (already encrypted by the caller). Answers 1 when found.
        /// </summary>
        public long ChangePassword(long UserId, string Password)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId),
                    new SqlParameter("@Password", Value(Password)),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[2].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersChangePassword", ref _sqlP);
                output = Convert.ToInt64(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// One row with the Password column; _QStatus 1 when found, else 0.
        /// </summary>
        public DataTable GetPassword(long UserId, ref int _QStatus)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetPassword", ref _sqlP);
                _QStatus = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Sets IsActivated from "true"/"1" (anything else is false; DateActivated is stamped when
        /// it becomes true) and stores RegistrationGUID (Guid.Empty clears it). Answers 1 when
        /// found.
        /// </summary>
        public long UpdateRegistrationGUID(long UserId, string IsActivated, Guid RegistrationGUID)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId),
                    new SqlParameter("@IsActivated", Value(IsActivated)),
                    new SqlParameter("@RegistrationGUID", RegistrationGUID == Guid.Empty ? DBNull.Value : (object)RegistrationGUID.ToString()),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[3].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUpdateRegistrationGUID", ref _sqlP);
                output = Convert.ToInt64(_sqlP[3].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Type "Remove" or "Delete" clears the profile image and hands back ""; otherwise
        /// ProfileImage carries the uploaded name or extension (".png", "me.png") and comes back
        /// as the stored file name "&lt;UserId&gt;.png". Answers 1 when the user is found.
        /// </summary>
        public long UpdateUserProfileImage(long UserId, string Type, ref string ProfileImage)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@UserId", UserId),
                    new SqlParameter("@Type", Value(Type)),
                    new SqlParameter("@ProfileImage", Value(ProfileImage))
                };
                _sqlP[3].SqlDbType = SqlDbType.NVarChar;
                _sqlP[3].Size = 256;
                _sqlP[3].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("UsersUpdateProfileImage", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
                ProfileImage = _sqlP[3].Value == null || _sqlP[3].Value == DBNull.Value ? string.Empty : _sqlP[3].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Active roles (RoleId, RoleName); Total = their number.
        /// </summary>
        public DataTable GetUserRolesList(ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@Total", Total) };
                _sqlP[0].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetRolesList", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// The roles (RoleId, RoleName) of one user; Total = their number.
        /// </summary>
        public DataTable GetUserRolesListById(long UserId, ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@UserId", UserId), new SqlParameter("@Total", Total) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetRolesListById", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// All users (UserId, FirstName, LastName) by name; status 1 when there is any.
        /// </summary>
        public DataTable UserGetList(ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[0].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetList", ref _sqlP);
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// The user whose FirstName or Email equals UserName (with RoleName/RoleIds); status 1
        /// when found, else 0.
        /// </summary>
        public DataTable GetUserByUserName(string UserName, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserName", Value(UserName)), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetByUserName", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// The user with this e-mail (with RoleName/RoleIds); status 1 when found, else 0.
        /// </summary>
        public DataTable GetUserByEmail(string Email, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Email", Value(Email)), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetByEmail", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// One page of users. UserId 0 = all users, else only that one; RoleIds (comma-separated,
        /// null/"" = all) keeps users having one of those roles; IsActivated 1 = activated only,
        /// 2 = not activated only, anything else = all. Total = number of matching users.
        /// </summary>
        public DataTable GetUserListByVariable(long UserId, string RoleIds, long IsActivated, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId),
                    new SqlParameter("@RoleIds", Value(RoleIds)),
                    new SqlParameter("@IsActivated", IsActivated),
                    new SqlParameter("@Search", Value(Search)),
                    new SqlParameter("@Sort", Value(Sort)),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    new SqlParameter("@Total", Total)
                };
                _sqlP[7].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[7].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Three tables: the user row, its UserEducations rows, its UserEmploymentHistory rows.
        /// status 1 when the user is found, else 0.
        /// </summary>
        public DataSet GetUsersById(long UserId, ref int status)
        {
            DataSet ds = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                ds = _dbAccess.GetDataSet("UsersGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// The user with this registration code; status 1 when found, else 0.
        /// </summary>
        public DataTable GetUsersByGUID(string RegistrationGUID, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RegistrationGUID", Value(RegistrationGUID)), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetByGUID", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// The rights row of one user for menu mid (UserRoleId, RoleId, IsAdd, IsEdit, IsView,
        /// IsDelete, IsExport): the row for that menu, or else the user's general role row (no
        /// menu). Status 1 when found, else 0.
        /// </summary>
        public DataTable GetRoleDetialsById(long UserId, long mid, ref int Status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@UserId", UserId),
                    new SqlParameter("@MenuId", mid),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[2].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("UsersGetRoleDetailsById", ref _sqlP);
                Status = Convert.ToInt32(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Stores one log row. XMLLogCounts is kept as given; LogTitle/LogDescription, when not
        /// set, are taken from the first entry of that XML. Answers 1.
        /// </summary>
        public long InsertLogReport(Entities.LogReport objLogReport)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@LogTitle", Value(objLogReport.LogTitle)),
                    new SqlParameter("@LogDescription", Value(objLogReport.LogDescription)),
                    new SqlParameter("@XMLLogCounts", Value(objLogReport.XMLLogCounts))
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("LogReportInsert", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }
    }
}
