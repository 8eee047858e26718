using System;

namespace GaltaRel.Entities
{
    public class UserEmploymentHistory
    {
        public long UserEmpHistoryId { get; set; }
        public long UserId { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string EAddress { get; set; }
        public string CountryCode { get; set; }
        public string Phone { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue, never null.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Salaries are free text; no numeric or currency rule applies here.
        /// </summary>
        public string StartSalary { get; set; }
        public string EndSalary { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorCountryCode { get; set; }
        public string SupervisorPhone { get; set; }
        public string ReasonForLeaving { get; set; }
        public string InsertedBy { get; set; }
        public DateTime InsertedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
