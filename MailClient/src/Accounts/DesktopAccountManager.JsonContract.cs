/*
 * Declares a System.Text.Json source-generated serializer context, nested privately inside
 * DesktopAccountManager, covering every account configuration type plus the three
 * UnsupportedFields types. The source generator fills in the partial class with compile-time
 * metadata for each listed type, so these types serialize without runtime reflection. The context
 * can be used outside this class through the IAccountJsonSerializerContext interface.
 */
using System.Text.Json.Serialization;

namespace MailClient.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Only types listed here get generated metadata, so a new account configuration class must
        /// be added as its own attribute; registering IAccountConfiguration does not cover its
        /// implementations. The three UnsupportedFields types share one simple name, so each needs
        /// a distinct TypeInfoPropertyName, or their generated properties would collide. For
        /// example, Contact.UnsupportedFields is exposed as ContactUnsupportedFields and
        /// Schedule.Event.UnsupportedFields as EventUnsupportedFields.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(Licensing.LicensingAccountConfiguration))]
        [JsonSerializable(typeof(Accounts.Mail.MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Exchange.ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Gdata.GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Gdata.GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Gdata.GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Imap.ImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
        [JsonSerializable(typeof(Protocols.RocketChat.RocketChatAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Slack.SlackAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Smtp.SmtpAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Teams.TeamsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.TurkCell.TurkCellAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.WebCal.WebCalAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
