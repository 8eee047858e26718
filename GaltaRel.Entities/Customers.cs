using System;

namespace GaltaRel.Entities
{
    public class Customers
    {
        public long CustomerId { get; set; }
        public string CustomerNo { get; set; }
        public string Name { get; set; }
        public string PhoneNo { get; set; }
        public string WhatsAppNo { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string CompanyName { get; set; }
        public string BusinessType { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public string CitizenShip { get; set; }
        public string PassPortNo { get; set; }
        public string SSNNo { get; set; }
        public string DrivingNo { get; set; }
        public string ProfileImage { get; set; }
        public string CustomerStatus { get; set; }
        public bool IsActive { get; set; }
        public int FailedPasswordAttemptCount { get; set; }
        public bool IsLockedOut { get; set; }
        public DateTime LastPasswordChangedDate { get; set; }
        public DateTime LastLoginDate { get; set; }
        public DateTime RegistrationDate { get; set; }
        public DateTime AcceptedDate { get; set; }
        public string IPAddress { get; set; }
        public string DeviceInfo { get; set; }
        public bool TermsConditions { get; set; }
        public string Comments { get; set; }
        public string InsertedBy { get; set; }
        public DateTime InsertedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
