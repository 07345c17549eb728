/*
 * Declares the System.Text.Json source-generation context that this part of DesktopAccountManager
 * supplies. The source generator reads the JsonSerializable attributes at compile time and emits
 * serialization metadata for the account configuration types and the contact, event and task
 * UnsupportedFields types. The context is nested and private, so code outside
 * DesktopAccountManager can reach it only through the IAccountJsonSerializerContext interface it
 * implements.
 */
using MailClient.Accounts.Mail;
using MailClient.Common.UI.Theming;
using MailClient.Contact;
using MailClient.HtmlOperations;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.IceWarp.Chat;
using MailClient.Protocols.Jabber;
using MailClient.Protocols.OfflineAddressBook;
using MailClient.Protocols.Pop3;
using MailClient.Protocols.RocketChat;
using MailClient.Protocols.Slack;
using MailClient.Protocols.SmarterMail;
using MailClient.Protocols.Smtp;
using MailClient.Protocols.WebCal;
using Microsoft.Extensions.DependencyInjection;
using MailClient.Protocols.Teams;
using MailClient.Protocols.TurkCell;
using MailClient.Schedule;
using System.Text.Json.Serialization;
using MailClient.Contact.Vcf;
using MailClient.Protocols.AirSync;
using MailClient.Protocols.CalDav;
using MailClient.Protocols.Exchange;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Announcement;
using MailClient.Protocols.ImageWay;
using MailClient.Protocols.OnlineMeeting.SmarterMail;
using MailClient.Settings;

namespace MailClient.Accounts;

/// <summary>
/// Manages accounts on the desktop platform.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
    /// <summary>
    /// Each JsonSerializable attribute makes the generator emit type info only for the type it
    /// names. A configuration type that has no attribute here gets no generated metadata from this
    /// context, so adding a new account configuration type means adding an attribute to this list.
    /// The last three entries set TypeInfoPropertyName because all three types are named
    /// UnsupportedFields. Without distinct names, their generated properties on the context would
    /// share one name and the build would fail.
    /// </summary>
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(MailClient.Licensing.LicensingAccountConfiguration))]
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
    [JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
