using System;
using System.Data;
using System.Data.SqlClient;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Data access for the sample MOU files the admin uploads; the active one is attached to the
    /// "MOU Sent" mails. Every method replaces and then reads the shared parameter array, so calls
    /// on one instance must not overlap.
    /// </summary>
    public class SampleMOUFile
    {
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// An Id of 0 inserts (QStatus 1), any other Id updates (QStatus 2); 0 when nothing was
        /// written. DocumentUrl goes in as the uploaded file's extension (".pdf"), or "NA" when no
        /// file was posted, and comes back as the file name to save the upload under ("12.pdf"),
        /// or "NA" when nothing is to be saved.
        /// </summary>
        public long InsertSampleMOUFile(Entities.SampleMOUFile objSampleMOUFile, ref string DocumentUrl)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Id", objSampleMOUFile.Id == 0 ? (object)DBNull.Value : objSampleMOUFile.Id),
                    new SqlParameter("@DocumentUrl", (object)DocumentUrl ?? DBNull.Value),
                    new SqlParameter("@IsActive", objSampleMOUFile.IsActive),
                    new SqlParameter("@UpdatedBy", (object)objSampleMOUFile.UpdatedBy ?? DBNull.Value)
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                _sqlP[2].SqlDbType = SqlDbType.NVarChar;
                _sqlP[2].Size = 512;
                _sqlP[2].Direction = ParameterDirection.InputOutput;

                _dbAccess.SP_ExecuteScalar("SampleMOUFileInsert", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
                DocumentUrl = _sqlP[2].Value != DBNull.Value ? _sqlP[2].Value.ToString() : "NA";
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public DataTable GetSampleMOUFileListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable objData = null;
            try
            {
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

                objData = _dbAccess.GetDataTable("SampleMOUFileGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[4].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// All rows, active ones first (the most recently updated active row leads).
        /// </summary>
        public DataTable GetSampleMOUFileList(ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                _sqlP[0].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("SampleMOUFileGetList", ref _sqlP);
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        public DataTable GetSampleMOUFileListById(long Id, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("SampleMOUFileGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// Switches the row's IsActive; switching one on switches every other row off, so at most
        /// one sample MOU is active. 1 when the row exists, else 0.
        /// </summary>
        public long UpdateSampleMOUFileStatus(long Id)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("SampleMOUFileUpdateStatus", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public long DeleteSampleMOUFile(long Id)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("SampleMOUFileDelete", ref _sqlP);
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
