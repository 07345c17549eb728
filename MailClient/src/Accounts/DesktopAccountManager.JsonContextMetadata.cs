/*
 * Declares a compile-time System.Text.Json serializer context, nested privately in
 * DesktopAccountManager, that carries generated metadata for the account configuration interface,
 * each protocol's account configuration class and three UnsupportedFields types. The source
 * generator reads the attributes and emits the context's members as part of the build, so these
 * types get serialization metadata without reflection at runtime. The context also implements
 * IAccountJsonSerializerContext.
 */
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using MailClient.Accounts.Mail;
using MailClient.Contact;
using MailClient.Schedule;
using MailClient.Schedule.Event;
using MailClient.Schedule.Task;
using MailClient.Data;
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

namespace MailClient.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// Each JsonSerializable attribute makes the generator emit a JsonTypeInfo property on this
	/// context for that type, and a type with no attribute here gets no generated metadata from it.
	/// A type that is added, removed or renamed must be updated here too. The three
	/// UnsupportedFields types share one simple name across the Contact, Event and Task namespaces,
	/// so each sets TypeInfoPropertyName. Without those distinct names the generator would produce
	/// three properties named UnsupportedFields on the same class, which cannot compile.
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
	[JsonSerializable(typeof(MailClient.Contact.UnsupportedFields), TypeInfoPropertyName  = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(MailClient.Schedule.Event.UnsupportedFields), TypeInfoPropertyName  = "EventUnsupportedFields")]
	[JsonSerializable(typeof(MailClient.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext { }
}
