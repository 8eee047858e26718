using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the customer documents data layer: write methods hand its long result straight back
    /// (insert: 1 inserted, 2 updated, 0 not done; status change and delete: 1 found, 0 not), and
    /// rows, which carry the owner's Name and Email, are mapped to Entities.CustomerDocuments.
    /// </summary>
    public class CustomerDocuments
    {
        GaltaRel.DAL.CustomerDocuments _CustomerDocuments = new GaltaRel.DAL.CustomerDocuments();

        #region "Insert/Update/delete"

        /// <summary>
        /// Inserts (DocumentId 0) or updates a document. DocumentUrl goes in as the upload's
        /// extension (or "NA" without a file) and comes back as the file name to save it under
        /// ("" when there is no file). A null entity returns 0 without a database call.
        /// </summary>
        public long InsertCustomerDocuments(GaltaRel.Entities.CustomerDocuments objCustomerDocuments, ref string DocumentUrl)
        {
            long Status = 0;
            if (objCustomerDocuments != null)
            {
                Status = _CustomerDocuments.InsertCustomerDocuments(objCustomerDocuments, ref DocumentUrl);
            }
            return Status;
        }

        /// <summary>
        /// Sets the document's status (e.g. "Reject") and rejection reason; 1 when found.
        /// </summary>
        public long UpdateCustomerDocumentsStatus(long DocumentId, string Status, string UpdatedBy, string RejectionReason)
        {
            return _CustomerDocuments.UpdateCustomerDocumentsStatus(DocumentId, Status, UpdatedBy, RejectionReason);
        }

        /// <summary>
        /// 1 when the document was found and deleted. An id of 0 returns 0 without a database call.
        /// </summary>
        public long DeleteCustomerDocuments(long DocumentId)
        {
            long Status = 0;
            if (DocumentId != 0)
            {
                Status = _CustomerDocuments.DeleteCustomerDocuments(DocumentId);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// One page of a customer's documents (CustomerId 0: all customers). If a page above 1
        /// comes back empty, the previous page is fetched once. Total is the count of all matches.
        /// </summary>
        public List<GaltaRel.Entities.CustomerDocuments> GetCustomerDocumentsListByVariable(long CustomerId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtCustomerDocuments = _CustomerDocuments.GetCustomerDocumentsListByVariable(CustomerId, Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.CustomerDocuments> arCustomerDocuments = new List<GaltaRel.Entities.CustomerDocuments>();
            if (dtCustomerDocuments.Rows.Count == 0 && PageNo > 1)
            {
                dtCustomerDocuments = _CustomerDocuments.GetCustomerDocumentsListByVariable(CustomerId, Search, Sort, PageNo - 1, Items, ref Total);
            }
            foreach (DataRow dr in dtCustomerDocuments.Rows)
            {
                arCustomerDocuments.Add(MapCustomerDocument(dr));
            }
            return arCustomerDocuments;
        }

        /// <summary>
        /// Exactly one row fills the entity; otherwise a blank entity with DocumentId 0 comes back.
        /// status is 1 when found, 0 when not.
        /// </summary>
        public GaltaRel.Entities.CustomerDocuments GetCustomerDocumentsListById(long DocumentId, ref int status)
        {
            DataTable dtCustomerDocuments = _CustomerDocuments.GetCustomerDocumentsListById(DocumentId, ref status);
            GaltaRel.Entities.CustomerDocuments objCustomerDocuments = new GaltaRel.Entities.CustomerDocuments();
            if (dtCustomerDocuments.Rows.Count == 1)
            {
                objCustomerDocuments = MapCustomerDocument(dtCustomerDocuments.Rows[0]);
            }
            return objCustomerDocuments;
        }

        private static GaltaRel.Entities.CustomerDocuments MapCustomerDocument(DataRow dr)
        {
            GaltaRel.Entities.CustomerDocuments objCustomerDocuments = new GaltaRel.Entities.CustomerDocuments();
            objCustomerDocuments.DocumentId = dr["DocumentId"] != DBNull.Value ? Convert.ToInt64(dr["DocumentId"].ToString()) : 0;
            objCustomerDocuments.CustomerId = dr["CustomerId"] != DBNull.Value ? Convert.ToInt64(dr["CustomerId"].ToString()) : 0;
            objCustomerDocuments.DocumentName = dr["DocumentName"] != DBNull.Value ? dr["DocumentName"].ToString() : null;
            objCustomerDocuments.DocumentUrl = dr["DocumentUrl"] != DBNull.Value ? dr["DocumentUrl"].ToString() : null;
            objCustomerDocuments.DocumentStatus = dr["DocumentStatus"] != DBNull.Value ? dr["DocumentStatus"].ToString() : null;
            objCustomerDocuments.RejectionReason = dr["RejectionReason"] != DBNull.Value ? dr["RejectionReason"].ToString() : null;
            objCustomerDocuments.AdminComments = dr["AdminComments"] != DBNull.Value ? dr["AdminComments"].ToString() : null;
            objCustomerDocuments.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
            objCustomerDocuments.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
            objCustomerDocuments.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objCustomerDocuments.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            objCustomerDocuments.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
            objCustomerDocuments.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
            return objCustomerDocuments;
        }

        #endregion
    }
}
