/*
 * Calls the investor-document stored procedures using the same pattern as the customer-document
 * class. Each method fills the shared _sqlP array, marks output slots, passes the array by
 * reference to DBAccess and reads results back by fixed index. Besides insert, paged listing,
 * lookup by id, delete and status update, FEInsertInvestorDocuments runs a separate insert
 * procedure. That procedure also takes investor comments and returns the new document id. That
 * variant substitutes 0 or an empty string for NULL outputs, while the other methods convert
 * outputs directly and throw when @QStatus or @Total is NULL.
 */
using GaltaRel.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    public class InvestorDocuments
    {
        private DBAccess _dbAccess = new DBAccess();
        private SqlParameter[] _sqlP;
        public long InsertInvestorDocuments(Entities.InvestorDocuments objInvestorDocuments, ref string DocumentUrl)
        {
            long status = 0;
          
            try
            {
                _sqlP = new SqlParameter[] {

                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@DocumentId", objInvestorDocuments.DocumentId == 0 ? DBNull.Value : (object)objInvestorDocuments.DocumentId),
                     new SqlParameter("@InvestorId", objInvestorDocuments.InvestorId == 0 ? DBNull.Value : (object)objInvestorDocuments.InvestorId),
                      new SqlParameter("@DocumentName", objInvestorDocuments.DocumentName != null ? (object)objInvestorDocuments.DocumentName : DBNull.Value),
                     new SqlParameter("@DocumentUrl",DocumentUrl),
                      new SqlParameter("@DocumentStatus", objInvestorDocuments.DocumentStatus != null ? (object)objInvestorDocuments.DocumentStatus : DBNull.Value),
                       new SqlParameter("@RejectionReason", objInvestorDocuments.RejectionReason!= null ? (object)objInvestorDocuments.RejectionReason : DBNull.Value),
                        new SqlParameter("@AdminComments", objInvestorDocuments.AdminComments!= null ? (object)objInvestorDocuments.AdminComments : DBNull.Value),
                     new SqlParameter("@InsertedBy", objInvestorDocuments.InsertedBy != null ? (object)objInvestorDocuments.InsertedBy : DBNull.Value),
                     new SqlParameter("@InsertedDate", objInvestorDocuments.InsertedDate != null ? (object)objInvestorDocuments.InsertedDate : DBNull.Value),
                      new SqlParameter("@UpdatedBy", objInvestorDocuments.UpdatedBy != null ? (object)objInvestorDocuments.UpdatedBy : DBNull.Value),
                      new SqlParameter("@UpdatedDate", objInvestorDocuments.UpdatedDate != null ? (object)objInvestorDocuments.UpdatedDate : DBNull.Value)
                };
                // @DocumentUrl is slot 4 and @QStatus is slot 0. The size of 512 lets a returned
                // URL be longer than the one passed in, up to 512 characters.
                _sqlP[4].SqlDbType = SqlDbType.NVarChar;
                _sqlP[4].Size = 512;
                _sqlP[4].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;             
                _dbAccess.SP_ExecuteScalar("InvestorDocumentsInsert", ref _sqlP);
                // Convert.ToInt64 throws if @QStatus comes back NULL, while a NULL URL becomes
                // string.Empty through DBNull.ToString.
                status = Convert.ToInt64(_sqlP[0].Value);
                DocumentUrl = _sqlP[4].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public DataTable GetInvestorDocumentsListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtData = null;
            try
            {
                _sqlP = new SqlParameter[] {
                    new SqlParameter("@InvestorId",InvestorId),
                    new SqlParameter("@Search",Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo",PageNo),
                    new SqlParameter("@Items",Items),
                    new SqlParameter("@Total",Total)
                };
                _sqlP[5].Direction = ParameterDirection.Output;
                dtData = _dbAccess.GetDataTable("InvestorDocumentsGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[5].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public DataTable GetInvestorDocumentsListById(long DocumentId,ref int status)
        {
            DataTable dtData = null;

            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@DocumentId", DocumentId),new SqlParameter("@QStatus",SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dtData = _dbAccess.GetDataTable("InvestorDocumentsGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public long DeleteInvestorDocuments(long DocumentId)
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
                _dbAccess.SP_ExecuteScalar("InvestorDocumentsDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        /// <summary>
        /// Status, UpdatedBy and RejectionReason go in as given, so a null string is not mapped to
        /// DBNull.Value here the way it is in the inserts.
        /// </summary>
        public long UpdateInvestorDocumentsStatus(long DocumentId,string Status,string UpdatedBy,string RejectionReason)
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
                _dbAccess.SP_ExecuteScalar("InvestorDocumentsUpdateStatus", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public long FEInsertInvestorDocuments(Entities.InvestorDocuments objInvestorDocuments, ref string DocumentUrl, ref long DocumentId)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[] {

                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@DocumentId", DocumentId),
                     new SqlParameter("@InvestorId", objInvestorDocuments.InvestorId == 0 ? DBNull.Value : (object)objInvestorDocuments.InvestorId),
                      new SqlParameter("@DocumentName", objInvestorDocuments.DocumentName != null ? (object)objInvestorDocuments.DocumentName : DBNull.Value),
                     new SqlParameter("@DocumentUrl",DocumentUrl),
                      new SqlParameter("@DocumentStatus", objInvestorDocuments.DocumentStatus != null ? (object)objInvestorDocuments.DocumentStatus : DBNull.Value),
                       new SqlParameter("@RejectionReason", objInvestorDocuments.RejectionReason!= null ? (object)objInvestorDocuments.RejectionReason : DBNull.Value),
                        new SqlParameter("@AdminComments", objInvestorDocuments.AdminComments!= null ? (object)objInvestorDocuments.AdminComments : DBNull.Value),
                        new SqlParameter("@InvestorComments", objInvestorDocuments.InvestorComments!= null ? (object)objInvestorDocuments.InvestorComments : DBNull.Value),
                     new SqlParameter("@InsertedBy", objInvestorDocuments.InsertedBy != null ? (object)objInvestorDocuments.InsertedBy : DBNull.Value),
                     new SqlParameter("@InsertedDate", objInvestorDocuments.InsertedDate != null ? (object)objInvestorDocuments.InsertedDate : DBNull.Value),
                      new SqlParameter("@UpdatedBy", objInvestorDocuments.UpdatedBy != null ? (object)objInvestorDocuments.UpdatedBy : DBNull.Value),
                      new SqlParameter("@UpdatedDate", objInvestorDocuments.UpdatedDate != null ? (object)objInvestorDocuments.UpdatedDate : DBNull.Value)
                };
                // The chained assignment makes both @QStatus in slot 0 and @DocumentId in slot 1
                // outputs, so DocumentId is taken from what the procedure returns.
                _sqlP[0].Direction = _sqlP[1].Direction= ParameterDirection.Output;
                _sqlP[4].SqlDbType = SqlDbType.NVarChar;
                _sqlP[4].Size = 512;
                _sqlP[4].Direction = ParameterDirection.InputOutput;
                _dbAccess.SP_ExecuteScalar("FEInvestorDocumentsInsert", ref _sqlP);
                // Each output is checked for DBNull.Value before conversion. A NULL status or id
                // becomes 0 and a NULL URL becomes string.Empty. For example, a procedure that
                // sets no id leaves DocumentId at 0 instead of throwing.
                status = _sqlP[0].Value == DBNull.Value ? 0 : Convert.ToInt64(_sqlP[0].Value);
                DocumentId = _sqlP[1].Value == DBNull.Value ? 0 : Convert.ToInt64(_sqlP[1].Value);
                DocumentUrl = _sqlP[4].Value == DBNull.Value ? string.Empty : _sqlP[4].Value.ToString();
            }
            catch (Exception)
            {
                // Rethrows the same exception unchanged, and no status is returned when the call
                // fails.
                throw;
            }
            return status;
        }
    }
}
