/*
 * Maps investor records from the data layer into GaltaRel.Entities.Investors objects and passes
 * investor writes down to it. Every method goes through the one GaltaRel.DAL.Investors object held
 * in _Investors. A caller's arguments flow to that object, its DataTable or DataSet flows back,
 * and ref parameters such as status and Total are filled by it and handed on untouched. All write
 * methods except UpdateInvestorStatus skip the data layer and return 0 on a null entity or a zero
 * id. Single-record lookups fill the entity only when exactly one row comes back, and each lookup
 * reads a different set of columns.
 */
using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Keeps no state of its own apart from _Investors. Every call builds new entities and lists,
    /// so nothing returned is cached or shared with a later call. Changing a returned object never
    /// reaches the database unless it is passed back to one of the write methods.
    /// </summary>
    public class Investors
    {
        /// <summary>
        /// Spelled out as GaltaRel.DAL.Investors because inside this class the bare name Investors
        /// resolves to the class itself, and GaltaRel.Entities also has an Investors type. The
        /// object is created once per instance of this class and every method below routes through
        /// it, so all calls on one instance share the same data-layer object.
        /// </summary>
        GaltaRel.DAL.Investors _Investors = new GaltaRel.DAL.Investors();

        /// <summary>
        /// Deletes only when InvestorId is nonzero. With InvestorId 0 the data layer is never
        /// called and 0 comes back; with 42 the result is whatever DeleteInvestor returns. Negative
        /// ids are not filtered and go straight through.
        /// </summary>
        public long DeleteInvestors(Int64 InvestorId)
        {
            // Starts at 0 so the skipped case reports 0. A caller cannot tell a skipped call from
            // a data-layer call that itself returned 0.
            long status = 0;
            if (InvestorId != 0)
            {
                // Reached only for a nonzero id; the data layer's long is returned as is.
                status = _Investors.DeleteInvestor(InvestorId);
            }
            return status;
        }

        /// <summary>
        /// Passes the whole entity to the data layer without changing or checking any of its
        /// fields. The only check here is for null, which returns 0 without a database call.
        /// </summary>
        public long UpdateInvestor(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                // Reached only for a non-null entity.
                status = _Investors.UpdateInvestor(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Unlike the other write methods there is no guard here. An id of 0, a null Status or a
        /// null UpdatedBy all reach the data layer, and its return value comes back unchanged.
        /// </summary>
        public long UpdateInvestorStatus(Int64 InvestorId, string Status, string UpdatedBy)
        {
            return _Investors.UpdateInvestorStatus(InvestorId, Status, UpdatedBy);
        }


        /// <summary>
        /// Search, Sort, PageNo and Items go to the data layer as given, so filtering, ordering and
        /// page slicing happen there; this method only maps the returned rows. Total is passed by
        /// ref and holds whatever the last data-layer call wrote into it.
        /// </summary>
        public List<Entities.Investors> GetInvestorsListByVariable(string Search, string Sort, int PageNo, int Items, ref int Total)
        {
            // This first call fills Total. If the fallback below runs, the second call gets the
            // same ref and may overwrite it.
            DataTable dt = _Investors.GetInvestorsListByVariable(Search, Sort, PageNo, Items, ref Total);

            // Created before any row check so that an empty result gives an empty list rather than
            // null.
            List<GaltaRel.Entities.Investors> investorslist = new List<Entities.Investors>();

            // When a page above 1 comes back empty, the previous page is fetched once instead.
            // Whatever that second call returns is what gets mapped.
            if (dt.Rows.Count == 0 && PageNo > 1)
            {
                // Worked case: PageNo 4 with Items 25 comes back empty, so page 3 is requested
                // with the same Search and Sort. The caller's PageNo stays 4, so it is not told
                // that page 3's rows were returned. Only one step back is taken: if page 3 is
                // empty too, the result is an empty list. A PageNo of 1 or less never retries.
                dt = _Investors.GetInvestorsListByVariable(Search, Sort, PageNo - 1, Items, ref Total);
            }

            // Tests the table now held in dt, which after the fallback is the earlier page's
            // table, not the one first requested.
            if (dt.Rows.Count != 0)
            {
                // Rows are mapped in the order the data layer returned them. No sorting happens
                // here, so the order reflects the Sort argument as the data layer applied it.
                foreach (DataRow dr in dt.Rows)
                {
                    // A new entity per row, so list items share no objects. Properties whose
                    // columns are not read below keep whatever the entity's constructor gives
                    // them.
                    GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
                    // The id is turned to text and parsed with Convert.ToInt64, so a stored value
                    // that does not print as a whole number throws FormatException. DBNull gives
                    // 0.
                    objInvestors.InvestorId = dr["InvestorId"] != DBNull.Value ? Convert.ToInt64(dr["InvestorId"].ToString()) : 0;
                    // Each string property follows the same rule: DBNull becomes null, and
                    // anything else becomes its ToString() text. The check handles null values
                    // only. A column name absent from the result makes the DataRow indexer throw
                    // ArgumentException, so every column named here must be in the data layer's
                    // result.
                    objInvestors.InvestorNo = dr["InvestorNo"] != DBNull.Value ? dr["InvestorNo"].ToString() : null;
                    objInvestors.FirstName = dr["FirstName"] != DBNull.Value ? dr["FirstName"].ToString() : null;
                    objInvestors.LastName = dr["LastName"] != DBNull.Value ? dr["LastName"].ToString() : null;
                    objInvestors.Email = dr["Email"] != DBNull.Value ? dr["Email"].ToString() : null;
                    objInvestors.PhoneNo = dr["PhoneNo"] != DBNull.Value ? dr["PhoneNo"].ToString() : null;
                    objInvestors.WhatsAppNo = dr["WhatsAppNo"] != DBNull.Value ? dr["WhatsAppNo"].ToString() : null;
                    objInvestors.Password = dr["Password"] != DBNull.Value ? dr["Password"].ToString() : null;
                    // DBNull becomes DateTime.MinValue. A DateTime value passes through
                    // Convert.ToDateTime unchanged, while a string is parsed with the current
                    // culture, so a text date can read differently on servers with different
                    // culture settings.
                    objInvestors.DateOfBirth = dr["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["DateOfBirth"]) : DateTime.MinValue;
                    objInvestors.PassPortNo = dr["PassPortNo"] != DBNull.Value ? dr["PassPortNo"].ToString() : null;
                    objInvestors.SSNNo = dr["SSNNo"] != DBNull.Value ? dr["SSNNo"].ToString() : null;
                    objInvestors.DrivingNo = dr["DrivingNo"] != DBNull.Value ? dr["DrivingNo"].ToString() : null;
                    // ProfileImage is copied as whatever text the column holds; no path or address
                    // handling happens here.
                    objInvestors.ProfileImage = dr["ProfileImage"] != DBNull.Value ? dr["ProfileImage"].ToString() : null;
                    // InvestorStatus is kept as text, with no check against any fixed set of
                    // values.
                    objInvestors.InvestorStatus = dr["InvestorStatus"] != DBNull.Value ? dr["InvestorStatus"].ToString() : null;
                    // Quantity and USDAmount are kept as text. If the column is numeric, ToString
                    // uses the current culture, so a value of 1500.5 reads as "1500.5" under one
                    // culture and "1500,5" under another. Code doing arithmetic on these
                    // properties has to parse with the matching culture.
                    objInvestors.Quantity = dr["Quantity"] != DBNull.Value ? dr["Quantity"].ToString() : null;
                    objInvestors.USDAmount = dr["USDAmount"] != DBNull.Value ? dr["USDAmount"].ToString() : null;
                    objInvestors.InvestType = dr["InvestType"] != DBNull.Value ? dr["InvestType"].ToString() : null;
                    objInvestors.LegalFirstName = dr["LegalFirstName"] != DBNull.Value ? dr["LegalFirstName"].ToString() : null;
                    objInvestors.LegalLastName = dr["LegalLastName"] != DBNull.Value ? dr["LegalLastName"].ToString() : null;
                    // The Myself* columns are read as plain text with no address validation. An
                    // empty string from the database stays empty; only DBNull becomes null.
                    objInvestors.MyselfAddress1 = dr["MyselfAddress1"] != DBNull.Value ? dr["MyselfAddress1"].ToString() : null;
                    objInvestors.MyselfAddress2 = dr["MyselfAddress2"] != DBNull.Value ? dr["MyselfAddress2"].ToString() : null;
                    objInvestors.MyselfCity = dr["MyselfCity"] != DBNull.Value ? dr["MyselfCity"].ToString() : null;
                    objInvestors.MyselfState = dr["MyselfState"] != DBNull.Value ? dr["MyselfState"].ToString() : null;
                    objInvestors.MyselfCountry = dr["MyselfCountry"] != DBNull.Value ? dr["MyselfCountry"].ToString() : null;
                    objInvestors.MyselfZipCode = dr["MyselfZipCode"] != DBNull.Value ? dr["MyselfZipCode"].ToString() : null;
                    // The column key is spelled JiontHoldingType while the property is
                    // JointHoldingType, and the same spelling applies to every Jiont* key below. A
                    // change to either the column names or these keys must keep them in step, or
                    // the indexer throws ArgumentException.
                    objInvestors.JointHoldingType = dr["JiontHoldingType"] != DBNull.Value ? dr["JiontHoldingType"].ToString() : null;
                    objInvestors.PrimaryFirstName = dr["PrimaryFirstName"] != DBNull.Value ? dr["PrimaryFirstName"].ToString() : null;
                    objInvestors.PrimaryLastName = dr["PrimaryLastName"] != DBNull.Value ? dr["PrimaryLastName"].ToString() : null;
                    objInvestors.PrimaryAddress1 = dr["PrimaryAddress1"] != DBNull.Value ? dr["PrimaryAddress1"].ToString() : null;
                    objInvestors.PrimaryAddress2 = dr["PrimaryAddress2"] != DBNull.Value ? dr["PrimaryAddress2"].ToString() : null;
                    objInvestors.PrimaryCity = dr["PrimaryCity"] != DBNull.Value ? dr["PrimaryCity"].ToString() : null;
                    objInvestors.PrimaryState = dr["PrimaryState"] != DBNull.Value ? dr["PrimaryState"].ToString() : null;
                    objInvestors.PrimaryCountry = dr["PrimaryCountry"] != DBNull.Value ? dr["PrimaryCountry"].ToString() : null;
                    objInvestors.PrimaryZipCode = dr["PrimaryZipCode"] != DBNull.Value ? dr["PrimaryZipCode"].ToString() : null;
                    // JointFirstName through JointZipCode come from the Jiont* columns, each with
                    // the DBNull-to-null rule.
                    objInvestors.JointFirstName = dr["JiontFirstName"] != DBNull.Value ? dr["JiontFirstName"].ToString() : null;
                    objInvestors.JointLastName = dr["JiontLastName"] != DBNull.Value ? dr["JiontLastName"].ToString() : null;
                    objInvestors.JointAddress1 = dr["JiontAddress1"] != DBNull.Value ? dr["JiontAddress1"].ToString() : null;
                    objInvestors.JointAddress2 = dr["JiontAddress2"] != DBNull.Value ? dr["JiontAddress2"].ToString() : null;
                    objInvestors.JointCity = dr["JiontCity"] != DBNull.Value ? dr["JiontCity"].ToString() : null;
                    objInvestors.JointState = dr["JiontState"] != DBNull.Value ? dr["JiontState"].ToString() : null;
                    objInvestors.JointCountry = dr["JiontCountry"] != DBNull.Value ? dr["JiontCountry"].ToString() : null;
                    objInvestors.JointZipCode = dr["JiontZipCode"] != DBNull.Value ? dr["JiontZipCode"].ToString() : null;
                    // JointDateOfBirth follows the date rule, so a missing joint birth date shows
                    // as DateTime.MinValue rather than null. A test such as JointDateOfBirth ==
                    // DateTime.MinValue detects it.
                    objInvestors.JointDateOfBirth = dr["JiontDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["JiontDateOfBirth"]) : DateTime.MinValue;
                    // The Corporation* values, EmployeeIdentityNo and the Signing* columns below
                    // are all copied as text. Nothing here cross-checks them against InvestType.
                    objInvestors.CorporationName = dr["CorporationName"] != DBNull.Value ? dr["CorporationName"].ToString() : null;
                    objInvestors.CorporationAddress1 = dr["CorporationAddress1"] != DBNull.Value ? dr["CorporationAddress1"].ToString() : null;
                    objInvestors.CorporationAddress2 = dr["CorporationAddress2"] != DBNull.Value ? dr["CorporationAddress2"].ToString() : null;
                    objInvestors.CorporationCity = dr["CorporationCity"] != DBNull.Value ? dr["CorporationCity"].ToString() : null;
                    objInvestors.CorporationState = dr["CorporationState"] != DBNull.Value ? dr["CorporationState"].ToString() : null;
                    objInvestors.CorporationCountry = dr["CorporationCountry"] != DBNull.Value ? dr["CorporationCountry"].ToString() : null;
                    objInvestors.CorporationZipCode = dr["CorporationZipCode"] != DBNull.Value ? dr["CorporationZipCode"].ToString() : null;
                    objInvestors.EmployeeIdentityNo = dr["EmployeeIdentityNo"] != DBNull.Value ? dr["EmployeeIdentityNo"].ToString() : null;
                    objInvestors.SigningPosition = dr["SigningPosition"] != DBNull.Value ? dr["SigningPosition"].ToString() : null;
                    objInvestors.SigningFirstName = dr["SigningFirstName"] != DBNull.Value ? dr["SigningFirstName"].ToString() : null;
                    objInvestors.SigningLastName = dr["SigningLastName"] != DBNull.Value ? dr["SigningLastName"].ToString() : null;
                    objInvestors.SigningAddress1 = dr["SigningAddress1"] != DBNull.Value ? dr["SigningAddress1"].ToString() : null;
                    objInvestors.SigningAddress2 = dr["SigningAddress2"] != DBNull.Value ? dr["SigningAddress2"].ToString() : null;
                    objInvestors.SigningCity = dr["SigningCity"] != DBNull.Value ? dr["SigningCity"].ToString() : null;
                    objInvestors.SigningState = dr["SigningState"] != DBNull.Value ? dr["SigningState"].ToString() : null;
                    objInvestors.SigningCountry = dr["SigningCountry"] != DBNull.Value ? dr["SigningCountry"].ToString() : null;
                    objInvestors.SigningZipCode = dr["SigningZipCode"] != DBNull.Value ? dr["SigningZipCode"].ToString() : null;
                    // SigningDateOfBirth is the one date in the Signing* group; the rest of the
                    // group is text.
                    objInvestors.SigningDateOfBirth = dr["SigningDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["SigningDateOfBirth"]) : DateTime.MinValue;
                    objInvestors.SigningPhoneNo = dr["SigningPhoneNo"] != DBNull.Value ? dr["SigningPhoneNo"].ToString() : null;
                    // The Beneficial* columns use the same mapping rules, and
                    // BeneficialDateOfBirth is the only date among them.
                    objInvestors.BeneficialFirstName = dr["BeneficialFirstName"] != DBNull.Value ? dr["BeneficialFirstName"].ToString() : null;
                    objInvestors.BeneficialLastName = dr["BeneficialLastName"] != DBNull.Value ? dr["BeneficialLastName"].ToString() : null;
                    objInvestors.BeneficialAddress1 = dr["BeneficialAddress1"] != DBNull.Value ? dr["BeneficialAddress1"].ToString() : null;
                    objInvestors.BeneficialAddress2 = dr["BeneficialAddress2"] != DBNull.Value ? dr["BeneficialAddress2"].ToString() : null;
                    objInvestors.BeneficialCity = dr["BeneficialCity"] != DBNull.Value ? dr["BeneficialCity"].ToString() : null;
                    objInvestors.BeneficialState = dr["BeneficialState"] != DBNull.Value ? dr["BeneficialState"].ToString() : null;
                    objInvestors.BeneficialCountry = dr["BeneficialCountry"] != DBNull.Value ? dr["BeneficialCountry"].ToString() : null;
                    objInvestors.BeneficialZipCode = dr["BeneficialZipCode"] != DBNull.Value ? dr["BeneficialZipCode"].ToString() : null;
                    objInvestors.BeneficialDateOfBirth = dr["BeneficialDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["BeneficialDateOfBirth"]) : DateTime.MinValue;
                    objInvestors.BeneficialPhoneNo = dr["BeneficialPhoneNo"] != DBNull.Value ? dr["BeneficialPhoneNo"].ToString() : null;
                    objInvestors.TrustName = dr["TrustName"] != DBNull.Value ? dr["TrustName"].ToString() : null;
                    // TrustDate is a date column, unlike the other Trust* fields, so DBNull here
                    // becomes DateTime.MinValue rather than null.
                    objInvestors.TrustDate = dr["TrustDate"] != DBNull.Value ? Convert.ToDateTime(dr["TrustDate"]) : DateTime.MinValue;
                    objInvestors.TrustAddress1 = dr["TrustAddress1"] != DBNull.Value ? dr["TrustAddress1"].ToString() : null;
                    objInvestors.TrustAddress2 = dr["TrustAddress2"] != DBNull.Value ? dr["TrustAddress2"].ToString() : null;
                    objInvestors.TrustCity = dr["TrustCity"] != DBNull.Value ? dr["TrustCity"].ToString() : null;
                    objInvestors.TrustState = dr["TrustState"] != DBNull.Value ? dr["TrustState"].ToString() : null;
                    objInvestors.TrustCountry = dr["TrustCountry"] != DBNull.Value ? dr["TrustCountry"].ToString() : null;
                    objInvestors.TrustZipCode = dr["TrustZipCode"] != DBNull.Value ? dr["TrustZipCode"].ToString() : null;
                    // The SigningTrustee* columns mirror the Signing* block, including one
                    // date-of-birth column and one phone column.
                    objInvestors.SigningTrusteeFirstName = dr["SigningTrusteeFirstName"] != DBNull.Value ? dr["SigningTrusteeFirstName"].ToString() : null;
                    objInvestors.SigningTrusteeLastName = dr["SigningTrusteeLastName"] != DBNull.Value ? dr["SigningTrusteeLastName"].ToString() : null;
                    objInvestors.SigningTrusteeAddress1 = dr["SigningTrusteeAddress1"] != DBNull.Value ? dr["SigningTrusteeAddress1"].ToString() : null;
                    objInvestors.SigningTrusteeAddress2 = dr["SigningTrusteeAddress2"] != DBNull.Value ? dr["SigningTrusteeAddress2"].ToString() : null;
                    objInvestors.SigningTrusteeCity = dr["SigningTrusteeCity"] != DBNull.Value ? dr["SigningTrusteeCity"].ToString() : null;
                    objInvestors.SigningTrusteeState = dr["SigningTrusteeState"] != DBNull.Value ? dr["SigningTrusteeState"].ToString() : null;
                    objInvestors.SigningTrusteeCountry = dr["SigningTrusteeCountry"] != DBNull.Value ? dr["SigningTrusteeCountry"].ToString() : null;
                    objInvestors.SigningTrusteeZipCode = dr["SigningTrusteeZipCode"] != DBNull.Value ? dr["SigningTrusteeZipCode"].ToString() : null;
                    objInvestors.SigningTrusteeDateOfBirth = dr["SigningTrusteeDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["SigningTrusteeDateOfBirth"]) : DateTime.MinValue;
                    objInvestors.SigningTrusteePhoneNo = dr["SigningTrusteePhoneNo"] != DBNull.Value ? dr["SigningTrusteePhoneNo"].ToString() : null;
                    // All IRA* values are text, including IRACheckbox. If that column is a bit,
                    // the property receives the text of the Boolean, such as "True" or "False",
                    // not a bool.
                    objInvestors.IRADetails = dr["IRADetails"] != DBNull.Value ? dr["IRADetails"].ToString() : null;
                    objInvestors.IRAName = dr["IRAName"] != DBNull.Value ? dr["IRAName"].ToString() : null;
                    objInvestors.IRAEmail = dr["IRAEmail"] != DBNull.Value ? dr["IRAEmail"].ToString() : null;
                    objInvestors.IRAAddress1 = dr["IRAAddress1"] != DBNull.Value ? dr["IRAAddress1"].ToString() : null;
                    objInvestors.IRAAddress2 = dr["IRAAddress2"] != DBNull.Value ? dr["IRAAddress2"].ToString() : null;
                    objInvestors.IRACity = dr["IRACity"] != DBNull.Value ? dr["IRACity"].ToString() : null;
                    objInvestors.IRAState = dr["IRAState"] != DBNull.Value ? dr["IRAState"].ToString() : null;
                    objInvestors.IRACountry = dr["IRACountry"] != DBNull.Value ? dr["IRACountry"].ToString() : null;
                    objInvestors.IRAZipCode = dr["IRAZipCode"] != DBNull.Value ? dr["IRAZipCode"].ToString() : null;
                    objInvestors.IRAEmployeeNo = dr["IRAEmployeeNo"] != DBNull.Value ? dr["IRAEmployeeNo"].ToString() : null;
                    objInvestors.IRAAccountNo = dr["IRAAccountNo"] != DBNull.Value ? dr["IRAAccountNo"].ToString() : null;
                    objInvestors.IRACheckbox = dr["IRACheckbox"] != DBNull.Value ? dr["IRACheckbox"].ToString() : null;
                    // The Individual* columns follow the same rules, and IndividualDateOfBirth is
                    // the only date among them.
                    objInvestors.IndividualFirstName = dr["IndividualFirstName"] != DBNull.Value ? dr["IndividualFirstName"].ToString() : null;
                    objInvestors.IndividualLastName = dr["IndividualLastName"] != DBNull.Value ? dr["IndividualLastName"].ToString() : null;
                    objInvestors.IndividualEmail = dr["IndividualEmail"] != DBNull.Value ? dr["IndividualEmail"].ToString() : null;
                    objInvestors.IndividualAddress1 = dr["IndividualAddress1"] != DBNull.Value ? dr["IndividualAddress1"].ToString() : null;
                    objInvestors.IndividualAddress2 = dr["IndividualAddress2"] != DBNull.Value ? dr["IndividualAddress2"].ToString() : null;
                    objInvestors.IndividualCity = dr["IndividualCity"] != DBNull.Value ? dr["IndividualCity"].ToString() : null;
                    objInvestors.IndividualState = dr["IndividualState"] != DBNull.Value ? dr["IndividualState"].ToString() : null;
                    objInvestors.IndividualCountry = dr["IndividualCountry"] != DBNull.Value ? dr["IndividualCountry"].ToString() : null;
                    objInvestors.IndividualZipCode = dr["IndividualZipCode"] != DBNull.Value ? dr["IndividualZipCode"].ToString() : null;
                    objInvestors.IndividualDateOfBirth = dr["IndividualDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dr["IndividualDateOfBirth"]) : DateTime.MinValue;
                    objInvestors.IndividualPhoneNo = dr["IndividualPhoneNo"] != DBNull.Value ? dr["IndividualPhoneNo"].ToString() : null;
                    // InvestorConfirmation is read from a column keyed InverstorConformation. The
                    // same key is used wherever this class maps that property.
                    objInvestors.InvestorConfirmation = dr["InverstorConformation"] != DBNull.Value ? dr["InverstorConformation"].ToString() : null;
                    // Parsed from text with Convert.ToInt32, so the stored value must print as a
                    // whole number: 3 gives 3, while text such as "3.0" throws FormatException.
                    // DBNull gives 0, the same as a stored 0.
                    objInvestors.FailedPasswordAttemptCount = dr["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dr["FailedPasswordAttemptCount"].ToString()) : 0;
                    // Convert.ToBoolean accepts a bool or a number, where nonzero is true. A
                    // string must read "True" or "False" in any letter case, so a text "1" throws
                    // FormatException. DBNull reads as false, the same as a stored false.
                    objInvestors.IsLockedOut = dr["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dr["IsLockedOut"]) : false;
                    // LastPasswordChangedDate, LastLoginDate, RegistrationDate and AcceptedDate
                    // share the date rule. A null value therefore sorts as the earliest possible
                    // date in any comparison made on these properties.
                    objInvestors.LastPasswordChangedDate = dr["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dr["LastPasswordChangedDate"]) : DateTime.MinValue;
                    objInvestors.LastLoginDate = dr["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dr["LastLoginDate"]) : DateTime.MinValue;
                    objInvestors.RegistrationDate = dr["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dr["RegistrationDate"]) : DateTime.MinValue;
                    objInvestors.AcceptedDate = dr["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dr["AcceptedDate"]) : DateTime.MinValue;
                    objInvestors.IPAddress = dr["IPAddress"] != DBNull.Value ? dr["IPAddress"].ToString() : null;
                    objInvestors.DeviceInfo = dr["DeviceInfo"] != DBNull.Value ? dr["DeviceInfo"].ToString() : null;
                    // TermsConditions uses the same Boolean conversion as IsLockedOut, so DBNull
                    // and a stored false both give false.
                    objInvestors.TermsConditions = dr["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dr["TermsConditions"]) : false;
                    objInvestors.Comments = dr["Comments"] != DBNull.Value ? dr["Comments"].ToString() : null;
                    // In the audit columns, both dates use DateTime.MinValue for DBNull and both
                    // names use null.
                    objInvestors.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
                    objInvestors.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
                    objInvestors.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    objInvestors.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    // Added in row order. Nothing removes duplicates, so two rows with the same
                    // InvestorId give two entries.
                    investorslist.Add(objInvestors);
                }
            }

            // Never null: an empty table, including after the fallback, gives an empty list.
            return investorslist;
        }

        /// <summary>
        /// status is handed to the data layer by ref and is not touched here, so its meaning is the
        /// data layer's. The returned entity is never null; it is filled only when exactly one row
        /// matches.
        /// </summary>
        public GaltaRel.Entities.Investors GetInvestorById(Int64 InvestorId, ref int status)
        {
            DataTable dt = _Investors.GetInvestorById(InvestorId, ref status);
            // Built before the row check so that every path returns an object. On zero or several
            // rows, none of the properties below is set.
            GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
            // Exactly one row is required. Two matching rows are treated like none, rather than
            // the first one being taken.
            if (dt.Rows.Count == 1)
            {
                // Every assignment reads dt.Rows[0], which the Count == 1 check guarantees exists.
                // The id is parsed the same way as in the list mapping.
                objInvestors.InvestorId = dt.Rows[0]["InvestorId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["InvestorId"].ToString()) : 0;
                objInvestors.InvestorNo = dt.Rows[0]["InvestorNo"] != DBNull.Value ? dt.Rows[0]["InvestorNo"].ToString() : null;
                objInvestors.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                objInvestors.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                objInvestors.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                objInvestors.PhoneNo = dt.Rows[0]["PhoneNo"] != DBNull.Value ? dt.Rows[0]["PhoneNo"].ToString() : null;
                objInvestors.WhatsAppNo = dt.Rows[0]["WhatsAppNo"] != DBNull.Value ? dt.Rows[0]["WhatsAppNo"].ToString() : null;
                objInvestors.Password = dt.Rows[0]["Password"] != DBNull.Value ? dt.Rows[0]["Password"].ToString() : null;
                objInvestors.DateOfBirth = dt.Rows[0]["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateOfBirth"]) : DateTime.MinValue;
                objInvestors.PassPortNo = dt.Rows[0]["PassPortNo"] != DBNull.Value ? dt.Rows[0]["PassPortNo"].ToString() : null;
                objInvestors.SSNNo = dt.Rows[0]["SSNNo"] != DBNull.Value ? dt.Rows[0]["SSNNo"].ToString() : null;
                objInvestors.DrivingNo = dt.Rows[0]["DrivingNo"] != DBNull.Value ? dt.Rows[0]["DrivingNo"].ToString() : null;
                objInvestors.ProfileImage = dt.Rows[0]["ProfileImage"] != DBNull.Value ? dt.Rows[0]["ProfileImage"].ToString() : null;
                objInvestors.InvestorStatus = dt.Rows[0]["InvestorStatus"] != DBNull.Value ? dt.Rows[0]["InvestorStatus"].ToString() : null;
                // Quantity and USDAmount come back as current-culture text here too, as in the
                // list mapping.
                objInvestors.Quantity = dt.Rows[0]["Quantity"] != DBNull.Value ? dt.Rows[0]["Quantity"].ToString() : null;
                objInvestors.USDAmount = dt.Rows[0]["USDAmount"] != DBNull.Value ? dt.Rows[0]["USDAmount"].ToString() : null;
                objInvestors.InvestType = dt.Rows[0]["InvestType"] != DBNull.Value ? dt.Rows[0]["InvestType"].ToString() : null;
                objInvestors.LegalFirstName = dt.Rows[0]["LegalFirstName"] != DBNull.Value ? dt.Rows[0]["LegalFirstName"].ToString() : null;
                objInvestors.LegalLastName = dt.Rows[0]["LegalLastName"] != DBNull.Value ? dt.Rows[0]["LegalLastName"].ToString() : null;
                objInvestors.MyselfAddress1 = dt.Rows[0]["MyselfAddress1"] != DBNull.Value ? dt.Rows[0]["MyselfAddress1"].ToString() : null;
                objInvestors.MyselfAddress2 = dt.Rows[0]["MyselfAddress2"] != DBNull.Value ? dt.Rows[0]["MyselfAddress2"].ToString() : null;
                objInvestors.MyselfCity = dt.Rows[0]["MyselfCity"] != DBNull.Value ? dt.Rows[0]["MyselfCity"].ToString() : null;
                objInvestors.MyselfState = dt.Rows[0]["MyselfState"] != DBNull.Value ? dt.Rows[0]["MyselfState"].ToString() : null;
                objInvestors.MyselfCountry = dt.Rows[0]["MyselfCountry"] != DBNull.Value ? dt.Rows[0]["MyselfCountry"].ToString() : null;
                objInvestors.MyselfZipCode = dt.Rows[0]["MyselfZipCode"] != DBNull.Value ? dt.Rows[0]["MyselfZipCode"].ToString() : null;
                // NewProfileFirstName and PaymentType are read here and in FEGetInvestorsByEmail
                // only; the list, SSN and email lookups leave them unset. The row returned to this
                // method must carry both columns.
                objInvestors.NewProfileFirstName = dt.Rows[0]["NewProfileFirstName"] != DBNull.Value ? dt.Rows[0]["NewProfileFirstName"].ToString() : null;
                objInvestors.PaymentType = dt.Rows[0]["PaymentType"] != DBNull.Value ? dt.Rows[0]["PaymentType"].ToString() : null;
                // This lookup skips the Jiont*, Corporation*, Signing*, Beneficial*, Trust*,
                // SigningTrustee*, IRA* and Individual* columns. An entity from GetInvestorById
                // has those properties unset even when the database holds values, so another
                // lookup is needed when they matter.
                objInvestors.InvestorConfirmation = dt.Rows[0]["InverstorConformation"] != DBNull.Value ? dt.Rows[0]["InverstorConformation"].ToString() : null;
                objInvestors.FailedPasswordAttemptCount = dt.Rows[0]["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["FailedPasswordAttemptCount"].ToString()) : 0;
                objInvestors.IsLockedOut = dt.Rows[0]["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]) : false;
                objInvestors.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                objInvestors.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                objInvestors.RegistrationDate = dt.Rows[0]["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["RegistrationDate"]) : DateTime.MinValue;
                objInvestors.AcceptedDate = dt.Rows[0]["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["AcceptedDate"]) : DateTime.MinValue;
                objInvestors.IPAddress = dt.Rows[0]["IPAddress"] != DBNull.Value ? dt.Rows[0]["IPAddress"].ToString() : null;
                objInvestors.DeviceInfo = dt.Rows[0]["DeviceInfo"] != DBNull.Value ? dt.Rows[0]["DeviceInfo"].ToString() : null;
                objInvestors.TermsConditions = dt.Rows[0]["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["TermsConditions"]) : false;
                objInvestors.Comments = dt.Rows[0]["Comments"] != DBNull.Value ? dt.Rows[0]["Comments"].ToString() : null;
                objInvestors.InsertedBy = dt.Rows[0]["InsertedBy"] != DBNull.Value ? dt.Rows[0]["InsertedBy"].ToString() : null;
                objInvestors.InsertedDate = dt.Rows[0]["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["InsertedDate"]) : DateTime.MinValue;
                objInvestors.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                objInvestors.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
            }
            // The same object comes back whether or not it was filled. Callers that must know a
            // match was found rely on status or on a property that a matched row is known to
            // carry.
            return objInvestors;
        }

        /// <summary>
        /// Reads only the Password column for one investor and returns it as text. _qstatus is
        /// passed by ref to the data layer and left as the data layer set it.
        /// </summary>
        public string GetPassword(Int64 InvestorId, ref int _qstatus)
        {
            // Returned as is when the data layer gives zero or several rows.
            string password = "";
            DataTable dt = _Investors.GetPassword(InvestorId, ref _qstatus);
            if (dt.Rows.Count == 1)
            {
                // There is no DBNull check here. DBNull.ToString() returns an empty string, so a
                // null Password and a missing row both give an empty string and cannot be told
                // apart from the return value.
                password = dt.Rows[0]["Password"].ToString();
            }
            return password;
        }

        /// <summary>
        /// SSNNO goes to the data layer exactly as given, with no trimming or reformatting here, so
        /// how a match is made is decided there. This lookup maps the same column set as the paged
        /// list.
        /// </summary>
        public GaltaRel.Entities.Investors GetInvestorBySSNNO(string SSNNO, ref int status)
        {
            DataTable dt = _Investors.GetInvestorBySSNNO(SSNNO, ref status);
            // Created first so that a non-matching SSNNO still returns a non-null, unfilled
            // entity.
            GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
            // Exactly one row fills the entity; none or several leave it unfilled.
            if (dt.Rows.Count == 1)
            {
                objInvestors.InvestorId = dt.Rows[0]["InvestorId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["InvestorId"].ToString()) : 0;
                objInvestors.InvestorNo = dt.Rows[0]["InvestorNo"] != DBNull.Value ? dt.Rows[0]["InvestorNo"].ToString() : null;
                objInvestors.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                objInvestors.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                objInvestors.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                objInvestors.PhoneNo = dt.Rows[0]["PhoneNo"] != DBNull.Value ? dt.Rows[0]["PhoneNo"].ToString() : null;
                objInvestors.WhatsAppNo = dt.Rows[0]["WhatsAppNo"] != DBNull.Value ? dt.Rows[0]["WhatsAppNo"].ToString() : null;
                objInvestors.Password = dt.Rows[0]["Password"] != DBNull.Value ? dt.Rows[0]["Password"].ToString() : null;
                objInvestors.DateOfBirth = dt.Rows[0]["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateOfBirth"]) : DateTime.MinValue;
                objInvestors.PassPortNo = dt.Rows[0]["PassPortNo"] != DBNull.Value ? dt.Rows[0]["PassPortNo"].ToString() : null;
                // SSNNo is read back from the row, not copied from the argument, so it holds the
                // stored text even if that differs in format from what was searched.
                objInvestors.SSNNo = dt.Rows[0]["SSNNo"] != DBNull.Value ? dt.Rows[0]["SSNNo"].ToString() : null;
                objInvestors.DrivingNo = dt.Rows[0]["DrivingNo"] != DBNull.Value ? dt.Rows[0]["DrivingNo"].ToString() : null;
                objInvestors.ProfileImage = dt.Rows[0]["ProfileImage"] != DBNull.Value ? dt.Rows[0]["ProfileImage"].ToString() : null;
                objInvestors.InvestorStatus = dt.Rows[0]["InvestorStatus"] != DBNull.Value ? dt.Rows[0]["InvestorStatus"].ToString() : null;
                objInvestors.Quantity = dt.Rows[0]["Quantity"] != DBNull.Value ? dt.Rows[0]["Quantity"].ToString() : null;
                objInvestors.USDAmount = dt.Rows[0]["USDAmount"] != DBNull.Value ? dt.Rows[0]["USDAmount"].ToString() : null;
                objInvestors.InvestType = dt.Rows[0]["InvestType"] != DBNull.Value ? dt.Rows[0]["InvestType"].ToString() : null;
                objInvestors.LegalFirstName = dt.Rows[0]["LegalFirstName"] != DBNull.Value ? dt.Rows[0]["LegalFirstName"].ToString() : null;
                objInvestors.LegalLastName = dt.Rows[0]["LegalLastName"] != DBNull.Value ? dt.Rows[0]["LegalLastName"].ToString() : null;
                objInvestors.MyselfAddress1 = dt.Rows[0]["MyselfAddress1"] != DBNull.Value ? dt.Rows[0]["MyselfAddress1"].ToString() : null;
                objInvestors.MyselfAddress2 = dt.Rows[0]["MyselfAddress2"] != DBNull.Value ? dt.Rows[0]["MyselfAddress2"].ToString() : null;
                objInvestors.MyselfCity = dt.Rows[0]["MyselfCity"] != DBNull.Value ? dt.Rows[0]["MyselfCity"].ToString() : null;
                objInvestors.MyselfState = dt.Rows[0]["MyselfState"] != DBNull.Value ? dt.Rows[0]["MyselfState"].ToString() : null;
                objInvestors.MyselfCountry = dt.Rows[0]["MyselfCountry"] != DBNull.Value ? dt.Rows[0]["MyselfCountry"].ToString() : null;
                objInvestors.MyselfZipCode = dt.Rows[0]["MyselfZipCode"] != DBNull.Value ? dt.Rows[0]["MyselfZipCode"].ToString() : null;
                // The Jiont* keys here match those in the list mapping. A column rename needs the
                // same change in each mapping method.
                objInvestors.JointHoldingType = dt.Rows[0]["JiontHoldingType"] != DBNull.Value ? dt.Rows[0]["JiontHoldingType"].ToString() : null;
                objInvestors.PrimaryFirstName = dt.Rows[0]["PrimaryFirstName"] != DBNull.Value ? dt.Rows[0]["PrimaryFirstName"].ToString() : null;
                objInvestors.PrimaryLastName = dt.Rows[0]["PrimaryLastName"] != DBNull.Value ? dt.Rows[0]["PrimaryLastName"].ToString() : null;
                objInvestors.PrimaryAddress1 = dt.Rows[0]["PrimaryAddress1"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress1"].ToString() : null;
                objInvestors.PrimaryAddress2 = dt.Rows[0]["PrimaryAddress2"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress2"].ToString() : null;
                objInvestors.PrimaryCity = dt.Rows[0]["PrimaryCity"] != DBNull.Value ? dt.Rows[0]["PrimaryCity"].ToString() : null;
                objInvestors.PrimaryState = dt.Rows[0]["PrimaryState"] != DBNull.Value ? dt.Rows[0]["PrimaryState"].ToString() : null;
                objInvestors.PrimaryCountry = dt.Rows[0]["PrimaryCountry"] != DBNull.Value ? dt.Rows[0]["PrimaryCountry"].ToString() : null;
                objInvestors.PrimaryZipCode = dt.Rows[0]["PrimaryZipCode"] != DBNull.Value ? dt.Rows[0]["PrimaryZipCode"].ToString() : null;
                objInvestors.JointFirstName = dt.Rows[0]["JiontFirstName"] != DBNull.Value ? dt.Rows[0]["JiontFirstName"].ToString() : null;
                objInvestors.JointLastName = dt.Rows[0]["JiontLastName"] != DBNull.Value ? dt.Rows[0]["JiontLastName"].ToString() : null;
                objInvestors.JointAddress1 = dt.Rows[0]["JiontAddress1"] != DBNull.Value ? dt.Rows[0]["JiontAddress1"].ToString() : null;
                objInvestors.JointAddress2 = dt.Rows[0]["JiontAddress2"] != DBNull.Value ? dt.Rows[0]["JiontAddress2"].ToString() : null;
                objInvestors.JointCity = dt.Rows[0]["JiontCity"] != DBNull.Value ? dt.Rows[0]["JiontCity"].ToString() : null;
                objInvestors.JointState = dt.Rows[0]["JiontState"] != DBNull.Value ? dt.Rows[0]["JiontState"].ToString() : null;
                objInvestors.JointCountry = dt.Rows[0]["JiontCountry"] != DBNull.Value ? dt.Rows[0]["JiontCountry"].ToString() : null;
                objInvestors.JointZipCode = dt.Rows[0]["JiontZipCode"] != DBNull.Value ? dt.Rows[0]["JiontZipCode"].ToString() : null;
                objInvestors.JointDateOfBirth = dt.Rows[0]["JiontDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["JiontDateOfBirth"]) : DateTime.MinValue;
                objInvestors.CorporationName = dt.Rows[0]["CorporationName"] != DBNull.Value ? dt.Rows[0]["CorporationName"].ToString() : null;
                objInvestors.CorporationAddress1 = dt.Rows[0]["CorporationAddress1"] != DBNull.Value ? dt.Rows[0]["CorporationAddress1"].ToString() : null;
                objInvestors.CorporationAddress2 = dt.Rows[0]["CorporationAddress2"] != DBNull.Value ? dt.Rows[0]["CorporationAddress2"].ToString() : null;
                objInvestors.CorporationCity = dt.Rows[0]["CorporationCity"] != DBNull.Value ? dt.Rows[0]["CorporationCity"].ToString() : null;
                objInvestors.CorporationState = dt.Rows[0]["CorporationState"] != DBNull.Value ? dt.Rows[0]["CorporationState"].ToString() : null;
                objInvestors.CorporationCountry = dt.Rows[0]["CorporationCountry"] != DBNull.Value ? dt.Rows[0]["CorporationCountry"].ToString() : null;
                objInvestors.CorporationZipCode = dt.Rows[0]["CorporationZipCode"] != DBNull.Value ? dt.Rows[0]["CorporationZipCode"].ToString() : null;
                objInvestors.EmployeeIdentityNo = dt.Rows[0]["EmployeeIdentityNo"] != DBNull.Value ? dt.Rows[0]["EmployeeIdentityNo"].ToString() : null;
                objInvestors.SigningPosition = dt.Rows[0]["SigningPosition"] != DBNull.Value ? dt.Rows[0]["SigningPosition"].ToString() : null;
                objInvestors.SigningFirstName = dt.Rows[0]["SigningFirstName"] != DBNull.Value ? dt.Rows[0]["SigningFirstName"].ToString() : null;
                objInvestors.SigningLastName = dt.Rows[0]["SigningLastName"] != DBNull.Value ? dt.Rows[0]["SigningLastName"].ToString() : null;
                objInvestors.SigningAddress1 = dt.Rows[0]["SigningAddress1"] != DBNull.Value ? dt.Rows[0]["SigningAddress1"].ToString() : null;
                objInvestors.SigningAddress2 = dt.Rows[0]["SigningAddress2"] != DBNull.Value ? dt.Rows[0]["SigningAddress2"].ToString() : null;
                objInvestors.SigningCity = dt.Rows[0]["SigningCity"] != DBNull.Value ? dt.Rows[0]["SigningCity"].ToString() : null;
                objInvestors.SigningState = dt.Rows[0]["SigningState"] != DBNull.Value ? dt.Rows[0]["SigningState"].ToString() : null;
                objInvestors.SigningCountry = dt.Rows[0]["SigningCountry"] != DBNull.Value ? dt.Rows[0]["SigningCountry"].ToString() : null;
                objInvestors.SigningZipCode = dt.Rows[0]["SigningZipCode"] != DBNull.Value ? dt.Rows[0]["SigningZipCode"].ToString() : null;
                objInvestors.SigningDateOfBirth = dt.Rows[0]["SigningDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningPhoneNo = dt.Rows[0]["SigningPhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningPhoneNo"].ToString() : null;
                objInvestors.BeneficialFirstName = dt.Rows[0]["BeneficialFirstName"] != DBNull.Value ? dt.Rows[0]["BeneficialFirstName"].ToString() : null;
                objInvestors.BeneficialLastName = dt.Rows[0]["BeneficialLastName"] != DBNull.Value ? dt.Rows[0]["BeneficialLastName"].ToString() : null;
                objInvestors.BeneficialAddress1 = dt.Rows[0]["BeneficialAddress1"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress1"].ToString() : null;
                objInvestors.BeneficialAddress2 = dt.Rows[0]["BeneficialAddress2"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress2"].ToString() : null;
                objInvestors.BeneficialCity = dt.Rows[0]["BeneficialCity"] != DBNull.Value ? dt.Rows[0]["BeneficialCity"].ToString() : null;
                objInvestors.BeneficialState = dt.Rows[0]["BeneficialState"] != DBNull.Value ? dt.Rows[0]["BeneficialState"].ToString() : null;
                objInvestors.BeneficialCountry = dt.Rows[0]["BeneficialCountry"] != DBNull.Value ? dt.Rows[0]["BeneficialCountry"].ToString() : null;
                objInvestors.BeneficialZipCode = dt.Rows[0]["BeneficialZipCode"] != DBNull.Value ? dt.Rows[0]["BeneficialZipCode"].ToString() : null;
                objInvestors.BeneficialDateOfBirth = dt.Rows[0]["BeneficialDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["BeneficialDateOfBirth"]) : DateTime.MinValue;
                objInvestors.BeneficialPhoneNo = dt.Rows[0]["BeneficialPhoneNo"] != DBNull.Value ? dt.Rows[0]["BeneficialPhoneNo"].ToString() : null;
                objInvestors.TrustName = dt.Rows[0]["TrustName"] != DBNull.Value ? dt.Rows[0]["TrustName"].ToString() : null;
                objInvestors.TrustDate = dt.Rows[0]["TrustDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["TrustDate"]) : DateTime.MinValue;
                objInvestors.TrustAddress1 = dt.Rows[0]["TrustAddress1"] != DBNull.Value ? dt.Rows[0]["TrustAddress1"].ToString() : null;
                objInvestors.TrustAddress2 = dt.Rows[0]["TrustAddress2"] != DBNull.Value ? dt.Rows[0]["TrustAddress2"].ToString() : null;
                objInvestors.TrustCity = dt.Rows[0]["TrustCity"] != DBNull.Value ? dt.Rows[0]["TrustCity"].ToString() : null;
                objInvestors.TrustState = dt.Rows[0]["TrustState"] != DBNull.Value ? dt.Rows[0]["TrustState"].ToString() : null;
                objInvestors.TrustCountry = dt.Rows[0]["TrustCountry"] != DBNull.Value ? dt.Rows[0]["TrustCountry"].ToString() : null;
                objInvestors.TrustZipCode = dt.Rows[0]["TrustZipCode"] != DBNull.Value ? dt.Rows[0]["TrustZipCode"].ToString() : null;
                objInvestors.SigningTrusteeFirstName = dt.Rows[0]["SigningTrusteeFirstName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeFirstName"].ToString() : null;
                objInvestors.SigningTrusteeLastName = dt.Rows[0]["SigningTrusteeLastName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeLastName"].ToString() : null;
                objInvestors.SigningTrusteeAddress1 = dt.Rows[0]["SigningTrusteeAddress1"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress1"].ToString() : null;
                objInvestors.SigningTrusteeAddress2 = dt.Rows[0]["SigningTrusteeAddress2"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress2"].ToString() : null;
                objInvestors.SigningTrusteeCity = dt.Rows[0]["SigningTrusteeCity"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCity"].ToString() : null;
                objInvestors.SigningTrusteeState = dt.Rows[0]["SigningTrusteeState"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeState"].ToString() : null;
                objInvestors.SigningTrusteeCountry = dt.Rows[0]["SigningTrusteeCountry"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCountry"].ToString() : null;
                objInvestors.SigningTrusteeZipCode = dt.Rows[0]["SigningTrusteeZipCode"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeZipCode"].ToString() : null;
                objInvestors.SigningTrusteeDateOfBirth = dt.Rows[0]["SigningTrusteeDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningTrusteeDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningTrusteePhoneNo = dt.Rows[0]["SigningTrusteePhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningTrusteePhoneNo"].ToString() : null;
                objInvestors.IRADetails = dt.Rows[0]["IRADetails"] != DBNull.Value ? dt.Rows[0]["IRADetails"].ToString() : null;
                objInvestors.IRAName = dt.Rows[0]["IRAName"] != DBNull.Value ? dt.Rows[0]["IRAName"].ToString() : null;
                objInvestors.IRAEmail = dt.Rows[0]["IRAEmail"] != DBNull.Value ? dt.Rows[0]["IRAEmail"].ToString() : null;
                objInvestors.IRAAddress1 = dt.Rows[0]["IRAAddress1"] != DBNull.Value ? dt.Rows[0]["IRAAddress1"].ToString() : null;
                objInvestors.IRAAddress2 = dt.Rows[0]["IRAAddress2"] != DBNull.Value ? dt.Rows[0]["IRAAddress2"].ToString() : null;
                objInvestors.IRACity = dt.Rows[0]["IRACity"] != DBNull.Value ? dt.Rows[0]["IRACity"].ToString() : null;
                objInvestors.IRAState = dt.Rows[0]["IRAState"] != DBNull.Value ? dt.Rows[0]["IRAState"].ToString() : null;
                objInvestors.IRACountry = dt.Rows[0]["IRACountry"] != DBNull.Value ? dt.Rows[0]["IRACountry"].ToString() : null;
                objInvestors.IRAZipCode = dt.Rows[0]["IRAZipCode"] != DBNull.Value ? dt.Rows[0]["IRAZipCode"].ToString() : null;
                objInvestors.IRAEmployeeNo = dt.Rows[0]["IRAEmployeeNo"] != DBNull.Value ? dt.Rows[0]["IRAEmployeeNo"].ToString() : null;
                objInvestors.IRAAccountNo = dt.Rows[0]["IRAAccountNo"] != DBNull.Value ? dt.Rows[0]["IRAAccountNo"].ToString() : null;
                objInvestors.IRACheckbox = dt.Rows[0]["IRACheckbox"] != DBNull.Value ? dt.Rows[0]["IRACheckbox"].ToString() : null;
                objInvestors.IndividualFirstName = dt.Rows[0]["IndividualFirstName"] != DBNull.Value ? dt.Rows[0]["IndividualFirstName"].ToString() : null;
                objInvestors.IndividualLastName = dt.Rows[0]["IndividualLastName"] != DBNull.Value ? dt.Rows[0]["IndividualLastName"].ToString() : null;
                objInvestors.IndividualEmail = dt.Rows[0]["IndividualEmail"] != DBNull.Value ? dt.Rows[0]["IndividualEmail"].ToString() : null;
                objInvestors.IndividualAddress1 = dt.Rows[0]["IndividualAddress1"] != DBNull.Value ? dt.Rows[0]["IndividualAddress1"].ToString() : null;
                objInvestors.IndividualAddress2 = dt.Rows[0]["IndividualAddress2"] != DBNull.Value ? dt.Rows[0]["IndividualAddress2"].ToString() : null;
                objInvestors.IndividualCity = dt.Rows[0]["IndividualCity"] != DBNull.Value ? dt.Rows[0]["IndividualCity"].ToString() : null;
                objInvestors.IndividualState = dt.Rows[0]["IndividualState"] != DBNull.Value ? dt.Rows[0]["IndividualState"].ToString() : null;
                objInvestors.IndividualCountry = dt.Rows[0]["IndividualCountry"] != DBNull.Value ? dt.Rows[0]["IndividualCountry"].ToString() : null;
                objInvestors.IndividualZipCode = dt.Rows[0]["IndividualZipCode"] != DBNull.Value ? dt.Rows[0]["IndividualZipCode"].ToString() : null;
                objInvestors.IndividualDateOfBirth = dt.Rows[0]["IndividualDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["IndividualDateOfBirth"]) : DateTime.MinValue;
                objInvestors.IndividualPhoneNo = dt.Rows[0]["IndividualPhoneNo"] != DBNull.Value ? dt.Rows[0]["IndividualPhoneNo"].ToString() : null;
                // This lookup uses the same InverstorConformation key and the same account and
                // audit conversions as the list mapping, so the conversion exceptions described
                // there apply here too.
                objInvestors.InvestorConfirmation = dt.Rows[0]["InverstorConformation"] != DBNull.Value ? dt.Rows[0]["InverstorConformation"].ToString() : null;
                objInvestors.FailedPasswordAttemptCount = dt.Rows[0]["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["FailedPasswordAttemptCount"].ToString()) : 0;
                objInvestors.IsLockedOut = dt.Rows[0]["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]) : false;
                objInvestors.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                objInvestors.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                objInvestors.RegistrationDate = dt.Rows[0]["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["RegistrationDate"]) : DateTime.MinValue;
                objInvestors.AcceptedDate = dt.Rows[0]["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["AcceptedDate"]) : DateTime.MinValue;
                objInvestors.IPAddress = dt.Rows[0]["IPAddress"] != DBNull.Value ? dt.Rows[0]["IPAddress"].ToString() : null;
                objInvestors.DeviceInfo = dt.Rows[0]["DeviceInfo"] != DBNull.Value ? dt.Rows[0]["DeviceInfo"].ToString() : null;
                objInvestors.TermsConditions = dt.Rows[0]["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["TermsConditions"]) : false;
                objInvestors.Comments = dt.Rows[0]["Comments"] != DBNull.Value ? dt.Rows[0]["Comments"].ToString() : null;
                objInvestors.InsertedBy = dt.Rows[0]["InsertedBy"] != DBNull.Value ? dt.Rows[0]["InsertedBy"].ToString() : null;
                objInvestors.InsertedDate = dt.Rows[0]["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["InsertedDate"]) : DateTime.MinValue;
                objInvestors.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                objInvestors.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
            }
            // Unlike GetInvestorById, this result never carries NewProfileFirstName or
            // PaymentType, but it does carry all the joint, corporation, trust, IRA and individual
            // properties.
            return objInvestors;
        }

        /// <summary>
        /// Returns a light list in which each entity gets only InvestorId, FirstName and PhoneNo.
        /// Every other property stays at its constructor value. status is filled by the data layer.
        /// </summary>
        public List<Entities.Investors> GetInvestorsList(ref int status)
        {
            List<GaltaRel.Entities.Investors> investors = new List<Entities.Investors>();
            // There are no paging or filtering parameters, so every row the data layer returns is
            // mapped.
            DataTable dt = _Investors.GetInvestorsList(ref status);
            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
                    // The id parse and DBNull handling match the other mappings, and only these
                    // three columns need to be in the result.
                    objInvestors.InvestorId = dr["InvestorId"] != DBNull.Value ? Convert.ToInt64(dr["InvestorId"].ToString()) : 0;
                    objInvestors.FirstName = dr["FirstName"] != DBNull.Value ? dr["FirstName"].ToString() : null;
                    objInvestors.PhoneNo = dr["PhoneNo"] != DBNull.Value ? dr["PhoneNo"].ToString() : null;

                    // Row order is kept as returned, and no duplicates are removed.
                    investors.Add(objInvestors);
                }
            }
            // An empty table gives an empty list, never null.
            return investors;
        }

        /// <summary>
        /// A null entity returns 0 without a database call. Otherwise the data layer's return value
        /// comes back as is, and no fields are set or defaulted here before the call.
        /// </summary>
        public long InsertInvestorSignup(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                // Whatever the data layer returns is passed up without interpretation, so a 0 from
                // the data layer looks the same as the null case.
                status = _Investors.InsertInvestorSignup(objInvestor);
            }
            return status;
        }


        /// <summary>
        /// Uses the same null guard and pass-through as the other writers. This method itself
        /// inspects no field of the entity.
        /// </summary>
        public long UpdateInvestmentAmount(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestmentAmount(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. The Corporation* properties are mapped back by the paged
        /// list and the SSN and email lookups, but not by GetInvestorById.
        /// </summary>
        public long UpdateInvestorsCorporation(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsCorporation(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. The IRA* properties, including IRACheckbox as text, are
        /// mapped back by the full lookups but not by GetInvestorById or GetInvestorsList.
        /// </summary>
        public long UpdateInvestorsIRA(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsIRA(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. The lookups read the Joint* properties from columns keyed
        /// with the Jiont* spelling.
        /// </summary>
        public long UpdateInvestorsJoint(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsJoint(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. The Myself* properties are mapped by every full lookup,
        /// GetInvestorById included.
        /// </summary>
        public long UpdateInvestorsMySelf(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsMySelf(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. The entity is sent whole and this layer reads none of its
        /// fields, so the data layer decides which of them are used.
        /// </summary>
        public long FEInvestorsLawyerDocument(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.FEInvestorsLawyerDocument(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. PaymentType is mapped back only by GetInvestorById and
        /// FEGetInvestorsByEmail.
        /// </summary>
        public long FEInvestorsUpdatePaymentConformation(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.FEInvestorsUpdatePaymentConformation(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. NewProfileFirstName is mapped back only by
        /// GetInvestorById and FEGetInvestorsByEmail.
        /// </summary>
        public long UpdateInvestorsNewProfile(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsNewProfile(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. When read back, TrustDate is DateTime.MinValue whenever
        /// the stored value is null, which is how an unset TrustDate shows on the entity.
        /// </summary>
        public long UpdateInvestorsTrust(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.UpdateInvestorsTrust(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Null guard, then pass-through. Each full lookup reads InvestorConfirmation back from the
        /// InverstorConformation column.
        /// </summary>
        public long FEInverstorConformationUpdate(GaltaRel.Entities.Investors objInvestor)
        {
            long status = 0;
            if (objInvestor != null)
            {
                status = _Investors.FEInverstorConformationUpdate(objInvestor);
            }
            return status;
        }

        /// <summary>
        /// Looks an investor up by Email passed as given, with no case folding or trimming here.
        /// This is the only method that maps InvestorName, so its row must carry that column.
        /// Otherwise it maps the same set as GetInvestorBySSNNO.
        /// </summary>
        public GaltaRel.Entities.Investors GetInvestorsByEmail(string Email, ref int status)
        {
            DataTable dt = _Investors.GetInvestorsByEmail(Email, ref status);
            GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
            // Exactly one row fills the entity; zero or several rows return it unfilled but
            // non-null.
            if (dt.Rows.Count == 1)
            {
                objInvestors.InvestorId = dt.Rows[0]["InvestorId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["InvestorId"].ToString()) : 0;
                objInvestors.InvestorNo = dt.Rows[0]["InvestorNo"] != DBNull.Value ? dt.Rows[0]["InvestorNo"].ToString() : null;
                objInvestors.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                objInvestors.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                objInvestors.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                objInvestors.PhoneNo = dt.Rows[0]["PhoneNo"] != DBNull.Value ? dt.Rows[0]["PhoneNo"].ToString() : null;
                objInvestors.WhatsAppNo = dt.Rows[0]["WhatsAppNo"] != DBNull.Value ? dt.Rows[0]["WhatsAppNo"].ToString() : null;
                objInvestors.Password = dt.Rows[0]["Password"] != DBNull.Value ? dt.Rows[0]["Password"].ToString() : null;
                objInvestors.DateOfBirth = dt.Rows[0]["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateOfBirth"]) : DateTime.MinValue;
                objInvestors.PassPortNo = dt.Rows[0]["PassPortNo"] != DBNull.Value ? dt.Rows[0]["PassPortNo"].ToString() : null;
                objInvestors.SSNNo = dt.Rows[0]["SSNNo"] != DBNull.Value ? dt.Rows[0]["SSNNo"].ToString() : null;
                objInvestors.DrivingNo = dt.Rows[0]["DrivingNo"] != DBNull.Value ? dt.Rows[0]["DrivingNo"].ToString() : null;
                objInvestors.ProfileImage = dt.Rows[0]["ProfileImage"] != DBNull.Value ? dt.Rows[0]["ProfileImage"].ToString() : null;
                objInvestors.InvestorStatus = dt.Rows[0]["InvestorStatus"] != DBNull.Value ? dt.Rows[0]["InvestorStatus"].ToString() : null;
                objInvestors.Quantity = dt.Rows[0]["Quantity"] != DBNull.Value ? dt.Rows[0]["Quantity"].ToString() : null;
                objInvestors.USDAmount = dt.Rows[0]["USDAmount"] != DBNull.Value ? dt.Rows[0]["USDAmount"].ToString() : null;
                objInvestors.InvestType = dt.Rows[0]["InvestType"] != DBNull.Value ? dt.Rows[0]["InvestType"].ToString() : null;
                objInvestors.LegalFirstName = dt.Rows[0]["LegalFirstName"] != DBNull.Value ? dt.Rows[0]["LegalFirstName"].ToString() : null;
                objInvestors.LegalLastName = dt.Rows[0]["LegalLastName"] != DBNull.Value ? dt.Rows[0]["LegalLastName"].ToString() : null;
                objInvestors.MyselfAddress1 = dt.Rows[0]["MyselfAddress1"] != DBNull.Value ? dt.Rows[0]["MyselfAddress1"].ToString() : null;
                objInvestors.MyselfAddress2 = dt.Rows[0]["MyselfAddress2"] != DBNull.Value ? dt.Rows[0]["MyselfAddress2"].ToString() : null;
                objInvestors.MyselfCity = dt.Rows[0]["MyselfCity"] != DBNull.Value ? dt.Rows[0]["MyselfCity"].ToString() : null;
                objInvestors.MyselfState = dt.Rows[0]["MyselfState"] != DBNull.Value ? dt.Rows[0]["MyselfState"].ToString() : null;
                objInvestors.MyselfCountry = dt.Rows[0]["MyselfCountry"] != DBNull.Value ? dt.Rows[0]["MyselfCountry"].ToString() : null;
                objInvestors.MyselfZipCode = dt.Rows[0]["MyselfZipCode"] != DBNull.Value ? dt.Rows[0]["MyselfZipCode"].ToString() : null;
                objInvestors.JointHoldingType = dt.Rows[0]["JiontHoldingType"] != DBNull.Value ? dt.Rows[0]["JiontHoldingType"].ToString() : null;
                objInvestors.PrimaryFirstName = dt.Rows[0]["PrimaryFirstName"] != DBNull.Value ? dt.Rows[0]["PrimaryFirstName"].ToString() : null;
                objInvestors.PrimaryLastName = dt.Rows[0]["PrimaryLastName"] != DBNull.Value ? dt.Rows[0]["PrimaryLastName"].ToString() : null;
                objInvestors.PrimaryAddress1 = dt.Rows[0]["PrimaryAddress1"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress1"].ToString() : null;
                objInvestors.PrimaryAddress2 = dt.Rows[0]["PrimaryAddress2"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress2"].ToString() : null;
                objInvestors.PrimaryCity = dt.Rows[0]["PrimaryCity"] != DBNull.Value ? dt.Rows[0]["PrimaryCity"].ToString() : null;
                objInvestors.PrimaryState = dt.Rows[0]["PrimaryState"] != DBNull.Value ? dt.Rows[0]["PrimaryState"].ToString() : null;
                objInvestors.PrimaryCountry = dt.Rows[0]["PrimaryCountry"] != DBNull.Value ? dt.Rows[0]["PrimaryCountry"].ToString() : null;
                objInvestors.PrimaryZipCode = dt.Rows[0]["PrimaryZipCode"] != DBNull.Value ? dt.Rows[0]["PrimaryZipCode"].ToString() : null;
                objInvestors.JointFirstName = dt.Rows[0]["JiontFirstName"] != DBNull.Value ? dt.Rows[0]["JiontFirstName"].ToString() : null;
                objInvestors.JointLastName = dt.Rows[0]["JiontLastName"] != DBNull.Value ? dt.Rows[0]["JiontLastName"].ToString() : null;
                objInvestors.JointAddress1 = dt.Rows[0]["JiontAddress1"] != DBNull.Value ? dt.Rows[0]["JiontAddress1"].ToString() : null;
                objInvestors.JointAddress2 = dt.Rows[0]["JiontAddress2"] != DBNull.Value ? dt.Rows[0]["JiontAddress2"].ToString() : null;
                objInvestors.JointCity = dt.Rows[0]["JiontCity"] != DBNull.Value ? dt.Rows[0]["JiontCity"].ToString() : null;
                objInvestors.JointState = dt.Rows[0]["JiontState"] != DBNull.Value ? dt.Rows[0]["JiontState"].ToString() : null;
                objInvestors.JointCountry = dt.Rows[0]["JiontCountry"] != DBNull.Value ? dt.Rows[0]["JiontCountry"].ToString() : null;
                objInvestors.JointZipCode = dt.Rows[0]["JiontZipCode"] != DBNull.Value ? dt.Rows[0]["JiontZipCode"].ToString() : null;
                objInvestors.JointDateOfBirth = dt.Rows[0]["JiontDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["JiontDateOfBirth"]) : DateTime.MinValue;
                objInvestors.CorporationName = dt.Rows[0]["CorporationName"] != DBNull.Value ? dt.Rows[0]["CorporationName"].ToString() : null;
                objInvestors.CorporationAddress1 = dt.Rows[0]["CorporationAddress1"] != DBNull.Value ? dt.Rows[0]["CorporationAddress1"].ToString() : null;
                objInvestors.CorporationAddress2 = dt.Rows[0]["CorporationAddress2"] != DBNull.Value ? dt.Rows[0]["CorporationAddress2"].ToString() : null;
                objInvestors.CorporationCity = dt.Rows[0]["CorporationCity"] != DBNull.Value ? dt.Rows[0]["CorporationCity"].ToString() : null;
                objInvestors.CorporationState = dt.Rows[0]["CorporationState"] != DBNull.Value ? dt.Rows[0]["CorporationState"].ToString() : null;
                objInvestors.CorporationCountry = dt.Rows[0]["CorporationCountry"] != DBNull.Value ? dt.Rows[0]["CorporationCountry"].ToString() : null;
                objInvestors.CorporationZipCode = dt.Rows[0]["CorporationZipCode"] != DBNull.Value ? dt.Rows[0]["CorporationZipCode"].ToString() : null;
                objInvestors.EmployeeIdentityNo = dt.Rows[0]["EmployeeIdentityNo"] != DBNull.Value ? dt.Rows[0]["EmployeeIdentityNo"].ToString() : null;
                objInvestors.SigningPosition = dt.Rows[0]["SigningPosition"] != DBNull.Value ? dt.Rows[0]["SigningPosition"].ToString() : null;
                objInvestors.SigningFirstName = dt.Rows[0]["SigningFirstName"] != DBNull.Value ? dt.Rows[0]["SigningFirstName"].ToString() : null;
                objInvestors.SigningLastName = dt.Rows[0]["SigningLastName"] != DBNull.Value ? dt.Rows[0]["SigningLastName"].ToString() : null;
                objInvestors.SigningAddress1 = dt.Rows[0]["SigningAddress1"] != DBNull.Value ? dt.Rows[0]["SigningAddress1"].ToString() : null;
                objInvestors.SigningAddress2 = dt.Rows[0]["SigningAddress2"] != DBNull.Value ? dt.Rows[0]["SigningAddress2"].ToString() : null;
                objInvestors.SigningCity = dt.Rows[0]["SigningCity"] != DBNull.Value ? dt.Rows[0]["SigningCity"].ToString() : null;
                objInvestors.SigningState = dt.Rows[0]["SigningState"] != DBNull.Value ? dt.Rows[0]["SigningState"].ToString() : null;
                objInvestors.SigningCountry = dt.Rows[0]["SigningCountry"] != DBNull.Value ? dt.Rows[0]["SigningCountry"].ToString() : null;
                objInvestors.SigningZipCode = dt.Rows[0]["SigningZipCode"] != DBNull.Value ? dt.Rows[0]["SigningZipCode"].ToString() : null;
                objInvestors.SigningDateOfBirth = dt.Rows[0]["SigningDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningPhoneNo = dt.Rows[0]["SigningPhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningPhoneNo"].ToString() : null;
                objInvestors.BeneficialFirstName = dt.Rows[0]["BeneficialFirstName"] != DBNull.Value ? dt.Rows[0]["BeneficialFirstName"].ToString() : null;
                objInvestors.BeneficialLastName = dt.Rows[0]["BeneficialLastName"] != DBNull.Value ? dt.Rows[0]["BeneficialLastName"].ToString() : null;
                objInvestors.BeneficialAddress1 = dt.Rows[0]["BeneficialAddress1"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress1"].ToString() : null;
                objInvestors.BeneficialAddress2 = dt.Rows[0]["BeneficialAddress2"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress2"].ToString() : null;
                objInvestors.BeneficialCity = dt.Rows[0]["BeneficialCity"] != DBNull.Value ? dt.Rows[0]["BeneficialCity"].ToString() : null;
                objInvestors.BeneficialState = dt.Rows[0]["BeneficialState"] != DBNull.Value ? dt.Rows[0]["BeneficialState"].ToString() : null;
                objInvestors.BeneficialCountry = dt.Rows[0]["BeneficialCountry"] != DBNull.Value ? dt.Rows[0]["BeneficialCountry"].ToString() : null;
                objInvestors.BeneficialZipCode = dt.Rows[0]["BeneficialZipCode"] != DBNull.Value ? dt.Rows[0]["BeneficialZipCode"].ToString() : null;
                objInvestors.BeneficialDateOfBirth = dt.Rows[0]["BeneficialDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["BeneficialDateOfBirth"]) : DateTime.MinValue;
                objInvestors.BeneficialPhoneNo = dt.Rows[0]["BeneficialPhoneNo"] != DBNull.Value ? dt.Rows[0]["BeneficialPhoneNo"].ToString() : null;
                objInvestors.TrustName = dt.Rows[0]["TrustName"] != DBNull.Value ? dt.Rows[0]["TrustName"].ToString() : null;
                objInvestors.TrustDate = dt.Rows[0]["TrustDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["TrustDate"]) : DateTime.MinValue;
                objInvestors.TrustAddress1 = dt.Rows[0]["TrustAddress1"] != DBNull.Value ? dt.Rows[0]["TrustAddress1"].ToString() : null;
                objInvestors.TrustAddress2 = dt.Rows[0]["TrustAddress2"] != DBNull.Value ? dt.Rows[0]["TrustAddress2"].ToString() : null;
                objInvestors.TrustCity = dt.Rows[0]["TrustCity"] != DBNull.Value ? dt.Rows[0]["TrustCity"].ToString() : null;
                objInvestors.TrustState = dt.Rows[0]["TrustState"] != DBNull.Value ? dt.Rows[0]["TrustState"].ToString() : null;
                objInvestors.TrustCountry = dt.Rows[0]["TrustCountry"] != DBNull.Value ? dt.Rows[0]["TrustCountry"].ToString() : null;
                objInvestors.TrustZipCode = dt.Rows[0]["TrustZipCode"] != DBNull.Value ? dt.Rows[0]["TrustZipCode"].ToString() : null;
                objInvestors.SigningTrusteeFirstName = dt.Rows[0]["SigningTrusteeFirstName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeFirstName"].ToString() : null;
                objInvestors.SigningTrusteeLastName = dt.Rows[0]["SigningTrusteeLastName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeLastName"].ToString() : null;
                objInvestors.SigningTrusteeAddress1 = dt.Rows[0]["SigningTrusteeAddress1"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress1"].ToString() : null;
                objInvestors.SigningTrusteeAddress2 = dt.Rows[0]["SigningTrusteeAddress2"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress2"].ToString() : null;
                objInvestors.SigningTrusteeCity = dt.Rows[0]["SigningTrusteeCity"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCity"].ToString() : null;
                objInvestors.SigningTrusteeState = dt.Rows[0]["SigningTrusteeState"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeState"].ToString() : null;
                objInvestors.SigningTrusteeCountry = dt.Rows[0]["SigningTrusteeCountry"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCountry"].ToString() : null;
                objInvestors.SigningTrusteeZipCode = dt.Rows[0]["SigningTrusteeZipCode"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeZipCode"].ToString() : null;
                objInvestors.SigningTrusteeDateOfBirth = dt.Rows[0]["SigningTrusteeDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningTrusteeDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningTrusteePhoneNo = dt.Rows[0]["SigningTrusteePhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningTrusteePhoneNo"].ToString() : null;
                objInvestors.IRADetails = dt.Rows[0]["IRADetails"] != DBNull.Value ? dt.Rows[0]["IRADetails"].ToString() : null;
                objInvestors.IRAName = dt.Rows[0]["IRAName"] != DBNull.Value ? dt.Rows[0]["IRAName"].ToString() : null;
                objInvestors.IRAEmail = dt.Rows[0]["IRAEmail"] != DBNull.Value ? dt.Rows[0]["IRAEmail"].ToString() : null;
                objInvestors.IRAAddress1 = dt.Rows[0]["IRAAddress1"] != DBNull.Value ? dt.Rows[0]["IRAAddress1"].ToString() : null;
                objInvestors.IRAAddress2 = dt.Rows[0]["IRAAddress2"] != DBNull.Value ? dt.Rows[0]["IRAAddress2"].ToString() : null;
                objInvestors.IRACity = dt.Rows[0]["IRACity"] != DBNull.Value ? dt.Rows[0]["IRACity"].ToString() : null;
                objInvestors.IRAState = dt.Rows[0]["IRAState"] != DBNull.Value ? dt.Rows[0]["IRAState"].ToString() : null;
                objInvestors.IRACountry = dt.Rows[0]["IRACountry"] != DBNull.Value ? dt.Rows[0]["IRACountry"].ToString() : null;
                objInvestors.IRAZipCode = dt.Rows[0]["IRAZipCode"] != DBNull.Value ? dt.Rows[0]["IRAZipCode"].ToString() : null;
                objInvestors.IRAEmployeeNo = dt.Rows[0]["IRAEmployeeNo"] != DBNull.Value ? dt.Rows[0]["IRAEmployeeNo"].ToString() : null;
                objInvestors.IRAAccountNo = dt.Rows[0]["IRAAccountNo"] != DBNull.Value ? dt.Rows[0]["IRAAccountNo"].ToString() : null;
                objInvestors.IRACheckbox = dt.Rows[0]["IRACheckbox"] != DBNull.Value ? dt.Rows[0]["IRACheckbox"].ToString() : null;
                objInvestors.IndividualFirstName = dt.Rows[0]["IndividualFirstName"] != DBNull.Value ? dt.Rows[0]["IndividualFirstName"].ToString() : null;
                objInvestors.IndividualLastName = dt.Rows[0]["IndividualLastName"] != DBNull.Value ? dt.Rows[0]["IndividualLastName"].ToString() : null;
                objInvestors.IndividualEmail = dt.Rows[0]["IndividualEmail"] != DBNull.Value ? dt.Rows[0]["IndividualEmail"].ToString() : null;
                objInvestors.IndividualAddress1 = dt.Rows[0]["IndividualAddress1"] != DBNull.Value ? dt.Rows[0]["IndividualAddress1"].ToString() : null;
                objInvestors.IndividualAddress2 = dt.Rows[0]["IndividualAddress2"] != DBNull.Value ? dt.Rows[0]["IndividualAddress2"].ToString() : null;
                objInvestors.IndividualCity = dt.Rows[0]["IndividualCity"] != DBNull.Value ? dt.Rows[0]["IndividualCity"].ToString() : null;
                objInvestors.IndividualState = dt.Rows[0]["IndividualState"] != DBNull.Value ? dt.Rows[0]["IndividualState"].ToString() : null;
                objInvestors.IndividualCountry = dt.Rows[0]["IndividualCountry"] != DBNull.Value ? dt.Rows[0]["IndividualCountry"].ToString() : null;
                objInvestors.IndividualZipCode = dt.Rows[0]["IndividualZipCode"] != DBNull.Value ? dt.Rows[0]["IndividualZipCode"].ToString() : null;
                objInvestors.IndividualDateOfBirth = dt.Rows[0]["IndividualDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["IndividualDateOfBirth"]) : DateTime.MinValue;
                objInvestors.IndividualPhoneNo = dt.Rows[0]["IndividualPhoneNo"] != DBNull.Value ? dt.Rows[0]["IndividualPhoneNo"].ToString() : null;
                // The confirmation, account and audit columns are converted exactly as in the
                // other full lookups.
                objInvestors.InvestorConfirmation = dt.Rows[0]["InverstorConformation"] != DBNull.Value ? dt.Rows[0]["InverstorConformation"].ToString() : null;
                objInvestors.FailedPasswordAttemptCount = dt.Rows[0]["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["FailedPasswordAttemptCount"].ToString()) : 0;
                objInvestors.IsLockedOut = dt.Rows[0]["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]) : false;
                objInvestors.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                objInvestors.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                objInvestors.RegistrationDate = dt.Rows[0]["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["RegistrationDate"]) : DateTime.MinValue;
                objInvestors.AcceptedDate = dt.Rows[0]["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["AcceptedDate"]) : DateTime.MinValue;
                objInvestors.IPAddress = dt.Rows[0]["IPAddress"] != DBNull.Value ? dt.Rows[0]["IPAddress"].ToString() : null;
                objInvestors.DeviceInfo = dt.Rows[0]["DeviceInfo"] != DBNull.Value ? dt.Rows[0]["DeviceInfo"].ToString() : null;
                objInvestors.TermsConditions = dt.Rows[0]["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["TermsConditions"]) : false;
                objInvestors.Comments = dt.Rows[0]["Comments"] != DBNull.Value ? dt.Rows[0]["Comments"].ToString() : null;
                objInvestors.InsertedDate = dt.Rows[0]["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["InsertedDate"]) : DateTime.MinValue;
                objInvestors.InsertedBy = dt.Rows[0]["InsertedBy"] != DBNull.Value ? dt.Rows[0]["InsertedBy"].ToString() : null;
                objInvestors.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
                objInvestors.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                // InvestorName exists only in this lookup's mapping. A missing InvestorName column
                // throws ArgumentException here even though no other lookup asks for it.
                objInvestors.InvestorName = dt.Rows[0]["InvestorName"] != DBNull.Value ? dt.Rows[0]["InvestorName"].ToString() : null;
            }
            // Never null. When the count check fails, even InvestorName is left unset.
            return objInvestors;
        }

        /// <summary>
        /// Takes only Email and maps just seven columns: InvestorId, InvestorNo, FirstName,
        /// LastName, Email, PhoneNo and WhatsAppNo. Every other property stays unset. status comes
        /// from the data layer.
        /// </summary>
        public GaltaRel.Entities.Investors FEInvestorsGetByEmailandSSNO(string Email, ref int status)
        {
            DataTable dt = _Investors.FEInvestorsGetByEmailandSSNO(Email, ref status);
            GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();
            // Uses the same exactly-one-row rule as the other single lookups.
            if (dt.Rows.Count == 1)
            {
                objInvestors.InvestorId = dt.Rows[0]["InvestorId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["InvestorId"].ToString()) : 0;
                objInvestors.InvestorNo = dt.Rows[0]["InvestorNo"] != DBNull.Value ? dt.Rows[0]["InvestorNo"].ToString() : null;
                objInvestors.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                objInvestors.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                objInvestors.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                objInvestors.PhoneNo = dt.Rows[0]["PhoneNo"] != DBNull.Value ? dt.Rows[0]["PhoneNo"].ToString() : null;
                // This is the last mapped column. Properties such as Password or InvestorStatus
                // are never filled by this method.
                objInvestors.WhatsAppNo = dt.Rows[0]["WhatsAppNo"] != DBNull.Value ? dt.Rows[0]["WhatsAppNo"].ToString() : null;

            }
            // Never null, whether filled or not.
            return objInvestors;
        }

        /// <summary>
        /// Reads a DataSet with two tables: table 0 holds the investor row and table 1 the document
        /// rows. The investor is mapped with the full column set plus NewProfileFirstName and
        /// PaymentType, and the documents are attached as lstInvestorDocuments.
        /// </summary>
        public GaltaRel.Entities.Investors FEGetInvestorsByEmail(string Email, ref int status)
        {
            // status is passed by ref to the data layer and is not read here.
            DataSet ds = _Investors.FEGetInvestorsByEmail(Email, ref status);
            GaltaRel.Entities.Investors objInvestors = new GaltaRel.Entities.Investors();

            // Created up front so the entity always gets a list, which is empty when table 1 has
            // no rows.
            List<Entities.InvestorDocuments> lstInvestorDocuments = new List<Entities.InvestorDocuments>();

            // Indexing Tables[0] here and Tables[1] later throws IndexOutOfRangeException if the
            // data layer returns fewer than two tables.
            DataTable dt = ds.Tables[0];
            // Investor fields are set only when table 0 has exactly one row.
            if (dt.Rows.Count == 1)
            {
                objInvestors.InvestorId = dt.Rows[0]["InvestorId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["InvestorId"].ToString()) : 0;
                objInvestors.InvestorNo = dt.Rows[0]["InvestorNo"] != DBNull.Value ? dt.Rows[0]["InvestorNo"].ToString() : null;
                objInvestors.FirstName = dt.Rows[0]["FirstName"] != DBNull.Value ? dt.Rows[0]["FirstName"].ToString() : null;
                objInvestors.LastName = dt.Rows[0]["LastName"] != DBNull.Value ? dt.Rows[0]["LastName"].ToString() : null;
                objInvestors.Email = dt.Rows[0]["Email"] != DBNull.Value ? dt.Rows[0]["Email"].ToString() : null;
                objInvestors.PhoneNo = dt.Rows[0]["PhoneNo"] != DBNull.Value ? dt.Rows[0]["PhoneNo"].ToString() : null;
                objInvestors.WhatsAppNo = dt.Rows[0]["WhatsAppNo"] != DBNull.Value ? dt.Rows[0]["WhatsAppNo"].ToString() : null;
                objInvestors.Password = dt.Rows[0]["Password"] != DBNull.Value ? dt.Rows[0]["Password"].ToString() : null;
                objInvestors.DateOfBirth = dt.Rows[0]["DateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["DateOfBirth"]) : DateTime.MinValue;
                objInvestors.PassPortNo = dt.Rows[0]["PassPortNo"] != DBNull.Value ? dt.Rows[0]["PassPortNo"].ToString() : null;
                objInvestors.SSNNo = dt.Rows[0]["SSNNo"] != DBNull.Value ? dt.Rows[0]["SSNNo"].ToString() : null;
                objInvestors.DrivingNo = dt.Rows[0]["DrivingNo"] != DBNull.Value ? dt.Rows[0]["DrivingNo"].ToString() : null;
                objInvestors.ProfileImage = dt.Rows[0]["ProfileImage"] != DBNull.Value ? dt.Rows[0]["ProfileImage"].ToString() : null;
                objInvestors.InvestorStatus = dt.Rows[0]["InvestorStatus"] != DBNull.Value ? dt.Rows[0]["InvestorStatus"].ToString() : null;
                objInvestors.Quantity = dt.Rows[0]["Quantity"] != DBNull.Value ? dt.Rows[0]["Quantity"].ToString() : null;
                objInvestors.USDAmount = dt.Rows[0]["USDAmount"] != DBNull.Value ? dt.Rows[0]["USDAmount"].ToString() : null;
                objInvestors.InvestType = dt.Rows[0]["InvestType"] != DBNull.Value ? dt.Rows[0]["InvestType"].ToString() : null;
                // These two columns are read here, as in GetInvestorById; the other full lookups
                // skip them.
                objInvestors.NewProfileFirstName = dt.Rows[0]["NewProfileFirstName"] != DBNull.Value ? dt.Rows[0]["NewProfileFirstName"].ToString() : null;
                objInvestors.PaymentType = dt.Rows[0]["PaymentType"] != DBNull.Value ? dt.Rows[0]["PaymentType"].ToString() : null;
                objInvestors.LegalFirstName = dt.Rows[0]["LegalFirstName"] != DBNull.Value ? dt.Rows[0]["LegalFirstName"].ToString() : null;
                objInvestors.LegalLastName = dt.Rows[0]["LegalLastName"] != DBNull.Value ? dt.Rows[0]["LegalLastName"].ToString() : null;
                objInvestors.MyselfAddress1 = dt.Rows[0]["MyselfAddress1"] != DBNull.Value ? dt.Rows[0]["MyselfAddress1"].ToString() : null;
                objInvestors.MyselfAddress2 = dt.Rows[0]["MyselfAddress2"] != DBNull.Value ? dt.Rows[0]["MyselfAddress2"].ToString() : null;
                objInvestors.MyselfCity = dt.Rows[0]["MyselfCity"] != DBNull.Value ? dt.Rows[0]["MyselfCity"].ToString() : null;
                objInvestors.MyselfState = dt.Rows[0]["MyselfState"] != DBNull.Value ? dt.Rows[0]["MyselfState"].ToString() : null;
                objInvestors.MyselfCountry = dt.Rows[0]["MyselfCountry"] != DBNull.Value ? dt.Rows[0]["MyselfCountry"].ToString() : null;
                objInvestors.MyselfZipCode = dt.Rows[0]["MyselfZipCode"] != DBNull.Value ? dt.Rows[0]["MyselfZipCode"].ToString() : null;
                objInvestors.JointHoldingType = dt.Rows[0]["JiontHoldingType"] != DBNull.Value ? dt.Rows[0]["JiontHoldingType"].ToString() : null;
                objInvestors.PrimaryFirstName = dt.Rows[0]["PrimaryFirstName"] != DBNull.Value ? dt.Rows[0]["PrimaryFirstName"].ToString() : null;
                objInvestors.PrimaryLastName = dt.Rows[0]["PrimaryLastName"] != DBNull.Value ? dt.Rows[0]["PrimaryLastName"].ToString() : null;
                objInvestors.PrimaryAddress1 = dt.Rows[0]["PrimaryAddress1"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress1"].ToString() : null;
                objInvestors.PrimaryAddress2 = dt.Rows[0]["PrimaryAddress2"] != DBNull.Value ? dt.Rows[0]["PrimaryAddress2"].ToString() : null;
                objInvestors.PrimaryCity = dt.Rows[0]["PrimaryCity"] != DBNull.Value ? dt.Rows[0]["PrimaryCity"].ToString() : null;
                objInvestors.PrimaryState = dt.Rows[0]["PrimaryState"] != DBNull.Value ? dt.Rows[0]["PrimaryState"].ToString() : null;
                objInvestors.PrimaryCountry = dt.Rows[0]["PrimaryCountry"] != DBNull.Value ? dt.Rows[0]["PrimaryCountry"].ToString() : null;
                objInvestors.PrimaryZipCode = dt.Rows[0]["PrimaryZipCode"] != DBNull.Value ? dt.Rows[0]["PrimaryZipCode"].ToString() : null;
                objInvestors.JointFirstName = dt.Rows[0]["JiontFirstName"] != DBNull.Value ? dt.Rows[0]["JiontFirstName"].ToString() : null;
                objInvestors.JointLastName = dt.Rows[0]["JiontLastName"] != DBNull.Value ? dt.Rows[0]["JiontLastName"].ToString() : null;
                objInvestors.JointAddress1 = dt.Rows[0]["JiontAddress1"] != DBNull.Value ? dt.Rows[0]["JiontAddress1"].ToString() : null;
                objInvestors.JointAddress2 = dt.Rows[0]["JiontAddress2"] != DBNull.Value ? dt.Rows[0]["JiontAddress2"].ToString() : null;
                objInvestors.JointCity = dt.Rows[0]["JiontCity"] != DBNull.Value ? dt.Rows[0]["JiontCity"].ToString() : null;
                objInvestors.JointState = dt.Rows[0]["JiontState"] != DBNull.Value ? dt.Rows[0]["JiontState"].ToString() : null;
                objInvestors.JointCountry = dt.Rows[0]["JiontCountry"] != DBNull.Value ? dt.Rows[0]["JiontCountry"].ToString() : null;
                objInvestors.JointZipCode = dt.Rows[0]["JiontZipCode"] != DBNull.Value ? dt.Rows[0]["JiontZipCode"].ToString() : null;
                objInvestors.JointDateOfBirth = dt.Rows[0]["JiontDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["JiontDateOfBirth"]) : DateTime.MinValue;
                objInvestors.CorporationName = dt.Rows[0]["CorporationName"] != DBNull.Value ? dt.Rows[0]["CorporationName"].ToString() : null;
                objInvestors.CorporationAddress1 = dt.Rows[0]["CorporationAddress1"] != DBNull.Value ? dt.Rows[0]["CorporationAddress1"].ToString() : null;
                objInvestors.CorporationAddress2 = dt.Rows[0]["CorporationAddress2"] != DBNull.Value ? dt.Rows[0]["CorporationAddress2"].ToString() : null;
                objInvestors.CorporationCity = dt.Rows[0]["CorporationCity"] != DBNull.Value ? dt.Rows[0]["CorporationCity"].ToString() : null;
                objInvestors.CorporationState = dt.Rows[0]["CorporationState"] != DBNull.Value ? dt.Rows[0]["CorporationState"].ToString() : null;
                objInvestors.CorporationCountry = dt.Rows[0]["CorporationCountry"] != DBNull.Value ? dt.Rows[0]["CorporationCountry"].ToString() : null;
                objInvestors.CorporationZipCode = dt.Rows[0]["CorporationZipCode"] != DBNull.Value ? dt.Rows[0]["CorporationZipCode"].ToString() : null;
                objInvestors.EmployeeIdentityNo = dt.Rows[0]["EmployeeIdentityNo"] != DBNull.Value ? dt.Rows[0]["EmployeeIdentityNo"].ToString() : null;
                objInvestors.SigningPosition = dt.Rows[0]["SigningPosition"] != DBNull.Value ? dt.Rows[0]["SigningPosition"].ToString() : null;
                objInvestors.SigningFirstName = dt.Rows[0]["SigningFirstName"] != DBNull.Value ? dt.Rows[0]["SigningFirstName"].ToString() : null;
                objInvestors.SigningLastName = dt.Rows[0]["SigningLastName"] != DBNull.Value ? dt.Rows[0]["SigningLastName"].ToString() : null;
                objInvestors.SigningAddress1 = dt.Rows[0]["SigningAddress1"] != DBNull.Value ? dt.Rows[0]["SigningAddress1"].ToString() : null;
                objInvestors.SigningAddress2 = dt.Rows[0]["SigningAddress2"] != DBNull.Value ? dt.Rows[0]["SigningAddress2"].ToString() : null;
                objInvestors.SigningCity = dt.Rows[0]["SigningCity"] != DBNull.Value ? dt.Rows[0]["SigningCity"].ToString() : null;
                objInvestors.SigningState = dt.Rows[0]["SigningState"] != DBNull.Value ? dt.Rows[0]["SigningState"].ToString() : null;
                objInvestors.SigningCountry = dt.Rows[0]["SigningCountry"] != DBNull.Value ? dt.Rows[0]["SigningCountry"].ToString() : null;
                objInvestors.SigningZipCode = dt.Rows[0]["SigningZipCode"] != DBNull.Value ? dt.Rows[0]["SigningZipCode"].ToString() : null;
                objInvestors.SigningDateOfBirth = dt.Rows[0]["SigningDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningPhoneNo = dt.Rows[0]["SigningPhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningPhoneNo"].ToString() : null;
                objInvestors.BeneficialFirstName = dt.Rows[0]["BeneficialFirstName"] != DBNull.Value ? dt.Rows[0]["BeneficialFirstName"].ToString() : null;
                objInvestors.BeneficialLastName = dt.Rows[0]["BeneficialLastName"] != DBNull.Value ? dt.Rows[0]["BeneficialLastName"].ToString() : null;
                objInvestors.BeneficialAddress1 = dt.Rows[0]["BeneficialAddress1"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress1"].ToString() : null;
                objInvestors.BeneficialAddress2 = dt.Rows[0]["BeneficialAddress2"] != DBNull.Value ? dt.Rows[0]["BeneficialAddress2"].ToString() : null;
                objInvestors.BeneficialCity = dt.Rows[0]["BeneficialCity"] != DBNull.Value ? dt.Rows[0]["BeneficialCity"].ToString() : null;
                objInvestors.BeneficialState = dt.Rows[0]["BeneficialState"] != DBNull.Value ? dt.Rows[0]["BeneficialState"].ToString() : null;
                objInvestors.BeneficialCountry = dt.Rows[0]["BeneficialCountry"] != DBNull.Value ? dt.Rows[0]["BeneficialCountry"].ToString() : null;
                objInvestors.BeneficialZipCode = dt.Rows[0]["BeneficialZipCode"] != DBNull.Value ? dt.Rows[0]["BeneficialZipCode"].ToString() : null;
                objInvestors.BeneficialDateOfBirth = dt.Rows[0]["BeneficialDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["BeneficialDateOfBirth"]) : DateTime.MinValue;
                objInvestors.BeneficialPhoneNo = dt.Rows[0]["BeneficialPhoneNo"] != DBNull.Value ? dt.Rows[0]["BeneficialPhoneNo"].ToString() : null;
                objInvestors.TrustName = dt.Rows[0]["TrustName"] != DBNull.Value ? dt.Rows[0]["TrustName"].ToString() : null;
                objInvestors.TrustDate = dt.Rows[0]["TrustDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["TrustDate"]) : DateTime.MinValue;
                objInvestors.TrustAddress1 = dt.Rows[0]["TrustAddress1"] != DBNull.Value ? dt.Rows[0]["TrustAddress1"].ToString() : null;
                objInvestors.TrustAddress2 = dt.Rows[0]["TrustAddress2"] != DBNull.Value ? dt.Rows[0]["TrustAddress2"].ToString() : null;
                objInvestors.TrustCity = dt.Rows[0]["TrustCity"] != DBNull.Value ? dt.Rows[0]["TrustCity"].ToString() : null;
                objInvestors.TrustState = dt.Rows[0]["TrustState"] != DBNull.Value ? dt.Rows[0]["TrustState"].ToString() : null;
                objInvestors.TrustCountry = dt.Rows[0]["TrustCountry"] != DBNull.Value ? dt.Rows[0]["TrustCountry"].ToString() : null;
                objInvestors.TrustZipCode = dt.Rows[0]["TrustZipCode"] != DBNull.Value ? dt.Rows[0]["TrustZipCode"].ToString() : null;
                objInvestors.SigningTrusteeFirstName = dt.Rows[0]["SigningTrusteeFirstName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeFirstName"].ToString() : null;
                objInvestors.SigningTrusteeLastName = dt.Rows[0]["SigningTrusteeLastName"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeLastName"].ToString() : null;
                objInvestors.SigningTrusteeAddress1 = dt.Rows[0]["SigningTrusteeAddress1"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress1"].ToString() : null;
                objInvestors.SigningTrusteeAddress2 = dt.Rows[0]["SigningTrusteeAddress2"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeAddress2"].ToString() : null;
                objInvestors.SigningTrusteeCity = dt.Rows[0]["SigningTrusteeCity"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCity"].ToString() : null;
                objInvestors.SigningTrusteeState = dt.Rows[0]["SigningTrusteeState"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeState"].ToString() : null;
                objInvestors.SigningTrusteeCountry = dt.Rows[0]["SigningTrusteeCountry"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeCountry"].ToString() : null;
                objInvestors.SigningTrusteeZipCode = dt.Rows[0]["SigningTrusteeZipCode"] != DBNull.Value ? dt.Rows[0]["SigningTrusteeZipCode"].ToString() : null;
                objInvestors.SigningTrusteeDateOfBirth = dt.Rows[0]["SigningTrusteeDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["SigningTrusteeDateOfBirth"]) : DateTime.MinValue;
                objInvestors.SigningTrusteePhoneNo = dt.Rows[0]["SigningTrusteePhoneNo"] != DBNull.Value ? dt.Rows[0]["SigningTrusteePhoneNo"].ToString() : null;
                objInvestors.IRADetails = dt.Rows[0]["IRADetails"] != DBNull.Value ? dt.Rows[0]["IRADetails"].ToString() : null;
                objInvestors.IRAName = dt.Rows[0]["IRAName"] != DBNull.Value ? dt.Rows[0]["IRAName"].ToString() : null;
                objInvestors.IRAEmail = dt.Rows[0]["IRAEmail"] != DBNull.Value ? dt.Rows[0]["IRAEmail"].ToString() : null;
                objInvestors.IRAAddress1 = dt.Rows[0]["IRAAddress1"] != DBNull.Value ? dt.Rows[0]["IRAAddress1"].ToString() : null;
                objInvestors.IRAAddress2 = dt.Rows[0]["IRAAddress2"] != DBNull.Value ? dt.Rows[0]["IRAAddress2"].ToString() : null;
                objInvestors.IRACity = dt.Rows[0]["IRACity"] != DBNull.Value ? dt.Rows[0]["IRACity"].ToString() : null;
                objInvestors.IRAState = dt.Rows[0]["IRAState"] != DBNull.Value ? dt.Rows[0]["IRAState"].ToString() : null;
                objInvestors.IRACountry = dt.Rows[0]["IRACountry"] != DBNull.Value ? dt.Rows[0]["IRACountry"].ToString() : null;
                objInvestors.IRAZipCode = dt.Rows[0]["IRAZipCode"] != DBNull.Value ? dt.Rows[0]["IRAZipCode"].ToString() : null;
                objInvestors.IRAEmployeeNo = dt.Rows[0]["IRAEmployeeNo"] != DBNull.Value ? dt.Rows[0]["IRAEmployeeNo"].ToString() : null;
                objInvestors.IRAAccountNo = dt.Rows[0]["IRAAccountNo"] != DBNull.Value ? dt.Rows[0]["IRAAccountNo"].ToString() : null;
                objInvestors.IRACheckbox = dt.Rows[0]["IRACheckbox"] != DBNull.Value ? dt.Rows[0]["IRACheckbox"].ToString() : null;
                objInvestors.IndividualFirstName = dt.Rows[0]["IndividualFirstName"] != DBNull.Value ? dt.Rows[0]["IndividualFirstName"].ToString() : null;
                objInvestors.IndividualLastName = dt.Rows[0]["IndividualLastName"] != DBNull.Value ? dt.Rows[0]["IndividualLastName"].ToString() : null;
                objInvestors.IndividualEmail = dt.Rows[0]["IndividualEmail"] != DBNull.Value ? dt.Rows[0]["IndividualEmail"].ToString() : null;
                objInvestors.IndividualAddress1 = dt.Rows[0]["IndividualAddress1"] != DBNull.Value ? dt.Rows[0]["IndividualAddress1"].ToString() : null;
                objInvestors.IndividualAddress2 = dt.Rows[0]["IndividualAddress2"] != DBNull.Value ? dt.Rows[0]["IndividualAddress2"].ToString() : null;
                objInvestors.IndividualCity = dt.Rows[0]["IndividualCity"] != DBNull.Value ? dt.Rows[0]["IndividualCity"].ToString() : null;
                objInvestors.IndividualState = dt.Rows[0]["IndividualState"] != DBNull.Value ? dt.Rows[0]["IndividualState"].ToString() : null;
                objInvestors.IndividualCountry = dt.Rows[0]["IndividualCountry"] != DBNull.Value ? dt.Rows[0]["IndividualCountry"].ToString() : null;
                objInvestors.IndividualZipCode = dt.Rows[0]["IndividualZipCode"] != DBNull.Value ? dt.Rows[0]["IndividualZipCode"].ToString() : null;
                objInvestors.IndividualDateOfBirth = dt.Rows[0]["IndividualDateOfBirth"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["IndividualDateOfBirth"]) : DateTime.MinValue;
                objInvestors.IndividualPhoneNo = dt.Rows[0]["IndividualPhoneNo"] != DBNull.Value ? dt.Rows[0]["IndividualPhoneNo"].ToString() : null;
                // The confirmation, account and audit conversions match the other full lookups,
                // including the FormatException cases for the count and the Boolean columns.
                objInvestors.InvestorConfirmation = dt.Rows[0]["InverstorConformation"] != DBNull.Value ? dt.Rows[0]["InverstorConformation"].ToString() : null;
                objInvestors.FailedPasswordAttemptCount = dt.Rows[0]["FailedPasswordAttemptCount"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["FailedPasswordAttemptCount"].ToString()) : 0;
                objInvestors.IsLockedOut = dt.Rows[0]["IsLockedOut"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["IsLockedOut"]) : false;
                objInvestors.LastPasswordChangedDate = dt.Rows[0]["LastPasswordChangedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastPasswordChangedDate"]) : DateTime.MinValue;
                objInvestors.LastLoginDate = dt.Rows[0]["LastLoginDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["LastLoginDate"]) : DateTime.MinValue;
                objInvestors.RegistrationDate = dt.Rows[0]["RegistrationDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["RegistrationDate"]) : DateTime.MinValue;
                objInvestors.AcceptedDate = dt.Rows[0]["AcceptedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["AcceptedDate"]) : DateTime.MinValue;
                objInvestors.IPAddress = dt.Rows[0]["IPAddress"] != DBNull.Value ? dt.Rows[0]["IPAddress"].ToString() : null;
                objInvestors.DeviceInfo = dt.Rows[0]["DeviceInfo"] != DBNull.Value ? dt.Rows[0]["DeviceInfo"].ToString() : null;
                objInvestors.TermsConditions = dt.Rows[0]["TermsConditions"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["TermsConditions"]) : false;
                objInvestors.Comments = dt.Rows[0]["Comments"] != DBNull.Value ? dt.Rows[0]["Comments"].ToString() : null;
                objInvestors.InsertedDate = dt.Rows[0]["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["InsertedDate"]) : DateTime.MinValue;
                objInvestors.InsertedBy = dt.Rows[0]["InsertedBy"] != DBNull.Value ? dt.Rows[0]["InsertedBy"].ToString() : null;
                objInvestors.UpdatedDate = dt.Rows[0]["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dt.Rows[0]["UpdatedDate"]) : DateTime.MinValue;
                objInvestors.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
            }

            // Documents are mapped whether or not table 0 had exactly one row, so an unfilled
            // investor can still carry documents. Each document's InvestorId is read from its own
            // row and is not compared with the investor's id.
            if (ds.Tables[1].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    Entities.InvestorDocuments objInvestorDocuments = new Entities.InvestorDocuments();
                    // DocumentId and InvestorId use the same text-then-Convert.ToInt64 parse as
                    // investor ids, and DBNull gives 0.
                    objInvestorDocuments.DocumentId = dr["DocumentId"] != DBNull.Value ? Convert.ToInt64(dr["DocumentId"].ToString()) : 0;
                    objInvestorDocuments.InvestorId = dr["InvestorId"] != DBNull.Value ? Convert.ToInt64(dr["InvestorId"].ToString()) : 0;
                    // Convert.ToString here and ToString elsewhere give the same text once DBNull
                    // has been screened out.
                    objInvestorDocuments.DocumentName = dr["DocumentName"] != DBNull.Value ? Convert.ToString(dr["DocumentName"]) : null;
                    objInvestorDocuments.DocumentUrl = dr["DocumentUrl"] != DBNull.Value ? Convert.ToString(dr["DocumentUrl"]) : null;
                    objInvestorDocuments.DocumentStatus = dr["DocumentStatus"] != DBNull.Value ? Convert.ToString(dr["DocumentStatus"]) : null;
                    objInvestorDocuments.RejectionReason = dr["RejectionReason"] != DBNull.Value ? Convert.ToString(dr["RejectionReason"]) : null;
                    // A DBNull VerifiedDate becomes DateTime.MinValue, following the date rule
                    // used throughout the class.
                    objInvestorDocuments.VerifiedDate = dr["VerifiedDate"] != DBNull.Value ? Convert.ToDateTime(dr["VerifiedDate"]) : DateTime.MinValue;
                    objInvestorDocuments.InsertedBy = dr["InsertedBy"] != DBNull.Value ? dr["InsertedBy"].ToString() : null;
                    objInvestorDocuments.InsertedDate = dr["InsertedDate"] != DBNull.Value ? Convert.ToDateTime(dr["InsertedDate"]) : DateTime.MinValue;
                    objInvestorDocuments.UpdatedBy = dr["UpdatedBy"] != DBNull.Value ? dr["UpdatedBy"].ToString() : null;
                    objInvestorDocuments.UpdatedDate = dr["UpdatedDate"] != DBNull.Value ? Convert.ToDateTime(dr["UpdatedDate"]) : DateTime.MinValue;
                    // Added in table order. No filtering by DocumentStatus happens here.
                    lstInvestorDocuments.Add(objInvestorDocuments);
                }
            }
            // Assigned on every path, so lstInvestorDocuments is never null on the returned
            // entity.
            objInvestors.lstInvestorDocuments = lstInvestorDocuments;

            // The entity is returned even when table 0 did not give exactly one row, in which case
            // only its document list is set.
            return objInvestors;
        }
    }
}
