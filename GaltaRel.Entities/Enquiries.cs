using System;

namespace GaltaRel.Entities
{
    public class Enquiries
    {
        public long RId { get; set; }
        public long EnquiryId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string PhoneNo { get; set; }
        public bool IsActive { get; set; }
        public DateTime InsertedTime { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string ChapterName { get; set; }
    }
}
