using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the customer data layer: write methods hand its long result straight back
    /// (1 inserted, 2 updated, 3 e-mail or SSN already used by another customer, 0 not done), and
    /// DataTable rows are mapped to Entities.Customers column by column.
    /// </summary>
    public class Customers
    {
        GaltaRel.DAL.Customers _Customers = new GaltaRel.DAL.Customers();

        #region "Insert/Update/delete"

        /// <summary>
        /// Inserts (CustomerId 0) or updates a customer. ProfileImage goes in as the upload's
        /// extension (or "NA" without a file) and comes back as the file name to save it under
        /// ("" when there is no file). A null entity returns 0 without a database call.
        /// </summary>
        public long InsertCustomers(GaltaRel.Entities.Customers objCustomers, ref string ProfileImage)
        {
            long Status = 0;
            if (objCustomers != null)
            {
                Status = _Customers.InsertCustomer(objCustomers, ref ProfileImage);
            }
            return Status;
        }

        /// <summary>
        /// Sets the customer's workflow status (e.g. "Login Approved", "MOU Sent"); 1 when found.
        /// </summary>
        public long UpdateCustomerStatus(long CustomerId, string Status, string UpdatedBy)
        {
            return _Customers.UpdateCustomerStatus(CustomerId, Status, UpdatedBy);
        }

        /// <summary>
        /// Deletes the customer with its documents and MOUs; 1 when found. An id of 0 returns 0
        /// without a database call.
        /// </summary>
        public long DeleteCustomers(long CustomerId)
        {
            long Status = 0;
            if (CustomerId != 0)
            {
                Status = _Customers.DeleteCustomer(CustomerId);
            }
            return Status;
        }

        #endregion

        #region "Select"

        /// <summary>
        /// One page of customers. If a page above 1 comes back empty (for example after its last
        /// row was deleted), the previous page is fetched once. Total is the count of all matches.
        /// </summary>
        public List<GaltaRel.Entities.Customers> GetCustomersListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dtCustomers = _Customers.GetCustomersListByVariable(Search, Sort, PageNo, Items, ref Total);
            List<GaltaRel.Entities.Customers> arCustomers = new List<GaltaRel.Entities.Customers>();
            if (dtCustomers.Rows.Count == 0 && PageNo > 1)
            {
                dtCustomers = _Customers.GetCustomersListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }
            foreach (DataRow dr in dtCustomers.Rows)
            {
                arCustomers.Add(MapCustomer(dr));
            }
            return arCustomers;
        }

        /// <summary>
        /// Exactly one row fills the entity; otherwise a blank entity with CustomerId 0 comes back.
        /// status is 1 when found, 0 when not.
        /// </summary>
        public GaltaRel.Entities.Customers GetCustomerById(long CustomerId, ref int status)
        {
            DataTable dtCustomers = _Customers.GetCustomerById(CustomerId, ref status);
            GaltaRel.Entities.Customers objCustomers = new GaltaRel.Entities.Customers();
            if (dtCustomers.Rows.Count == 1)
            {
                objCustomers = MapCustomer(dtCustomers.Rows[0]);
            }
            return objCustomers;
        }

        /// <summary>
        /// Same rule as GetCustomerById, looking the customer up by SSN number.
        /// </summary>
        public GaltaRel.Entities.Customers GetCustomerBySSNNO(string SSNNO, ref int status)
        {
            DataTable dtCustomers = _Customers.GetCustomerBySSNNO(SSNNO, ref status);
            GaltaRel.Entities.Customers objCustomers = new GaltaRel.Entities.Customers();
            if (dtCustomers.Rows.Count == 1)
            {
                objCustomers = MapCustomer(dtCustomers.Rows[0]);
            }
            return objCustomers;
        }

        /// <summary>
        /// Maps one customer row: DBNull text becomes null, a DBNull flag false, a DBNull number 0
        /// and a DBNull date DateTime.MinValue.
        /// </summary>
        private static GaltaRel.Entities.Customers MapCustomer(DataRow dr)
        {
            GaltaRel.Entities.Customers objCustomers = new GaltaRel.Entities.Customers();
            objCustomers.CustomerId = dr["CustomerId"] != DBNull.Value ? Convert.ToInt64(dr["CustomerId"].ToString()) : 0;
            objCustomers.CustomerNo = dr["CustomerNo"] != DBNull.Value ? dr["CustomerNo"].ToString() : null;
            objCustomers.Name = dr["Name"] != DBNull.Value ? dr["Name"].ToString() : null;
            objCustomers.PhoneNo = dr["PhoneNo"] != DBNull.Value ? dr["PhoneNo"].ToString() : null;
            objCustomers.WhatsAppNo = dr["WhatsAppNo"] != DBNull.Value ? dr["WhatsAppNo"].ToString() : null;
            objCustomers.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
            objCustomers.Password = dr["Password"] != DBNull.Value ? dr["Password"].ToString() : null;
            objCustomers.Gender = dr["Gender"] != DBNull.Value ? dr["Gender"].ToString() : null;
            objCustomers.DateOfBirth = dr["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["DateOfBirth"]) : DateTime.MinValue;
            objCustomers.CompanyName = dr["CompanyName"] != DBNull.Value ? dr["CompanyName"].ToString() : null;
            objCustomers.BusinessType = dr["BusinessType"] != DBNull.Value ? dr["BusinessType"].ToString() : null;
            objCustomers.Address1 = dr["Address1"] != DBNull.Value ? dr["Address1"].ToString() : null;
            objCustomers.Address2 = dr["Address2"] != DBNull.Value ? dr["Address2"].ToString() : null;
            objCustomers.City = dr["City"] != DBNull.Value ? dr["City"].ToString() : null;
            objCustomers.State = dr["State"] != DBNull.Value ? dr["State"].ToString() : null;
            objCustomers.Country = dr["Country"] != DBNull.Value ? dr["Country"].ToString() : null;
            objCustomers.ZipCode = dr["ZipCode"] != DBNull.Value ? dr["ZipCode"].ToString() : null;
            objCustomers.CitizenShip = dr["CitizenShip"] != DBNull.Value ? dr["CitizenShip"].ToString() : null;
            objCustomers.PassPortNo = dr["PassPortNo"] != DBNull.Value ? dr["PassPortNo"].ToString() : null;
            objCustomers.SSNNo = dr["SSNNo"] != DBNull.Value ? dr["SSNNo"].ToString() : null;
            objCustomers.DrivingNo = dr["DrivingNo"] != DBNull.Value ? dr["DrivingNo"].ToString() : null;
            objCustomers.ProfileImage = dr["ProfileImage"] != DBNull.Value ? dr["ProfileImage"].ToString() : null;
            objCustomers.CustomerStatus = dr["CustomerStatus"] != DBNull.Value ? dr["CustomerStatus"].ToString() : null;
            objCustomers.IsActive = dr["IsActive"] != DBNull.Value ? Convert.ToBoolean(dr["IsActive"]) : false;
            objCustomers.FailedPasswordAttemptCount = dr["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dr["FailedPasswordAttemptCount"].ToString()) : 0;
            objCustomers.IsLockedOut = dr["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dr["IsLockedOut"]) : false;
            objCustomers.LastPasswordChangedDate = dr["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dr["LastPasswordChangedDate"]) : DateTime.MinValue;
            objCustomers.LastLoginDate = dr["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dr["LastLoginDate"]) : DateTime.MinValue;
            objCustomers.RegistrationDate = dr["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dr["RegistrationDate"]) : DateTime.MinValue;
            objCustomers.AcceptedDate = dr["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dr["AcceptedDate"]) : DateTime.MinValue;
            objCustomers.IPAddress = dr["IPAddress"] != DBNull.Value ? dr["IPAddress"].ToString() : null;
            objCustomers.DeviceInfo = dr["DeviceInfo"] != DBNull.Value ? dr["DeviceInfo"].ToString() : null;
            objCustomers.TermsConditions = dr["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dr["TermsConditions"]) : false;
            objCustomers.Comments = dr["Comments"] != DBNull.Value ? dr["Comments"].ToString() : null;
            objCustomers.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
            objCustomers.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
            objCustomers.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
            objCustomers.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
            return objCustomers;
        }

        #endregion
    }
}
