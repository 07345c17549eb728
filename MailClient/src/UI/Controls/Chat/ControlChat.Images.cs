/*
 * Turns image links in chat text into clickable previews, runs the browser context-menu commands
 * that open or save an image, and keeps messages already rendered in the embedded browser in step
 * with message changes by calling page script functions. Image downloads go from the menu handlers
 * or the open-image path through SaveImageAsync into the shared webClient. Each download carries
 * an ImageDownloadContext as user state, which WebClient_DownloadFileCompleted reads back to
 * decide whether to open the file or confirm the save. Links with the openfile scheme and a
 * numeric host skip that path and go to the IM attachment manager. It also maps element ids and
 * page coordinates back to messages and to control-relative rectangles for member balloons.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DarkModeForms;
using MailClient.Accounts.AutoDiscover;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.BetterThread;
using MailClient.Common.UI.Controls.MailList;
using MailClient.Contact;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Mail;
using MailClient.QuickActions;
using MailClient.ReminderProtocol.Internal;
using MailClient.Settings;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query.TextConversion;
using MailClient.Storage.Query.TextConversion.Custom;
using MailClient.Storage.Views;
using MailClient.Text.FindOnPage;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.Chat;
using MailClient.UI.Controls.Chat.Local;
using MailClient.UI.Controls.DetailControls;
using MailClient.UI.Preview;
using MailClient.Utils;
using MailClient.Widget;
using MailClient.Widget.Chat;
using TuDo;
using Xilium.CefGlue;
using Control = System.Windows.Forms.Control;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = MailClient.Common.UI.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace MailClient.UI.Controls.Chat;

public partial class ControlChat : UserControl, IUIDispatcher
{
	/// <summary>
	/// Contains a list of custom uri schemes for internal events.
	/// </summary>
	private static class CustomUriSchemes
	{
		/// <summary>
		/// Scheme names used in generated hrefs. getMessageHtml also writes some of these names
		/// (openthread, openmessage, accountsettings) as literal text, and the menu handlers
		/// compare against a literal openfile, so renaming a value here means changing those
		/// literals as well.
		/// </summary>
		public const string DownloadAndOpenImage = /*lang=html*/ "openimage";
		public const string OpenFileTransfer = /*lang=html*/ "openfiletransfer";
		public const string LoadOlderMessages = /*lang=html*/ "loadolder";
		public const string LoadLaterMessages = /*lang=html*/ "loadlatter";
		public const string CancelFileTransfer = /*lang=html*/ "cancelfiletransfer";
		public const string OpenThread = /*lang=html*/ "openthread";
		public const string OpenMessage = /*lang=html*/ "openmessage";
		public const string OpenFile = /*lang=html*/ "openfile";
		public const string DownloadFile = /*lang=html*/ "downloadfile";
		public const string Contact = /*lang=html*/ "contact";

		public const string UserMention = /*lang=html*/ "mentionuser";
		public const string ChannelMention = /*lang=html*/ "mentionchannel";

		public const string Reaction = /*lang=html*/ "reaction";
		public const string ReactionByName = /*lang=html*/ "reactionname";
		public const string ReactionForm = /*lang=html*/ "reactionform";

		public const string Delete = /*lang=html*/ "delete";
		public const string RemindMe = /*lang=html*/ "remind";
		public const string SaveMessage = /*lang=html*/ "savemessage";
		public const string EditMessage = /*lang=html*/ "editmessage";
		public const string AccountSettings = /*lang=html*/ "accountsettings";

		/// <summary>
		/// Returns false for every scheme listed below and true for anything else. That includes
		/// DownloadAndOpenImage, which is deliberately absent from the list, and ordinary schemes
		/// such as http.
		/// </summary>
		public static bool IsUserVisibleScheme(string scheme)
		{
			return
				scheme != LoadOlderMessages &&
				scheme != CancelFileTransfer &&
				scheme != LoadLaterMessages &&
				scheme != OpenThread &&
				scheme != OpenMessage &&
				scheme != OpenFile &&
				scheme != DownloadFile &&
				scheme != Contact &&
				scheme != UserMention &&
				scheme != ChannelMention &&
				scheme != Reaction &&
				scheme != ReactionByName &&
				scheme != ReactionForm &&
				scheme != Delete &&
				scheme != RemindMe &&
				scheme != SaveMessage &&
				scheme != EditMessage &&
				scheme != AccountSettings;
		}
	}

	/// <summary>
	/// Appends one preview block per link whose lowercased extension BaseUtils.IsImage accepts.
	/// Other links add nothing, so text without image links yields an empty string.
	/// </summary>
	private string GetEmbeddedImagesHtml(string content)
	{
		var links = HtmlConversion.HtmlConversion.LinkDetectionRegularExpression.Matches(content);
		var sb = new System.Text.StringBuilder();

		for (var n = 0; n < links.Count; n++)
		{
			if (links[n].Success)
			{
				var link = links[n].Value;
				string? fileExtension = null;
				// An exception while reading the extension leaves it null, and that link is
				// skipped.
				try { fileExtension = Path.GetExtension(link).ToLower(); } catch { }
				if (fileExtension != null && BaseUtils.IsImage(fileExtension))
				{
					// Each image link is fetched in full while this HTML is being built, so the
					// cost grows with the number of image links in one message.
					var imageSize = GetImageSize(link);

					// The link goes into two places with two encodings: percent-escaped as the url
					// query value of the openimage href, and HTML-encoded inside the img src
					// attribute.
					sb.Append(/*lang=html*/
						$"""
						<div class="container">
							<a href="{CustomUriSchemes.DownloadAndOpenImage}://foo.bar?url={Uri.EscapeDataString(link)}" class="hyperlink-preview">
								<img class="att_image" src="{System.Net.WebUtility.HtmlEncode(link)}" style="width: {imageSize.Width}px; height: {imageSize.Height}px;" />
							</a>
						</div>
						""");
				}
			}
		}

		return sb.ToString();
	}
	/// <summary>
	/// Gets the size by downloading the whole resource and decoding it with Image.FromStream.
	/// </summary>
	private Size GetImageSize(string imageUrl)
	{
		try
		{
			using var httpClient = new HttpClient();
			// The async fetch runs on a thread-pool task before blocking on it, so the wait does
			// not depend on the calling UI thread's synchronization context.
			using var stream = Task.Run(() => httpClient.GetStreamAsync(imageUrl)).GetAwaiter().GetResult();
			using var image = Image.FromStream(stream);
			return image.Size;
		}
		catch (Exception)
		{
			// Image size not critical, return empty size
		}

		// Reached on any failure. The caller then writes width: 0px; height: 0px into the img
		// style.
		return Size.Empty;
	}

	private void MenuItem_WebBrowser_OpenImage_Click(object? sender, EventArgs e)
	{
		// The menu item's Tag holds the URL. A missing or non-string Tag becomes an empty string,
		// which fails Uri parsing twice and ends in the download-error message box from
		// SaveImageAsync.
		var url = (sender as ToolStripMenuItem)?.Tag as string ?? string.Empty;
		DownloadAndOpenImageAsync(url);
	}
	private void MenuItem_WebBrowser_DownloadImage_Click(object? sender, EventArgs e)
	{
		var url = (sender as ToolStripMenuItem)?.Tag as string ?? string.Empty;
		string? filename = null;
		string? fileExtension = null;

		try
		{
			var uri = new Uri(url);
			if (uri.Scheme == "openfile" && ulong.TryParse(uri.Host, out var fileid))
			{
				// download this file
				IMManager.Instance.DownloadAttachment(fileid, Properties.IMAccount, this);
				return;
			}

			filename = uri.Segments[^1];
			fileExtension = Path.GetExtension(filename);
		}
		catch
		{
		}

		using var sfd = new SaveFileDialog();

		sfd.FileName = filename ?? string.Empty;
		sfd.DefaultExt = fileExtension ?? string.Empty;
		// With .png this gives "*.png|*.png|*.*|*.*". With no extension only the "*.*|*.*" entry
		// remains.
		sfd.Filter = ((string.IsNullOrEmpty(fileExtension) ? null : "*" + fileExtension + "|*" + fileExtension + "|") + "*.*|*.*");
		sfd.RestoreDirectory = true;

		if (sfd.ShowDialog(this) == DialogResult.OK)
		{
			// Mode Download makes the completion handler show a confirmation instead of opening
			// the file.
			SaveImageAsync(new()
			{
				Mode = ImageDownloadContext.OperationMode.Download,
				TargetFilename = sfd.FileName,
				Url = url
			});
		}
	}
	/// <summary>
	/// Opens an attachment through IMManager, or otherwise downloads the URL to a temporary file
	/// that is opened when the download completes. Despite the name, the method itself returns at
	/// once and the work finishes in WebClient_DownloadFileCompleted.
	/// </summary>
	private void DownloadAndOpenImageAsync(string url)
	{
		string? fileExtension = null;

		try
		{
			var uri = new Uri(url);
			if (uri.Scheme == "openfile" && ulong.TryParse(uri.Host, out var fileid))
			{
				// download this file and open it
				IMManager.Instance.OpenAttachment(fileid, Properties.IMAccount, this);
				return;
			}

			fileExtension = Path.GetExtension(uri.Segments[^1]);
		}
		catch
		{
		}

		// The extension is appended to a fresh temporary path so the default application can be
		// chosen by file type.
		SaveImageAsync(new()
		{
			Mode = ImageDownloadContext.OperationMode.DownloadAndOpen,
			TargetFilename = Path.GetTempFileName() + "." + fileExtension,
			Url = url
		});
	}
	/// <summary>
	/// Starts the download only. A null webClient makes this do nothing at all. Only errors thrown
	/// while starting, such as a malformed URL or an overlong path, show here; later failures
	/// arrive in the completion handler.
	/// </summary>
	private void SaveImageAsync(ImageDownloadContext args)
	{
		try
		{
			// The context is passed as user state so the completion handler knows the mode, target
			// and URL.
			webClient?.DownloadFileAsync(new Uri(args.Url), args.TargetFilename, args);
		}
		catch (PathTooLongException)
		{
			MessageBox.Show(MailClient.Resources.UI.Forms.SpecifiedPathTooLong, MailClient.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		catch (Exception)
		{
			MessageBox.Show(string.Format(MailClient.Resources.UI.Forms.ErrorOccurredDuringDownloading, args.Url), MailClient.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
	/// <summary>
	/// Completion handler for the shared webClient. On success it opens the file or confirms the
	/// save according to the stored mode; on failure it reports the URL.
	/// </summary>
	private void WebClient_DownloadFileCompleted(object? sender, AsyncCompletedEventArgs e)
	{
		// The null-forgiving accesses below rely on every download being started by SaveImageAsync
		// with an ImageDownloadContext as user state.
		var args = e.UserState as ImageDownloadContext;
		if (e.Error is null)
		{
			if (args!.Mode == ImageDownloadContext.OperationMode.DownloadAndOpen)
			{
				UIUtils.OpenFileInDefaultApp(args.TargetFilename);
			}
			else
			{
				// The dialog title reuses the download menu item's text with its mnemonic marker
				// removed.
				MessageBox.Show(this, string.Format(MailClient.Resources.UI.Forms.ImageDownloadSuccessful, args.TargetFilename), menuItem_WebBrowser_DownloadImage.Text.RemoveMnemonic(), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		else
		{
			MessageBox.Show(string.Format(MailClient.Resources.UI.Forms.ErrorOccurredDuringDownloading, args!.Url), MailClient.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// State carried through one asynchronous download, from SaveImageAsync to the completion
	/// handler.
	/// </summary>
	class ImageDownloadContext
	{
		public enum OperationMode { DownloadAndOpen, Download }

		public OperationMode Mode { get; set; }
		public string Url { get; set; } = string.Empty;
		public string TargetFilename { get; set; } = string.Empty;
	}

	private bool IsMessageNotShown(IIMMessage m)
	{
		// Checks the list with Contains on the message object, whereas RefreshMessage matches by
		// UniqueId.
		return !messages.Contains(m);
	}

	private bool IsPreselectedMessage(IIMMessage m)
	{
		return m.UniqueId == Properties.PreselectedMessageId;
	}

	/// <summary>
	/// Applies one changed message to the page. Depending on view mode it removes the element,
	/// inserts a newly qualifying message, or re-renders it in place; in a thread it then refreshes
	/// the reply count.
	/// </summary>
	private void RefreshMessage(IMMessage message)
	{
		var elementId = "msg_" + message.UniqueId;
		// Scrolling is suppressed for the duration and the previous value is restored at the end,
		// so nested refreshes keep the caller's setting.
		var previousDontScroll = dontScroll;
		dontScroll = true;
		var showAvatars = Properties.ShowThreadReplies || Properties.ShowMyMentions;

		// The message is removed when it is deleted with no thread replies, or when the starred
		// view shows it and it is no longer starred. A deleted message that still has replies
		// falls through to be re-rendered in place.
		if ((message.Flags.HasFlag(IMFlags.Deleted) && (message.ThreadInfo is null || message.ThreadInfo.ReplyCount == 0)) || (Properties.ShowStarred && !message.Flags.HasFlag(IMFlags.Starred)))
		{
			webBrowser.ExecuteJavaScript(
				/*lang=js*/
				$"""
				deleteMessage('{message.UniqueId}');
				if (!{JsUtils.ToJS(showAvatars)}) hideAvatars();
				updateLastReadLineVisibility('msg_{ContactIM?.LastRead}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(MailClient.Resources.UI.Chat.NewMessagesLineSeparatorText, false)}');
				updateDates();
				""");
		}
		else if (Properties.ShowMyMentions && !messages.Any(m => m.UniqueId == message.UniqueId))
		{
			// In the mentions view a message that is not yet shown is added only when it belongs
			// to this account and either is mine with reactions or mentions me; otherwise nothing
			// changes.
			if (message.AccountId == Properties.IMAccount.IMConfiguration.ConfigurationUID && (IsMyMessageWithReactions(message) || HasMentionMe(message)))
			{
				AddMessagesToControl(new IIMMessage[] { message }, false, true);
			}
		}
		else if (Properties.ShowThreadReplies && !IsThread && message.MessageType.HasFlag(MessageType.Quote) && !messages.Any(m => m.UniqueId == message.UniqueId))
		{
			// In the channel view with thread replies shown, a new thread starter is added
			// together with the replies it already has.
			if (IsMyThreadConversation(message))
			{
				var channelIM = message.Channel?.PrimaryIM;
				var replies = IMManager.Instance.GetThreadReplies(Properties.IMAccount, channelIM, message.Thread, true);
				AddMessagesToControl(new IIMMessage[] { message }, false, false);
				AddThreadReplies(replies, false);
			}
		}
		else
		{
			// Rendered without a footer. The typeof guard makes the call do nothing while the page
			// script is not yet defined.
			var html = JsUtils.JavaScriptStringEncode(getMessageHtml(message, false));
			webBrowser.ExecuteJavaScript($"if (typeof updateMessage !== \"undefined\") {{ updateMessage('{elementId}', '{html}'); if (!{JsUtils.ToJS(showAvatars)}) hideAvatars(); }}");
		}

		if (IsThread && message.MessageType.HasFlag(MessageType.Quote))
		{
			var threadInfo = message.ThreadInfo;
			if (threadInfo is not null)
			{
				// The count picks one of three localized forms: 1 uses the first, 3 uses the 2–4
				// form, and 7 uses the 5-and-more form.
				var repliesText = ResourceUtils.GetLocalizedCountText(threadInfo.ReplyCount, MailClient.Resources.UI.Chat.MessageThreadRepliesCount1, MailClient.Resources.UI.Chat.MessageThreadRepliesCount2_4, MailClient.Resources.UI.Chat.MessageThreadRepliesCount5AndMore);
				webBrowser.ExecuteJavaScript("if (typeof updateThreadRepliesCount !== \"undefined\") updateThreadRepliesCount('" + repliesText + "')");
			}
		}

		dontScroll = previousDontScroll;
	}

	private bool IsOwnReaction(ItemReaction g)
	{
		return g.UserUin == Properties.IMAccount.UserUin;
	}

	/// <summary>
	/// The invert flag selects the "_inverted" CSS class variant that GetThemeStyle defines, for
	/// example delete_menuitem_inverted. hasMenu is set so the caller knows at least one icon was
	/// emitted.
	/// </summary>
	private static string GetMenuIconHtml(string className, string uri, string tooltip, bool invert, ref bool hasMenu)
	{
		className = invert ? className + "_inverted" : className;
		hasMenu = true;

		/*lang=html*/
		return
			$"""
			<a class="tooltip" href="{uri}" onmouseover="onMenuTooltipShow(this, '{tooltip}')" onmouseleave="onMenuTooltipHide(this)">
				<img class="message_menuicon {className}">
			</a>
			""";
	}

	private IMMessage? FindMessageByElementId(string elementId)
	{
		if (string.IsNullOrEmpty(elementId))
			return null;

		// Element ids are "msg_" plus the message id, so "msg_123" looks up "123". A non-empty id
		// shorter than four characters throws.
		var messageId = elementId[4..]; // msg_...
		return FindMessage(messageId, false);
	}

	private Rectangle GetClientBoundsFromBrowser(double top, double left, double width, double height)
	{
		// Page coordinates are scaled by browser zoom and display scale and truncated to int. For
		// zoom 125, a scale of 1.5 and top 100, that gives 100 × 1.25 × 1.5 = 187.5, then 187.
		var scale = webBrowser.Zoom / 100f;
		var dpi = ScaleUtils.GetScaleFactor(this).Height;
		top = top * scale * dpi;
		left = left * scale * dpi;
		width = width * scale * dpi;
		height = height * scale * dpi;
		var screenPct = PointToScreen(new((int)left, (int)top));
		return new(PointToClient(screenPct), new((int)width, (int)height));
	}

	private void ShowMemberBalloon(CefListValue messageArguments)
	{
		// Argument layout from the page: index 1 is the contact id, and indexes 2 to 5 are top,
		// left, width and height in page pixels.
		var id = messageArguments.GetString(1) ?? "";
		var top = messageArguments.GetDouble(2);
		var left = messageArguments.GetDouble(3);
		var width = messageArguments.GetDouble(4);
		var height = messageArguments.GetDouble(5);

		var bounds = GetClientBoundsFromBrowser(top, left, width, height);

		var member = FindContact(id);
		// Only XMPP contacts get a balloon. Unknown ids and other contact types are ignored.
		if (member is not null && member.PrimaryIM?.ContactType == IMContactType.Xmpp)
		{
			tooltipManager.IgnoreThemeBackground = false;
			tooltipManager.DetailPadding = new(14);
			tooltipManager.ShowBalloon<ControlBalloonDetailMember>(member, this, bounds, BalloonAlignment.Top);
		}
	}
}
