/*
 * Wraps stored procedures for customer statuses behind typed methods, each returning a DataTable
 * or a long status read from an output parameter. Every method builds a fresh parameter array in
 * the shared _sqlP field and hands it by reference to one DBAccess instance. It then reads the
 * output value back from the same array index it set. Because the field is overwritten on each
 * call, it only ever holds the parameters of the most recent call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    public class CustomerStatus
    {
        /// <summary>
        /// Reassigned at the start of every method; output values are read from it right after the
        /// procedure runs.
        /// </summary>
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        public DataTable GetCustomerStatusList(ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[1];

                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                // Marked as output only, so the procedure fills it; it carries no input value.
                _sqlP[0].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("CustomerStatusGetList", ref _sqlP);
                // The BigInt output is narrowed to int for the ref argument.
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown, so the caller gets an exception and never the null
                // default.
                throw ex;
            }
            return objData;
        }
        public long InsertCustomerStatus(Entities.CustomerStatus objCustomerStatus)
        {
            long output = 0;
            try
            {
                // Unset values become DBNull. An Id of 0 sends NULL while 5 sends 5, and IsActive
                // false also sends NULL, so only true reaches the procedure as a value.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id",objCustomerStatus.Id == 0 ? (object)DBNull.Value:objCustomerStatus.Id),
                    new SqlParameter("@Name",(object)objCustomerStatus.Name ?? DBNull.Value),
                    new SqlParameter("@IsActive",objCustomerStatus.IsActive?objCustomerStatus.IsActive:(object)DBNull.Value),
                    new SqlParameter("@UpdatedBy",(object)objCustomerStatus.UpdatedBy ?? DBNull.Value),
                    new SqlParameter("@UpdatedDate",(object)objCustomerStatus.UpdatedDate ?? DBNull.Value)
                };

                // Index 0 must stay @QStatus because the result is read from _sqlP[0] below.
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerStatusInsert", ref _sqlP);

                // The scalar result of SP_ExecuteScalar is not used; the method's result is the
                // @QStatus output converted to long.
                output = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public DataTable GetCustomerStatusListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable objData = null;
            try
            {
                // The meaning of Search, Sort and the page values is left to the procedure; they
                // are passed unchanged.
                _sqlP = new SqlParameter[5]
                {
                    new SqlParameter("@Search",Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo",PageNo),
                    new SqlParameter("@Items",Items),
                    //Output
                    new SqlParameter("@Total",Total)
                };
                // The incoming Total only sets the parameter's type; as an output it is replaced
                // by the procedure's value.
                _sqlP[4].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("CustomerStatusGetListByVariable", ref _sqlP);
                // Index 4 matches @Total's position in the array above.
                Total = Convert.ToInt32(_sqlP[4].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }
        public DataTable GetCustomerStatusListById(long Id, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };

                // @QStatus is second here, so its index is 1, unlike in GetCustomerStatusList.
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("CustomerStatusGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        public long DeleteCustomerStatus(long Id)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id",Id),new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("CustomerStatusDelete", ref _sqlP);
                // Returns the procedure's @QStatus; what each value means is set by
                // CustomerStatusDelete.
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return output;
        }

        public long CustomerStatusUpdateOrderBy(long Id, long OrderNo)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id",Id),
                    new SqlParameter("@OrderNo",OrderNo),new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                // With three parameters the output sits at index 2; adding one before it would
                // shift this index.
                _sqlP[2].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("CustomerStatusUpdateOrderBy", ref _sqlP);
                output = Convert.ToInt64(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public long UpdateCustomerStatusStatus(long Id)
        {
            long output = 0;

            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id",Id),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };

                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("CustomerStatusUpdateStatus", ref _sqlP);
                // The Id is the only input, so the procedure alone decides the new status.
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
