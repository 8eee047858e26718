/*
 * Connects enquiry handling to GaltaRel.DAL.Enquiries. Insert, delete and status update are
 * forwarded to one shared data-access instance. The three reads turn its DataTable results into
 * GaltaRel.Entities.Enquiries objects. Unlike the status classes, most columns are converted
 * without a DBNull check, and only Field1, Field2 and ChapterName fall back to null. The paged
 * read steps back one page when the requested page is empty, and the by-id read skips the data
 * layer entirely for a zero id.
 */
using System;
using System.Collections.Generic;
using GaltaRel.Entities;
using System.Data;

namespace GaltaRel.BLL
{
    public class Enquiries
    {
        /// <summary>
        /// One data-access object per BLL instance, used by every method below.
        /// </summary>
        GaltaRel.DAL.Enquiries _Enquiries = new GaltaRel.DAL.Enquiries();

        /// <summary>
        /// This function is Used to Insert   Enquiries  Details using DAL Method 
        /// </summary>
        /// <param name="objEnquiries"></param>
        /// <returns></returns>
        public long InsertEnquiries(GaltaRel.Entities.Enquiries objEnquiries,ref long EnquiryId)
        {
            // Stays 0, and EnquiryId is left unchanged, when objEnquiries is null; otherwise both
            // come from the data layer, which receives EnquiryId by ref.
            long status = 0;
            if (objEnquiries != null)
            {
                status = _Enquiries.InsertEnquiries(objEnquiries, ref EnquiryId);
            }
            return status;
        }

        /// <summary>
        /// This function is Used to Delete  Enquiries  Details using DAL Method 
        /// </summary>
        /// <param name="EnquiryId"></param>
        /// <returns></returns>
        public long DeleteEnquiry(long EnquiryId)
        {
            // No zero-id guard here, unlike the status classes' delete, so every value is
            // forwarded.
            return _Enquiries.DeleteEnquiry(EnquiryId);
        }

        public long UpdateEnquiriesStatus(long EnquiryId)
        {
            // Forwards EnquiryId unchanged and returns the data layer's result as is.
            return _Enquiries.UpdateEnquiriesStatus(EnquiryId);
        }

        /// <summary>
        /// This function is Used to Get  Enquiries  Details using DAL Method 
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public List<GaltaRel.Entities.Enquiries> GetEnquiriesList(ref int status)
        {
            List<GaltaRel.Entities.Enquiries> arEnquiries = new List<GaltaRel.Entities.Enquiries>();

            // Reads every enquiry with no paging or filter; status travels to the data layer by
            // ref.
            DataTable dtEnquiries = _Enquiries.GetEnquiriesList(ref status);
            if (dtEnquiries.Rows.Count != 0)
            {

                foreach (DataRow dr in dtEnquiries.Rows)
                {

                    GaltaRel.Entities.Enquiries objEnquiries = new GaltaRel.Entities.Enquiries();

                    // EnquiryId, IsActive and InsertedTime go through Convert without a DBNull
                    // check, so these columns must hold values. The string columns use ToString,
                    // which turns DBNull into an empty string rather than null.
                    objEnquiries.EnquiryId = Convert.ToInt64(dr["EnquiryId"].ToString());
                    objEnquiries.Name = dr["Name"].ToString();
                    objEnquiries.Email = dr["Email"].ToString();
                    objEnquiries.Subject = dr["Subject"].ToString();
                    objEnquiries.Description = dr["Description"].ToString();
                    objEnquiries.PhoneNo = dr["PhoneNo"].ToString();
                    objEnquiries.IsActive = Convert.ToBoolean(dr["IsActive"]);
                    objEnquiries.InsertedTime = Convert.ToDateTime(dr["InsertedTime"].ToString());
                    // Field1 and Field2 are the only columns in this read that map DBNull to null.
                    objEnquiries.Field1= (dr["Field1"] != DBNull.Value) ? dr["Field1"].ToString() : null;
                    objEnquiries.Field2 = (dr["Field2"] != DBNull.Value) ? dr["Field2"].ToString() : null;
                    arEnquiries.Add(objEnquiries);
                }
            }

            return arEnquiries;

        }
        /// <summary>
        /// This function is Used to Get  Enquiries  Details using DAL Method 
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public GaltaRel.Entities.Enquiries GetEnquirysById(long EnquiryId, ref int status)
        {
            // Returned as is when EnquiryId is 0 or the lookup does not give exactly one row, so
            // the caller always gets a non-null object with default fields on a miss.
            GaltaRel.Entities.Enquiries objEnquiries = new GaltaRel.Entities.Enquiries();
            DataTable dtEnquiries = new DataTable();
            // A zero id skips the data layer, leaving status as the caller passed it.
            if (EnquiryId != 0)
            {
                dtEnquiries = _Enquiries.GetEnquiryById(EnquiryId, ref status);

                if (dtEnquiries.Rows.Count == 1)
                {

                    objEnquiries.EnquiryId = Convert.ToInt64(dtEnquiries.Rows[0]["EnquiryId"].ToString());
                    objEnquiries.Name = dtEnquiries.Rows[0]["Name"].ToString();
                    objEnquiries.Email = dtEnquiries.Rows[0]["Email"].ToString();
                    objEnquiries.Description = dtEnquiries.Rows[0]["Description"].ToString();
                    objEnquiries.Subject = dtEnquiries.Rows[0]["Subject"].ToString();
                    objEnquiries.PhoneNo = dtEnquiries.Rows[0]["PhoneNo"].ToString();
                    objEnquiries.IsActive = Convert.ToBoolean(dtEnquiries.Rows[0]["IsActive"]);
                    objEnquiries.InsertedTime = Convert.ToDateTime(dtEnquiries.Rows[0]["InsertedTime"].ToString());
                    objEnquiries.Field1 = (dtEnquiries.Rows[0]["Field1"] != DBNull.Value) ? dtEnquiries.Rows[0]["Field1"].ToString() : null;
                    objEnquiries.Field2 = (dtEnquiries.Rows[0]["Field2"] != DBNull.Value) ? dtEnquiries.Rows[0]["Field2"].ToString() : null;
                }
            }
            return objEnquiries;

        }

