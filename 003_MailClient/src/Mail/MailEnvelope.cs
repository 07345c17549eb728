namespace MailClient.Mail
{
    /// <summary>The addresses of a message's header.</summary>
    public class MailEnvelope
    {
        public MailAddress From { get; set; }
    }
}
