/*
 * Turns CustomerStatus data-access calls into business-layer results. Write operations go to a
 * single GaltaRel.DAL.CustomerStatus instance, and only delete and insert are guarded. Reads
 * convert the DataTable that layer returns into lists or single GaltaRel.Entities.CustomerStatus
 * objects. Every column is checked for DBNull before conversion, so a null becomes 0, null, false
 * or DateTime.MinValue instead of throwing. The paged read retries one page lower when the
 * requested page is empty, and the by-id read fills the entity only when exactly one row comes
 * back.
 */
using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    public class CustomerStatus
    {
        /// <summary>
        /// Created along with the BLL object and used by every method, so all calls through one
        /// CustomerStatus instance share the same data-access object.
        /// </summary>
        GaltaRel.DAL.CustomerStatus _CustomerStatus = new GaltaRel.DAL.CustomerStatus();
        #region "Insert/Update/delete"

        /// <summary>
        /// this Function is Used to Delete  CustomerStatus Details using DAL Method 
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public long DeleteCustomerStatus(long Id)
        {
            // Stays 0 when Id is 0, so a zero id returns 0 without reaching the data layer.
            long Status = 0;
            if (Id != 0)
            {
                Status = _CustomerStatus.DeleteCustomerStatus(Id);
            }
            return Status;
        }

        /// <summary>
        /// This function is Used to Insert   CustomerStatus  Details using DAL Method 
        /// </summary>
        /// <param name="objCustomerStatus"></param>
        /// <returns></returns>
        public long InsertCustomerStatus(GaltaRel.Entities.CustomerStatus objCustomerStatus)
        {
            // Returns 0 without calling the data layer when objCustomerStatus is null; otherwise
            // the result is whatever the data layer returns.
            long Status = 0;
            if (objCustomerStatus != null)
            {
                Status = _CustomerStatus.InsertCustomerStatus(objCustomerStatus);
            }
            return Status;
        }

        /// <summary>
        /// Passed straight through with no check on Id, unlike delete, so a zero Id still reaches
        /// the data layer.
        /// </summary>
        public long UpdateCustomerStatusStatus(long Id)
        {
            return _CustomerStatus.UpdateCustomerStatusStatus(Id);
        }
        /// <summary>
        /// Id and OrderNo go to the data layer unchanged; no range or duplicate check is made here.
        /// </summary>
        public long CustomerStatusUpdateOrderBy(long Id, long OrderNo)
        {
            return _CustomerStatus.CustomerStatusUpdateOrderBy(Id, OrderNo);
        }

        #endregion

        #region "Select"
        public List<GaltaRel.Entities.CustomerStatus> GetCustomerStatusListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtCustomerStatus = _CustomerStatus.GetCustomerStatusListByVariable(Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.CustomerStatus> arCustomerStatus = new List<GaltaRel.Entities.CustomerStatus>();
            // When the requested page is empty and lies past the first, the previous page is
            // fetched instead. For example, PageNo 3 with no rows left reloads page 2. Total is
            // passed by ref again, so the caller sees the second call's value. Only one step back
            // is taken, so if page 2 is also empty the list comes back empty.
            if (dtCustomerStatus.Rows.Count == 0 && PageNo > 1)
            {
                dtCustomerStatus = _CustomerStatus.GetCustomerStatusListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }
            if (dtCustomerStatus.Rows.Count != 0)
            {

                foreach (DataRow dr in dtCustomerStatus.Rows)
                {
                    GaltaRel.Entities.CustomerStatus objCustomerStatus = new GaltaRel.Entities.CustomerStatus();
                    // Values are converted from their string form to Int64 or Int32; RId and
                    // OrderNo are filled here but not by the other two reads.
                    objCustomerStatus.RId = dr["RId"] != DBNull.Value ? Convert.ToInt64(dr["RId"].ToString()) : 0;
                    objCustomerStatus.Id = dr["Id"] != DBNull.Value ? Convert.ToInt32(dr["Id"].ToString()) : 0;
                    objCustomerStatus.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
                    objCustomerStatus.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
                    objCustomerStatus.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    // A null UpdatedDate becomes DateTime.MinValue, which callers can test for in
                    // place of null.
                    objCustomerStatus.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    objCustomerStatus.OrderNo = dr["OrderNo"] != DBNull.Value ? Convert.ToInt32(dr["OrderNo"].ToString()) : 0;

                    arCustomerStatus.Add(objCustomerStatus);
                }
            }
            return arCustomerStatus;
        }

        public GaltaRel.Entities.CustomerStatus GetCustomerStatusListById(long Id, ref int status)
        {
            DataTable dtCustomerStatus = _CustomerStatus.GetCustomerStatusListById(Id, ref status);
            var objCustomerStatus = new GaltaRel.Entities.CustomerStatus();
            // Zero rows or more than one row leave the new entity with its default values, so
            // callers always get a non-null object back, even on a miss.
            if (dtCustomerStatus.Rows.Count == 1)
            {
                // RId and OrderNo are not set here, so they keep their defaults on the returned
                // entity.
                objCustomerStatus.Id = (dtCustomerStatus.Rows[0]["Id"] != DBNull.Value ? Convert.ToInt32(dtCustomerStatus.Rows[0]["Id"].ToString()) : 0);
                objCustomerStatus.Name = (dtCustomerStatus.Rows[0]["Name"] != DBNull.Value ? Convert.ToString(dtCustomerStatus.Rows[0]["Name"]) : null);
                objCustomerStatus.IsActive = (dtCustomerStatus.Rows[0]["IsActive"] != DBNull.Value ? Convert.ToBoolean(dtCustomerStatus.Rows[0]["IsActive"]) : false);
                objCustomerStatus.UpdatedBy = (dtCustomerStatus.Rows[0]["UpdatedBy"] != DBNull.Value ? dtCustomerStatus.Rows[0]["UpdatedBy"].ToString() : null);
                objCustomerStatus.UpdatedDate = (dtCustomerStatus.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dtCustomerStatus.Rows[0]["UpdatedDate"]) : DateTime.MinValue);
            }
            return objCustomerStatus;
        }

        public List<GaltaRel.Entities.CustomerStatus> GetCustomerStatusList(ref int status)
        {
            List<GaltaRel.Entities.CustomerStatus> arCustomerStatus = new List<GaltaRel.Entities.CustomerStatus>();
            // Fetches all rows with no paging; status is handed to the data layer by ref and holds
            // whatever that call leaves in it.
            DataTable dtCustomerStatus = _CustomerStatus.GetCustomerStatusList(ref status);
            if (dtCustomerStatus.Rows.Count != 0)
            {

                foreach (DataRow dr in dtCustomerStatus.Rows)
                {
                    GaltaRel.Entities.CustomerStatus objCustomerStatus = new GaltaRel.Entities.CustomerStatus();
                    // Maps the same columns as the by-id read, leaving RId and OrderNo at their
                    // defaults.
                    objCustomerStatus.Id = dr["Id"] != DBNull.Value ? Convert.ToInt32(dr["Id"].ToString()) : 0;
                    objCustomerStatus.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
                    objCustomerStatus.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
                    objCustomerStatus.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    objCustomerStatus.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    arCustomerStatus.Add(objCustomerStatus);
                }
            }
            return arCustomerStatus;
        }
        #endregion
    }
}
