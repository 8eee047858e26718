/*
 * Calls stored procedures for investor MOU records and, through the same entity type, for investor
 * wire records. The inserts for both send the same six parameters and differ only in the procedure
 * called; the same holds for the two paged list methods. Lookup, delete and status update exist
 * only for MOU records. Every method rebuilds the shared _sqlP array, marks output slots, passes
 * it by reference to DBAccess and reads results back by fixed index.
 */
using GaltaRel.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    public class InvestorMOU
    {
        private DBAccess _dbAccess = new DBAccess();
        private SqlParameter[] _sqlP;
        public long InsertInvestorMOU(Entities.InvestorMOU objInvestorMOU, ref string DocumentUrl)
        {
            long status = 0;
          
            try
            {
                _sqlP = new SqlParameter[] {

                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id", objInvestorMOU.Id == 0 ? DBNull.Value : (object)objInvestorMOU.Id),
                     new SqlParameter("@InvestorId", objInvestorMOU.InvestorId == 0 ? DBNull.Value : (object)objInvestorMOU.InvestorId),
                     new SqlParameter("@DocumentUrl",DocumentUrl),
                      new SqlParameter("@InsertedBy", objInvestorMOU.InsertedBy != null ? (object)objInvestorMOU.InsertedBy : DBNull.Value),
                      new SqlParameter("@UpdatedBy", objInvestorMOU.UpdatedBy != null ? (object)objInvestorMOU.UpdatedBy : DBNull.Value)
                };
                // Size 512 on the InputOutput URL lets the procedure return a URL of up to 512
                // characters, whatever the length of the one sent in.
                _sqlP[3].SqlDbType = SqlDbType.NVarChar;
                _sqlP[3].Size = 512;
                _sqlP[3].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;             
                _dbAccess.SP_ExecuteScalar("InvestorMOUInsert", ref _sqlP);
                // A NULL @QStatus makes Convert.ToInt64 throw, while a NULL URL becomes
                // string.Empty through DBNull.ToString.
                status = Convert.ToInt64(_sqlP[0].Value);
                DocumentUrl = _sqlP[3].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Builds the same parameters from an Entities.InvestorMOU, with the same slot layout, and
        /// calls InvestorWireInsert instead of InvestorMOUInsert. The returned status and URL are
        /// read back the same way.
        /// </summary>
        public long InvestorWireInsert(Entities.InvestorMOU objInvestorMOU, ref string DocumentUrl)
        {
            long status = 0;

            try
            {
                _sqlP = new SqlParameter[] {

                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id", objInvestorMOU.Id == 0 ? DBNull.Value : (object)objInvestorMOU.Id),
                     new SqlParameter("@InvestorId", objInvestorMOU.InvestorId == 0 ? DBNull.Value : (object)objInvestorMOU.InvestorId),
                     new SqlParameter("@DocumentUrl",DocumentUrl),
                      new SqlParameter("@InsertedBy", objInvestorMOU.InsertedBy != null ? (object)objInvestorMOU.InsertedBy : DBNull.Value),
                      new SqlParameter("@UpdatedBy", objInvestorMOU.UpdatedBy != null ? (object)objInvestorMOU.UpdatedBy : DBNull.Value)
                };
                _sqlP[3].SqlDbType = SqlDbType.NVarChar;
                _sqlP[3].Size = 512;
                _sqlP[3].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorWireInsert", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
                DocumentUrl = _sqlP[3].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public DataTable GetInvestorMOUListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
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
                dtData = _dbAccess.GetDataTable("InvestorMOUGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[5].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        /// <summary>
        /// Uses the same parameters and output handling as the MOU list, but calls
        /// InvestorWireGetListByVariable.
        /// </summary>
        public DataTable GetInvestorWireListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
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
                dtData = _dbAccess.GetDataTable("InvestorWireGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[5].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public DataTable GetInvestorMOUListById(long Id,ref int status)
        {
            DataTable dtData = null;

            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@Id", Id),new SqlParameter("@QStatus",SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dtData = _dbAccess.GetDataTable("InvestorMOUGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtData;
        }
        public long DeleteInvestorMOU(long Id)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                    {
                        new SqlParameter("@Id",Id),
                        new SqlParameter("@QStatus",SqlDbType.BigInt)
                    };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorMOUDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        public long UpdateInvestorMOUStatus(long Id,string Status,string UpdatedBy,string RejectionReason)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                    {
                        new SqlParameter("@Id",Id),
                        new SqlParameter("@QStatus",SqlDbType.BigInt),
                        new SqlParameter("@Status",Status),
                         new SqlParameter("@UpdatedBy",UpdatedBy),
                        new SqlParameter("@RejectionReason",RejectionReason)
                    };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorMOUUpdateStatus", ref _sqlP);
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