        /// <summary>
        /// This function is Used to Get  Enquiries  Details using DAL Method 
        /// </summary>
        /// <returns></returns>
        public List<GaltaRel.Entities.Enquiries> GetEnquiriesListByVariable(long EventId, string FromDate, string ToDate, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            List<GaltaRel.Entities.Enquiries> arEnquiries = new List<GaltaRel.Entities.Enquiries>();
            // EventId and the FromDate and ToDate strings are handed to the data layer as given,
            // with no parsing or range check here.
            DataTable dtEnquiries = _Enquiries.GetEnquiriesListByVariable(EventId,FromDate, ToDate, Search, Sort, PageNo, Items, ref Total);
            // Here the retry fires for any nonzero PageNo, so an empty page 1 is re-requested as
            // page 0, whereas the status classes only step back from pages above 1. Total is
            // overwritten by the second call.
            if (dtEnquiries.Rows.Count == 0 && PageNo != 0)
            {
                dtEnquiries = _Enquiries.GetEnquiriesListByVariable(EventId, FromDate, ToDate, Search, Sort, PageNo-1, Items, ref Total);
            }

            if (dtEnquiries.Rows.Count != 0)
            {

                foreach (DataRow dr in dtEnquiries.Rows)
                {

                    GaltaRel.Entities.Enquiries objEnquiries = new GaltaRel.Entities.Enquiries();

                    // RId is read only by this paged query; like EnquiryId, it is parsed from its
                    // string form with no DBNull check.
                    objEnquiries.RId = Convert.ToInt64(dr["RId"].ToString());
                    objEnquiries.EnquiryId = Convert.ToInt64(dr["EnquiryId"].ToString());
                    objEnquiries.Name = dr["Name"].ToString();
                    objEnquiries.Email = dr["Email"].ToString();
                    objEnquiries.Description = dr["Description"].ToString();
                    objEnquiries.Subject = dr["Subject"].ToString();
                    objEnquiries.PhoneNo = dr["PhoneNo"].ToString();
                    objEnquiries.IsActive = Convert.ToBoolean(dr["IsActive"]);
                    objEnquiries.InsertedTime = Convert.ToDateTime(dr["InsertedTime"].ToString());
                    objEnquiries.Field1 = (dr["Field1"] != DBNull.Value) ? dr["Field1"].ToString() : null;
                    objEnquiries.Field2 = (dr["Field2"] != DBNull.Value) ? dr["Field2"].ToString() : null;
                    // ChapterName is read only by this method; the other two reads leave it unset.
                    objEnquiries.ChapterName = (dr["ChapterName"] != DBNull.Value) ? dr["ChapterName"].ToString() : null;
                    arEnquiries.Add(objEnquiries);
                }
            }

            return arEnquiries;
        }
    }
}
