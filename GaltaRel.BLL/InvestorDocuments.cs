using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Business wrapper over the data-layer InvestorDocuments class: writes go straight through,
    /// reads map DataTable rows to Entities.InvestorDocuments column by column.
    /// </summary>
    public class InvestorDocuments
    {
        GaltaRel.DAL.InvestorDocuments _InvestorDocuments = new GaltaRel.DAL.InvestorDocuments();

        #region "Insert/Update/delete"

        /// <summary>
        /// Admin upload: 1 inserted, 2 updated, 0 failed. DocumentUrl goes in as the file's
        /// extension (or "NA" for no file) and comes back as the name to save the file under.
        /// </summary>
        public long InsertInvestorDocuments(GaltaRel.Entities.InvestorDocuments objInvestorDocuments, ref string DocumentUrl)
        {
            long Status = 0;
            if (objInvestorDocuments != null)
            {
                Status = _InvestorDocuments.InsertInvestorDocuments(objInvestorDocuments, ref DocumentUrl);
            }
            return Status;
        }

        /// <summary>
        /// Investor's own upload: always a new document; its id comes back through DocumentId and
        /// the file name through DocumentUrl.
        /// </summary>
        public long FEInsertInvestorDocuments(GaltaRel.Entities.InvestorDocuments objInvestorDocuments, ref string DocumentUrl, ref long DocumentId)
        {
            long Status = 0;
            if (objInvestorDocuments != null)
            {
                Status = _InvestorDocuments.FEInsertInvestorDocuments(objInvestorDocuments, ref DocumentUrl, ref DocumentId);
            }
            return Status;
        }

        public long UpdateInvestorDocumentsStatus(long DocumentId, string Status, string UpdatedBy, string RejectionReason)
        {
            return _InvestorDocuments.UpdateInvestorDocumentsStatus(DocumentId, Status, UpdatedBy, RejectionReason);
        }

        /// <summary>
        /// An id of 0 is not sent to the data layer and gives 0.
        /// </summary>
        public long DeleteInvestorDocuments(long DocumentId)
        {
            long Status = 0;
            if (DocumentId != 0)
            {
                Status = _InvestorDocuments.DeleteInvestorDocuments(DocumentId);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// One page of an investor's documents. When a page above 1 comes back empty (its last row
        /// was deleted), the previous page is returned instead.
        /// </summary>
        public List<GaltaRel.Entities.InvestorDocuments> GetInvestorDocumentsListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtInvestorDocuments = _InvestorDocuments.GetInvestorDocumentsListByVariable(InvestorId, Search, Sort, PageNo, Items, ref Total);
            if (dtInvestorDocuments.Rows.Count == 0 && PageNo > 1)
            {
                dtInvestorDocuments = _InvestorDocuments.GetInvestorDocumentsListByVariable(InvestorId, Search, Sort, PageNo - 1, Items, ref Total);
            }
            List<GaltaRel.Entities.InvestorDocuments> lstInvestorDocuments = new List<GaltaRel.Entities.InvestorDocuments>();
            foreach (DataRow dr in dtInvestorDocuments.Rows)
            {
                lstInvestorDocuments.Add(MapInvestorDocument(dr));
            }
            return lstInvestorDocuments;
        }

        /// <summary>
        /// The document with its investor's Name and Email, or null when it does not exist
        /// (status 0).
        /// </summary>
        public GaltaRel.Entities.InvestorDocuments GetInvestorDocumentsListById(long DocumentId, ref int status)
        {
            DataTable dtInvestorDocuments = _InvestorDocuments.GetInvestorDocumentsListById(DocumentId, ref status);
            if (dtInvestorDocuments.Rows.Count != 1)
            {
                return null;
            }
            return MapInvestorDocument(dtInvestorDocuments.Rows[0]);
        }

        #endregion

        private static GaltaRel.Entities.InvestorDocuments MapInvestorDocument(DataRow dr)
        {
            GaltaRel.Entities.InvestorDocuments objInvestorDocuments = new GaltaRel.Entities.InvestorDocuments();
            objInvestorDocuments.DocumentId = dr["DocumentId"] != DBNull.Value ? Convert.ToInt64(dr["DocumentId"]) : 0;
            objInvestorDocuments.InvestorId = dr["InvestorId"] != DBNull.Value ? Convert.ToInt64(dr["InvestorId"]) : 0;
            objInvestorDocuments.DocumentName = dr["DocumentName"] != DBNull.Value ? dr["DocumentName"].ToString() : null;
            objInvestorDocuments.DocumentUrl = dr["DocumentUrl"] != DBNull.Value ? dr["DocumentUrl"].ToString() : null;
            objInvestorDocuments.DocumentStatus = dr["DocumentStatus"] != DBNull.Value ? dr["DocumentStatus"].ToString() : null;
            objInvestorDocuments.RejectionReason = dr["RejectionReason"] != DBNull.Value ? dr["RejectionReason"].ToString() : null;
            objInvestorDocuments.AdminComments = dr["AdminComments"] != DBNull.Value ? dr["AdminComments"].ToString() : null;
            objInvestorDocuments.InvestorComments = dr["InvestorComments"] != DBNull.Value ? dr["InvestorComments"].ToString() : null;
            objInvestorDocuments.VerifiedDate = dr["VerifiedDate"] != DBNull.Value ? Convert.ToDateTime(dr["VerifiedDate"]) : DateTime.MinValue;
            objInvestorDocuments.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
            objInvestorDocuments.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
            objInvestorDocuments.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objInvestorDocuments.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            objInvestorDocuments.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
            objInvestorDocuments.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
            return objInvestorDocuments;
        }
    }
}
