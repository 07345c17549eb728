using System;

namespace MailClient.Accounts.Mail
{
    /// <summary>The signature (a snippet's UniqueId; null for none) new messages, replies and forwards get.</summary>
    public class SignaturePreset
    {
        public Guid? New { get; set; }

        public Guid? Reply { get; set; }

        public Guid? Forward { get; set; }
    }
}
