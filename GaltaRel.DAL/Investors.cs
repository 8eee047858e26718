/*
 * Data access for investor records, carried out entirely through named stored procedures reached
 * via DBAccess. Read methods send a key, such as an id, email, SSN or search text, and return the
 * rows as a DataTable (one method returns a DataSet) plus a status or total. Write methods copy
 * fields from an Entities.Investors object into parameters and return a numeric status. Each call
 * follows the same order: put a fresh SqlParameter array into the shared _sqlP field, mark the
 * status or total entry as Output, run the procedure, then read that entry back by its index.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Unset values follow one convention across the write methods: a null reference, an InvestorId
    /// of 0 and a DateTime equal to DateTime.MinValue are all sent as DBNull.Value, so the
    /// procedure receives SQL NULL. What a given status number means is decided by each stored
    /// procedure, not here.
    /// </summary>
    public class Investors
    {
        /// <summary>
        /// Holds only the parameters of the most recent call. Each method overwrites it with a new
        /// array, passes it by ref to DBAccess, and then reads its output entry back from this same
        /// field. Because every method shares it, that read-back has to finish before another
        /// method on the same instance replaces the array, or the index would land in the wrong
        /// call's parameters.
        /// </summary>
        SqlParameter[] _sqlP;
        /// <summary>
        /// Created by the field initializer when the instance is constructed, before the empty
        /// constructor body runs, and reused by every call made on this instance.
        /// </summary>
        DBAccess _dbAccess = new DBAccess();
        /// <summary>
        /// Needs no setup beyond the two field initializers above.
        /// </summary>
        public Investors()
        { }

        public DataTable GetInvestorsList(ref int status)
        {
            DataTable dt = null;
            try
            {
                // @QStatus is built with a type only and no value, which is enough because an
                // Output parameter sends nothing to the server.
                _sqlP = new SqlParameter[] { new SqlParameter("@QStatus", SqlDbType.BigInt) };
                // This has to be set before the call. A parameter left as Input would not have the
                // value the procedure assigns copied back into Value.
                _sqlP[0].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsGetList", ref _sqlP);
                // The BigInt output is narrowed with Convert.ToInt32, which throws
                // OverflowException when the value does not fit an int; for example 3000000000
                // would throw. If the procedure leaves the output unassigned, Value is DBNull and
                // Convert throws InvalidCastException rather than returning 0.
                status = Convert.ToInt32(_sqlP[0].Value);

            }
            catch (Exception ex)
            {
                // Any failure in building the parameters, running the procedure or converting the
                // status reaches the caller as an exception, so no partial table is ever returned.
                throw ex;
            }

            // dt is null only if GetDataTable returned null; the failure paths above throw instead
            // of reaching this return.
            return dt;
        }

        public long UpdateInvestor(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The declared length 26 must equal the number of initializers or the code will
                // not compile, so adding or removing a parameter means changing the number as
                // well. Each value is cast to object so the conditional has a single type
                // alongside DBNull. Nulls are swapped for DBNull.Value because ADO.NET treats a
                // parameter whose Value is a null reference as not supplied. For example,
                // InvestorId 0 is sent as NULL and 42 as 42. @QStatus is declared Int here rather
                // than BigInt, and its direction is set inside the initializer.
                _sqlP = new SqlParameter[26]
                { new SqlParameter("@QStatus", SqlDbType.Int) { Direction = ParameterDirection.Output },
                new SqlParameter("@InvestorId", (objInvestor.InvestorId == 0 ? DBNull.Value : (object)objInvestor.InvestorId)),
                new SqlParameter("@InvestorNo", (objInvestor.InvestorNo == null ? DBNull.Value : (object)objInvestor.InvestorNo)),
                new SqlParameter("@FirstName", (objInvestor.FirstName == null ? DBNull.Value : (object)objInvestor.FirstName)),
                new SqlParameter("@LastName", (objInvestor.LastName == null ? DBNull.Value : (object)objInvestor.LastName)),
                new SqlParameter("@Email", (objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                new SqlParameter("@PhoneNo", (objInvestor.PhoneNo == null ? DBNull.Value : (object)objInvestor.PhoneNo)),
                new SqlParameter("@WhatsAppNo", (objInvestor.WhatsAppNo == null ? DBNull.Value : (object)objInvestor.WhatsAppNo)),
                new SqlParameter("@Password", (objInvestor.Password == null ? DBNull.Value : (object)objInvestor.Password)),
                new SqlParameter("@DateOfBirth", (objInvestor.DateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.DateOfBirth)),
                new SqlParameter("@PassPortNo", (objInvestor.PassPortNo == null ? DBNull.Value : (object)objInvestor.PassPortNo)),
                new SqlParameter("@SSNNo", (objInvestor.SSNNo == null ? DBNull.Value : (object)objInvestor.SSNNo)),
                new SqlParameter("@DrivingNo", (objInvestor.DrivingNo == null ? DBNull.Value : (object)objInvestor.DrivingNo)),
                new SqlParameter("@Quantity", (objInvestor.Quantity == null ? DBNull.Value : (object)objInvestor.Quantity)),
                new SqlParameter("@USDAmount", (objInvestor.USDAmount == null ? DBNull.Value : (object)objInvestor.USDAmount)),
                new SqlParameter("@InvestType", (objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                new SqlParameter("@LegalFirstName", (objInvestor.LegalFirstName == null ? DBNull.Value : (object)objInvestor.LegalFirstName)),
                new SqlParameter("@LegalLastName", (objInvestor.LegalLastName == null ? DBNull.Value : (object)objInvestor.LegalLastName)),
                new SqlParameter("@MyselfAddress1", (objInvestor.MyselfAddress1 == null ? DBNull.Value : (object)objInvestor.MyselfAddress1)),
                new SqlParameter("@MyselfAddress2", (objInvestor.MyselfAddress2 == null ? DBNull.Value : (object)objInvestor.MyselfAddress2)),
                new SqlParameter("@MyselfCity", (objInvestor.MyselfCity == null ? DBNull.Value : (object)objInvestor.MyselfCity)),
                new SqlParameter("@MyselfState", (objInvestor.MyselfState == null ? DBNull.Value : (object)objInvestor.MyselfState)),
                new SqlParameter("@MyselfCountry", (objInvestor.MyselfCountry == null ? DBNull.Value : (object)objInvestor.MyselfCountry)),
                new SqlParameter("@MyselfZipCode", (objInvestor.MyselfZipCode == null ? DBNull.Value : (object)objInvestor.MyselfZipCode)),
                new SqlParameter("@PaymentType", (objInvestor.PaymentType == null ? DBNull.Value : (object)objInvestor.PaymentType)),
                new SqlParameter("@UpdatedBy", (objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                 };
                // The scalar value this call returns is discarded; the result comes back only
                // through the output parameter.
                _dbAccess.SP_ExecuteScalar("UpdateInvestorsForm", ref _sqlP);
                // Index 0 is @QStatus, so moving it within the array means changing this index
                // too. Convert.ToInt64 widens the Int output without loss but throws
                // InvalidCastException if it comes back as DBNull.
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception)
            {
                // The caught exception propagates to the caller, and status is never returned on
                // that path.
                throw;
            }
            return status;
        }

        /// <summary>
        /// Runs a search-and-page query: Search and Sort go as given, and PageNo and Items select
        /// the page. Total returns the count the procedure reports. Search or Sort passed as null
        /// are not converted to DBNull, so ADO.NET treats that parameter as not supplied.
        /// </summary>
        public DataTable GetInvestorsListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            DataTable dt = null;
            try
            {
                // @Total is built from the int variable Total, so overload resolution picks
                // SqlParameter(string, object) and the type is inferred as Int. A literal 0 in
                // that position would bind to the SqlDbType overload instead. The array order puts
                // @Total at index 4.
                _sqlP = new SqlParameter[] { new SqlParameter("@Search", Search), new SqlParameter("@Sort", Sort), new SqlParameter("@PageNo", PageNo), new SqlParameter("@Items", Items), new SqlParameter("@Total", Total) };
                // Once @Total becomes Output, the value it was constructed with is no longer sent,
                // so the caller's incoming Total has no effect on the query.
                _sqlP[4].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsGetListByVariable", ref _sqlP);
                // Total is overwritten only after GetDataTable succeeds. The conversion throws if
                // the output is DBNull.
                Total = Convert.ToInt32(_sqlP[4].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }
        /// <summary>
        /// Get Investor by Id
        /// </summary>
        public DataTable GetInvestorById(long InvestorId, ref int status)
        {
            DataTable dt = null;
            try
            {
                // The long InvestorId is boxed through the object overload, so the parameter type
                // is inferred as BigInt.
                _sqlP = new SqlParameter[] { new SqlParameter("@InvestorId", InvestorId), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsGetById", ref _sqlP);
                // A BigInt status outside the int range makes Convert.ToInt32 throw
                // OverflowException instead of returning a truncated value.
                status = Convert.ToInt32(_sqlP[1].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Used In password recovery
        /// </summary>
        public DataTable GetPassword(long InvestorId, ref int _QStatus)
        {
            DataTable dt = null;
            try
            {
                // @QStatus is built from the int variable _QStatus, so its type is inferred as Int
                // rather than BigInt as in the neighbouring lookups. Its incoming value is not
                // sent once the direction becomes Output.
                _sqlP = new SqlParameter[] { new SqlParameter("@InvestorId", InvestorId), new SqlParameter("@QStatus", _QStatus) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsGetPassword", ref _sqlP);
                // _QStatus is replaced with the procedure's value only after a successful call, so
                // a caller that reads it after an exception sees its own original value.
                _QStatus = Convert.ToInt32(_sqlP[1].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Get Investor by SSNNO
        /// </summary>
        public DataTable GetInvestorBySSNNO(string SSNNO, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@SSNNO", SSNNO), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                // As with the other lookups, an exception from GetDataTable skips the status
                // assignment below.
                dt = _dbAccess.GetDataTable("InvestorsGetSSNNO", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Delete Investor
        /// </summary>
        public long DeleteInvestor(long InvestorId)
        {
            long status = 0;
            try
            {
                // @InvestorId goes first, so the output @QStatus sits at index 1 and is read back
                // from there.
                _sqlP = new SqlParameter[] { new SqlParameter("@InvestorId", InvestorId), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorsDelete", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sets an investor's Status text through InvestorsUpdateStatus, recording UpdatedBy, and
        /// returns the procedure's status. Status and UpdatedBy are passed without DBNull mapping,
        /// so a null there is sent as not supplied.
        /// </summary>
        public long UpdateInvestorStatus(long InvestorId, string Status, string UpdatedBy)
        {
            long status = 0;
            try
            {
                // @QStatus is the second of four entries, which is why both the direction and the
                // read-back below use index 1.
                _sqlP = new SqlParameter[] { new SqlParameter("@InvestorId", InvestorId), new SqlParameter("@QStatus", SqlDbType.BigInt), new SqlParameter("@Status", Status), new SqlParameter("@UpdatedBy", UpdatedBy) };
                _sqlP[1].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("InvestorsUpdateStatus", ref _sqlP);
                status = Convert.ToInt64(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Returns the unpaged result of InvestorsExportExcel for the same Search and Sort inputs
        /// used by the paged search, together with the total through Total.
        /// </summary>
        public DataTable InvestorsExportExcel(string Search, string Sort, ref int Total)
        {
            DataTable dt = null;
            try
            {
                // @Total is inferred as Int from the int variable and sits at index 2.
                _sqlP = new SqlParameter[] { new SqlParameter("@Search", Search), new SqlParameter("@Sort", Sort), new SqlParameter("@Total", Total) };
                _sqlP[2].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsExportExcel", ref _sqlP);
                // Total is written only after a successful call, and a DBNull output makes the
                // conversion throw.
                Total = Convert.ToInt32(_sqlP[2].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Creates a signup record through FEInvestorsInsertSignup from the basic identity and
        /// contact fields plus InsertedBy and UpdatedBy. It returns the BigInt status at index 0.
        /// </summary>
        public long InsertInvestorSignup(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The explicit length 10 must match the ten initializers. An InvestorId of 0 goes
                // as NULL, so a caller without an id yet can leave it at its default.
                _sqlP = new SqlParameter[10]
                {   new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@InvestorId",(objInvestor.InvestorId == 0 ? DBNull.Value : (object)objInvestor.InvestorId)),
                    new SqlParameter("@InvestorNo", (objInvestor.InvestorNo == null ? DBNull.Value : (object)objInvestor.InvestorNo)),
                    new SqlParameter("@FirstName",(objInvestor.FirstName == null ? DBNull.Value : (object)objInvestor.FirstName)),
                    new SqlParameter("@LastName",(objInvestor.LastName == null ? DBNull.Value : (object)objInvestor.LastName)),
                    new SqlParameter("@PhoneNo",(objInvestor.PhoneNo == null ? DBNull.Value : (object)objInvestor.PhoneNo)),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@Password",(objInvestor.Password == null ? DBNull.Value : (object)objInvestor.Password)),
                    new SqlParameter("@InsertedBy",(objInvestor.InsertedBy == null ? DBNull.Value : (object)objInvestor.InsertedBy)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                // @QStatus is created without a direction, so it has to be switched to Output
                // here, before the call.
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsInsertSignup", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        /// <summary>
        /// Sends Quantity and USDAmount for the investor matched by Email to
        /// FEInvesmentAmountUpdate and returns the BigInt status.
        /// </summary>
        public long UpdateInvestmentAmount(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // Quantity and USDAmount become NULL when they compare equal to null; otherwise
                // they are boxed and their SQL type is inferred from the runtime value.
                _sqlP = new SqlParameter[5]
                {   new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@Quantity", (objInvestor.Quantity == null ? DBNull.Value : (object)objInvestor.Quantity)),
                    new SqlParameter("@USDAmount",(objInvestor.USDAmount == null ? DBNull.Value : (object)objInvestor.USDAmount)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvesmentAmountUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the corporation, signing-person and beneficial-owner details to
        /// FEInvestorsCorporationUpdate for the investor identified by Email, and returns the
        /// BigInt status from index 0.
        /// </summary>
        public long UpdateInvestorsCorporation(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The 33 entries must match the declared length. SigningDateOfBirth and
                // BeneficialDateOfBirth equal to DateTime.MinValue, the default of an unset
                // DateTime, go as NULL. A SQL datetime parameter could not hold that value.
                _sqlP = new SqlParameter[33]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@CorporationName",(objInvestor.CorporationName == null ? DBNull.Value : (object)objInvestor.CorporationName)),
                    new SqlParameter("@CorporationAddress1",(objInvestor.CorporationAddress1 == null ? DBNull.Value : (object)objInvestor.CorporationAddress1)),
                    new SqlParameter("@CorporationAddress2",(objInvestor.CorporationAddress2 == null ? DBNull.Value : (object)objInvestor.CorporationAddress2)),
                    new SqlParameter("@CorporationCity",(objInvestor.CorporationCity == null ? DBNull.Value : (object)objInvestor.CorporationCity)),
                    new SqlParameter("@CorporationState",(objInvestor.CorporationState == null ? DBNull.Value : (object)objInvestor.CorporationState)),
                    new SqlParameter("@CorporationCountry",(objInvestor.CorporationCountry == null ? DBNull.Value : (object)objInvestor.CorporationCountry)),
                    new SqlParameter("@CorporationZipCode",(objInvestor.CorporationZipCode == null ? DBNull.Value : (object)objInvestor.CorporationZipCode)),
                    new SqlParameter("@EmployeeIdentityNo",(objInvestor.EmployeeIdentityNo == null ? DBNull.Value : (object)objInvestor.EmployeeIdentityNo)),
                    new SqlParameter("@SigningPosition",(objInvestor.SigningPosition == null ? DBNull.Value : (object)objInvestor.SigningPosition)),
                    new SqlParameter("@SigningFirstName",(objInvestor.SigningFirstName == null ? DBNull.Value : (object)objInvestor.SigningFirstName)),
                    new SqlParameter("@SigningLastName",(objInvestor.SigningLastName == null ? DBNull.Value : (object)objInvestor.SigningLastName)),
                    new SqlParameter("@SigningAddress1",(objInvestor.SigningAddress1 == null ? DBNull.Value : (object)objInvestor.SigningAddress1)),
                    new SqlParameter("@SigningAddress2",(objInvestor.SigningAddress2 == null ? DBNull.Value : (object)objInvestor.SigningAddress2)),
                    new SqlParameter("@SigningCity",(objInvestor.SigningCity == null ? DBNull.Value : (object)objInvestor.SigningCity)),
                    new SqlParameter("@SigningState",(objInvestor.SigningState == null ? DBNull.Value : (object)objInvestor.SigningState)),
                    new SqlParameter("@SigningCountry",(objInvestor.SigningCountry == null ? DBNull.Value : (object)objInvestor.SigningCountry)),
                    new SqlParameter("@SigningZipCode",(objInvestor.SigningZipCode == null ? DBNull.Value : (object)objInvestor.SigningZipCode)),
                    new SqlParameter("@SigningDateOfBirth",(objInvestor.SigningDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.SigningDateOfBirth)),
                    new SqlParameter("@SigningPhoneNo",(objInvestor.SigningPhoneNo == null ? DBNull.Value : (object)objInvestor.SigningPhoneNo)),
                    new SqlParameter("@BeneficialFirstName",(objInvestor.BeneficialFirstName == null ? DBNull.Value : (object)objInvestor.BeneficialFirstName)),
                    new SqlParameter("@BeneficialLastName",(objInvestor.BeneficialLastName== null ? DBNull.Value : (object)objInvestor.BeneficialLastName)),
                    new SqlParameter("@BeneficialAddress1",(objInvestor.BeneficialAddress1== null ? DBNull.Value : (object)objInvestor.BeneficialAddress1)),
                    new SqlParameter("@BeneficialAddress2",(objInvestor.BeneficialAddress2== null ? DBNull.Value : (object)objInvestor.BeneficialAddress2)),
                    new SqlParameter("@BeneficialCity",(objInvestor.BeneficialCity== null ? DBNull.Value : (object)objInvestor.BeneficialCity)),
                    new SqlParameter("@BeneficialState",(objInvestor.BeneficialState== null ? DBNull.Value : (object)objInvestor.BeneficialState)),
                    new SqlParameter("@BeneficialCountry",(objInvestor.BeneficialCountry== null ? DBNull.Value : (object)objInvestor.BeneficialCountry)),
                    new SqlParameter("@BeneficialZipCode",(objInvestor.BeneficialZipCode== null ? DBNull.Value : (object)objInvestor.BeneficialZipCode)),
                    new SqlParameter("@BeneficialDateOfBirth",(objInvestor.BeneficialDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.BeneficialDateOfBirth)),
                    new SqlParameter("@BeneficialPhoneNo",(objInvestor.BeneficialPhoneNo== null ? DBNull.Value : (object)objInvestor.BeneficialPhoneNo)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsCorporationUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the IRA block, including IRACheckbox, and the individual-holder block to
        /// FEInvestorsIRAUpdate, keyed by Email, and returns the BigInt status.
        /// </summary>
        public long UpdateInvestorsIRA(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // Twenty-seven entries. IndividualDateOfBirth is the only DateTime here and
                // follows the MinValue-to-NULL rule; every other field maps a null reference to
                // NULL.
                _sqlP = new SqlParameter[27]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@IRADetails",(objInvestor.IRADetails == null ? DBNull.Value : (object)objInvestor.IRADetails)),
                    new SqlParameter("@IRAName",(objInvestor.IRAName == null ? DBNull.Value : (object)objInvestor.IRAName)),
                    new SqlParameter("@IRAEmail",(objInvestor.IRAEmail == null ? DBNull.Value : (object)objInvestor.IRAEmail)),
                    new SqlParameter("@IRAAddress1",(objInvestor.IRAAddress1 == null ? DBNull.Value : (object)objInvestor.IRAAddress1)),
                    new SqlParameter("@IRAAddress2",(objInvestor.IRAAddress2 == null ? DBNull.Value : (object)objInvestor.IRAAddress2)),
                    new SqlParameter("@IRACity",(objInvestor.IRACity == null ? DBNull.Value : (object)objInvestor.IRACity)),
                    new SqlParameter("@IRAState",(objInvestor.IRAState == null ? DBNull.Value : (object)objInvestor.IRAState)),
                    new SqlParameter("@IRACountry",(objInvestor.IRACountry == null ? DBNull.Value : (object)objInvestor.IRACountry)),
                    new SqlParameter("@IRAZipCode",(objInvestor.IRAZipCode == null ? DBNull.Value : (object)objInvestor.IRAZipCode)),
                    new SqlParameter("@IRAEmployeeNo",(objInvestor.IRAEmployeeNo == null ? DBNull.Value : (object)objInvestor.IRAEmployeeNo)),
                    new SqlParameter("@IRAAccountNo",(objInvestor.IRAAccountNo == null ? DBNull.Value : (object)objInvestor.IRAAccountNo)),
                    new SqlParameter("@IRACheckbox",(objInvestor.IRACheckbox == null ? DBNull.Value : (object)objInvestor.IRACheckbox)),
                    new SqlParameter("@IndividualFirstName",(objInvestor.IndividualFirstName == null ? DBNull.Value : (object)objInvestor.IndividualFirstName)),
                    new SqlParameter("@IndividualLastName",(objInvestor.IndividualLastName == null ? DBNull.Value : (object)objInvestor.IndividualLastName)),
                    new SqlParameter("@IndividualEmail",(objInvestor.IndividualEmail == null ? DBNull.Value : (object)objInvestor.IndividualEmail)),
                    new SqlParameter("@IndividualAddress1",(objInvestor.IndividualAddress1 == null ? DBNull.Value : (object)objInvestor.IndividualAddress1)),
                    new SqlParameter("@IndividualAddress2",(objInvestor.IndividualAddress2 == null ? DBNull.Value : (object)objInvestor.IndividualAddress2)),
                    new SqlParameter("@IndividualCity",(objInvestor.IndividualCity == null ? DBNull.Value : (object)objInvestor.IndividualCity)),
                    new SqlParameter("@IndividualState",(objInvestor.IndividualState == null ? DBNull.Value : (object)objInvestor.IndividualState)),
                    new SqlParameter("@IndividualCountry",(objInvestor.IndividualCountry == null ? DBNull.Value : (object)objInvestor.IndividualCountry)),
                    new SqlParameter("@IndividualZipCode",(objInvestor.IndividualZipCode == null ? DBNull.Value : (object)objInvestor.IndividualZipCode)),
                    new SqlParameter("@IndividualDateOfBirth",(objInvestor.IndividualDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.IndividualDateOfBirth)),
                    new SqlParameter("@IndividualPhoneNo",(objInvestor.IndividualPhoneNo == null ? DBNull.Value : (object)objInvestor.IndividualPhoneNo)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                // Output is set after construction and must stay at index 0 to agree with the
                // read-back two lines below.
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsIRAUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the joint-holding type, primary holder and joint holder details to
        /// FEInvestorsJointUpdate, keyed by Email, and returns the BigInt status.
        /// </summary>
        public long UpdateInvestorsJoint(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The SQL parameter names are spelled @Jiont... while the properties are Joint...;
                // the string names are what the procedure receives, so they are the ones to keep
                // in step with it. Both DateOfBirth and JointDateOfBirth go as NULL when they
                // equal DateTime.MinValue.
                _sqlP = new SqlParameter[23]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@JiontHoldingType",(objInvestor.JointHoldingType == null ? DBNull.Value : (object)objInvestor.JointHoldingType)),
                    new SqlParameter("@PrimaryFirstName",(objInvestor.PrimaryFirstName == null ? DBNull.Value : (object)objInvestor.PrimaryFirstName)),
                    new SqlParameter("@PrimaryLastName",(objInvestor.PrimaryLastName == null ? DBNull.Value : (object)objInvestor.PrimaryLastName)),
                    new SqlParameter("@PrimaryAddress1",(objInvestor.PrimaryAddress1 == null ? DBNull.Value : (object)objInvestor.PrimaryAddress1)),
                    new SqlParameter("@PrimaryAddress2",(objInvestor.PrimaryAddress2 == null ? DBNull.Value : (object)objInvestor.PrimaryAddress2)),
                    new SqlParameter("@PrimaryCity",(objInvestor.PrimaryCity == null ? DBNull.Value : (object)objInvestor.PrimaryCity)),
                    new SqlParameter("@PrimaryState",(objInvestor.PrimaryState == null ? DBNull.Value : (object)objInvestor.PrimaryState)),
                    new SqlParameter("@PrimaryCountry",(objInvestor.PrimaryCountry == null ? DBNull.Value : (object)objInvestor.PrimaryCountry)),
                    new SqlParameter("@PrimaryZipCode",(objInvestor.PrimaryZipCode == null ? DBNull.Value : (object)objInvestor.PrimaryZipCode)),
                    new SqlParameter("@DateOfBirth",(objInvestor.DateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.DateOfBirth)),
                    new SqlParameter("@JiontFirstName",(objInvestor.JointFirstName == null ? DBNull.Value : (object)objInvestor.JointFirstName)),
                    new SqlParameter("@JiontLastName",(objInvestor.JointLastName == null ? DBNull.Value : (object)objInvestor.JointLastName)),
                    new SqlParameter("@JiontAddress1",(objInvestor.JointAddress1 == null ? DBNull.Value : (object)objInvestor.JointAddress1)),
                    new SqlParameter("@JiontAddress2",(objInvestor.JointAddress2 == null ? DBNull.Value : (object)objInvestor.JointAddress2)),
                    new SqlParameter("@JiontCity",(objInvestor.JointCity == null ? DBNull.Value : (object)objInvestor.JointCity)),
                    new SqlParameter("@JiontState",(objInvestor.JointState == null ? DBNull.Value : (object)objInvestor.JointState)),
                    new SqlParameter("@JiontCountry",(objInvestor.JointCountry == null ? DBNull.Value : (object)objInvestor.JointCountry)),
                    new SqlParameter("@JiontZipCode",(objInvestor.JointZipCode == null ? DBNull.Value : (object)objInvestor.JointZipCode)),
                    new SqlParameter("@JiontDateOfBirth",(objInvestor.JointDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.JointDateOfBirth)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                // The status is the only value read back; every other entry of the 23-element
                // array is input only.
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsJointUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the personal legal name, address, DateOfBirth and SSNNo to
        /// FEInvestorsMySelfUpdate, keyed by Email, and returns the BigInt status.
        /// </summary>
        public long UpdateInvestorsMySelf(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // Fourteen entries, with @SSNNo placed last; its position does not affect the
                // read-back, which uses only index 0.
                _sqlP = new SqlParameter[14]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@LegalFirstName",(objInvestor.LegalFirstName == null ? DBNull.Value : (object)objInvestor.LegalFirstName)),
                    new SqlParameter("@LegalLastName",(objInvestor.LegalLastName == null ? DBNull.Value : (object)objInvestor.LegalLastName)),
                    new SqlParameter("@MyselfAddress1",(objInvestor.MyselfAddress1 == null ? DBNull.Value : (object)objInvestor.MyselfAddress1)),
                    new SqlParameter("@MyselfAddress2",(objInvestor.MyselfAddress2 == null ? DBNull.Value : (object)objInvestor.MyselfAddress2)),
                    new SqlParameter("@MyselfCity",(objInvestor.MyselfCity == null ? DBNull.Value : (object)objInvestor.MyselfCity)),
                    new SqlParameter("@MyselfState",(objInvestor.MyselfState == null ? DBNull.Value : (object)objInvestor.MyselfState)),
                    new SqlParameter("@MyselfCountry",(objInvestor.MyselfCountry == null ? DBNull.Value : (object)objInvestor.MyselfCountry)),
                    new SqlParameter("@MyselfZipCode",(objInvestor.MyselfZipCode == null ? DBNull.Value : (object)objInvestor.MyselfZipCode)),
                    new SqlParameter("@DateOfBirth",(objInvestor.DateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.DateOfBirth)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy)),
                    new SqlParameter("@SSNNo",(objInvestor.SSNNo == null ? DBNull.Value : (object)objInvestor.SSNNo))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsMySelfUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Calls FEInvestorsUpdateDocument with Email, UpdatedBy and NewProfileFirstName, and
        /// returns the BigInt status. It sends no document content, only these three values.
        /// </summary>
        public long FEInvestorsLawyerDocument(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The array length of 4 counts the output @QStatus plus the three inputs.
                _sqlP = new SqlParameter[4]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy)),
                    new SqlParameter("@NewProfileFirstName",(objInvestor.NewProfileFirstName == null ? DBNull.Value : (object)objInvestor.NewProfileFirstName))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsUpdateDocument", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Records PaymentType and TermsConditions for the investor matched by Email through
        /// FEInvestorsUpdatePaymentConformation, and returns the BigInt status.
        /// </summary>
        public long FEInvestorsUpdatePaymentConformation(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // TermsConditions is the one value passed without DBNull mapping, so whatever the
                // property holds is sent as it is. The trailing comma after the last initializer
                // is allowed by C# and does not add a sixth element.
                _sqlP = new SqlParameter[5]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy)),
                    new SqlParameter("@PaymentType",(objInvestor.PaymentType == null ? DBNull.Value : (object)objInvestor.PaymentType)),
                    new SqlParameter("@TermsConditions",(objInvestor.TermsConditions)),
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsUpdatePaymentConformation", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the NewProfile name, address and date of birth to FEInvestorsNewProfileUpdate,
        /// keyed by Email, and returns the BigInt status.
        /// </summary>
        public long UpdateInvestorsNewProfile(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // Thirteen entries. NewProfileDateOfBirth equal to DateTime.MinValue is sent as
                // NULL.
                _sqlP = new SqlParameter[13]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@NewProfileFirstName",(objInvestor.NewProfileFirstName == null ? DBNull.Value : (object)objInvestor.NewProfileFirstName)),
                    new SqlParameter("@NewProfileLastName",(objInvestor.NewProfileLastName == null ? DBNull.Value : (object)objInvestor.NewProfileLastName)),
                    new SqlParameter("@NewProfileAddress1",(objInvestor.NewProfileAddress1 == null ? DBNull.Value : (object)objInvestor.NewProfileAddress1)),
                    new SqlParameter("@NewProfileAddress2",(objInvestor.NewProfileAddress2 == null ? DBNull.Value : (object)objInvestor.NewProfileAddress2)),
                    new SqlParameter("@NewProfileCity",(objInvestor.NewProfileCity == null ? DBNull.Value : (object)objInvestor.NewProfileCity)),
                    new SqlParameter("@NewProfileState",(objInvestor.NewProfileState == null ? DBNull.Value : (object)objInvestor.NewProfileState)),
                    new SqlParameter("@NewProfileCountry",(objInvestor.NewProfileCountry == null ? DBNull.Value : (object)objInvestor.NewProfileCountry)),
                    new SqlParameter("@NewProfileZipCode",(objInvestor.NewProfileZipCode == null ? DBNull.Value : (object)objInvestor.NewProfileZipCode)),
                    new SqlParameter("@NewProfileDateOfBirth",(objInvestor.NewProfileDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.NewProfileDateOfBirth)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsNewProfileUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Sends the trust details and the signing trustee's details to FEInvestorsTrustUpdate,
        /// keyed by Email, and returns the BigInt status.
        /// </summary>
        public long UpdateInvestorsTrust(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // Twenty-two entries, with two DateTime fields, TrustDate and
                // SigningTrusteeDateOfBirth; either one goes as NULL when it equals
                // DateTime.MinValue.
                _sqlP = new SqlParameter[22]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InvestType",(objInvestor.InvestType == null ? DBNull.Value : (object)objInvestor.InvestType)),
                    new SqlParameter("@TrustName",(objInvestor.TrustName == null ? DBNull.Value : (object)objInvestor.TrustName)),
                    new SqlParameter("@TrustDate",(objInvestor.TrustDate == DateTime.MinValue ? DBNull.Value : (object)objInvestor.TrustDate)),
                    new SqlParameter("@TrustAddress1",(objInvestor.TrustAddress1 == null ? DBNull.Value : (object)objInvestor.TrustAddress1)),
                    new SqlParameter("@TrustAddress2",(objInvestor.TrustAddress2 == null ? DBNull.Value : (object)objInvestor.TrustAddress2)),
                    new SqlParameter("@TrustCity",(objInvestor.TrustCity == null ? DBNull.Value : (object)objInvestor.TrustCity)),
                    new SqlParameter("@TrustState",(objInvestor.TrustState == null ? DBNull.Value : (object)objInvestor.TrustState)),
                    new SqlParameter("@TrustCountry",(objInvestor.TrustCountry == null ? DBNull.Value : (object)objInvestor.TrustCountry)),
                    new SqlParameter("@TrustZipCode",(objInvestor.TrustZipCode == null ? DBNull.Value : (object)objInvestor.TrustZipCode)),
                    new SqlParameter("@SigningTrusteeFirstName",(objInvestor.SigningTrusteeFirstName == null ? DBNull.Value : (object)objInvestor.SigningTrusteeFirstName)),
                    new SqlParameter("@SigningTrusteeLastName",(objInvestor.SigningTrusteeLastName == null ? DBNull.Value : (object)objInvestor.SigningTrusteeLastName)),
                    new SqlParameter("@SigningTrusteeAddress1",(objInvestor.SigningTrusteeAddress1 == null ? DBNull.Value : (object)objInvestor.SigningTrusteeAddress1)),
                    new SqlParameter("@SigningTrusteeAddress2",(objInvestor.SigningTrusteeAddress2 == null ? DBNull.Value : (object)objInvestor.SigningTrusteeAddress2)),
                    new SqlParameter("@SigningTrusteeCity",(objInvestor.SigningTrusteeCity == null ? DBNull.Value : (object)objInvestor.SigningTrusteeCity)),
                    new SqlParameter("@SigningTrusteeState",(objInvestor.SigningTrusteeState == null ? DBNull.Value : (object)objInvestor.SigningTrusteeState)),
                    new SqlParameter("@SigningTrusteeCountry",(objInvestor.SigningTrusteeCountry == null ? DBNull.Value : (object)objInvestor.SigningTrusteeCountry)),
                    new SqlParameter("@SigningTrusteeZipCode",(objInvestor.SigningTrusteeZipCode == null ? DBNull.Value : (object)objInvestor.SigningTrusteeZipCode)),
                    new SqlParameter("@SigningTrusteeDateOfBirth",(objInvestor.SigningTrusteeDateOfBirth == DateTime.MinValue ? DBNull.Value : (object)objInvestor.SigningTrusteeDateOfBirth)),
                    new SqlParameter("@SigningTrusteePhoneNo",(objInvestor.SigningTrusteePhoneNo == null ? DBNull.Value : (object)objInvestor.SigningTrusteePhoneNo)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                // As in the other write methods, the status at index 0 is the only result; the
                // scalar the procedure returns is not kept.
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInvestorsTrustUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Stores the InvestorConfirmation value for the investor matched by Email through
        /// FEInverstorConformationUpdate, and returns the BigInt status.
        /// </summary>
        public long FEInverstorConformationUpdate(Entities.Investors objInvestor)
        {
            long status = 0;
            try
            {
                // The procedure receives the parameter under the name @InverstorConformation,
                // spelled that way, while the value comes from the property InvestorConfirmation.
                _sqlP = new SqlParameter[4]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@Email",(objInvestor.Email == null ? DBNull.Value : (object)objInvestor.Email)),
                    new SqlParameter("@InverstorConformation",(objInvestor.InvestorConfirmation == null ? DBNull.Value : (object)objInvestor.InvestorConfirmation)),
                    new SqlParameter("@UpdatedBy",(objInvestor.UpdatedBy == null ? DBNull.Value : (object)objInvestor.UpdatedBy))
                    };
                _sqlP[0].Direction = ParameterDirection.Output;
                _dbAccess.SP_ExecuteScalar("FEInverstorConformationUpdate", ref _sqlP);
                status = Convert.ToInt64(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        public DataTable GetInvestorsByEmail(string Email, ref int status)
        {
            DataTable dt = null;
            try
            {
                // A null Email is passed unmapped and so is sent as not supplied rather than as
                // NULL.
                _sqlP = new SqlParameter[] { new SqlParameter("@Email", Email), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("InvestorsGetByEmail", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        public DataTable FEInvestorsGetByEmailandSSNO(string Email, ref int status)
        {
            DataTable dt = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@Email", Email), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                dt = _dbAccess.GetDataTable("FEInvestorsGetByEmailandSSNO", ref _sqlP);
                status = Convert.ToInt32(_sqlP[1].Value);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Runs FEInvestorsGetByEmail and returns its result as a DataSet from GetDataSet rather
        /// than a single DataTable, with the status handled the same way as in the other email
        /// lookups.
        /// </summary>
        public DataSet FEGetInvestorsByEmail(string Email, ref int status)
        {
            DataSet ds = null;
            try
            {
                _sqlP = new SqlParameter[] { new SqlParameter("@Email", Email), new SqlParameter("@QStatus", SqlDbType.BigInt) };
                _sqlP[1].Direction = ParameterDirection.Output;
                ds = _dbAccess.GetDataSet("FEInvestorsGetByEmail", ref _sqlP);
                // The status is read only after GetDataSet returns, and it is narrowed from BigInt
                // to int, so an out-of-range value throws OverflowException.
                status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds;
        }
    }

}
