/*
 * Calls the customer-document stored procedures for insert, paged listing, lookup by id, delete
 * and status update. Each method builds a new SqlParameter array in the shared _sqlP field and
 * marks the status, total or URL slots as output. It then passes the array by reference to a
 * DBAccess call and reads those slots back by fixed index. Writes return the procedure's @QStatus
 * as a long. Reads return a DataTable and report a count or status through a ref argument.
 */
using GaltaRel.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    public class CustomerDocuments
    {
        private DBAccess _dbAccess = new DBAccess();
        private SqlParameter[] _sqlP;
        public long InsertCustomerDocuments(Entities.CustomerDocuments objCustomerDocuments, ref string DocumentUrl)
        {
            long status = 0;
          
            try
            {
                _sqlP = new SqlParameter[] {

                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@DocumentId", objCustomerDocuments.DocumentId == 0 ? DBNull.Value : (object)objCustomerDocuments.DocumentId),
                     new SqlParameter("@CustomerId", objCustomerDocuments.CustomerId == 0 ? DBNull.Value : (object)objCustomerDocuments.CustomerId),
                      new SqlParameter("@DocumentName", objCustomerDocuments.DocumentName != null ? (object)objCustomerDocuments.DocumentName : DBNull.Value),
                     new SqlParameter("@DocumentUrl",DocumentUrl),
                      new SqlParameter("@DocumentStatus", objCustomerDocuments.DocumentStatus != null ? (object)objCustomerDocuments.DocumentStatus : DBNull.Value),
                       new SqlParameter("@RejectionReason", objCustomerDocuments.RejectionReason!= null ? (object)objCustomerDocuments.RejectionReason : DBNull.Value),
                        new SqlParameter("@AdminComments", objCustomerDocuments.AdminComments!= null ? (object)objCustomerDocuments.AdminComments : DBNull.Value),
                     new SqlParameter("@InsertedBy", objCustomerDocuments.InsertedBy != null ? (object)objCustomerDocuments.InsertedBy : DBNull.Value),
                     new SqlParameter("@InsertedDate", objCustomerDocuments.InsertedDate != null ? (object)objCustomerDocuments.InsertedDate : DBNull.Value),
                      new SqlParameter("@UpdatedBy", objCustomerDocuments.UpdatedBy != null ? (object)objCustomerDocuments.UpdatedBy : DBNull.Value),
                      new SqlParameter("@UpdatedDate", objCustomerDocuments.UpdatedDate != null ? (object)objCustomerDocuments.UpdatedDate : DBNull.Value)
                };
                // The indexes are fixed: @QStatus is slot 0 and @DocumentUrl is slot 4, so adding
                // or reordering parameters above them changes what is read back. Size 512 lets the
                // returned URL run to 512 characters rather than to the length of the value passed
                // in.
                _sqlP[4].SqlDbType = SqlDbType.NVarChar;
                _sqlP[4].Size = 512;
                _sqlP[4].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;             
                _dbAccess.SP_ExecuteScalar("CustomerDocumentsInsert", ref _sqlP);
                // A NULL @QStatus makes Convert.ToInt64 throw InvalidCastException. A NULL URL
                // becomes string.Empty, since that is what DBNull.ToString returns.
                status = Convert.ToInt64(_sqlP[0].Value);
                DocumentUrl = _sqlP[4].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public DataTable GetCustomerDocumentsListByVariable(long CustomerId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtData = null;
            try
            {
                _sqlP = new SqlParameter[] {
                    new SqlParameter("@CustomerId",CustomerId),
                    new SqlParameter("@Search",Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo",PageNo),
                    new SqlParameter("@Items",Items),
                    new SqlParameter("@Total",Total)
                };
                _sqlP[5].Direction = ParameterDirection.Output;
                dtData = _dbAccess.GetDataTable("CustomerDocumentsGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[5].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public DataTable GetCustomerDocumentsListById(long DocumentId,ref int status)
        {
            DataTable dtData = null;

            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@DocumentId", DocumentId),new SqlParameter("@QStatus",SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dtData = _dbAccess.GetDataTable("CustomerDocumentsGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public long DeleteCustomerDocuments(long DocumentId)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                    {
                        new SqlParameter("@DocumentId",DocumentId),
                        new SqlParameter("@QStatus",SqlDbType.BigInt)
                    };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerDocumentsDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public long UpdateCustomerDocumentsStatus(long DocumentId,string Status,string UpdatedBy,string RejectionReason)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                    {
                        new SqlParameter("@DocumentId",DocumentId),
                        new SqlParameter("@QStatus",SqlDbType.BigInt),
                        new SqlParameter("@Status",Status),
                         new SqlParameter("@UpdatedBy",UpdatedBy),
                        new SqlParameter("@RejectionReason",RejectionReason)
                    };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomerDocumentsUpdateStatus", ref _sqlP);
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
