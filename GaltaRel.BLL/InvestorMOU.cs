using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Business wrapper over the data-layer InvestorMOU class, which keeps both the MOU files and
    /// the wire-transfer receipts of investors: writes go straight through, reads map DataTable
    /// rows to Entities.InvestorMOU column by column.
    /// </summary>
    public class InvestorMOU
    {
        GaltaRel.DAL.InvestorMOU _InvestorMOU = new GaltaRel.DAL.InvestorMOU();

        #region "Insert/Update/delete"

        /// <summary>
        /// MOU upload: 1 inserted, 2 updated, 0 failed. DocumentUrl goes in as the file's
        /// extension (or "NA" for no file) and comes back as the name to save the file under.
        /// </summary>
        public long InsertInvestorMOU(GaltaRel.Entities.InvestorMOU objInvestorMOU, ref string DocumentUrl)
        {
            long Status = 0;
            if (objInvestorMOU != null)
            {
                Status = _InvestorMOU.InsertInvestorMOU(objInvestorMOU, ref DocumentUrl);
            }
            return Status;
        }

        /// <summary>
        /// Wire-transfer upload, same contract as InsertInvestorMOU.
        /// </summary>
        public long InvestorWireInsert(GaltaRel.Entities.InvestorMOU objInvestorMOU, ref string DocumentUrl)
        {
            long Status = 0;
            if (objInvestorMOU != null)
            {
                Status = _InvestorMOU.InvestorWireInsert(objInvestorMOU, ref DocumentUrl);
            }
            return Status;
        }

        public long UpdateInvestorMOUStatus(long Id, string Status, string UpdatedBy, string RejectionReason)
        {
            return _InvestorMOU.UpdateInvestorMOUStatus(Id, Status, UpdatedBy, RejectionReason);
        }

        /// <summary>
        /// An id of 0 is not sent to the data layer and gives 0.
        /// </summary>
        public long DeleteInvestorMOU(long Id)
        {
            long Status = 0;
            if (Id != 0)
            {
                Status = _InvestorMOU.DeleteInvestorMOU(Id);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// One page of an investor's MOU files; an empty page above 1 falls back to the previous one.
        /// </summary>
        public List<GaltaRel.Entities.InvestorMOU> GetInvestorMOUListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtInvestorMOU = _InvestorMOU.GetInvestorMOUListByVariable(InvestorId, Search, Sort, PageNo, Items, ref Total);
            if (dtInvestorMOU.Rows.Count == 0 && PageNo > 1)
            {
                dtInvestorMOU = _InvestorMOU.GetInvestorMOUListByVariable(InvestorId, Search, Sort, PageNo - 1, Items, ref Total);
            }
            return MapInvestorMOUList(dtInvestorMOU);
        }

        /// <summary>
        /// One page of an investor's wire-transfer receipts; an empty page above 1 falls back to the
        /// previous one.
        /// </summary>
        public List<GaltaRel.Entities.InvestorMOU> GetInvestorWireListByVariable(long InvestorId, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtInvestorMOU = _InvestorMOU.GetInvestorWireListByVariable(InvestorId, Search, Sort, PageNo, Items, ref Total);
            if (dtInvestorMOU.Rows.Count == 0 && PageNo > 1)
            {
                dtInvestorMOU = _InvestorMOU.GetInvestorWireListByVariable(InvestorId, Search, Sort, PageNo - 1, Items, ref Total);
            }
            return MapInvestorMOUList(dtInvestorMOU);
        }

        /// <summary>
        /// The MOU or wire row with its investor's Name and Email, or null when it does not exist
        /// (status 0).
        /// </summary>
        public GaltaRel.Entities.InvestorMOU GetInvestorMOUListById(long Id, ref int status)
        {
            DataTable dtInvestorMOU = _InvestorMOU.GetInvestorMOUListById(Id, ref status);
            if (dtInvestorMOU.Rows.Count != 1)
            {
                return null;
            }
            return MapInvestorMOU(dtInvestorMOU.Rows[0]);
        }

        #endregion

        private static List<GaltaRel.Entities.InvestorMOU> MapInvestorMOUList(DataTable dtInvestorMOU)
        {
            List<GaltaRel.Entities.InvestorMOU> lstInvestorMOU = new List<GaltaRel.Entities.InvestorMOU>();
            foreach (DataRow dr in dtInvestorMOU.Rows)
            {
                lstInvestorMOU.Add(MapInvestorMOU(dr));
            }
            return lstInvestorMOU;
        }

        private static GaltaRel.Entities.InvestorMOU MapInvestorMOU(DataRow dr)
        {
            GaltaRel.Entities.InvestorMOU objInvestorMOU = new GaltaRel.Entities.InvestorMOU();
            objInvestorMOU.Id = dr["Id"] != DBNull.Value ? Convert.ToInt64(dr["Id"]) : 0;
            objInvestorMOU.InvestorId = dr["InvestorId"] != DBNull.Value ? Convert.ToInt64(dr["InvestorId"]) : 0;
            objInvestorMOU.DocumentUrl = dr["DocumentUrl"] != DBNull.Value ? dr["DocumentUrl"].ToString() : null;
            objInvestorMOU.Status = dr["Status"] != DBNull.Value ? dr["Status"].ToString() : null;
            objInvestorMOU.RejectionReason = dr["RejectionReason"] != DBNull.Value ? dr["RejectionReason"].ToString() : null;
            objInvestorMOU.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
            objInvestorMOU.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
            objInvestorMOU.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objInvestorMOU.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            objInvestorMOU.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
            objInvestorMOU.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
            return objInvestorMOU;
        }
    }
}
