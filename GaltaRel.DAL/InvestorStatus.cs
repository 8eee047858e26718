/*
 * Reads and writes investor status entries through stored procedures run by DBAccess. Every method
 * fills the shared _sqlP field with a new parameter array and marks @QStatus or @Total as output
 * by its position. It then runs the procedure and converts that output into the return value or
 * ref argument, and reads also hand back the DataTable from DBAccess. Write methods report their
 * outcome only as the long read from @QStatus, held in a local named Success, and leave the
 * meaning of its values to the procedures.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    public class InvestorStatus
    {
        /// <summary>
        /// Runs every stored procedure called by this class.
        /// </summary>
        DBAccess _dbAccess = new DBAccess();
        /// <summary>
        /// Replaced by each method before its call and read for outputs afterwards, so it holds
        /// only the latest call's parameters.
        /// </summary>
        SqlParameter[] _sqlP;

        public DataTable GetInvestorStatusList(ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus",SqlDbType.BigInt)                   
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorStatusGetList", ref _sqlP);
                // The BigInt status is narrowed to int here, so a value outside Int32 range throws
                // OverflowException.
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public long InsertInvestorStatus(GaltaRel.Entities.InvestorStatus objInvestorStatus)
        {
            long Success = 0;
            try
            {
                // @IsActive is sent as true only when the entity is active; false goes out as NULL
                // rather than false, so an inactive entry reaches the procedure the same way as
                // one with no value. A zero Id, a null Name or UpdatedBy and an UpdatedDate of
                // DateTime.MinValue also become NULL. @QStatus must stay at index 0.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id", objInvestorStatus.Id==0?DBNull.Value:(object)objInvestorStatus.Id),
                    new SqlParameter("@Name",objInvestorStatus.Name!=null?objInvestorStatus.Name:(object)DBNull.Value),
                    new SqlParameter("@IsActive",objInvestorStatus.IsActive?(object)objInvestorStatus.IsActive:DBNull.Value),                    
                    new SqlParameter("@UpdatedBy",objInvestorStatus.UpdatedBy!=null?objInvestorStatus.UpdatedBy:(object)DBNull.Value),
                    new SqlParameter("@UpdatedDate", objInvestorStatus.UpdatedDate==DateTime.MinValue?(object)DBNull.Value:objInvestorStatus.UpdatedDate)
                    
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorStatusInsert", ref _sqlP);
                Success = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                // Any failure from building parameters, the database call or the conversion
                // reaches the caller, so the initial 0 is never returned after an error.
                throw ex;
            }
            return Success;
        }

        public DataTable GetInvestorStatusListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Search", Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    new SqlParameter("@Total",Total)
                };
                // @Total is at index 4; its incoming value is not sent once it is an output, and
                // the procedure's count comes back through ref Total.
                _sqlP[4].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorStatusGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[4].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public DataTable GetInvestorStatusListById(long Id, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                // The Id lookup key is at index 0 and the status at index 1, which is read back as
                // an int.
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorStatusGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }  

        public long DeleteInvestorStatus(long Id)
        {
            long Success = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorStatusDelete", ref _sqlP);
                Success = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Success;
        }

        public long InvestorStatusUpdateOrderBy(long Id, long OrderNo)
        {
            long Success = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@OrderNo", OrderNo),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[2].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorStatusUpdateOrderBy", ref _sqlP);
                Success = Convert.ToInt64(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Success;
        }

        public long UpdateInvestorStatusStatus(long Id)
        {
            long Success = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)                    
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorStatusUpdateStatus", ref _sqlP);
                Success = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Success;
        }
    }
}
