using System;
using System.Collections.Generic;

namespace GaltaRel.Entities
{
    /// <summary>
    /// One sent message. Only the number of attachments is stored, not their contents.
    /// </summary>
    public class SentEmail
    {
        public string Uuid { get; set; }
        public string MessageId { get; set; }
        public string Subject { get; set; }
        public string FromEmail { get; set; }
        public string ToEmail { get; set; }
        public DateTime SentDate { get; set; }
        public string Body { get; set; }
        public int AttachmentCount { get; set; }
        // Created empty because callers add events without creating the list.
        public List<EmailEvent> Events { get; set; } = new List<EmailEvent>();
    }
}
