namespace GaltaRel.Entities
{
    public class LogReport
    {
        public string LogTitle { get; set; }
        public string LogDescription { get; set; }
        /// <summary>
        /// This is held as a plain string, and nothing here checks its content.
        /// </summary>
        public string XMLLogCounts { get; set; }
    }
}
