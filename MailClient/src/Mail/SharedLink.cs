using System;

namespace MailClient.Mail
{
    /// <summary>Where a file kept in a cloud storage is shared: its address, and the storage account it is in (null when not one of ours).</summary>
    public class SharedLink
    {
        public SharedLink(Uri link, string configurationUid)
        {
            Link = link;
            ConfigurationUid = configurationUid;
        }

        public Uri Link { get; }

        public string ConfigurationUid { get; }
    }
}
