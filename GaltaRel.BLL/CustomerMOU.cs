using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the customer MOU data layer: write methods hand its long result straight back
    /// (insert: 1 inserted, 2 updated, 0 not done; status change and delete: 1 found, 0 not), and
    /// rows, which carry the owner's Name and Email, are mapped to Entities.CustomerMOU.
    /// </summary>
    public class CustomerMOU
    {
        GaltaRel.DAL.CustomerMOU _CustomerMOU = new GaltaRel.DAL.CustomerMOU();

        #region "Insert/Update/delete"

        /// <summary>
        /// Inserts (Id 0) or updates an MOU. DocumentUrl goes in as the upload's extension (or
        /// "NA" without a file) and comes back as the file name to save it under ("" when there
        /// is no file). A null entity returns 0 without a database call.
        /// </summary>
        public long InsertCustomerMOU(GaltaRel.Entities.CustomerMOU objCustomerMOU, ref string DocumentUrl)
        {
            long Status = 0;
            if (objCustomerMOU != null)
            {
                Status = _CustomerMOU.InsertCustomerMOU(objCustomerMOU, ref DocumentUrl);
            }
            return Status;
        }

        /// <summary>
        /// Sets the MOU's status (e.g. "Reject") and rejection reason; 1 when found.
        /// </summary>
        public long UpdateCustomerMOUStatus(long Id, string Status, string UpdatedBy, string RejectionReason)
        {
            return _CustomerMOU.UpdateCustomerMOUStatus(Id, Status, UpdatedBy, RejectionReason);
        }

        /// <summary>
        /// 1 when the MOU was found and deleted. An id of 0 returns 0 without a database call.
        /// </summary>
        public long DeleteCustomerMOU(long Id)
        {
            long Status = 0;
            if (Id != 0)
            {
                Status = _CustomerMOU.DeleteCustomerMOU(Id);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// One page of a customer's MOUs (CustomerId 0: all customers). If a page above 1 comes
        /// back empty, the previous page is fetched once. Total is the count of all matches.
        /// </summary>
        public List<GaltaRel.Entities.CustomerMOU> GetCustomerMOUListByVariable(long CustomerId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtCustomerMOU = _CustomerMOU.GetCustomerMOUListByVariable(CustomerId, Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.CustomerMOU> arCustomerMOU = new List<GaltaRel.Entities.CustomerMOU>();
            if (dtCustomerMOU.Rows.Count == 0 && PageNo > 1)
            {
                dtCustomerMOU = _CustomerMOU.GetCustomerMOUListByVariable(CustomerId, Search, Sort, PageNo - 1, Items, ref Total);
            }
            foreach (DataRow dr in dtCustomerMOU.Rows)
            {
                arCustomerMOU.Add(MapCustomerMOU(dr));
            }
            return arCustomerMOU;
        }

        /// <summary>
        /// Exactly one row fills the entity; otherwise a blank entity with Id 0 comes back.
        /// status is 1 when found, 0 when not.
        /// </summary>
        public GaltaRel.Entities.CustomerMOU GetCustomerMOUListById(long Id, ref int status)
        {
            DataTable dtCustomerMOU = _CustomerMOU.GetCustomerMOUListById(Id, ref status);
            GaltaRel.Entities.CustomerMOU objCustomerMOU = new GaltaRel.Entities.CustomerMOU();
            if (dtCustomerMOU.Rows.Count == 1)
            {
                objCustomerMOU = MapCustomerMOU(dtCustomerMOU.Rows[0]);
            }
            return objCustomerMOU;
        }

        private static GaltaRel.Entities.CustomerMOU MapCustomerMOU(DataRow dr)
        {
            GaltaRel.Entities.CustomerMOU objCustomerMOU = new GaltaRel.Entities.CustomerMOU();
            objCustomerMOU.Id = dr["Id"] != DBNull.Value ? Convert.ToInt64(dr["Id"].ToString()) : 0;
            objCustomerMOU.CustomerId = dr["CustomerId"] != DBNull.Value ? Convert.ToInt64(dr["CustomerId"].ToString()) : 0;
            objCustomerMOU.DocumentUrl = dr["DocumentUrl"] != DBNull.Value ? dr["DocumentUrl"].ToString() : null;
            objCustomerMOU.Status = dr["Status"] != DBNull.Value ? dr["Status"].ToString() : null;
            objCustomerMOU.RejectionReason = dr["RejectionReason"] != DBNull.Value ? dr["RejectionReason"].ToString() : null;
            objCustomerMOU.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
            objCustomerMOU.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
            objCustomerMOU.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objCustomerMOU.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            objCustomerMOU.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
            objCustomerMOU.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
            return objCustomerMOU;
        }

        #endregion
    }
}
