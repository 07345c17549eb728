/*
 * Defines the saved settings every account exposes and makes them polymorphic for
 * System.Text.Json: each JsonDerivedType attribute pairs a concrete configuration class with a
 * discriminator string. That string is written beside the object when it is serialized as this
 * interface, and read back to choose which class to create. Saved data holds these strings, so
 * renaming or removing an entry leaves stored configurations of that kind unreadable through the
 * interface. A new configuration class serialized through the interface needs its own entry, or
 * serializing it fails.
 */
using System.Text.Json.Serialization;

namespace MailClient.Accounts
{
    /// <summary>
    /// The saved settings of one account.
    /// </summary>
    [JsonDerivedType(typeof(MailClient.Protocols.AirSync.AirSyncAccountConfiguration), "AirSync")]
    [JsonDerivedType(typeof(MailClient.Protocols.CalDav.CalDavAccountConfiguration), "CalDav")]
    [JsonDerivedType(typeof(MailClient.Protocols.Exchange.ExchangeAccountConfiguration), "Exchange")]
    [JsonDerivedType(typeof(MailClient.Protocols.Gdata.GdataCalendarAccountConfiguration), "GdataCalendar")]
    [JsonDerivedType(typeof(MailClient.Protocols.Gdata.GdataContactsAccountConfiguration), "GdataContacts")]
    [JsonDerivedType(typeof(MailClient.Protocols.Gdata.GdataSettingsAccountConfiguration), "GdataSettings")]
    [JsonDerivedType(typeof(MailClient.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration), "IceWarpChat")]
    [JsonDerivedType(typeof(MailClient.Protocols.ImageWay.ImageWaySettingsAccountConfiguration), "ImageWaySettings")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.DelegatedImapAccountConfiguration), "DelegatedImap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.IceWarpArchiveImapAccountConfiguration), "IceWarpArchiveImap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.IceWarpDelegatedImapAccountConfiguration), "IceWarpDelegatedImap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration), "IceWarpPublicFolderImap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.ImapAccountConfiguration), "Imap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Imap.PublicFolderImapAccountConfiguration), "PublicFolderImap")]
    [JsonDerivedType(typeof(MailClient.Protocols.Jabber.JabberAccountConfiguration), "Jabber")]
    [JsonDerivedType(typeof(MailClient.Protocols.OfflineAddressBook.OabAccountConfiguration), "Oab")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration), "SmarterMail")]
    [JsonDerivedType(typeof(MailClient.Protocols.Pop3.Pop3AccountConfiguration), "Pop3")]
    [JsonDerivedType(typeof(MailClient.Protocols.RocketChat.RocketChatAccountConfiguration), "RocketChat")]
    [JsonDerivedType(typeof(MailClient.Protocols.Slack.SlackAccountConfiguration), "Slack")]
    [JsonDerivedType(typeof(MailClient.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration), "SmarterMailSettings")]
    [JsonDerivedType(typeof(MailClient.Protocols.Smtp.SmtpAccountConfiguration), "Smtp")]
    [JsonDerivedType(typeof(MailClient.Protocols.Teams.TeamsAccountConfiguration), "Teams")]
    [JsonDerivedType(typeof(MailClient.Protocols.TurkCell.TurkCellAccountConfiguration), "TurkCell")]
    [JsonDerivedType(typeof(MailClient.Protocols.WebCal.WebCalAccountConfiguration), "WebCal")]
    [JsonDerivedType(typeof(MailClient.Licensing.LicensingAccountConfiguration), "Licensing")]
    [JsonDerivedType(typeof(MailClient.Accounts.DataFileAccountConfiguration), "DataFile")]
    public interface IAccountConfiguration
    {
        // Get-only here, so code holding the interface can't change it; a saved value is restored
        // through the concrete class's own setter.
        string ConfigurationUID { get; }

        string AccountName { get; set; }

        // Derived from the class rather than stored: AccountConfiguration marks both this and
        // AccountType with JsonIgnore.
        string ProtocolName { get; }

        AccountType AccountType { get; }

        bool Enabled { get; set; }

        // Kept apart from Enabled; neither setter shown changes the other.
        bool DisabledByRestriction { get; set; }

        // Replaceable as a whole; AccountConfiguration starts it as an empty
        // CredentialsConfiguration, not null.
        CredentialsConfiguration Credentials { get; set; }

        /// <summary>Whether the account's protocol log is written.</summary>
        bool EnableLog { get; set; }
    }
}
