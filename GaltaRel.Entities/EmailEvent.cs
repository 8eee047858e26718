using System;

namespace GaltaRel.Entities
{
    /// <summary>
    /// Time is a value type, so an event built without it reads DateTime.MinValue.
    /// </summary>
    public class EmailEvent
    {
        public string Name { get; set; }
        public DateTime Time { get; set; }
        public string Ip { get; set; }
    }
}
