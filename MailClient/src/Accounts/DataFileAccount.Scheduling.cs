/*
 * Gives the local account its scheduling identity: every user address is derived from the mail
 * configuration's email address as a mailto URI, whatever folder or item is asked about.
 */
using System;
using MailClient.Schedule;
using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    /// <summary>The local account keeps events and tasks (in its Calendar and Tasks folders) for its mail address.</summary>
    public partial class DataFileAccount : ISchedulingAccount
    {
        /// <summary>
        /// None here means no event or task field is reported as unsupported.
        /// </summary>
        public MailClient.Schedule.Event.UnsupportedFields UnsupportedEventFields => MailClient.Schedule.Event.UnsupportedFields.None;

        public MailClient.Schedule.Task.UnsupportedFields UnsupportedTaskFields => MailClient.Schedule.Task.UnsupportedFields.None;

        public string UserDisplayName => MailConfiguration.EmailAddress?.Name;

        public Uri SentByAddress => null;

        public Uri GetPrimaryUserAddress(Folder folder)
        {
            string address = MailConfiguration.EmailAddress?.Address;
            // An empty or missing address, or one that doesn't form an absolute URI, gives null,
            // so callers must handle a null address.
            return !string.IsNullOrEmpty(address) && Uri.TryCreate("mailto:" + address, UriKind.Absolute, out var uri) ? uri : null;
        }

        public Uri GetPrimaryUserAddress(IScheduleObject item) => GetPrimaryUserAddress((Folder)null);

        public bool IsUserAddress(Uri address)
        {
            var user = GetPrimaryUserAddress((Folder)null);
            // Compares the original strings ignoring case; with no configured address nothing
            // counts as the user's.
            return user != null && address != null && string.Equals(user.OriginalString, address.OriginalString, StringComparison.OrdinalIgnoreCase);
        }
    }
}
