/*
 * Calls the settings stored procedures for the site. Each method builds a fresh SqlParameter array
 * in the shared _sqlP field and passes it by ref to DBAccess. After the call it reads @QStatus and
 * any other output values back from that same array by position. A write goes through
 * UpdateAppInfoDetails, a single row through the DataTable getters, and the front-end layouts
 * through the DataSet loaders. Every failure is passed on to the caller, so no status comes back
 * from a failed call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GaltaRel.Entities;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Site settings (AppInfo) and the front-end loaders that return page sections, menus and
    /// settings together. The multi-table loaders return their tables in the order BLL.AppInfo
    /// reads them by index.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// Every method replaces and then reads this shared array, so calls on one instance must
        /// not overlap.
        /// </summary>
        private SqlParameter[] _sqlP;
        /// <summary>
        /// One DBAccess per AppInfo instance, shared by every method below.
        /// </summary>
        private DBAccess _dbAccess = new DBAccess();

        /// <summary>
        /// Saves the settings row. AppInfoId 0 is sent as DBNull: the procedure then inserts
        /// (status 1) or, when the chapter already has a settings row, updates it (2); a given
        /// AppInfoId is updated (2) or not found (0). A non-empty logo file name replaces the stored
        /// one; each logo parameter hands back the file name stored after the call (null if none).
        /// </summary>
        public long UpdateAppInfoDetails(Entities.AppInfo objAppInfo, ref string LayoutLogo, ref string faviconlogo, ref string Loginlogo)
        {
            // Stays 0 only until the procedure's @QStatus is read. A failed call returns nothing,
            // because the exception is passed on.
            long output = 0;
            try
            {
                // Index 0 is @QStatus and indexes 52-54 the three logos; the reads below use
                // those positions.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@AppInfoId", objAppInfo.AppInfoId == 0 ? DBNull.Value : (object)objAppInfo.AppInfoId),
                    new SqlParameter("@ChapterId", objAppInfo.ChapterId == 0 ? DBNull.Value : (object)objAppInfo.ChapterId),
                    new SqlParameter("@SiteName", (object)objAppInfo.SiteName ?? DBNull.Value),
                    new SqlParameter("@BaseUrl", (object)objAppInfo.BaseUrl ?? DBNull.Value),
                    new SqlParameter("@AdminSiteUrl", (object)objAppInfo.AdminSiteUrl ?? DBNull.Value),
                    new SqlParameter("@UserSiteUrl", (object)objAppInfo.UserSiteUrl ?? DBNull.Value),
                    new SqlParameter("@AdminImageUrl", (object)objAppInfo.AdminImageUrl ?? DBNull.Value),
                    new SqlParameter("@ServerMapUrl", (object)objAppInfo.ServerMapUrl ?? DBNull.Value),
                    new SqlParameter("@UploadPath", (object)objAppInfo.UploadPath ?? DBNull.Value),
                    new SqlParameter("@UserUploadPath", (object)objAppInfo.UserUploadPath ?? DBNull.Value),
                    new SqlParameter("@CompanyAddress", (object)objAppInfo.CompanyAddress ?? DBNull.Value),
                    new SqlParameter("@CompanyWebSite", (object)objAppInfo.CompanyWebSite ?? DBNull.Value),
                    new SqlParameter("@CompanyEmail", (object)objAppInfo.CompanyEmail ?? DBNull.Value),
                    new SqlParameter("@CompanyPhone", (object)objAppInfo.CompanyPhone ?? DBNull.Value),
                    new SqlParameter("@CustomerCareNumber", (object)objAppInfo.CustomerCareNumber ?? DBNull.Value),
                    new SqlParameter("@TollFreeNumber", (object)objAppInfo.TollFreeNumber ?? DBNull.Value),
                    new SqlParameter("@WhatsappNumber", (object)objAppInfo.WhatsappNumber ?? DBNull.Value),
                    new SqlParameter("@ContactEmail", (object)objAppInfo.ContactEmail ?? DBNull.Value),
                    new SqlParameter("@SupportEmail", (object)objAppInfo.SupportEmail ?? DBNull.Value),
                    new SqlParameter("@EnqueryEmail", (object)objAppInfo.EnqueryEmail ?? DBNull.Value),
                    new SqlParameter("@SenderEmail", (object)objAppInfo.SenderEmail ?? DBNull.Value),
                    new SqlParameter("@MailName", (object)objAppInfo.MailName ?? DBNull.Value),
                    new SqlParameter("@MemberEmail", (object)objAppInfo.MemberEmail ?? DBNull.Value),
                    new SqlParameter("@DonationEmail", (object)objAppInfo.DonationEmail ?? DBNull.Value),
                    new SqlParameter("@EventsEmail", (object)objAppInfo.EventsEmail ?? DBNull.Value),
                    new SqlParameter("@ExhibitEmail", (object)objAppInfo.ExhibitEmail ?? DBNull.Value),
                    new SqlParameter("@SponsorshipEmail", (object)objAppInfo.SponsorshipEmail ?? DBNull.Value),
                    new SqlParameter("@VolunteerEmail", (object)objAppInfo.VolunteerEmail ?? DBNull.Value),
                    new SqlParameter("@PresidentEmail", (object)objAppInfo.PresidentEmail ?? DBNull.Value),
                    new SqlParameter("@PresidentPhone", (object)objAppInfo.PresidentPhone ?? DBNull.Value),
                    new SqlParameter("@SecretaryEmail", (object)objAppInfo.SecretaryEmail ?? DBNull.Value),
                    new SqlParameter("@SecretaryPhone", (object)objAppInfo.SecretaryPhone ?? DBNull.Value),
                    new SqlParameter("@FacebookUrl", (object)objAppInfo.FacebookUrl ?? DBNull.Value),
                    new SqlParameter("@TwitterUrl", (object)objAppInfo.TwitterUrl ?? DBNull.Value),
                    new SqlParameter("@YoutubeUrl", (object)objAppInfo.YoutubeUrl ?? DBNull.Value),
                    new SqlParameter("@GooglePlusUrl", (object)objAppInfo.GooglePlusUrl ?? DBNull.Value),
                    new SqlParameter("@InstagramUrl", (object)objAppInfo.InstagramUrl ?? DBNull.Value),
                    new SqlParameter("@PageTitle", (object)objAppInfo.PageTitle ?? DBNull.Value),
                    new SqlParameter("@MetaDescription", (object)objAppInfo.MetaDescription ?? DBNull.Value),
                    new SqlParameter("@MetaKeywords", (object)objAppInfo.MetaKeywords ?? DBNull.Value),
                    new SqlParameter("@Topline", (object)objAppInfo.Topline ?? DBNull.Value),
                    new SqlParameter("@PageItems", objAppInfo.PageItems),
                    new SqlParameter("@BrevoKey", (object)objAppInfo.BrevoKey ?? DBNull.Value),
                    new SqlParameter("@CapchaSiteKey", (object)objAppInfo.CapchaSiteKey ?? DBNull.Value),
                    new SqlParameter("@CapchaSecreatKey", (object)objAppInfo.CapchaSecreatKey ?? DBNull.Value),
                    new SqlParameter("@ShowCapcha", (object)objAppInfo.ShowCapcha ?? DBNull.Value),
                    new SqlParameter("@AppUpdate", (object)objAppInfo.AppUpdate ?? DBNull.Value),
                    new SqlParameter("@AndroidVersion", objAppInfo.AndroidVersion),
                    new SqlParameter("@IOSVersion", objAppInfo.IOSVersion),
                    new SqlParameter("@DesktopVersion", objAppInfo.DesktopVersion),
                    new SqlParameter("@UpdatedBy", (object)objAppInfo.UpdatedBy ?? DBNull.Value),
                    new SqlParameter("@LayoutLogo", (object)LayoutLogo ?? DBNull.Value),
                    new SqlParameter("@FaviconLogo", (object)faviconlogo ?? DBNull.Value),
                    new SqlParameter("@LoginLogo", (object)Loginlogo ?? DBNull.Value)
                };
                // Without the Output direction, ADO.NET would not copy the procedure's status back
                // into _sqlP[0] after the call.
                _sqlP[0].Direction = ParameterDirection.Output;
                // Indexes 52, 53 and 54 are @LayoutLogo, @FaviconLogo and @LoginLogo, the last
                // three entries of the array. Adding or removing a parameter before them shifts
                // these positions and breaks both this loop and the reads below.
                for (int i = 52; i <= 54; i++)
                {
                    // The type is set explicitly because a null logo is sent as DBNull, from which
                    // no string type can be inferred. InputOutput string parameters also need a
                    // fixed Size.
                    _sqlP[i].SqlDbType = SqlDbType.NVarChar;
                    // This caps each logo file name the procedure can hand back at 500 characters.
                    _sqlP[i].Size = 500;
                    // InputOutput lets the caller's new file name go in and the stored name come
                    // back in the same parameter.
                    _sqlP[i].Direction = ParameterDirection.InputOutput;
                }

                // The scalar result is not used. Everything this method needs is read from the
                // output parameters afterwards.
                _dbAccess.SP_ExecuteScalar("AppInfoUpdate", ref _sqlP);
                // This is read only after the call has run, because output values are filled in by
                // then.
                output = Convert.ToInt64(_sqlP[0].Value);
                // Both null and DBNull map to null. For example, a caller that passes LayoutLogo
                // as null sends DBNull and gets back whatever name the procedure leaves in the
                // parameter.
                LayoutLogo = _sqlP[52].Value != null && _sqlP[52].Value != DBNull.Value ? _sqlP[52].Value.ToString() : null;
                // This follows the same rule as LayoutLogo, at index 53.
                faviconlogo = _sqlP[53].Value != null && _sqlP[53].Value != DBNull.Value ? _sqlP[53].Value.ToString() : null;
                // This follows the same rule, at index 54.
                Loginlogo = _sqlP[54].Value != null && _sqlP[54].Value != DBNull.Value ? _sqlP[54].Value.ToString() : null;
            }
            catch (Exception ex)
            {
                // Any database or conversion error reaches the caller, and output is not returned.
                throw ex;
            }
            return output;
        }

        /// <summary>
        /// The site's company e-mail. Status 1 when a settings row exists, else 0 (CompanyEmail is
        /// then null).
        /// </summary>
        public long GetAppInfoEmail(ref string CompanyEmail)
        {
            // This is the status returned to the caller, filled from @QStatus after the call.
            long output = 0;
            try
            {
                // Both parameters are output-only, so the procedure takes no input here.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@QStatus", SqlDbType.BigInt),
                    new SqlParameter("@CompanyEmail", SqlDbType.NVarChar, 200)
                };
                // This makes the procedure's status readable from _sqlP[0] after the call.
                _sqlP[0].Direction = ParameterDirection.Output;
                // The declared size of 200 caps the length of the e-mail address that can come
                // back.
                _sqlP[1].Direction = ParameterDirection.Output;

                // Only the two output values matter here, and the scalar result is ignored.
                _dbAccess.SP_ExecuteScalar("AppInfoGetEmail", ref _sqlP);
                output = Convert.ToInt64(_sqlP[0].Value);
                // When the procedure leaves @CompanyEmail unset (DBNull), the caller gets null
                // instead of an empty string.
                CompanyEmail = _sqlP[1].Value != null && _sqlP[1].Value != DBNull.Value ? _sqlP[1].Value.ToString() : null;
            }
            catch (Exception ex)
            {
                // The exception goes to the caller, so CompanyEmail is not assigned in that case.
                throw ex;
            }
            return output;
        }

        public DataTable GetAppInfoDetails(ref int Status)
        {
            DataTable objData = null;
            try
            {
                // @QStatus is the procedure's only parameter.
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                // The Output direction is what lets Status be read back from _sqlP[0].
                _sqlP[0].Direction = ParameterDirection.Output;

                // The rows come back as the return value, and the status stays in the parameter
                // array.
                objData = _dbAccess.GetDataTable("AppInfoGetDetails", ref _sqlP);
                // This is read after GetDataTable returns, once the output value has been filled
                // in.
                Status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                // The exception goes to the caller, so Status is left unchanged.
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// The same lookup as GetAppInfoDetails, limited to one chapter. A ChapterId of 0 is sent
        /// as 0 here, not as DBNull as UpdateAppInfoDetails does.
        /// </summary>
        public DataTable GetAppInfoDetailsByChapterId(long ChapterId, ref int Status)
        {
            DataTable objData = null;
            try
            {
                // @ChapterId comes first, so the status parameter sits at index 1 rather than 0.
                _sqlP = new SqlParameter[]
                {
                    new SqlParameter("@ChapterId", ChapterId), new SqlParameter("@QStatus", SqlDbType.BigInt)
                };
                // Index 1 must be marked Output because @QStatus is second in this array.
                _sqlP[1].Direction = ParameterDirection.Output;

                objData = _dbAccess.GetDataTable("AppInfoGetDetailsByChapterId", ref _sqlP);
                // This reads index 1 to match the array built above.
                Status = Convert.ToInt32(_sqlP[1].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// Seven tables: sections RealWorld, RealTransforming, RealApplications (0-2), main menu
        /// (3), footer menu (4), settings (5), quick links (6).
        /// </summary>
        public DataSet FEFinalGetListInitialLoad(ref int status)
        {
            // Stays null if the call throws. The caller gets the exception instead of a DataSet.
            DataSet objData = null;
            try
            {
                // As in the other loaders, @QStatus is the only parameter.
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                _sqlP[0].Direction = ParameterDirection.Output;

                // GetDataSet keeps every result set the procedure returns. The caller relies on
                // their order.
                objData = _dbAccess.GetDataSet("FEFinalGetListInitialLoad", ref _sqlP);
                // The status is read after the DataSet has been filled.
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// Six tables: sections Scaling, Investors, JoinOur, WhatCanBe, TaltalixRobotics (0-4) and
        /// settings (5).
        /// </summary>
        public DataSet InvestorsFEFinalGetListInitialLoad(ref int status)
        {
            // Stays null until the procedure returns its result sets.
            DataSet objData = null;
            try
            {
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                _sqlP[0].Direction = ParameterDirection.Output;

                // This uses the same pattern as FEFinalGetListInitialLoad, with a different
                // procedure and table layout.
                objData = _dbAccess.GetDataSet("InvestorsFEFinalGetListInitialLoad", ref _sqlP);
                // The status value comes from _sqlP[0], which this method has just replaced.
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }

        /// <summary>
        /// Four tables: settings (0), main menu (1), footer menu (2), quick links (3).
        /// </summary>
        public DataSet FEGetListMainLayout(ref int status)
        {
            // Stays null if the call fails, because the exception is passed on.
            DataSet objData = null;
            try
            {
                _sqlP = new SqlParameter[1];
                _sqlP[0] = new SqlParameter("@QStatus", SqlDbType.BigInt);
                _sqlP[0].Direction = ParameterDirection.Output;

                // Settings come first here, unlike the other loaders, where they come after the
                // sections.
                objData = _dbAccess.GetDataSet("FEGetListMainLayout", ref _sqlP);
                // This is read from the array built in this call. A concurrent call on the same
                // instance could replace _sqlP before this line runs.
                status = Convert.ToInt32(_sqlP[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objData;
        }
    }
}
