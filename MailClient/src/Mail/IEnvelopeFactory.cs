namespace MailClient.Mail
{
    /// <summary>Marks what makes the envelopes of new messages (the compose window).</summary>
    public interface IEnvelopeFactory
    {
    }
}
