using System;

namespace GaltaRel.Entities
{
    public class AppInfo
    {
        public long AppInfoId { get; set; }
        public long ChapterId { get; set; }
        public string SiteName { get; set; }
        public string BaseUrl { get; set; }
        public string AdminSiteUrl { get; set; }
        public string UserSiteUrl { get; set; }
        public string AdminImageUrl { get; set; }
        public string ServerMapUrl { get; set; }
        public string UploadPath { get; set; }
        public string UserUploadPath { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyWebSite { get; set; }
        public string CompanyEmail { get; set; }
        public string CompanyPhone { get; set; }
        public string CustomerCareNumber { get; set; }
        public string TollFreeNumber { get; set; }
        public string WhatsappNumber { get; set; }
        public string ContactEmail { get; set; }
        public string SupportEmail { get; set; }
        public string EnqueryEmail { get; set; }
        public string SenderEmail { get; set; }
        public string MailName { get; set; }
        public string MemberEmail { get; set; }
        public string DonationEmail { get; set; }
        public string EventsEmail { get; set; }
        public string ExhibitEmail { get; set; }
        public string SponsorshipEmail { get; set; }
        public string VolunteerEmail { get; set; }
        public string PresidentEmail { get; set; }
        public string PresidentPhone { get; set; }
        public string SecretaryEmail { get; set; }
        public string SecretaryPhone { get; set; }
        public string FacebookUrl { get; set; }
        public string TwitterUrl { get; set; }
        public string YoutubeUrl { get; set; }
        public string GooglePlusUrl { get; set; }
        public string InstagramUrl { get; set; }
        public string PageTitle { get; set; }
        public string MetaDescription { get; set; }
        public string MetaKeywords { get; set; }
        public string Topline { get; set; }
        // Filled through both Convert.ToInt32 and Convert.ToInt64, so long.
        public long PageItems { get; set; }
        public string BrevoKey { get; set; }
        public string CapchaSiteKey { get; set; }
        public string CapchaSecreatKey { get; set; }
        public string ShowCapcha { get; set; }
        public string AppUpdate { get; set; }
        public int AndroidVersion { get; set; }
        public int IOSVersion { get; set; }
        public int DesktopVersion { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedTime { get; set; }
    }
}
