/*
 * Business-layer wrapper around GaltaRel.DAL.InvestorStatus, built the same way as the
 * customer-status class. Writes are forwarded to one data-access instance, with delete ignoring a
 * zero id and insert ignoring null. Reads map each DataTable row to a
 * GaltaRel.Entities.InvestorStatus, replacing DBNull with 0, null, false or DateTime.MinValue. The
 * paged read falls back one page when the requested page is empty, and the by-id read only fills
 * the entity when exactly one row is returned.
 */
using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    public class InvestorStatus
    {
        /// <summary>
        /// Shared by every method of this instance, so one InvestorStatus BLL object always talks
        /// to the same data-access object.
        /// </summary>
        GaltaRel.DAL.InvestorStatus _InvestorStatus = new GaltaRel.DAL.InvestorStatus();
        #region "Insert/Update/delete"

        /// <summary>
        /// this Function is Used to Delete  InvestorStatus Details using DAL Method 
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public long DeleteInvestorStatus(long Id)
        {
            // Returned unchanged as 0 when Id is 0; the data layer is not called in that case.
            long Status = 0;
            if (Id != 0)
            {
                Status = _InvestorStatus.DeleteInvestorStatus(Id);
            }
            return Status;
        }

        /// <summary>
        /// This function is Used to Insert   InvestorStatus  Details using DAL Method 
        /// </summary>
        /// <param name="objInvestorStatus"></param>
        /// <returns></returns>
        public long InsertInvestorStatus(GaltaRel.Entities.InvestorStatus objInvestorStatus)
        {
            // A null objInvestorStatus returns 0 and never reaches the data layer.
            long Status = 0;
            if (objInvestorStatus != null)
            {
                Status = _InvestorStatus.InsertInvestorStatus(objInvestorStatus);
            }
            return Status;
        }

        /// <summary>
        /// No guard on Id; the value and the result pass straight through.
        /// </summary>
        public long UpdateInvestorStatusStatus(long Id)
        {
            return _InvestorStatus.UpdateInvestorStatusStatus(Id);
        }
        /// <summary>
        /// Forwards the new position as given; any checks on OrderNo happen outside this method.
        /// </summary>
        public long InvestorStatusUpdateOrderBy(long Id, long OrderNo)
        {
            return _InvestorStatus.InvestorStatusUpdateOrderBy(Id, OrderNo);
        }

        #endregion

        #region "Select"
        public List<GaltaRel.Entities.InvestorStatus> GetInvestorStatusListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtInvestorStatus = _InvestorStatus.GetInvestorStatusListByVariable(Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.InvestorStatus> arInvestorStatus = new List<GaltaRel.Entities.InvestorStatus>();
            // An empty result for a page above 1 triggers one retry at PageNo - 1. For example, if
            // page 4 is requested and its last row was removed, page 3 is returned. Total is
            // refreshed by the second call through ref.
            if (dtInvestorStatus.Rows.Count == 0 && PageNo > 1)
            {
                dtInvestorStatus = _InvestorStatus.GetInvestorStatusListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }
            if (dtInvestorStatus.Rows.Count != 0)
            {

                foreach (DataRow dr in dtInvestorStatus.Rows)
                {
                    GaltaRel.Entities.InvestorStatus objInvestorStatus = new GaltaRel.Entities.InvestorStatus();
                    // RId and OrderNo are only mapped in this paged read; each column is parsed
                    // from its string form when not DBNull.
                    objInvestorStatus.RId = dr["RId"] != DBNull.Value ? Convert.ToInt64(dr["RId"].ToString()) : 0;
                    objInvestorStatus.Id = dr["Id"] != DBNull.Value ? Convert.ToInt32(dr["Id"].ToString()) : 0;
                    objInvestorStatus.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
                    objInvestorStatus.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
                    objInvestorStatus.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    // DBNull dates map to DateTime.MinValue rather than throwing in
                    // Convert.ToDateTime.
                    objInvestorStatus.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    objInvestorStatus.OrderNo = dr["OrderNo"] != DBNull.Value ? Convert.ToInt32(dr["OrderNo"].ToString()) : 0;

                    arInvestorStatus.Add(objInvestorStatus);
                }
            }
            return arInvestorStatus;
        }

        public GaltaRel.Entities.InvestorStatus GetInvestorStatusListById(long Id, ref int status)
        {
            DataTable dtInvestorStatus = _InvestorStatus.GetInvestorStatusListById(Id, ref status);
            var objInvestorStatus = new GaltaRel.Entities.InvestorStatus();
            // Unless exactly one row comes back, the entity keeps its defaults, so callers receive
            // a non-null object either way.
            if (dtInvestorStatus.Rows.Count == 1)
            {
                // RId and OrderNo are left unset by this lookup.
                objInvestorStatus.Id = (dtInvestorStatus.Rows[0]["Id"] != DBNull.Value ? Convert.ToInt32(dtInvestorStatus.Rows[0]["Id"].ToString()) : 0);
                objInvestorStatus.Name = (dtInvestorStatus.Rows[0]["Name"] != DBNull.Value ? Convert.ToString(dtInvestorStatus.Rows[0]["Name"]) : null);
                objInvestorStatus.IsActive = (dtInvestorStatus.Rows[0]["IsActive"] != DBNull.Value ? Convert.ToBoolean(dtInvestorStatus.Rows[0]["IsActive"]) : false);
                objInvestorStatus.UpdatedBy = (dtInvestorStatus.Rows[0]["UpdatedBy"] != DBNull.Value ? dtInvestorStatus.Rows[0]["UpdatedBy"].ToString() : null);
                objInvestorStatus.UpdatedDate = (dtInvestorStatus.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dtInvestorStatus.Rows[0]["UpdatedDate"]) : DateTime.MinValue);
            }
            return objInvestorStatus;
        }

        public List<GaltaRel.Entities.InvestorStatus> GetInvestorStatusList(ref int status)
        {
            List<GaltaRel.Entities.InvestorStatus> arInvestorStatus = new List<GaltaRel.Entities.InvestorStatus>();
            // Unpaged read of every row; status is passed by ref to the data layer and returned to
            // the caller as that call leaves it.
            DataTable dtInvestorStatus = _InvestorStatus.GetInvestorStatusList(ref status);
            if (dtInvestorStatus.Rows.Count != 0)
            {

                foreach (DataRow dr in dtInvestorStatus.Rows)
                {
                    GaltaRel.Entities.InvestorStatus objInvestorStatus = new GaltaRel.Entities.InvestorStatus();
                    // Same column set as the by-id lookup, without RId or OrderNo.
                    objInvestorStatus.Id = dr["Id"] != DBNull.Value ? Convert.ToInt32(dr["Id"].ToString()) : 0;
                    objInvestorStatus.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
                    objInvestorStatus.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
                    objInvestorStatus.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    objInvestorStatus.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    arInvestorStatus.Add(objInvestorStatus);
                }
            }
            return arInvestorStatus;
        }
        #endregion
    }
}
