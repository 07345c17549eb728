namespace MailClient.UI.Mail
{
    /// <summary>A compose window that offers signing and encrypting the message it writes.</summary>
    public interface IComposeWindowEncryptionButtons
    {
    }
}
