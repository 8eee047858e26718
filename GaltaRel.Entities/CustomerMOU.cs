using System;

namespace GaltaRel.Entities
{
    public class CustomerMOU
    {
        public long Id { get; set; }
        public long CustomerId { get; set; }
        public string DocumentUrl { get; set; }
        public string Status { get; set; }
        public string RejectionReason { get; set; }
        public string InsertedBy { get; set; }
        public DateTime InsertedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        // Name and email of the owner, used for rejection mails.
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
