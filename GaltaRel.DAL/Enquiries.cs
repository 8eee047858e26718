using System;
using System.Data;
using System.Data.SqlClient;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Contact-form enquiries.
    /// </summary>
    public class Enquiries
    {
        /// <summary>
        /// Every method replaces and then reads this shared array, so calls on one instance must
        /// not overlap.
        /// </summary>
        private SqlParameter[] _sqlP;
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// EnquiryId is the id in and out: 0 (sent as DBNull) inserts a new open enquiry (status 1)
        /// and hands back its id; an existing id updates that enquiry (2); an unknown id answers 0
        /// and hands back 0. The id comes from the caller's argument, not from the entity, so a
        /// bound form field cannot turn an insert into an update of another enquiry.
        /// </summary>
        public long InsertEnquiries(Entities.Enquiries objEnquiries, ref long EnquiryId)
        {
            long output = 0;
            try
            {
                // Index 0 is @QStatus and index 1 @EnquiryId; the reads below use those positions.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@EnquiryId", EnquiryId == 0 ? DBNull.Value : (object)EnquiryId),
                    new SqlParameter("@Name", (object)objEnquiries.Name ?? DBNull.Value),
                    new SqlParameter("@Email", (object)objEnquiries.Email ?? DBNull.Value),
                    new SqlParameter("@Subject", (object)objEnquiries.Subject ?? DBNull.Value),
                    new SqlParameter("@Description", (object)objEnquiries.Description ?? DBNull.Value),
                    new SqlParameter("@PhoneNo", (object)objEnquiries.PhoneNo ?? DBNull.Value),
                    new SqlParameter("@Field1", (object)objEnquiries.Field1 ?? DBNull.Value),
                    new SqlParameter("@Field2", (object)objEnquiries.Field2 ?? DBNull.Value)
                };
                _sqlP[0].Direction = ParameterDirection.Output;
                _sqlP[1].SqlDbType = SqlDbType.BigInt;
                _sqlP[1].Direction = ParameterDirection.InputOutput;

                _dbAccess.SP_ExecuteScalar("EnquiriesInsert", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
                EnquiryId = _sqlP[1].Value != null && _sqlP[1].Value != DBNull.Value ? Convert.ToInt64(_sqlP[1].Value) : 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public long DeleteEnquiry(long EnquiryId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@EnquiryId", EnquiryId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("EnquiriesDelete", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// Toggles the enquiry's IsActive (open / closed). Status 1 when found, else 0.
        /// </summary>
        public long UpdateEnquiriesStatus(long EnquiryId)
        {
            long output = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@EnquiryId", EnquiryId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                _dbAccess.SP_ExecuteScalar("EnquiriesUpdateStatus", ref _sqlP);
                output = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return output;
        }

        public DataTable GetEnquiriesList(ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                _sqlP[0].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("EnquiriesGetList", ref _sqlP);
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        public DataTable GetEnquiryById(long EnquiryId, ref int status)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@EnquiryId", EnquiryId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("EnquiriesGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// One page of enquiries filtered by Search and by the InsertedTime day range FromDate /
        /// ToDate ("yyyy-MM-dd" or "dd/MM/yyyy"; null or empty = open). Enquiries carry no event, so
        /// EventId is ignored. Total is overwritten with the matching count.
        /// </summary>
        public DataTable GetEnquiriesListByVariable(long EventId, string FromDate, string ToDate, string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable objData = null;
            try
            {
                _sqlP = new SqlParameter[8]
                {
                    new SqlParameter("@EventId", EventId),
                    new SqlParameter("@FromDate", (object)FromDate ?? DBNull.Value),
                    new SqlParameter("@ToDate", (object)ToDate ?? DBNull.Value),
                    new SqlParameter("@Search", (object)Search ?? DBNull.Value),
                    new SqlParameter("@Sort", (object)Sort ?? DBNull.Value),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    //Output
                    new SqlParameter("@Total", Total)
                };
                // Index 7 must stay the position of @Total.
                _sqlP[7].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("EnquiriesGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[7].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }
    }
}
