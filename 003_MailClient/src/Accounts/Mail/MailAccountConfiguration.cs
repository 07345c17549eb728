using MailClient.Mail;

namespace MailClient.Accounts.Mail
{
    /// <summary>
    /// The settings every mail account has: the address it sends as.
    /// </summary>
    public abstract class MailAccountConfiguration : AccountConfiguration
    {
        public MailAddress EmailAddress { get; set; } = new MailAddress();
    }
}
