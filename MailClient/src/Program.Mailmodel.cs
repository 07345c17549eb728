using MailClient.Protocols.CloudStorage;
using MailClient.Security;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>Where the program asks the passphrases of private keys: the key store's own source.</summary>
        public static IPassphraseSourceUIInteraction PassphraseSource => SecurityManager?.PassphraseSource;

        /// <summary>The cloud storage accounts that attachments are shared from.</summary>
        public static CloudStorageManager CloudStorageManager => new CloudStorageManager(AccountManager);
    }
}
