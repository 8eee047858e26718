using System;
using System.Data;
using System.Data.SqlClient;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Reads the e-mail templates the site fills and sends. Every method replaces and then reads
    /// the shared parameter array, so calls on one instance must not overlap.
    /// </summary>
    public class MailTemplates
    {
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// Looks a template up by Name; Id, when above 0, picks among rows of that name (callers
        /// pass either the name with its known id, or the name with 0). A null or empty Name looks
        /// up by Id alone. status receives 1 when a row was found, else 0.
        /// </summary>
        public DataTable GetMailTemplateById(string Name, long Id, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Name", (object)Name ?? DBNull.Value),
                    new SqlParameter("@Id", Id),
                    new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[2].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("MailTemplatesGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }
    }
}
