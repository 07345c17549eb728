using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Mail;

namespace MailClient.Protocols.CloudStorage
{
    /// <summary>A cloud storage account that files are shared from.</summary>
    public interface ICloudStorageProvider
    {
        /// <summary>The identifier of the account's configuration.</summary>
        string ConfigurationUid { get; }

        /// <summary>The content of the shared file; for the caller to dispose.</summary>
        Task<Stream> DownloadAsync(SharedLink sharedLink, CancellationToken cancellationToken);
    }
}
