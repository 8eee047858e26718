using System;
using System.Collections.Generic;

namespace GaltaRel.Entities
{
    public class Users
    {
        public long UserId { get; set; }
        public long RId { get; set; }
        public string UserNumber { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Email1 { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public DateTime DOB { get; set; }
        public string Phone { get; set; }
        public string CountyCode { get; set; }
        public string HomePhone { get; set; }
        public string HomePhoneCountryCode { get; set; }
        public string MailingAddress { get; set; }
        public string PermanentAddress { get; set; }
        public string CityName { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        public string ZipCode { get; set; }
        public string SSN { get; set; }
        public string AadharNumber { get; set; }
        public string PANNumber { get; set; }
        public string PassportNo { get; set; }
        public string CountryIssued { get; set; }
        public DateTime DateofIssue { get; set; }
        public DateTime DateofExpiry { get; set; }
        public string EmergencyName { get; set; }
        public string EmergencyRelation { get; set; }
        public string EmergencyCountyCode { get; set; }
        public string EmergencyPhone { get; set; }
        public string EmergencyName1 { get; set; }
        public string EmergencyRelation1 { get; set; }
        public string EmergencyCountyCode1 { get; set; }
        public string EmergencyPhone1 { get; set; }
        public DateTime HireDate { get; set; }
        public DateTime StartDate { get; set; }
        public string PayFrequency { get; set; }
        public decimal MonthlySalary { get; set; }
        public decimal AnnualSalary { get; set; }
        public string BonusPerPlacement { get; set; }
        public long Candidatecount { get; set; }
        public string RoleIds { get; set; }
        public string RoleName { get; set; }
        public string Status { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLockedOut { get; set; }
        public int FailedPasswordAttemptCount { get; set; }
        public DateTime LastPasswordChangedDate { get; set; }
        public DateTime LastLoginDate { get; set; }
        public bool IsActivated { get; set; }
        public DateTime DateActivated { get; set; }
        public Guid RegistrationGUID { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        public List<UserEducations> lstUserEducations { get; set; }
        public List<UserEmploymentHistory> lstUserEmploymentHistory { get; set; }
    }
}
