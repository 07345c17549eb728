using System;

namespace MailClient.Accounts.Mail
{
    /// <summary>The template (its UniqueId; null for none) new messages and forwards start from.</summary>
    public class TemplatePreset
    {
        public Guid? New { get; set; }

        public Guid? Forward { get; set; }
    }
}
