using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    // Singular name: HomeController imports GaltaRel.BLL, GaltaRel.DAL and GaltaRel.Entities and
    // uses Entities.PageDetails unqualified, so a PageDetails class here would make that ambiguous.
    public class PageDetail
    {
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// The active content page whose PageUrl is given (PageDetailId, Heading, Description);
        /// status 1 when found, else 0.
        /// </summary>
        public DataTable GetPageDetailsByUrl(string PageUrl, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@PageUrl", (object)PageUrl ?? DBNull.Value), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("PageDetailsGetByUrl", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }
    }
}
