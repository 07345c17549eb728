using MailClient.Attachments;
using MailClient.Calendar;
using MailClient.CharsetDetection;
using MailClient.Mail;
using MailClient.Storage;
using MailClient.Tags;
using MailClient.UI.Categories;
using DarkModeForms;
using System;
using System.Windows.Forms;
using MailClient.Storage.Views;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using System.Text;
using System.Linq;
using System.Collections.Concurrent;
using MailClient.Mailboxes;
using System.Drawing;
using System.Runtime.InteropServices;
using CefWebBrowserEx = MailClient.Common.UI.Controls.CefWebBrowserEx;

namespace MailClient.UI.Controls.ControlMessageDetail;

public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable {

	private string updateMainCss() {
		Font uiFont = FontCache.CreateFont(FontManager.UIFont.FontFamily, FontManager.UIFont.SizeInPoints * 1.1F);
		string tmp = "'" + uiFont.FontFamily.Name + "'";
		MailClient.Common.UI.Themes.IColorTheme theme = MailClient.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this);
		MailClient.Common.UI.Themes.ColorCache cache = MailClient.Common.UI.Themes.ColorCache.Shared;
		string conversationLines = "hr { background: " + cache.MailHeaderConversationLine + "; }";
		tmp += ",apple-system, BlinkMacSystemFont, Helvetica";
		string srollBar = @$"
				body > div > #main[conversation=""yes""] {{ display: inline-block; }}
				.mail_container {{ position: sticky; left: {leftPadding}px;}}   #main[conversation=""yes""] .mail_container {{ width: calc(100vw - {2 * leftPadding}px - var(--scrollbarWidth) - 1px); }}";
		string uiFontCSS = "font-family: " + tmp + "; font-size: " + CommonUIUtils.FontSizeToString(uiFont, System.Globalization.CultureInfo.InvariantCulture);
		string uiFontLinkCSS = "color: " + cache.MailHeaderLink + " ";
		_ = cache.LightLine;

		string backgroundColor = cache.MessagePanelBackground;
		string headerBackOfflineColor = cache.MailHeaderBackground;
		string headerTextColor = cache.MailHeaderForeground;

		bool inverted = cache.Inverted;

		string theme_string = theme.IsDarkTheme ? "dark" : "light";
		Size scaledIconSize = ScaleUtils.Scale(this, new Size(16, 16));
		var attachmentCornerRadius = theme.MessageDetailAttachmentCornerRadius;
		var iframeMargin = leftPadding - leftFramePadding;
		StringBuilder cssBuilder = Utils.Text.StringBuilderCache.Acquire();
		cssBuilder.AppendLine(
			$@"

				body {{ {uiFontCSS}; }}
				body {{ color-scheme: {theme_string}; }}
				body, .mail_container, #previous_topPart {{ background: {backgroundColor} }}
				iframe {{  margin-left: {iframeMargin}px; }}
				.header {{ color: {headerTextColor} }}
				.header_content {{ padding-left: {leftPadding}px; }}
				.additional_info_container {{ padding-left: {leftPadding}px; }}
				.header a, .header a:visited {{ {uiFontLinkCSS};  }}
				.header a:hover {{ {uiFontLinkCSS};  }}
				.header_gray {{ background: {headerBackOfflineColor}; }}
				.onlineStatus {{ border-color: {backgroundColor}; }}
				.onlineStatus_gray {{ border-color: {headerBackOfflineColor}; }}
				{conversationLines}
				.mail_container {{  border-color: {cache.MailHeaderConversationLine}; }}
				.avatar_container {{ height:{50}px; }}
				img.avatar {{ 
							width:{50}px; height:{50}px;
							border-radius: calc({50}px / 2); }}
				.image_sign {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("sign", scaledIconSize, inverted)});  }}
				.image_encrypt {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("encrypt", scaledIconSize, inverted)});  }}
				.image_warning {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("warning", scaledIconSize, inverted)});  }}
				.image_note {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("note", scaledIconSize, inverted)});  }}
				.image_info {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("info", scaledIconSize, inverted)});  }}
				.image_translate {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("translate", scaledIconSize, inverted)});  }}
				.image_key {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("key", scaledIconSize, inverted)});  }}
				.image_tracking_pixel {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("tracking_pixel", scaledIconSize, inverted)});  }}
				#previous_text {{  border-color: {cache.MailHeaderConversationLine} }}
				#previous_text {{  background-color: {cache.MailHeaderConversationCountBackground}; color:{cache.MailHeaderConversationCountForeground}; }}
				#previous_text:hover {{  background-color: {cache.MailHeaderConversationCountBackgroundHover}; color:{cache.MailHeaderConversationCountForegroundHover}; }}
				.action_down_arrow:hover {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("arrow_down", scaledIconSize, inverted)}); filter: none; }}
				.action_down_arrow {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("arrow_down", scaledIconSize, false)}); filter: invert(0.6);}}
				.action_reply_arrow {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("reply", scaledIconSize, false)}); filter: invert(0.6); }}
				.action_reply_arrow:hover {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("reply", scaledIconSize, inverted)}); filter: none; }}
				.action_attachment {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("attachment", scaledIconSize, false)}); filter: invert(0.6); }}
				.action_flag {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("flag", scaledIconSize, false)}); }}
				.action_unread {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("unread", scaledIconSize, false)}); }}
				.action_importance {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("important", scaledIconSize, false)}); filter: invert(29%) sepia(100%) saturate(6849%) hue-rotate(355deg) brightness(92%) contrast(121%); }}
				.action_importance_low {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("important", scaledIconSize, false)}); filter: invert(26%) sepia(44%) saturate(3848%) hue-rotate(106deg) brightness(95%) contrast(101%); }}
				.action_sync_state {{  display: none; }}
				.action_sync_state[state='NotUploaded'] {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("up", scaledIconSize, false)}); filter: invert(0.6);}}
				.action_sync_state[state='Moved'] {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("move_mail", scaledIconSize, false)}); filter: invert(0.6);}}
				.theme_switcher_light {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("bright_state", scaledIconSize, true)}); }}
				.theme_switcher_dark {{  background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("night_state", scaledIconSize, true)}); }}
				.communication_subject {{  font-family: {tmp}; }}

				.attachment {{  background-color: {cache.MessageDetailAttachmentBackground}; border-radius: {attachmentCornerRadius}px; border-color: {cache.MessageDetailAttachmentBorder};  color: {cache.MessageDetailAttachmentText};}}
				.attachment_selected {{  background-color: {cache.MessageDetailAttachmentSelectedBackground}; border-color: {cache.MessageDetailAttachmentSelectedBorder}; color: {cache.MessageDetailAttachmentSelectedText};}}
				
				#bottom_info_content {{ background-color: {cache.PopupBackground}; color: {cache.PopupForeground}; border-radius: {theme.RoundedCornersRadius}px}}");
		cssBuilder.AppendLine(srollBar);
		if (theme.IsDarkTheme && Program.Settings.DefaultMessageBackgroudColorUseTheme) {
			cssBuilder.AppendLine(".header_right { display: block; }");
		}

		// css based scroll bar styling
		//https://stackoverflow.com/a/26256652
		//https://developer.chrome.com/blog/scrollbar-customization/
		if ((Program.Settings.ScrollbarsStyleOptions == MailClient.Settings.ScrollbarsStyleOptions.Theme ||
			Program.Settings.ScrollbarsStyleOptions == MailClient.Settings.ScrollbarsStyleOptions.Default && !theme.UseSystemScrollbar) && webBrowser.UseStyledScrollbars) {
			// adjust size of scrollbar
			float osMargin = ScaleUtils.OSScaleFactor.Width;
			float scrollbarWidth = SystemInformation.VerticalScrollBarWidth / 2;
			float borderSize = scrollbarWidth >= 8 ? 2 : scrollbarWidth > 6 ? 1 : 0;
			scrollbarWidth = scrollbarWidth / osMargin;
			borderSize = borderSize / osMargin;

			// half width because we also have border around it 
			cssBuilder.Append($@"
					#scroll_container::-webkit-scrollbar-thumb {{
							border-width: {Math.Floor(scrollbarWidth - borderSize)}px;
						}}

					#scroll_container::-webkit-scrollbar-thumb:hover {{
							border-color:  {MailClient.HtmlOperations.CssUtils.ColorToCSS(theme.ScrollbarThumbHover.ToArgb())};	
						}}

					#scroll_container {{
							border-color: transparent;
							border-right-color: transparent;
							transition: border-color 0.3s linear, border-right-color 0.3s linear;
						}}

					#scroll_container:hover, #scroll_container.scroll_container_focused {{
						border-color:  {MailClient.HtmlOperations.CssUtils.ColorToCSS(theme.ScrollbarThumb.ToArgb())};
						border-right-color: {backgroundColor};
						transition: border-color 0.3s linear, border-right-color 0.3s linear;
					}}	

					#scroll_container::-webkit-scrollbar-thumb,
					#scroll_container::-webkit-scrollbar-corner {{
						border-color: inherit;
					}}");

			// scrollbar for whole browser is already by default specified in protocol handler
			cssBuilder.Append($@"	#scroll_container::-webkit-scrollbar-track {{
					background-color: {backgroundColor};
				}}");
		}

		return Utils.Text.StringBuilderCache.GetStringAndRelease(cssBuilder);
	}

	private static string getAdditionalInfoHtml(string signedContent = "", string encryptedContent = "") {
		string tmpHtml = string.Format(MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslateMessageQuestion),
			"<span class='info_language'></span>",
			string.Format("<a href='info:translate_now/'>{0}</a>", MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslateNow)),
			string.Format("<a href='info:translate_never/'>{0}</a>", MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslateNever)));

		string translatedHtml = string.Format(MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslatedMessage),
			string.Format("<a href='info:translate_original/'>{0}</a>", MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.ShowOriginal)));

		string translateTooLargeHtml = string.Format(MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslateMessageTooLarge),
			"<span class='info_language_large'></span>");

		string activationNotification = BrandingUtils.Features.HasFlag(ApplicationFeatures.EmActivateNotification) ?
			$"<div class='additional_info info_activate'><div class='image_info'></div><div class='info_content'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(string.Format(MailClient.Resources.UI.Controls_base.MessageIncludesActivationKey, BrandingUtils.ShortBrandName))} <a href='info:activate/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Activate)}</a></div></div>"
			: string.Empty;


		return $@"
					<div class='additional_info info_signed'>
						<div class='image_sign'></div>
						<div class='info_content'>{signedContent}</div>
					</div>
					<div class='additional_info info_encrypted'>
						<div class='image_encrypt'></div>
						<div class='info_content'>{encryptedContent}</div>
					</div>	
					<div class='additional_info info_publickeyimport'>
						<div class='image_key'></div>
						<div class='info_content'></div>
					</div>
					<div class='additional_info info_additional'><div class='image_info'></div><div class='info_content'></div></div>
					<div class='additional_info info_receipt'>
						<div class='image_info'></div>
						<div class='info_content'>
							{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TheSenderRequestedReadReceipt)}
							<a href='info:receipt_send/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.SendReadReceipt)}</a>
							{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Or)}
							<a href='info:receipt_dismiss/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.DoNotShowItAgain)}</a>.
						</div></div>
					<div class='additional_info info_translate'>
						<div class='image_translate'></div>
						<div class='info_content'>
							{tmpHtml}
						</div></div>
					<div class='additional_info info_translating'>
						<div class='image_translate'></div>
						<div class='info_content'>
							{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TranslatingMessage)}
						</div></div>
					<div class='additional_info info_translated'>
						<div class='image_translate'></div>
						<div class='info_content'>
							{translatedHtml}
						</div></div>
					<div class='additional_info info_translate_large'>
						<div class='image_translate'></div>
						<div class='info_content'>
							{translateTooLargeHtml}
						</div></div>
					<div class='additional_info info_unsubscribe'><div class='image_info'></div><div class='info_content'><a href='info:unsubscribe/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Unsubscribe)}</a> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.FromReceivingTheseMessages)}.</div></div>
					<div class='additional_info info_leave_google_group'><div class='image_info'></div><div class='info_content'><a href='info:unsubscribe/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Leave)}</a> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.GoogleGroupAndStopGettingMails)}.</div></div>
					<div class='additional_info info_signature_warning'><div class='image_warning'></div><div class='info_content'><a href='info:signature_warning/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Signature)}</a> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.HasProblem)}</div></div>
					<div class='additional_info info_encryption_warning'><div class='image_warning'></div><div class='info_content'><a href='info:encryption_warning/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Encryption)}</a> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.HasProblem)}</div></div>
					<div class='additional_info info_encryption_password'>
						<div class='image_key'></div>
						<div class='info_content'>
							{string.Format(MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.ToDecryptTheMessage), "<a href=\"info:encryption_password/\">" + MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.PasswordIsRequired) + "</a>")}
						</div></div>
					<div class='additional_info info_unsafe_content'>
						<div class='image_warning'></div>
						<div class='info_content'><a href='info:unsafe/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.DownloadPictures)}</a> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Or)} <a href='info:unsafe_always/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.AlwaysDownloadPictures)}</a>. {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.ToPreservePrivacy)}</div>
					</div>
					<div class='additional_info info_tracking_pixel'>
						<div class='image_tracking_pixel'></div>
						<div class='info_content'><a href='info:tracking_pixel/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.AllowTrackingPixel)}</a>. <span class='info_tracking_pixel_provider'></span> {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TrackingPixelDescription)}</div>
					</div>
					<div class='additional_info info_tracking_pixel_can_block'>
						<div class='image_tracking_pixel'></div>
						<div class='info_content'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.TrackingPixelCanBeBlockedDescription)}</div>
					</div>
					<div class='additional_info message_note'>
						<div class='image_note'></div>
						<div class='info_content'><span class='message_note_content'></span> <a href='info:edit_note/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.Edit)}</a></div>
					</div>
					{activationNotification}
					<div class='additional_info info_download_message'><div class='image_warning'></div><div class='info_content'><a href='info:download/'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.DownloadMessage)}</a>. {MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.MessageWasNotDownloaded)}</div></div>
					<div class='additional_info info_download_next_time'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.MessageWillBeDownloaded)}</div>
					<div class='additional_info attachments_loading'>{MailClient.HtmlConversion.HtmlConversion.HtmlEscape(MailClient.Resources.UI.Controls_base.LoadingAttachments)}</div>
					<div class='additional_info attachments'><div class='attachments_container'></div></div>";

	}

	private void WebBrowser_DocumentChange(object sender, CefWebBrowserEx.CefWebBrowserEx.DocumentChangeEventArgs e) {
		if (e.ChangeType == CefWebBrowserEx.CefWebBrowserEx.DocumentChangeType.FrameLoadStart && !e.Frame.IsMain) {
			var messageIdPart = getMessageIdFromUrl(e.Frame.Url);
			ExecuteJavaScriptWithTest("setMyAddressesForFrame('" + messageIdPart + "')");
			applyFrameJS(e.Frame);

			if (tryGetMail(messageIdPart, out var mailDisplayIndex)) {
				markMailAsRead(mailDisplayIndex);
				if (!IsImip(mailDisplayIndex.Mail)
					&& (mailDisplayIndex.MailItem is null || IsCertificateStoreVerification(mailDisplayIndex.MailItem) is null && IsCertificateStoreDeleteVerification(mailDisplayIndex.MailItem) is null)) {
					ExecuteJavaScriptWithTest("restoreOpacity('" + messageIdPart + "');");
				}
			}
		}
	}
}
