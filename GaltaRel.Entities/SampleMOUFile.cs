using System;

namespace GaltaRel.Entities
{
    public class SampleMOUFile
    {
        public long Id { get; set; }
        // Lower-case "url" is how the web layer spells it.
        public string Documenturl { get; set; }
        public bool IsActive { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
