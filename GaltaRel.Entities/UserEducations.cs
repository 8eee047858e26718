using System;

namespace GaltaRel.Entities
{
    public class UserEducations
    {
        public long UserEducationId { get; set; }
        /// <summary>
        /// Links to Users.UserId; Users.lstUserEducations carries these rows.
        /// </summary>
        public long UserId { get; set; }
        public string Qualification { get; set; }
        public string CollegeName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Text, so values are kept as entered and not checked as numbers.
        /// </summary>
        public string Percentage { get; set; }
        public int BackLogs { get; set; }
        public string InsertedBy { get; set; }
        public DateTime InsertedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
