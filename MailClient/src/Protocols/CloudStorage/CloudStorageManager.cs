using System.Linq;
using MailClient.Accounts;

namespace MailClient.Protocols.CloudStorage
{
    /// <summary>Finds the cloud storage accounts among the program's accounts.</summary>
    public class CloudStorageManager
    {
        private readonly AccountManager accountManager;

        public CloudStorageManager(AccountManager accountManager)
        {
            this.accountManager = accountManager;
        }

        /// <summary>The account of that configuration that keeps shared files; null when there is none.</summary>
        public ICloudStorageProvider GetCloudStorageProviderForConfigurationUid(string configurationUid)
        {
            return accountManager?.Accounts.OfType<ICloudStorageProvider>().FirstOrDefault(p => p.ConfigurationUid == configurationUid);
        }
    }
}
