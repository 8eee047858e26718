/*
 * Moves customer records between the application and SQL Server stored procedures, covering both
 * reads and writes. Every method follows one pattern: build a fresh SqlParameter array into the
 * shared _sqlP field and set the direction of the status or total parameter by its index. It then
 * hands the array to DBAccess by reference and converts the output value read back from _sqlP.
 * Reads return the DataTable from DBAccess.GetDataTable, while writes go through
 * DBAccess.SP_ExecuteScalar and return only the @QStatus number. InsertCustomer alone maps unset
 * entity fields to database NULLs and returns a profile image value through its ref argument.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    public class Customers
    {
        /// <summary>
        /// Shared by every method here to run the stored procedures.
        /// </summary>
        DBAccess _dbAccess = new DBAccess();
        /// <summary>
        /// Reassigned at the start of each method and read again after the database call, so it
        /// only ever describes the latest call on this instance.
        /// </summary>
        SqlParameter[] _sqlP;

        public DataTable GetCustomersList(ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus",SqlDbType.BigInt)                   
                };
                // @QStatus is the only parameter, so it sits at index 0; its BigInt value is
                // narrowed to int when read, and a value outside Int32 range throws
                // OverflowException.
                _sqlP[0].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersGetList", ref _sqlP);
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so a failing call never returns a table or status;
                // callers get the error rather than a default value.
                throw ex;
            }
            return dt;
        }

        public long InsertCustomer(GaltaRel.Entities.Customers objCustomer, ref string ProfileImage)
        {
            long status = 0;
            try
            {
                // Reference-typed fields that are null, DateTime fields equal to DateTime.MinValue
                // and a zero CustomerId all go out as NULL. The booleans and
                // FailedPasswordAttemptCount are value types sent as they are, so false or 0 reach
                // the procedure as real values. Password is passed exactly as the entity holds it.
                // Index 0 must stay @QStatus and index 1 @ProfileImage for the direction settings
                // below.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@ProfileImage", ProfileImage??(object)DBNull.Value),
                    new SqlParameter("@CustomerId", objCustomer.CustomerId==0?DBNull.Value:(object)objCustomer.CustomerId),
                    new SqlParameter("@CustomerNo",objCustomer.CustomerNo??(object)DBNull.Value),
                    new SqlParameter("@Name", objCustomer.Name??(object)DBNull.Value),
                    new SqlParameter("@PhoneNo",objCustomer.PhoneNo??(object)DBNull.Value),
                    new SqlParameter("@WhatsAppNo", objCustomer.WhatsAppNo??(object)DBNull.Value),
                    new SqlParameter("@Email",objCustomer.Email??(object)DBNull.Value),
                    new SqlParameter("@Password", objCustomer.Password??(object)DBNull.Value),
                    new SqlParameter("@Gender",objCustomer.Gender??(object)DBNull.Value),
                    new SqlParameter("@DateOfBirth", objCustomer.DateOfBirth==DateTime.MinValue?DBNull.Value:(object)objCustomer.DateOfBirth),
                    new SqlParameter("@CompanyName", objCustomer.CompanyName??(object)DBNull.Value),
                    new SqlParameter("@BusinessType",objCustomer.BusinessType??(object)DBNull.Value),
                    new SqlParameter("@Address1", objCustomer.Address1??(object)DBNull.Value),
                    new SqlParameter("@Address2",objCustomer.Address2??(object)DBNull.Value),
                    new SqlParameter("@City", objCustomer.City??(object)DBNull.Value),
                    new SqlParameter("@State",objCustomer.State??(object)DBNull.Value),
                    new SqlParameter("@Country",objCustomer.Country??(object)DBNull.Value),
                    new SqlParameter("@ZipCode",objCustomer.ZipCode??(object)DBNull.Value),
                    new SqlParameter("@CitizenShip", objCustomer.CitizenShip??(object)DBNull.Value),
                    new SqlParameter("@PassPortNo", objCustomer.PassPortNo??(object)DBNull.Value),
                    new SqlParameter("@SSNNo",objCustomer.SSNNo??(object)DBNull.Value),
                    new SqlParameter("@DrivingNo", objCustomer.DrivingNo??(object)DBNull.Value),
                    new SqlParameter("@CustomerStatus",objCustomer.CustomerStatus??(object)DBNull.Value),
                    new SqlParameter("@IsActive", objCustomer.IsActive),
                    new SqlParameter("@FailedPasswordAttemptCount", objCustomer.FailedPasswordAttemptCount),
                    new SqlParameter("@IsLockedOut", objCustomer.IsLockedOut),
                    new SqlParameter("@LastPasswordChangedDate", objCustomer.LastPasswordChangedDate==DateTime.MinValue?DBNull.Value:(object)objCustomer.LastPasswordChangedDate),
                    new SqlParameter("@LastLoginDate",objCustomer.LastLoginDate==DateTime.MinValue?DBNull.Value:(object)objCustomer.LastLoginDate),
                    new SqlParameter("@RegistrationDate", objCustomer.RegistrationDate==DateTime.MinValue?DBNull.Value:(object)objCustomer.RegistrationDate),
                    new SqlParameter("@AcceptedDate",objCustomer.AcceptedDate==DateTime.MinValue?DBNull.Value:(object)objCustomer.AcceptedDate),
                    new SqlParameter("@IPAddress", objCustomer.IPAddress??(object)DBNull.Value),
                    new SqlParameter("@DeviceInfo",objCustomer.DeviceInfo??(object)DBNull.Value),
                    new SqlParameter("@TermsConditions",objCustomer.TermsConditions),
                    new SqlParameter("@Comments", objCustomer.Comments??(object)DBNull.Value),                    
                    new SqlParameter("@InsertedBy",objCustomer.InsertedBy??(object)DBNull.Value),
                    new SqlParameter("@UpdatedBy",objCustomer.UpdatedBy??(object)DBNull.Value)
                    
                };
                // @ProfileImage becomes a 256-character NVarChar in/out parameter: the caller's
                // value, or NULL, goes in, and whatever the procedure leaves in it comes back,
                // limited to 256 characters.
                _sqlP[1].SqlDbType = SqlDbType.NVarChar;
                _sqlP[1].Size = 256;
                _sqlP[1].Direction = ParameterDirection.InputOutput;
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomersInsert", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
                // A NULL result is turned into string.Empty, so after a successful call the
                // caller's ProfileImage is never null.
                ProfileImage = _sqlP[1].Value == DBNull.Value ? string.Empty : _sqlP[1].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public DataTable GetCustomersListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Search", Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@PageNo", PageNo),
                    new SqlParameter("@Items", Items),
                    new SqlParameter("@Total",Total)
                };
                // @Total is at index 4 because this list has no customer filter. Its incoming
                // value is not sent once it is marked Output, and the procedure's count comes back
                // through ref Total.
                _sqlP[4].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersGetListByVariable", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[4].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public DataTable GetCustomerById(long CustomerId, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@CustomerId", CustomerId),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                // The CustomerId lookup key is at index 0 and the status at index 1; the BigInt
                // status is narrowed to int when read.
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersGetById", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public DataTable GetPassword(long CustomerId, ref int _QStatus)
        {
            DataTable dt = null;
            try
            {
                // @QStatus is built from the int variable _QStatus, so the (string, object)
                // constructor is chosen and the parameter is typed Int rather than BigInt as in
                // the other methods. Its incoming value is not sent once the parameter is made
                // Output. A literal 0 here would instead bind to the SqlDbType overload.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@CustomerId", CustomerId),
                    new SqlParameter("@QStatus",_QStatus)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersGetPassword", ref _sqlP);
                _QStatus = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public DataTable GetCustomerBySSNNO(string SSNNO, ref int status)
        {
            DataTable dt = null;
            try
            {
                // The SSNNO string is passed unchanged as the lookup key, and the status comes
                // back from @QStatus at index 1.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@SSNNO", SSNNO),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersGetSSNNO", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public long DeleteCustomer(long CustomerId)
        {
            long status = 0;
            try
            {
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@CustomerId", CustomerId),
                    new SqlParameter("@QStatus",SqlDbType.BigInt)
                };
                // The outcome is reported only through @QStatus at index 1; whatever
                // SP_ExecuteScalar returns is not used.
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomersDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public long UpdateCustomerStatus(long CustomerId, string Status, string UpdatedBy)
        {
            long status = 0;
            try
            {
                // @QStatus sits at index 1 between the inputs, which is why the direction is set
                // on _sqlP[1]; Status and UpdatedBy are passed as given.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@CustomerId", CustomerId),
                    new SqlParameter("@QStatus",SqlDbType.BigInt),
                    new SqlParameter("@Status", Status),
                    new SqlParameter("@UpdatedBy", UpdatedBy)
                };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("CustomersUpdateStatus", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public DataTable CustomersExportExcel(string Search, string Sort, ref int Total)
        {
            DataTable dt = null;
            try
            {
                // Takes the same filter and sort inputs as the paged list but sends no PageNo or
                // Items, so the procedure chooses the rows without paging arguments. @Total at
                // index 2 is returned through ref Total.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@Search",Search),
                    new SqlParameter("@Sort",Sort),
                    new SqlParameter("@Total",Total)
                };
                _sqlP[2].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("CustomersExportExcel", ref _sqlP);
                Total = Convert.ToInt32(_sqlP[2].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
    }
}
