using System;

namespace GaltaRel.Entities
{
    public class CustomerStatus
    {
        public int Id { get; set; }
        public long RId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public int OrderNo { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
