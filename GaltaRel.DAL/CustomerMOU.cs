/*
 * Wraps the stored procedures that save, list, fetch, delete and change the status of customer MOU
 * records. Each call builds a new SqlParameter array in the shared _sqlP field and marks its
 * status or count parameter as output by array index. It then hands the array to DBAccess by
 * reference and reads the result back out of that same field. Statuses come from @QStatus, list
 * totals from @Total, and row data as a DataTable, and any exception reaches the caller.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    public class CustomerMOU
    {
        /// <summary>
        /// One DBAccess per instance, through which every method of this class runs its procedure.
        /// </summary>
        DBAccess _dbAccess = new DBAccess();
        /// <summary>
        /// Holds only the parameters of the most recent call: every method replaces it before use
        /// and reads output values from it afterwards, so overlapping calls on one instance would
        /// overwrite each other's parameters.
        /// </summary>
        SqlParameter[] _sqlP;

        public long InsertCustomerMOU(GaltaRel.Entities.CustomerMOU objCustomerMOU, ref string DocumentUrl)
        {
            long status = 0;
            try
            {
                // A zero Id or CustomerId is sent as NULL rather than 0, and a null InsertedBy or
                // UpdatedBy also becomes NULL. Positions matter: the lines below treat index 0 as
                // @QStatus and index 3 as @DocumentUrl, so reordering this list changes which
                // parameter becomes output.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id", objCustomerMOU.Id==0?DBNull.Value:(object)objCustomerMOU.Id),
                    new SqlParameter("@CustomerId", objCustomerMOU.CustomerId==0?DBNull.Value:(object)objCustomerMOU.CustomerId),
                    new SqlParameter("@DocumentUrl", DocumentUrl),
                    new SqlParameter("@InsertedBy",objCustomerMOU.InsertedBy!=null?objCustomerMOU.InsertedBy:(object)DBNull.Value),
                    new SqlParameter("@UpdatedBy",objCustomerMOU.UpdatedBy!=null?objCustomerMOU.UpdatedBy:(object)DBNull.Value)                    
                };
                // @DocumentUrl is retyped as a 512-character NVarChar in/out parameter, so the
                // procedure both receives the caller's URL and can send one back; values are
                // limited to 512 characters.
                _sqlP[3].SqlDbType = SqlDbType.NVarChar;
                _sqlP[3].Size = 512;
                _sqlP[3].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerMOUInsert", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
                // The procedure's @DocumentUrl replaces the caller's string; a NULL result becomes
                // an empty string, since DBNull.ToString returns one.
                DocumentUrl = _sqlP[3].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public DataTable GetCustomerMOUListByVariable(long CustomerId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@CustomerId", CustomerId),
                    new SqlParameter("@Search", Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    new SqlParameter("@Total",Total)
                };
                // @Total was created from Total's current value, but as an output parameter only
                // the procedure's value counts; it is returned through ref Total. PageNo and Items
                // pass to the procedure unchanged, and the procedure decides how they page.
                _sqlP[5].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomerMOUGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[5].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public DataTable GetCustomerMOUListById(long Id, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomerMOUGetById", ref _sqlP);
                // @QStatus is a BigInt but is read into an int, so a status outside the Int32
                // range raises OverflowException.
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }  

        public long DeleteCustomerMOU(long Id)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerMOUDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public long UpdateCustomerMOUStatus(long Id, string Status, string UpdatedBy, string RejectionReason)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt),
                    new SqlParameter("@Status", Status),
                    new SqlParameter("@UpdatedBy", UpdatedBy),
                    new SqlParameter("@RejectionReason",RejectionReason)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerMOUUpdateStatus", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
    }
}
