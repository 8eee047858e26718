namespace GaltaRel.Entities
{
    /// <summary>
    /// Both properties stay null until assigned, so text built from them must allow for that.
    /// </summary>
    public class MailTemplates
    {
        public string Subject { get; set; }
        public string Description { get; set; }
    }
}
