/*
 * Registers the account configuration types and three unsupported-field record types with a
 * System.Text.Json source-generated serializer context nested in the desktop account manager. The
 * source generator reads the attributes on the nested class and produces serialization metadata at
 * build time, so these types can be read and written without reflection-based discovery. The
 * context also implements IAccountJsonSerializerContext, which lets it be passed wherever that
 * interface is expected.
 */
using System.Text.Json.Serialization;
using MailClient.Licensing;
using MailClient.Protocols.AirSync;
using MailClient.Protocols.CalDav;
using MailClient.Protocols.Exchange;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.IceWarp.Chat;
using MailClient.Protocols.ImageWay;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Jabber;
using MailClient.Protocols.OfflineAddressBook;
using MailClient.Protocols.OnlineMeeting.SmarterMail;
using MailClient.Protocols.Pop3;
using MailClient.Protocols.RocketChat;
using MailClient.Protocols.Slack;
using MailClient.Protocols.SmarterMail;
using MailClient.Protocols.Smtp;
using MailClient.Protocols.Teams;
using MailClient.Protocols.TurkCell;
using MailClient.Protocols.WebCal;
using MailClient.Accounts.Mail;

namespace MailClient.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each attribute gives the generated context metadata for one root type, plus the types
    /// reachable through its properties. A configuration type that is neither listed nor reachable
    /// gets no metadata from this context, so a new account configuration class needs its own
    /// attribute here. The last three entries are all named UnsupportedFields in different
    /// namespaces. Without distinct TypeInfoPropertyName values, their generated properties would
    /// share one name and the context would fail to build. The class body stays empty because the
    /// generator fills in the other half of the partial class.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(LicensingAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(CalDavAccountConfiguration))]
    [JsonSerializable(typeof(ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(ImapAccountConfiguration))]
    [JsonSerializable(typeof(JabberAccountConfiguration))]
    [JsonSerializable(typeof(OabAccountConfiguration))]
    [JsonSerializable(typeof(Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(SlackAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(SmtpAccountConfiguration))]
    [JsonSerializable(typeof(TeamsAccountConfiguration))]
    [JsonSerializable(typeof(TurkCellAccountConfiguration))]
    [JsonSerializable(typeof(WebCalAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(MailClient.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(MailClient.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(MailClient.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
