using System;

namespace GaltaRel.Entities
{
    public class InvestorDocuments
    {
        public long DocumentId { get; set; }
        public long InvestorId { get; set; }
        public string DocumentName { get; set; }
        public string DocumentUrl { get; set; }
        public string DocumentStatus { get; set; }
        public string RejectionReason { get; set; }
        public string AdminComments { get; set; }
        public string InvestorComments { get; set; }
        /// <summary>
        /// This is not nullable, so a document that was never verified reads DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime VerifiedDate { get; set; }
        public string InsertedBy { get; set; }
        public DateTime InsertedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        // Investor name and email, returned with the document for notification mails.
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
