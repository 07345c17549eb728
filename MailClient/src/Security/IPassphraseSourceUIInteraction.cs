using System.Threading.Tasks;

namespace MailClient.Security
{
    /// <summary>
    /// Asks the user for the passphrase of a private key.
    /// </summary>
    public interface IPassphraseSourceUIInteraction
    {
        /// <summary>The passphrase, or null when none was given or asking isn't allowed (not interactive).</summary>
        Task<string> AskForPasswordAsync(bool interactive, string userId, long keyId, string caption = null);
    }
}
