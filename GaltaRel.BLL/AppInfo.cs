/*
 * Turns the tables returned by the data-layer AppInfo object into entity objects for site
 * settings, page sections and navigation menus. Each method calls the matching method on the
 * single DAL.AppInfo held in _AppInfo. It then copies column values by name into AppInfo,
 * PageDetails and MenuItems objects, replacing DBNull with null, empty text, zero or false
 * depending on the method. The settings readers fill a fresh entity only when the status written
 * back is 1 and exactly one row came back. The layout loaders instead fill objects and lists
 * supplied by the caller, picking each part by the row count of a fixed table index in the
 * returned DataSet.
 */
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using GaltaRel.DAL;
using System.Security;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Business-layer facade whose methods all share one data-layer instance; nothing is cached, so
    /// each call goes to the data layer again and builds fresh objects or appends fresh list
    /// entries.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// Created once per instance and reused by every method; the DAL prefix is needed because a
        /// bare AppInfo inside this class names the class itself.
        /// </summary>
        DAL.AppInfo _AppInfo = new DAL.AppInfo();
        /// <summary>
        /// Pure pass-through: the entity and the three logo strings go unchanged to the data layer
        /// and its long result is returned as is. Because the strings are passed by ref, whatever
        /// the data layer assigns to them is what the caller sees after the call returns.
        /// </summary>
        public long UpdateAppInfoDetails(GaltaRel.Entities.AppInfo objAppInfo, ref string LayoutLogo, ref string faviconlogo, ref string Loginlogo)
        {
            return _AppInfo.UpdateAppInfoDetails(objAppInfo, ref LayoutLogo, ref faviconlogo, ref Loginlogo);
        }

        /// <summary>
        /// Forwards to the data layer; CompanyEmail is passed by ref so the data layer can write
        /// into the caller's variable, and the long return value is passed through untouched.
        /// </summary>
        public long GetAppInfoEmail(ref string CompanyEmail)
        {
            return _AppInfo.GetAppInfoEmail(ref CompanyEmail);
        }

        /// <summary>
        /// Maps every column of the single settings row onto a new entity. The entity is returned
        /// in every case: when Status is not 1 or the table does not hold exactly one row, the
        /// caller gets an object with only default values, so callers must check Status rather than
        /// test the result for null.
        /// </summary>
        public GaltaRel.Entities.AppInfo GetAppInfoDetails(ref int Status)
        {
            // Status is passed by ref, so the value set by the data layer is both tested below and
            // handed back to the caller.
            DataTable dt = _AppInfo.GetAppInfoDetails(ref Status);
            GaltaRel.Entities.AppInfo objAppInfo = new GaltaRel.Entities.AppInfo();
            // Both tests must pass, so Status 1 with two rows, or Status 0 with one row, skips the
            // mapping entirely; because && short-circuits, dt.Rows is never touched when Status is
            // not 1.
            if (Status == 1 && dt.Rows.Count == 1)
            {
                // AppInfoId has no DBNull guard: Convert.ToInt64 throws InvalidCastException on
                // DBNull, so a row with an empty id makes the whole call throw instead of
                // returning a partial entity.
                objAppInfo.AppInfoId = Convert.ToInt64(dt.Rows[0]["AppInfoId"]);
                // SiteName uses a plain ToString, so DBNull becomes an empty string rather than
                // the null used for the columns that follow.
                objAppInfo.SiteName = dt.Rows[0]["SiteName"].ToString();
                // From here on each nullable text column maps DBNull to null and any other value
                // to its ToString form; a column name absent from the table throws
                // ArgumentException from the DataRow indexer, so these names must match the data
                // layer's result exactly.
                objAppInfo.CompanyAddress = dt.Rows[0]["CompanyAddress"] != DBNull.Value ? dt.Rows[0]["CompanyAddress"].ToString() : null;
                objAppInfo.CompanyWebSite = dt.Rows[0]["CompanyWebSite"] != DBNull.Value ? dt.Rows[0]["CompanyWebSite"].ToString() : null;
                objAppInfo.CompanyEmail = dt.Rows[0]["CompanyEmail"] != DBNull.Value ? dt.Rows[0]["CompanyEmail"].ToString() : null;
                objAppInfo.CompanyPhone = dt.Rows[0]["CompanyPhone"] != DBNull.Value ? dt.Rows[0]["CompanyPhone"].ToString() : null;
                objAppInfo.PresidentEmail = dt.Rows[0]["PresidentEmail"] != DBNull.Value ? dt.Rows[0]["PresidentEmail"].ToString() : null;
                objAppInfo.PresidentPhone = dt.Rows[0]["PresidentPhone"] != DBNull.Value ? dt.Rows[0]["PresidentPhone"].ToString() : null;
                objAppInfo.SecretaryEmail = dt.Rows[0]["SecretaryEmail"] != DBNull.Value ? dt.Rows[0]["SecretaryEmail"].ToString() : null;
                objAppInfo.SecretaryPhone = dt.Rows[0]["SecretaryPhone"] != DBNull.Value ? dt.Rows[0]["SecretaryPhone"].ToString() : null;
                objAppInfo.CustomerCareNumber = dt.Rows[0]["CustomerCareNumber"] != DBNull.Value ? dt.Rows[0]["CustomerCareNumber"].ToString() : null;
                objAppInfo.TollFreeNumber = dt.Rows[0]["TollFreeNumber"] != DBNull.Value ? dt.Rows[0]["TollFreeNumber"].ToString() : null;
                objAppInfo.FacebookUrl = dt.Rows[0]["FacebookUrl"] != DBNull.Value ? dt.Rows[0]["FacebookUrl"].ToString() : null;
                objAppInfo.TwitterUrl = dt.Rows[0]["TwitterUrl"] != DBNull.Value ? dt.Rows[0]["TwitterUrl"].ToString() : null;
                objAppInfo.YoutubeUrl = dt.Rows[0]["YoutubeUrl"] != DBNull.Value ? dt.Rows[0]["YoutubeUrl"].ToString() : null;
                objAppInfo.SupportEmail = dt.Rows[0]["SupportEmail"] != DBNull.Value ? dt.Rows[0]["SupportEmail"].ToString() : null;
                objAppInfo.EnqueryEmail = dt.Rows[0]["EnqueryEmail"] != DBNull.Value ? dt.Rows[0]["EnqueryEmail"].ToString() : null;
                objAppInfo.PageTitle = dt.Rows[0]["PageTitle"] != DBNull.Value ? dt.Rows[0]["PageTitle"].ToString() : null;
                objAppInfo.MetaDescription = dt.Rows[0]["MetaDescription"] != DBNull.Value ? dt.Rows[0]["MetaDescription"].ToString() : null;
                objAppInfo.MetaKeywords = dt.Rows[0]["MetaKeywords"] != DBNull.Value ? dt.Rows[0]["MetaKeywords"].ToString() : null;
                objAppInfo.Topline = dt.Rows[0]["Topline"] != DBNull.Value ? dt.Rows[0]["Topline"].ToString() : null;
                // PageItems is turned into text and parsed back with Convert.ToInt32, so a stored
                // 12 gives 12 and DBNull gives 0, while text that is not a whole number in the
                // current culture throws FormatException.
                objAppInfo.PageItems = dt.Rows[0]["PageItems"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["PageItems"].ToString()) : 0;
                objAppInfo.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                // UpdatedTime is required like AppInfoId: DBNull here throws InvalidCastException,
                // and every property above has already been written by then.
                objAppInfo.UpdatedTime = Convert.ToDateTime(dt.Rows[0]["UpdatedTime"]);
                // Numeric columns fall back to 0 rather than null, so a ChapterId of DBNull reads
                // back exactly like a stored 0.
                objAppInfo.ChapterId = dt.Rows[0]["ChapterId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["ChapterId"]) : 0;
                objAppInfo.BaseUrl = dt.Rows[0]["BaseUrl"] != DBNull.Value ? dt.Rows[0]["BaseUrl"].ToString() : null;
                objAppInfo.UploadPath = dt.Rows[0]["UploadPath"] != DBNull.Value ? dt.Rows[0]["UploadPath"].ToString() : null;
                objAppInfo.UserUploadPath = dt.Rows[0]["UserUploadPath"] != DBNull.Value ? dt.Rows[0]["UserUploadPath"].ToString() : null;
                objAppInfo.UserSiteUrl = dt.Rows[0]["UserSiteUrl"] != DBNull.Value ? dt.Rows[0]["UserSiteUrl"].ToString() : null;
                objAppInfo.ServerMapUrl = dt.Rows[0]["ServerMapUrl"] != DBNull.Value ? dt.Rows[0]["ServerMapUrl"].ToString() : null;
                objAppInfo.AdminImageUrl = dt.Rows[0]["AdminImageUrl"] != DBNull.Value ? dt.Rows[0]["AdminImageUrl"].ToString() : null;
                objAppInfo.AdminSiteUrl = dt.Rows[0]["AdminSiteUrl"] != DBNull.Value ? dt.Rows[0]["AdminSiteUrl"].ToString() : null;
                objAppInfo.MailName = dt.Rows[0]["MailName"] != DBNull.Value ? dt.Rows[0]["MailName"].ToString() : null;
                objAppInfo.SenderEmail = dt.Rows[0]["SenderEmail"] != DBNull.Value ? dt.Rows[0]["SenderEmail"].ToString() : null;
                objAppInfo.MemberEmail = dt.Rows[0]["MemberEmail"] != DBNull.Value ? dt.Rows[0]["MemberEmail"].ToString() : null;
                objAppInfo.ExhibitEmail = dt.Rows[0]["ExhibitEmail"] != DBNull.Value ? dt.Rows[0]["ExhibitEmail"].ToString() : null;
                objAppInfo.EventsEmail = dt.Rows[0]["EventsEmail"] != DBNull.Value ? dt.Rows[0]["EventsEmail"].ToString() : null;
                objAppInfo.ContactEmail = dt.Rows[0]["ContactEmail"] != DBNull.Value ? dt.Rows[0]["ContactEmail"].ToString() : null;
                objAppInfo.DonationEmail = dt.Rows[0]["DonationEmail"] != DBNull.Value ? dt.Rows[0]["DonationEmail"].ToString() : null;
                objAppInfo.VolunteerEmail = dt.Rows[0]["VolunteerEmail"] != DBNull.Value ? dt.Rows[0]["VolunteerEmail"].ToString() : null;
                objAppInfo.SponsorshipEmail = dt.Rows[0]["SponsorshipEmail"] != DBNull.Value ? dt.Rows[0]["SponsorshipEmail"].ToString() : null;
                objAppInfo.BrevoKey = dt.Rows[0]["BrevoKey"] != DBNull.Value ? dt.Rows[0]["BrevoKey"].ToString() : null;
                // The three version numbers are converted directly, so a stored 7 gives 7 and
                // DBNull gives 0; a value outside the Int32 range throws OverflowException.
                objAppInfo.AndroidVersion = dt.Rows[0]["AndroidVersion"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["AndroidVersion"]) : 0;
                objAppInfo.IOSVersion = dt.Rows[0]["IOSVersion"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["IOSVersion"]) : 0;
                objAppInfo.DesktopVersion = dt.Rows[0]["DesktopVersion"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["DesktopVersion"]) : 0;
                // AppUpdate and ShowCapcha stay raw strings; no conversion to bool happens here,
                // so interpreting them is left to the caller.
                objAppInfo.AppUpdate = dt.Rows[0]["AppUpdate"] != DBNull.Value ? dt.Rows[0]["AppUpdate"].ToString() : null;
                objAppInfo.CapchaSiteKey = dt.Rows[0]["CapchaSiteKey"] != DBNull.Value ? dt.Rows[0]["CapchaSiteKey"].ToString() : null;
                objAppInfo.CapchaSecreatKey = dt.Rows[0]["CapchaSecreatKey"] != DBNull.Value ? dt.Rows[0]["CapchaSecreatKey"].ToString() : null;
                objAppInfo.ShowCapcha = dt.Rows[0]["ShowCapcha"] != DBNull.Value ? dt.Rows[0]["ShowCapcha"].ToString() : null;
                objAppInfo.GooglePlusUrl = dt.Rows[0]["GooglePlusUrl"] != DBNull.Value ? dt.Rows[0]["GooglePlusUrl"].ToString() : null;
                objAppInfo.InstagramUrl = dt.Rows[0]["InstagramUrl"] != DBNull.Value ? dt.Rows[0]["InstagramUrl"].ToString() : null;
                objAppInfo.WhatsappNumber = dt.Rows[0]["WhatsappNumber"] != DBNull.Value ? dt.Rows[0]["WhatsappNumber"].ToString() : null;
            }
            // A new object is built on every call, so changes the caller makes to it do not carry
            // over into later calls.
            return objAppInfo;
        }


        /// <summary>
        /// Same contract as GetAppInfoDetails, but for the row selected by ChapterId: the entity is
        /// filled only when Status is 1 and exactly one row comes back. Only the columns up to
        /// ChapterId are mapped; BaseUrl, the upload paths, the mail addresses, keys and version
        /// numbers keep the entity's defaults, so callers needing them must use GetAppInfoDetails.
        /// </summary>
        public GaltaRel.Entities.AppInfo GetAppInfoDetailsByChapterId(long ChapterId, ref int Status)
        {
            // ChapterId is passed on without any check here; this method only sees the resulting
            // Status and row count, whatever id was given.
            DataTable dt = _AppInfo.GetAppInfoDetailsByChapterId(ChapterId, ref Status);
            GaltaRel.Entities.AppInfo objAppInfo = new GaltaRel.Entities.AppInfo();
            // Two or more matching rows are treated the same as none: nothing is mapped and a
            // default entity is returned.
            if (Status == 1 && dt.Rows.Count == 1)
            {
                // Mapping rules match GetAppInfoDetails: AppInfoId and UpdatedTime throw on
                // DBNull, SiteName turns DBNull into an empty string, other text columns turn it
                // into null and numbers into 0.
                objAppInfo.AppInfoId = Convert.ToInt64(dt.Rows[0]["AppInfoId"]);
                objAppInfo.SiteName = dt.Rows[0]["SiteName"].ToString();
                objAppInfo.CompanyAddress = dt.Rows[0]["CompanyAddress"] != DBNull.Value ? dt.Rows[0]["CompanyAddress"].ToString() : null;
                objAppInfo.CompanyWebSite = dt.Rows[0]["CompanyWebSite"] != DBNull.Value ? dt.Rows[0]["CompanyWebSite"].ToString() : null;
                objAppInfo.CompanyEmail = dt.Rows[0]["CompanyEmail"] != DBNull.Value ? dt.Rows[0]["CompanyEmail"].ToString() : null;
                objAppInfo.CompanyPhone = dt.Rows[0]["CompanyPhone"] != DBNull.Value ? dt.Rows[0]["CompanyPhone"].ToString() : null;
                objAppInfo.PresidentEmail = dt.Rows[0]["PresidentEmail"] != DBNull.Value ? dt.Rows[0]["PresidentEmail"].ToString() : null;
                objAppInfo.PresidentPhone = dt.Rows[0]["PresidentPhone"] != DBNull.Value ? dt.Rows[0]["PresidentPhone"].ToString() : null;
                objAppInfo.SecretaryEmail = dt.Rows[0]["SecretaryEmail"] != DBNull.Value ? dt.Rows[0]["SecretaryEmail"].ToString() : null;
                objAppInfo.SecretaryPhone = dt.Rows[0]["SecretaryPhone"] != DBNull.Value ? dt.Rows[0]["SecretaryPhone"].ToString() : null;
                objAppInfo.CustomerCareNumber = dt.Rows[0]["CustomerCareNumber"] != DBNull.Value ? dt.Rows[0]["CustomerCareNumber"].ToString() : null;
                objAppInfo.TollFreeNumber = dt.Rows[0]["TollFreeNumber"] != DBNull.Value ? dt.Rows[0]["TollFreeNumber"].ToString() : null;
                objAppInfo.FacebookUrl = dt.Rows[0]["FacebookUrl"] != DBNull.Value ? dt.Rows[0]["FacebookUrl"].ToString() : null;
                objAppInfo.TwitterUrl = dt.Rows[0]["TwitterUrl"] != DBNull.Value ? dt.Rows[0]["TwitterUrl"].ToString() : null;
                objAppInfo.YoutubeUrl = dt.Rows[0]["YoutubeUrl"] != DBNull.Value ? dt.Rows[0]["YoutubeUrl"].ToString() : null;
                objAppInfo.SupportEmail = dt.Rows[0]["SupportEmail"] != DBNull.Value ? dt.Rows[0]["SupportEmail"].ToString() : null;
                objAppInfo.EnqueryEmail = dt.Rows[0]["EnqueryEmail"] != DBNull.Value ? dt.Rows[0]["EnqueryEmail"].ToString() : null;
                objAppInfo.PageTitle = dt.Rows[0]["PageTitle"] != DBNull.Value ? dt.Rows[0]["PageTitle"].ToString() : null;
                objAppInfo.MetaDescription = dt.Rows[0]["MetaDescription"] != DBNull.Value ? dt.Rows[0]["MetaDescription"].ToString() : null;
                objAppInfo.MetaKeywords = dt.Rows[0]["MetaKeywords"] != DBNull.Value ? dt.Rows[0]["MetaKeywords"].ToString() : null;
                objAppInfo.Topline = dt.Rows[0]["Topline"] != DBNull.Value ? dt.Rows[0]["Topline"].ToString() : null;
                // PageItems again goes through ToString and Convert.ToInt32, so DBNull gives 0 and
                // non-numeric text throws FormatException.
                objAppInfo.PageItems = dt.Rows[0]["PageItems"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["PageItems"].ToString()) : 0;
                objAppInfo.UpdatedBy = dt.Rows[0]["UpdatedBy"] != DBNull.Value ? dt.Rows[0]["UpdatedBy"].ToString() : null;
                objAppInfo.UpdatedTime = Convert.ToDateTime(dt.Rows[0]["UpdatedTime"]);
                objAppInfo.ChapterId = dt.Rows[0]["ChapterId"] != DBNull.Value ? Convert.ToInt64(dt.Rows[0]["ChapterId"]) : 0;
            }
            // Whichever branch ran, the caller's Status already holds the data layer's value on
            // return.
            return objAppInfo;
        }
        
        /// <summary>
        /// Fills the caller's ref arguments from one data-layer call. The DataSet's seven tables
        /// are used as follows: three page sections from tables 0 to 2, header menu items by level
        /// from table 3, footer items from table 4, site settings from table 5 and quick links from
        /// table 6. Nothing is returned; results exist only as changes to the passed objects and
        /// lists. The DataSet must hold at least seven tables, because every index is read whether
        /// or not earlier tables had rows.
        /// </summary>
        public void FEFinalGetListInitialLoad(ref GaltaRel.Entities.PageDetails objRealWorldInnerPages, ref GaltaRel.Entities.PageDetails objRealTransformingInnerPages, ref GaltaRel.Entities.PageDetails objRealApplicationsInnerPages, ref List<MenuItems> lstMenuItems, ref List<MenuItems> lstMenuItems2, ref List<MenuItems> lstMenuItems3, ref List<MenuItems> lstMenuItems4, ref List<MenuItems> FooterMenuItems, ref GaltaRel.Entities.AppInfo objAppInfo, ref List<MenuItems> QuickLinkItems, ref int status)
        {
            // status is filled by the data layer and returned by ref, but it is not tested here;
            // which outputs get filled depends only on the row count of each table.
            DataSet dtDS = _AppInfo.FEFinalGetListInitialLoad(ref status);
            // A section is copied only when its table holds exactly one row; with zero or several
            // rows the matching PageDetails object is left as the caller passed it, old values
            // included.
            if(dtDS.Tables[0].Rows.Count == 1)
            {
                DataTable dtRealWorld = dtDS.Tables[0];
                // The PageDetails arguments are changed in place, so each must be non-null
                // whenever its table has one row. PageDetailId has no DBNull guard and throws
                // InvalidCastException, while Heading and Description turn DBNull into an empty
                // string.
                objRealWorldInnerPages.PageDetailId = Convert.ToInt64(dtRealWorld.Rows[0]["PageDetailId"]);
                objRealWorldInnerPages.Heading = dtRealWorld.Rows[0]["Heading"].ToString();
                objRealWorldInnerPages.Description = dtRealWorld.Rows[0]["Description"].ToString();
            }
            // Table 1 feeds the second section under the same exactly-one-row rule.
            if (dtDS.Tables[1].Rows.Count == 1)
            {
                DataTable dtRealTransforming = dtDS.Tables[1];
                objRealTransformingInnerPages.PageDetailId = Convert.ToInt64(dtRealTransforming.Rows[0]["PageDetailId"]);
                objRealTransformingInnerPages.Heading = dtRealTransforming.Rows[0]["Heading"].ToString();
                objRealTransformingInnerPages.Description = dtRealTransforming.Rows[0]["Description"].ToString();
            }
            // Table 2 feeds the third section; the fixed index order 0, 1, 2 is all that ties each
            // result set to its parameter, so it must match the order the data layer returns them
            // in.
            if (dtDS.Tables[2].Rows.Count == 1)
            {
                DataTable dtRealApplications = dtDS.Tables[2];
                objRealApplicationsInnerPages.PageDetailId = Convert.ToInt64(dtRealApplications.Rows[0]["PageDetailId"]);
                objRealApplicationsInnerPages.Heading = dtRealApplications.Rows[0]["Heading"].ToString();
                objRealApplicationsInnerPages.Description = dtRealApplications.Rows[0]["Description"].ToString();
            }

            // Table 3 holds every level of the header menu in one result; each row is routed to
            // one of four lists by its PageLevel.
            if (dtDS.Tables[3].Rows.Count != 0)
            {
                // Rows are appended in the order the table returns them; nothing here sorts by
                // Position, so each list keeps the data layer's ordering.
                foreach (DataRow rowMenu in dtDS.Tables[3].Rows)
                {
                    // The four level tests are separate if statements on the same value, so a row
                    // matches at most one. For example, rows with PageLevel 1, 2, 2 and 5 add one
                    // item to lstMenuItems and two to lstMenuItems2, nothing to lists 3 and 4, and
                    // the level-5 row is dropped. A DBNull PageLevel throws InvalidCastException
                    // here, before any item is built.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 1)
                    {
                        MenuItems objmenu = new MenuItems();
                        objmenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objmenu.DisplayName = rowMenu["DisplayName"].ToString();
                        // Inside this branch PageLevel is known to be 1, so every item in
                        // lstMenuItems stores level 1.
                        objmenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objmenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        // Absent values get fixed fallbacks: IdPath becomes the text "0", ids and
                        // Position become 0, and Heading, PageUrl, Target and DocumentUrl become
                        // empty strings rather than null.
                        objmenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objmenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        // PageDetailId is converted through its string form, so DBNull gives 0 and
                        // a non-numeric string throws FormatException.
                        objmenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objmenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objmenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objmenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objmenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        // ParentActive goes through ToString and Convert.ToBoolean, which accepts
                        // "True" or "False" in any letter case; text such as "1" throws
                        // FormatException, and DBNull gives false.
                        objmenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        // A DBNull count becomes 0, so a row without a recorded count looks the
                        // same as one with no sub-items.
                        objmenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objmenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        // Add needs lstMenuItems to be non-null, but only once a level-1 row
                        // appears; items are appended, so calling twice with the same list adds
                        // the same rows again.
                        lstMenuItems.Add(objmenu);
                    }

                    // Level-2 rows go to lstMenuItems2 with the same field mapping as level 1.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 2)
                    {
                        MenuItems objMenu2 = new MenuItems();
                        objMenu2.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu2.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu2.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu2.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu2.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu2.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu2.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu2.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu2.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu2.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu2.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu2.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu2.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu2.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems2.Add(objMenu2);
                    }

                    // Level-3 rows go to lstMenuItems3; the mapping is copied in each branch, so
                    // any change to how MenuItems are built must be repeated in all four level
                    // branches and in the footer and quick-link loops.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 3)
                    {
                        MenuItems objMenu3 = new MenuItems();
                        objMenu3.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu3.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu3.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu3.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu3.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu3.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu3.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu3.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu3.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu3.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu3.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu3.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu3.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu3.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems3.Add(objMenu3);
                    }

                    // Level 4 is the deepest level routed; rows at any other level are skipped
                    // without error.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 4)
                    {
                        MenuItems objMenu4 = new MenuItems();
                        objMenu4.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu4.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu4.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu4.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu4.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu4.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu4.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu4.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu4.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu4.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu4.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu4.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu4.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu4.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems4.Add(objMenu4);
                    }
                }
            }
            // Table 4 holds the footer items; unlike the header menu, every row is kept whatever
            // its PageLevel, and ParentPageName is read as well.
            if (dtDS.Tables[4].Rows.Count != 0)
            {
               
                // Each footer row becomes one MenuItems; PageLevel is stored with its fallback of
                // 1 but is not used to filter.
                foreach (DataRow rowMenu in dtDS.Tables[4].Rows)
                {
                    MenuItems objMenu = new MenuItems();
                    objMenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                    objMenu.DisplayName = rowMenu["DisplayName"].ToString();
                    objMenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                    objMenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                    objMenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                    objMenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                    objMenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                    objMenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                    // ParentPageName is read only in the footer and quick-link loops, so that
                    // column must exist in tables 4 and 6, or the DataRow indexer throws
                    // ArgumentException; the header menu branches never ask for it.
                    objMenu.ParentPageName = rowMenu["ParentPageName"] != DBNull.Value ? rowMenu["ParentPageName"].ToString() : "";
                    objMenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                    objMenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                    objMenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                    objMenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                    objMenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                    objMenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";

                    // FooterMenuItems must be non-null once table 4 has rows; entries are
                    // appended, not replaced.
                    FooterMenuItems.Add(objMenu);

                }
                
            }
            
            // Together the two row-count tests mean settings are copied into the caller's
            // objAppInfo only from a single-row table 5; with two rows objAppInfo stays as passed.
            if (dtDS.Tables[5].Rows.Count != 0)
            {
                if (dtDS.Tables[5].Rows.Count == 1)
                {
                    objAppInfo.AppInfoId = Convert.ToInt64(dtDS.Tables[5].Rows[0]["AppInfoId"]);
                    // Unlike GetAppInfoDetails, these text columns use plain ToString, so DBNull
                    // arrives as an empty string rather than null, and a null test gives different
                    // answers depending on which method filled the entity.
                    objAppInfo.SiteName = dtDS.Tables[5].Rows[0]["SiteName"].ToString();
                    objAppInfo.CompanyAddress = dtDS.Tables[5].Rows[0]["CompanyAddress"].ToString();
                    objAppInfo.CompanyWebSite = dtDS.Tables[5].Rows[0]["CompanyWebSite"].ToString();
                    objAppInfo.CompanyEmail = dtDS.Tables[5].Rows[0]["CompanyEmail"].ToString();
                    objAppInfo.CompanyPhone = dtDS.Tables[5].Rows[0]["CompanyPhone"].ToString();
                    objAppInfo.CustomerCareNumber = dtDS.Tables[5].Rows[0]["CustomerCareNumber"].ToString();
                    objAppInfo.TollFreeNumber = dtDS.Tables[5].Rows[0]["TollFreeNumber"].ToString();
                    objAppInfo.FacebookUrl = dtDS.Tables[5].Rows[0]["FacebookUrl"].ToString();
                    objAppInfo.TwitterUrl = dtDS.Tables[5].Rows[0]["TwitterUrl"].ToString();
                    objAppInfo.YoutubeUrl = dtDS.Tables[5].Rows[0]["YoutubeUrl"].ToString();
                    objAppInfo.SupportEmail = dtDS.Tables[5].Rows[0]["SupportEmail"].ToString();
                    objAppInfo.EnqueryEmail = dtDS.Tables[5].Rows[0]["EnqueryEmail"].ToString();
                    objAppInfo.PageTitle = dtDS.Tables[5].Rows[0]["PageTitle"].ToString();
                    objAppInfo.MetaDescription = dtDS.Tables[5].Rows[0]["MetaDescription"].ToString();
                    objAppInfo.MetaKeywords = dtDS.Tables[5].Rows[0]["MetaKeywords"].ToString();
                    objAppInfo.Topline = dtDS.Tables[5].Rows[0]["Topline"].ToString();
                    // PageItems is converted directly with Convert.ToInt64, so a stored 25 stays
                    // 25 and DBNull becomes 0, with no round trip through a string.
                    objAppInfo.PageItems = dtDS.Tables[5].Rows[0]["PageItems"] != DBNull.Value ? Convert.ToInt64(dtDS.Tables[5].Rows[0]["PageItems"]) : 0;
                    // UpdatedTime, like AppInfoId above, has no DBNull guard and throws
                    // InvalidCastException, after the sections and menu lists have already been
                    // written.
                    objAppInfo.UpdatedTime = Convert.ToDateTime(dtDS.Tables[5].Rows[0]["UpdatedTime"]);
                    // Only PresidentPhone and BaseUrl are guarded, both falling back to an empty
                    // string; the other AppInfo properties, such as the mail addresses and upload
                    // paths, keep whatever objAppInfo already held.
                    objAppInfo.PresidentPhone = dtDS.Tables[5].Rows[0]["PresidentPhone"] != DBNull.Value ? dtDS.Tables[5].Rows[0]["PresidentPhone"].ToString() :"";
                    objAppInfo.BaseUrl = dtDS.Tables[5].Rows[0]["BaseUrl"] != DBNull.Value ? dtDS.Tables[5].Rows[0]["BaseUrl"].ToString() : "";

                }
            }
            // Table 6 supplies the quick links, mapped exactly like the footer items,
            // ParentPageName included.
            if (dtDS.Tables[6].Rows.Count != 0)
            {
                foreach (DataRow rowMenu in dtDS.Tables[6].Rows)
                {
                    MenuItems objMenu = new MenuItems();
                    objMenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                    objMenu.DisplayName = rowMenu["DisplayName"].ToString();
                    objMenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                    objMenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                    objMenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                    objMenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                    objMenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                    objMenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                    objMenu.ParentPageName = rowMenu["ParentPageName"] != DBNull.Value ? rowMenu["ParentPageName"].ToString() : "";
                    objMenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                    objMenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                    objMenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                    objMenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                    objMenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                    objMenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";

                    // QuickLinkItems must be non-null when table 6 has rows; the table itself must
                    // exist even if empty, since its row count is read unconditionally.
                    QuickLinkItems.Add(objMenu);

                }
            }
        }


        /// <summary>
        /// Investor-page variant of the initial load: tables 0 to 4 fill five PageDetails sections
        /// and table 5 fills objAppInfo, with no menu lists. The DataSet must hold at least six
        /// tables; status is set by the data layer and returned by ref but not tested here.
        /// </summary>
        public void InvestorsFEFinalGetListInitialLoad(ref GaltaRel.Entities.PageDetails objScalingInnerPages, ref GaltaRel.Entities.PageDetails objInvestersInnerPages, ref GaltaRel.Entities.PageDetails objJoinourInnerPages, ref GaltaRel.Entities.PageDetails objWhatCanbeInnerPages, ref GaltaRel.Entities.PageDetails objTaltalixRoboticsInnerPages,  ref GaltaRel.Entities.AppInfo objAppInfo, ref int status)
        {
            DataSet dtDS = _AppInfo.InvestorsFEFinalGetListInitialLoad(ref status);
            // Each section uses the exactly-one-row rule: zero or several rows leave the caller's
            // object unchanged, and a DBNull PageDetailId throws InvalidCastException.
            if (dtDS.Tables[0].Rows.Count == 1)
            {
                DataTable dtScaling = dtDS.Tables[0];
                objScalingInnerPages.PageDetailId = Convert.ToInt64(dtScaling.Rows[0]["PageDetailId"]);
                objScalingInnerPages.Heading = dtScaling.Rows[0]["Heading"].ToString();
                objScalingInnerPages.Description = dtScaling.Rows[0]["Description"].ToString();
            }
            if (dtDS.Tables[1].Rows.Count == 1)
            {
                DataTable dtInvesters = dtDS.Tables[1];
                objInvestersInnerPages.PageDetailId = Convert.ToInt64(dtInvesters.Rows[0]["PageDetailId"]);
                objInvestersInnerPages.Heading = dtInvesters.Rows[0]["Heading"].ToString();
                objInvestersInnerPages.Description = dtInvesters.Rows[0]["Description"].ToString();
            }
            if (dtDS.Tables[2].Rows.Count == 1)
            {
                DataTable dtJoinour = dtDS.Tables[2];
                objJoinourInnerPages.PageDetailId = Convert.ToInt64(dtJoinour.Rows[0]["PageDetailId"]);
                objJoinourInnerPages.Heading = dtJoinour.Rows[0]["Heading"].ToString();
                objJoinourInnerPages.Description = dtJoinour.Rows[0]["Description"].ToString();
            }

            // Table 3 fills the fourth section; only the index ties a result set to its parameter,
            // so reordering either side swaps content without any error.
            if (dtDS.Tables[3].Rows.Count == 1)
            {
                DataTable dtWhatCanbe = dtDS.Tables[3];
                objWhatCanbeInnerPages.PageDetailId = Convert.ToInt64(dtWhatCanbe.Rows[0]["PageDetailId"]);
                objWhatCanbeInnerPages.Heading = dtWhatCanbe.Rows[0]["Heading"].ToString();
                objWhatCanbeInnerPages.Description = dtWhatCanbe.Rows[0]["Description"].ToString();
            }

            // Table 4 fills the fifth section under the same rule.
            if (dtDS.Tables[4].Rows.Count == 1)
            {
                DataTable dtTaltalixRobotic = dtDS.Tables[4];
                objTaltalixRoboticsInnerPages.PageDetailId = Convert.ToInt64(dtTaltalixRobotic.Rows[0]["PageDetailId"]);
                objTaltalixRoboticsInnerPages.Heading = dtTaltalixRobotic.Rows[0]["Heading"].ToString();
                objTaltalixRoboticsInnerPages.Description = dtTaltalixRobotic.Rows[0]["Description"].ToString();
            }      

            // Settings come from table 5 with the same partial mapping as
            // FEFinalGetListInitialLoad: plain ToString turns DBNull into an empty string,
            // PageItems uses Convert.ToInt64 with 0 for DBNull, and only PresidentPhone and
            // BaseUrl have explicit empty-string fallbacks.
            if (dtDS.Tables[5].Rows.Count != 0)
            {
                if (dtDS.Tables[5].Rows.Count == 1)
                {
                    // AppInfoId and, further down, UpdatedTime throw InvalidCastException on
                    // DBNull, ending the call after the five sections above have already been
                    // written to the caller's objects.
                    objAppInfo.AppInfoId = Convert.ToInt64(dtDS.Tables[5].Rows[0]["AppInfoId"]);
                    objAppInfo.SiteName = dtDS.Tables[5].Rows[0]["SiteName"].ToString();
                    objAppInfo.CompanyAddress = dtDS.Tables[5].Rows[0]["CompanyAddress"].ToString();
                    objAppInfo.CompanyWebSite = dtDS.Tables[5].Rows[0]["CompanyWebSite"].ToString();
                    objAppInfo.CompanyEmail = dtDS.Tables[5].Rows[0]["CompanyEmail"].ToString();
                    objAppInfo.CompanyPhone = dtDS.Tables[5].Rows[0]["CompanyPhone"].ToString();
                    objAppInfo.CustomerCareNumber = dtDS.Tables[5].Rows[0]["CustomerCareNumber"].ToString();
                    objAppInfo.TollFreeNumber = dtDS.Tables[5].Rows[0]["TollFreeNumber"].ToString();
                    objAppInfo.FacebookUrl = dtDS.Tables[5].Rows[0]["FacebookUrl"].ToString();
                    objAppInfo.TwitterUrl = dtDS.Tables[5].Rows[0]["TwitterUrl"].ToString();
                    objAppInfo.YoutubeUrl = dtDS.Tables[5].Rows[0]["YoutubeUrl"].ToString();
                    objAppInfo.SupportEmail = dtDS.Tables[5].Rows[0]["SupportEmail"].ToString();
                    objAppInfo.EnqueryEmail = dtDS.Tables[5].Rows[0]["EnqueryEmail"].ToString();
                    objAppInfo.PageTitle = dtDS.Tables[5].Rows[0]["PageTitle"].ToString();
                    objAppInfo.MetaDescription = dtDS.Tables[5].Rows[0]["MetaDescription"].ToString();
                    objAppInfo.MetaKeywords = dtDS.Tables[5].Rows[0]["MetaKeywords"].ToString();
                    objAppInfo.Topline = dtDS.Tables[5].Rows[0]["Topline"].ToString();
                    objAppInfo.PageItems = dtDS.Tables[5].Rows[0]["PageItems"] != DBNull.Value ? Convert.ToInt64(dtDS.Tables[5].Rows[0]["PageItems"]) : 0;
                    objAppInfo.UpdatedTime = Convert.ToDateTime(dtDS.Tables[5].Rows[0]["UpdatedTime"]);
                    objAppInfo.PresidentPhone = dtDS.Tables[5].Rows[0]["PresidentPhone"] != DBNull.Value ? dtDS.Tables[5].Rows[0]["PresidentPhone"].ToString() : "";
                    objAppInfo.BaseUrl = dtDS.Tables[5].Rows[0]["BaseUrl"] != DBNull.Value ? dtDS.Tables[5].Rows[0]["BaseUrl"].ToString() : "";

                }
            }
        }



        /// <summary>
        /// Builds the shared layout: table 0 fills objAppInfo, table 1 the four menu-level lists,
        /// table 2 the footer items and table 3 the quick links. Besides filling the caller's ref
        /// lists, it returns a new PageDetails whose list properties point at those same list
        /// objects. The caller sees the same items through either path, and a later Add to one
        /// shows in the other. The DataSet must hold at least four tables.
        /// </summary>
        public GaltaRel.Entities.PageDetails FEGetListMainLayout(ref GaltaRel.Entities.AppInfo objAppInfo, ref List<MenuItems> lstMenuItems, ref List<MenuItems> lstMenuItems2, ref List<MenuItems> lstMenuItems3, ref List<MenuItems> lstMenuItems4, ref List<MenuItems> FooterMenuItems, ref List<MenuItems> lstQuickLinkItems, ref int status)
        {

            // A new PageDetails is created on every call; only its list properties are set below,
            // so its other properties keep their defaults.
            GaltaRel.Entities.PageDetails objPageDetails = new GaltaRel.Entities.PageDetails();
            // status is written by the data layer and returned by ref; the tables are read without
            // testing it.
            DataSet dtDS = _AppInfo.FEGetListMainLayout(ref status);
            // objAppInfo is filled only from a single-row table 0, and with a smaller set of
            // fields than the other loaders: PresidentPhone and BaseUrl are not copied, and text
            // columns turn DBNull into empty strings.
            if (dtDS.Tables[0].Rows.Count != 0)
            {
                if (dtDS.Tables[0].Rows.Count == 1)
                {
                    // AppInfoId and UpdatedTime have no DBNull guard and throw
                    // InvalidCastException; since the menu tables are read afterwards, such a
                    // throw leaves every list untouched.
                    objAppInfo.AppInfoId = Convert.ToInt64(dtDS.Tables[0].Rows[0]["AppInfoId"]);
                    objAppInfo.SiteName = dtDS.Tables[0].Rows[0]["SiteName"].ToString();
                    objAppInfo.CompanyAddress = dtDS.Tables[0].Rows[0]["CompanyAddress"].ToString();
                    objAppInfo.CompanyWebSite = dtDS.Tables[0].Rows[0]["CompanyWebSite"].ToString();
                    objAppInfo.CompanyEmail = dtDS.Tables[0].Rows[0]["CompanyEmail"].ToString();
                    objAppInfo.CompanyPhone = dtDS.Tables[0].Rows[0]["CompanyPhone"].ToString();                    
                    objAppInfo.CustomerCareNumber = dtDS.Tables[0].Rows[0]["CustomerCareNumber"].ToString();
                    objAppInfo.TollFreeNumber = dtDS.Tables[0].Rows[0]["TollFreeNumber"].ToString();
                    objAppInfo.FacebookUrl = dtDS.Tables[0].Rows[0]["FacebookUrl"].ToString();
                    objAppInfo.TwitterUrl = dtDS.Tables[0].Rows[0]["TwitterUrl"].ToString();
                    objAppInfo.YoutubeUrl = dtDS.Tables[0].Rows[0]["YoutubeUrl"].ToString();
                    objAppInfo.SupportEmail = dtDS.Tables[0].Rows[0]["SupportEmail"].ToString();
                    objAppInfo.EnqueryEmail = dtDS.Tables[0].Rows[0]["EnqueryEmail"].ToString();
                    objAppInfo.PageTitle = dtDS.Tables[0].Rows[0]["PageTitle"].ToString();
                    objAppInfo.MetaDescription = dtDS.Tables[0].Rows[0]["MetaDescription"].ToString();
                    objAppInfo.MetaKeywords = dtDS.Tables[0].Rows[0]["MetaKeywords"].ToString();
                    objAppInfo.Topline = dtDS.Tables[0].Rows[0]["Topline"].ToString();
                    objAppInfo.PageItems = dtDS.Tables[0].Rows[0]["PageItems"] != DBNull.Value ? Convert.ToInt64(dtDS.Tables[0].Rows[0]["PageItems"]) : 0;
                    // UpdatedTime is the last field copied, so a throw here leaves every earlier
                    // property already written to objAppInfo.
                    objAppInfo.UpdatedTime = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["UpdatedTime"]);

                }

            }

           
            // When table 1 is empty the loop never runs and lstMenuItems to lstMenuItems4 on the
            // returned object keep the PageDetails defaults, whereas the footer and quick-link
            // properties below are assigned in every case.
            if (dtDS.Tables[1].Rows.Count != 0)
            {
                foreach (DataRow rowMenu in dtDS.Tables[1].Rows)
                {
                    
                    // Routing matches FEFinalGetListInitialLoad: each row goes to at most one of
                    // the four lists by PageLevel, other levels are dropped, and a DBNull
                    // PageLevel throws.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 1)
                    {
                        MenuItems objmenu = new MenuItems();
                        objmenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objmenu.DisplayName = rowMenu["DisplayName"].ToString();
                        objmenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objmenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objmenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objmenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objmenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objmenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objmenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objmenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objmenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objmenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objmenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objmenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems.Add(objmenu);
                    }
                   // This stores the caller's list reference, not a copy; it runs once per row
                   // with the same reference, so the property is set as soon as table 1 has any
                   // row, even if no row is level 1.
                   objPageDetails.lstMenuItems = lstMenuItems;

                    // Level-2 rows feed lstMenuItems2; the assignment after the branch runs for
                    // every row, so the property is set even when no level-2 rows exist, as long
                    // as table 1 is not empty.
                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 2)
                    {
                        MenuItems objMenu2 = new MenuItems();
                        objMenu2.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu2.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu2.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu2.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu2.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu2.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu2.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu2.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu2.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu2.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu2.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu2.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu2.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu2.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems2.Add(objMenu2);
                    }
                    objPageDetails.lstMenuItems2 = lstMenuItems2;

                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 3)
                    {
                        MenuItems objMenu3 = new MenuItems();
                        objMenu3.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu3.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu3.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu3.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu3.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu3.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu3.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu3.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu3.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu3.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu3.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu3.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu3.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu3.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems3.Add(objMenu3);
                    }
                    // Level 3 follows the same pattern; the field mapping is copied in each
                    // branch, so a change must be repeated in all of them.
                    objPageDetails.lstMenuItems3 = lstMenuItems3;

                    if (Convert.ToInt32(rowMenu["PageLevel"]) == 4)
                    {
                        MenuItems objMenu4 = new MenuItems();
                        objMenu4.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                        objMenu4.DisplayName = rowMenu["DisplayName"].ToString();
                        objMenu4.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                        objMenu4.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                        objMenu4.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                        objMenu4.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                        objMenu4.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                        objMenu4.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                        objMenu4.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                        objMenu4.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                        objMenu4.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                        objMenu4.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                        objMenu4.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                        objMenu4.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";
                        lstMenuItems4.Add(objMenu4);
                    }
                    // After the loop, all four properties refer to the caller's lists; for example
                    // rows at levels 1, 1 and 3 leave lstMenuItems with two items, lstMenuItems3
                    // with one, and lstMenuItems2 and lstMenuItems4 empty but assigned.
                    objPageDetails.lstMenuItems4 = lstMenuItems4;

                }

            }            

            // Table 2 feeds the footer items; every row is kept whatever its level, with
            // ParentPageName included.
            if (dtDS.Tables[2].Rows.Count != 0) {

                foreach (DataRow rowMenu in dtDS.Tables[2].Rows)
                {
                    MenuItems objMenu = new MenuItems();
                    objMenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                    objMenu.DisplayName = rowMenu["DisplayName"].ToString();
                    objMenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                    objMenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                    objMenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                    objMenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                    objMenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                    objMenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                    objMenu.ParentPageName = rowMenu["ParentPageName"] != DBNull.Value ? rowMenu["ParentPageName"].ToString() : "";
                    objMenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                    objMenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                    objMenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                    objMenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                    objMenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                    objMenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";

                    FooterMenuItems.Add(objMenu);

                }
               
            }

            // Assigned even when table 2 is empty, so the returned object always references the
            // caller's FooterMenuItems, even when it gained nothing.
            objPageDetails.FooterMenuItems = FooterMenuItems;

            // Table 3 supplies the quick links with the same mapping as the footer items.
            if (dtDS.Tables[3].Rows.Count != 0)
            {
                foreach (DataRow rowMenu in dtDS.Tables[3].Rows)
                {
                    MenuItems objMenu = new MenuItems();
                    objMenu.MenuItemId = Convert.ToInt64(rowMenu["MenuItemId"]);
                    objMenu.DisplayName = rowMenu["DisplayName"].ToString();
                    objMenu.PageLevel = rowMenu["PageLevel"] != DBNull.Value ? Convert.ToInt32(rowMenu["PageLevel"]) : 1;
                    objMenu.PageParentId = rowMenu["PageParentId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageParentId"]) : 0;
                    objMenu.IdPath = rowMenu["IdPath"] != DBNull.Value ? rowMenu["IdPath"].ToString() : "0";
                    objMenu.Position = rowMenu["Position"] != DBNull.Value ? Convert.ToInt32(rowMenu["Position"]) : 0;
                    objMenu.PageDetailId = rowMenu["PageDetailId"] != DBNull.Value ? Convert.ToInt64(rowMenu["PageDetailId"].ToString()) : 0;
                    objMenu.Heading = rowMenu["Heading"] != DBNull.Value ? rowMenu["Heading"].ToString() : "";
                    objMenu.ParentPageName = rowMenu["ParentPageName"] != DBNull.Value ? rowMenu["ParentPageName"].ToString() : "";
                    objMenu.PageUrl = rowMenu["PageUrl"] != DBNull.Value ? rowMenu["PageUrl"].ToString() : "";
                    objMenu.Target = rowMenu["Target"] != DBNull.Value ? rowMenu["Target"].ToString() : "";
                    objMenu.DocumentUrl = rowMenu["DocumentUrl"] != DBNull.Value ? rowMenu["DocumentUrl"].ToString() : "";
                    objMenu.ParentActive = rowMenu["ParentActive"] != DBNull.Value ? Convert.ToBoolean(rowMenu["ParentActive"].ToString()) : false;
                    objMenu.SubMenuItemCount = rowMenu["SubMenuItemCount"] != DBNull.Value ? Convert.ToInt32(rowMenu["SubMenuItemCount"].ToString()) : 0;
                    objMenu.OtherUrl = rowMenu["OtherUrl"] != DBNull.Value ? rowMenu["OtherUrl"].ToString() : "";

                    lstQuickLinkItems.Add(objMenu);

                }
                
            }
            // Like the footer list, this reference is assigned whatever the row count, so with
            // table 3 empty the property still refers to the caller's lstQuickLinkItems.
            objPageDetails.lstQuickLinkItems = lstQuickLinkItems;
            // The return value repeats the list outputs; objAppInfo is not attached to it and
            // reaches the caller only through the ref parameter.
            return objPageDetails;
        }

    }
}
