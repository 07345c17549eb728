using System.Collections.Generic;
using MailClient.Mail;

namespace MailClient.Accounts.Mail
{
    /// <summary>
    /// The settings every mail account has: the address it sends as.
    /// </summary>
    public abstract class MailAccountConfiguration : AccountConfiguration
    {
        public MailAddress EmailAddress { get; set; } = new MailAddress();

        /// <summary>The SMTP server mail is sent through (host name or address).</summary>
        public string SmtpServer { get; set; }

        public int SmtpPort { get; set; } = 25;

        /// <summary>Which signatures new messages, replies and forwards from an address get (by address, lower case).</summary>
        public Dictionary<string, SignaturePreset> SignaturePresets { get; set; } = new Dictionary<string, SignaturePreset>();

        /// <summary>Which templates new messages and forwards from an address start from (by address, lower case).</summary>
        public Dictionary<string, TemplatePreset> TemplatePresets { get; set; } = new Dictionary<string, TemplatePreset>();

        /// <summary>The signatures chosen for the address; none chosen for an address without any.</summary>
        public SignaturePreset GetSignaturePresetForEmailAddress(string address) => SignaturePresets.TryGetValue((address ?? string.Empty).ToLowerInvariant(), out var preset) ? preset : new SignaturePreset();

        /// <summary>The templates chosen for the address; none chosen for an address without any.</summary>
        public TemplatePreset GetTemplatePresetForEmailAddress(string address) => TemplatePresets.TryGetValue((address ?? string.Empty).ToLowerInvariant(), out var preset) ? preset : new TemplatePreset();
    }
}
