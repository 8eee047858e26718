/*
 * Each method builds a new SqlParameter array in the shared field and passes it by ref to DBAccess
 * under a stored-procedure name. It then reads the status or total from a fixed index of that same
 * array, so the read index must match the entry's position in the initializer. Writes go through
 * SP_ExecuteScalar and ignore its return value, relying only on the QStatus output, while lists
 * and lookups go through GetDataTable. Failures are rethrown, so a status of 0 from these methods
 * comes from the procedure, not from a failed call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    public class Roles
    {
        /// <summary>
        /// Every method replaces and then reads this shared array, so calls on one instance must
        /// not overlap.
        /// </summary>
        private SqlParameter[] _sqlP;
        /// <summary>
        /// Holds no state of its own and opens and closes a connection per call.
        /// </summary>
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// Inserts when RoleId is 0 (answers 1) or updates that role (answers 2); 3 when another
        /// role already has the name, 0 when the role to update is not found.
        /// </summary>
        public long InsertRoles(Entities.Roles objRoles)
        {
            long output = 0;
            try
            {
                // Index 0 is @QStatus, which is read back below. A RoleId of 0 and an UpdatedTime
                // left at DateTime.MinValue are both sent as DBNull, so the procedure sees NULL
                // rather than a zero id or the minimum date.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@RoleId", objRoles.RoleId == 0 ? (object)DBNull.Value : objRoles.RoleId),
                    new SqlParameter("@RoleName", (object)objRoles.RoleName ?? DBNull.Value),
                    new SqlParameter("@IsActive", objRoles.IsActive),
                    new SqlParameter("@UpdatedBy", (object)objRoles.UpdatedBy ?? DBNull.Value),
                    new SqlParameter("@UpdatedTime", objRoles.UpdatedTime == DateTime.MinValue ? DBNull.Value : (object)objRoles.UpdatedTime)
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                // The scalar result is discarded. RoleId is input only, so a newly inserted role's
                // id is not handed back.
                _dbAccess.SP_ExecuteScalar("RolesInsert", ref _sqlP);
                // If QStatus comes back as DBNull, Convert.ToInt64 throws InvalidCastException,
                // which the catch passes on.
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public DataTable GetRolesListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable objData = null;
            try
            {
                // A null Search or Sort is sent as DBNull. @Total sits at index 4, and its
                // incoming value does not matter, because Total is overwritten with the count
                // after the call.
                _sqlP = new SqlParameter[5]
                {
                    new SqlParameter("@Search", (object)Search ?? DBNull.Value),
                    new SqlParameter("@Sort", (object)Sort ?? DBNull.Value),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    //Output
                    new SqlParameter("@Total", Total)
                };
                _sqlP[4].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("RolesGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[4].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        public DataTable GetRolesListById(long RoleId, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RoleId", RoleId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("RolesGetById", ref _sqlP);
                // The BigInt status is narrowed with Convert.ToInt32, which throws
                // OverflowException for values outside the int range.
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// The role with exactly this name (case-insensitive); status 1 when found, else 0.
        /// </summary>
        public DataTable GetRolesByName(string RoleName, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RoleName", (object)RoleName ?? DBNull.Value), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("RolesGetByName", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// Answers 1 when deleted, 3 when users still hold the role (nothing deleted), 0 when not
        /// found.
        /// </summary>
        public long DeleteRoles(long RoleId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RoleId", RoleId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                // Follows the same pattern as the other writes: the returned scalar is unused and
                // the answer comes from @QStatus at index 1.
                _dbAccess.SP_ExecuteScalar("RolesDelete", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public long RolesUpdateOrderBy(long RoleId, long OrderNo)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RoleId", RoleId),
                    new SqlParameter("@OrderNo", OrderNo), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                // @QStatus is the third entry here, so the read below uses index 2.
                _sqlP[2].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("RolesUpdateOrderBy", ref _sqlP);
                output = Convert.ToInt64(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Toggles IsActive. Answers 1 when found.
        /// </summary>
        public long UpdateRolesStatus(long RoleId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@RoleId", RoleId),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                // Each call flips IsActive, so calling twice restores the role's original state.
                _dbAccess.SP_ExecuteScalar("RolesUpdateStatus", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }
    }
}
