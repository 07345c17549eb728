/*
 * Builds the HTML and JavaScript for a mail message's header in the message detail view, and
 * reacts to action names sent back from that view. GetHtmlForMessageHeader appends script calls
 * that fill the reply/forward/folder panel and the note panel. ComposeHeaderContent writes the
 * sender line, date, address block, preview and action icons, with composeAddresses and
 * createRecipientsLinks producing the recipient links. HandleAction dispatches on an action name,
 * changing state on the MailDisplayInfo or its MailItem and calling back into the parent control,
 * often ending with a reloadMessage or hideAdditionalInfo script run in the embedded browser.
 */
using MailClient.Avatar;
using MailClient.Contact;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.Mail;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI;
using MailClient.UI.Forms;
using MailClient.UI.Mail;
using MailClient.UI.Security;
using MailClient.Utils;
using MailClient.Utils.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xilium.CefGlue;
using MailClient.Resources.UI;
using MailClient.Licensing;
using MailClient.Licensing.Restrictions;

namespace MailClient.UI.Controls.ControlMessageDetail
{
	/// <summary>
	/// Specializes the base handler for MailDisplayInfo and keeps the concrete detail control,
	/// whose members such as WebBrowser, ShowFolderInHeader, DisplayedMessages and the receipt and
	/// translation helpers are used throughout.
	/// </summary>
	class MailBehaviorHandler : MessageBehaviorHandlerBase<MailDisplayInfo>
	{
		private readonly ControlMessageDetail parentControl;

		public MailBehaviorHandler(ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache)
			: base(parentControl, avatarManager, avatarCache)
		{
			this.parentControl = parentControl;
		}

		/// <summary>
		/// Runs the base header script first, then appends up to two more script blocks: one
		/// filling 'info_additional' and one showing 'message_note'. Each is guarded by a typeof
		/// check, so the script does nothing on a page that lacks showAdditionalInfo.
		/// </summary>
		protected override void GetHtmlForMessageHeader(MailDisplayInfo info, ContactItem contact, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder)
		{
			base.GetHtmlForMessageHeader(info, contact, messageId, htmlWriter, javaScriptBuilder);

			var mailItem = info.MailItem;

			if (null != mailItem)
			{
				// DateTime.MinValue marks a reply or forward date that was never set; the block is
				// emitted only when at least one of the three parts will produce text, so the
				// panel never receives an empty string.
				if (DateTime.MinValue != mailItem.ReplyDate || DateTime.MinValue != mailItem.ForwardDate || (parentControl.ShowFolderInHeader && mailItem.Folder != null))
				{
					javaScriptBuilder.AppendLine("if (typeof(showAdditionalInfo) !== 'undefined') ");
					javaScriptBuilder.Append("showAdditionalInfo('");
					javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId));
					javaScriptBuilder.Append("', 'info_additional', '");

					// Remembers where the info text starts, so later parts can tell whether a
					// separator is needed. Example: no reply date, forward date set and folder
					// shown; the length still equals infoLength, so the forward text gets no
					// leading newline, but the folder text then gets an encoded newline before it.
					int infoLength = javaScriptBuilder.Length;
					if (DateTime.MinValue != mailItem.ReplyDate)
					{
						// Dates are converted to local time and formatted with the full date/time
						// pattern "F" inside the localized template; the result is
						// JavaScript-string encoded because it sits inside a single-quoted
						// argument.
						javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(string.Format(Resources.UI.Mail.RepliedOnHeader, mailItem.ReplyDate.ToLocalTime().ToSafeString("F"))));
					}

					if (DateTime.MinValue != mailItem.ForwardDate)
					{
						if (javaScriptBuilder.Length > infoLength)
							javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(Environment.NewLine));
						javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(string.Format(Resources.UI.Mail.ForwardedOnHeader, mailItem.ForwardDate.ToLocalTime().ToSafeString("F"))));
					}

					if (parentControl.ShowFolderInHeader && mailItem.Folder != null)
					{
						if (javaScriptBuilder.Length > infoLength)
							javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(Environment.NewLine));
						javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(string.Format("{0} {1}", Resources.UI.Forms.Folder, mailItem.Folder.DisplayPath)));
					}

					// Closes the single-quoted argument and the showAdditionalInfo call opened
					// above.
					javaScriptBuilder.Append("');");
				}
			}

			// Independent of the info block, so a mail with a note but no reply or forward date
			// still shows it. The braces make the typeof guard cover both showAdditionalInfo calls
			// together.
			if (null != mailItem && !mailItem.Notes.IsNullOrEmpty())
			{
				javaScriptBuilder.AppendLine("if (typeof(showAdditionalInfo) !== 'undefined') {");
				javaScriptBuilder.Append("showAdditionalInfo('");
				javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId));
				javaScriptBuilder.Append("', 'message_note');");

				javaScriptBuilder.Append("showAdditionalInfo('");
				javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId));
				javaScriptBuilder.Append("', 'message_note_content', '");

				// Trims the note and caps it at 512 characters plus an ellipsis. For example, a
				// 600-character note becomes its first 512 characters followed by "…".
				// Environment.NewLine sequences are then replaced with spaces before encoding.
				var noteText = mailItem.Notes.Trim();
				const int maxNoteLength = 512;

				if (noteText.Length > maxNoteLength)
				{
					noteText = noteText[..maxNoteLength] + "…";
				}

				javaScriptBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(noteText.Replace(Environment.NewLine, " ")));
				javaScriptBuilder.Append("'); }");
			}
		}

		/// <summary>
		/// Uses the envelope's From address both as the lookup address and as the address object
		/// passed to the base overload.
		/// </summary>
		public override string GetContactUrl(ContactItem contact, MessageDisplayInfo info)
		{
			return GetContactUrl(contact, info.MailEnvelope.From.Address, info.MailEnvelope.From);
		}

		/// <summary>
		/// Writes two header rows: the first holds the sender and date, the second holds the
		/// addresses, an optional preview and the action icons.
		/// </summary>
		protected override void ComposeHeaderContent(MailDisplayInfo info, string messageId, TextWriter htmlWriter)
		{
			htmlWriter.WriteLine("<div class='first-line'>");
			htmlWriter.WriteLine("<span class='from'>");

			// When Sender differs from From, the sender link comes first, followed by the
			// localized "on behalf of" text, and then From. The comparison uses string Equals, so
			// it is case-sensitive.
			if (!info.MailEnvelope.Sender.Address.Equals(info.MailEnvelope.From.Address))
			{
				createRecipientsLinks(new MailAddress[] { info.MailEnvelope.Sender }, htmlWriter);
				htmlWriter.Write(" ");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.OnBehalfOf);
				htmlWriter.Write(" ");
			}

			createRecipientsLinks(new MailAddress[] { info.MailEnvelope.From }, htmlWriter);
			htmlWriter.WriteLine("</span>");

			htmlWriter.WriteLine("<div class='right_header_text'><span class='draft_text'>");
			// The draft span is always written but filled only for drafts, so the element exists
			// either way.
			if (info.MailItem != null && info.MailItem.IsDraft)
			{
				htmlWriter.Write("[");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.Draft);
				htmlWriter.Write("]");
			}

			htmlWriter.Write("</span> <span class='date_text'>");
			// The date is taken from the Mail object rather than MailItem, so it is shown even
			// when MailItem is null.
			var mailDate = BaseCommonOperations.GetMailUIDate(info.Mail);
			htmlWriter.WriteAsHtmlEscapedString(mailDate.ToLocalTime().ToUIString());
			htmlWriter.WriteLine("</span></div></div>");

			htmlWriter.WriteLine("<div class=\"second-line\">");
			htmlWriter.Write("<div class=\"addresses\"");
			// This test and the later preview test use the same IsNullOrWhiteSpace check, so
			// exactly one applies: no preview gives the addresses div a bare replace-preview
			// attribute, otherwise a preview span follows the div.
			if (string.IsNullOrWhiteSpace(info.MailItem?.Preview))
			{
				htmlWriter.Write(" replace-preview");
			}
			htmlWriter.WriteLine(">");
			composeAddresses(info, htmlWriter);
			htmlWriter.WriteLine("</div>");

			if (!string.IsNullOrWhiteSpace(info.MailItem?.Preview))
			{
				htmlWriter.WriteLine("<span class=\"preview\">");
				htmlWriter.WriteAsHtmlEscapedString(info.MailItem.Preview);
				htmlWriter.WriteLine("</span>");
			}

			// The action row is written inside the second-line div, before it closes.
			WriteActions(info, messageId, htmlWriter);

			htmlWriter.WriteLine("</div>");
		}

		/// <summary>
		/// Each format argument is either empty or an inline display:block style, so an icon is
		/// visible only when its condition holds. Placeholders are numbered by argument position
		/// rather than markup order; for example, {6}, low importance, sits after {2}. Argument {4}
		/// puts SyncState's ToString text into the state attribute, and {5} shows that icon only
		/// when SyncState is above zero. With a null MailItem, both fall back to empty text and the
		/// icon stays hidden.
		/// </summary>
		private void WriteActions(MailDisplayInfo mailInfo, string messageId, TextWriter htmlWriter)
		{
			htmlWriter.WriteLineF(@"
					<div class='mail_actions'>
						<div class='actions_left'>
							<div class='action_unread' {0} tabindex=""0""></div>
							<div class='action_flag' {1} tabindex=""0""></div>
							<div class='action_importance' {2}></div>
							<div class='action_importance_low' {6}></div>
							<div class='action_sync_state' state=""{4}"" {5}></div>
							<div class='action_attachment' {3}></div>
						</div>
						<div class='actions_right'>
							<div class='action_reply_arrow' tabindex=""0""></div>
							<div class='action_down_arrow' tabindex=""0""></div>
						</div>
					</div>",
					mailInfo.MailItem != null && mailInfo.MailItem.IsUnread ? "style='display: block'" : "",
					mailInfo.MailItem != null && mailInfo.MailItem.Flagged ? "style = 'display: block'" : "",
					mailInfo.MailEnvelope.Importance == MailImportance.High ? "style = 'display: block'" : "",
					mailInfo.MailItem != null && mailInfo.MailItem.HasAttachments ? "style = 'display: block'" : "",
					mailInfo.MailItem?.SyncState.ToString() ?? "",
					(mailInfo.MailItem?.SyncState ?? 0) > 0 ? "style = 'display: block'" : "",
					mailInfo.MailEnvelope.Importance == MailImportance.Low ? "style = 'display: block'" : "");
		}

		/// <summary>
		/// Writes a collapsed one-line summary and, when there are two or more recipients in total,
		/// an initially hidden expanded block that has an empty container per recipient kind. The
		/// CC/BCC labels, counts and the "and others" parts are written hidden.
		/// </summary>
		private void composeAddresses(MailDisplayInfo mailInfo, TextWriter htmlWriter)
		{
			// visibility:hidden keeps the element rendered but invisible, and position:absolute
			// takes it out of the normal flow.
			var hideStyle = "style = 'visibility:hidden; position:absolute '";

			// The total across To, CC and BCC decides whether the expanded block is written. For
			// example, one To plus one BCC gives 2, so it is written even though To holds a single
			// address.
			int recipientsCount = mailInfo.MailEnvelope.To.Count + mailInfo.MailEnvelope.CC.Count + mailInfo.MailEnvelope.Bcc.Count;

			htmlWriter.Write(@"
					<span class='addresses_collapsed'>
						<span class='addresses_collapsed_fit'>
							<span class='addresses_to_text'>");
			htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.To3);
			htmlWriter.WriteLine(" </span>");

			htmlWriter.Write("<span class='addresses_to'>");

			// An empty To list shows the localized undisclosed-recipients text as a link whose
			// onclick returns false, instead of leaving the span empty.
			if (mailInfo.MailEnvelope.To.Count == 0)
			{
				htmlWriter.Write("<a href='' onclick='return false;'>");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.UndisclosedRecipients);
				htmlWriter.Write("</a>");
			}
			else
			{
				createRecipientsLinks(mailInfo.MailEnvelope.To.ToArray(), htmlWriter);
			}

			htmlWriter.WriteLine("</span>");

			// CC is written only when it has entries; it adds a hidden label, its links, and an
			// expand link with hidden count and people spans. The BCC block below follows the same
			// pattern.
			if (mailInfo.MailEnvelope.CC.Count > 0)
			{
				htmlWriter.Write("<span class='addresses_cc_text' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write(">");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.AndCopyTo);
				htmlWriter.WriteLine(" </span>");

				htmlWriter.Write("<span class='addresses_cc'>");
				createRecipientsLinks(mailInfo.MailEnvelope.CC.ToArray(), htmlWriter);
				htmlWriter.WriteLine("</span>");

				htmlWriter.WriteLine("<a href = '' class='address_expand'>");
				htmlWriter.Write("<span class='count_cc' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write("></span><span class='people_cc' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write(">");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.Others);
				htmlWriter.WriteLine("</a>");
			}

			if (mailInfo.MailEnvelope.Bcc.Count > 0)
			{
				htmlWriter.Write("<span class='addresses_bcc_text' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write(">");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.AndBccTo);
				htmlWriter.WriteLine(" </span>");

				htmlWriter.Write("<span class='addresses_bcc'>");
				createRecipientsLinks(mailInfo.MailEnvelope.Bcc.ToArray(), htmlWriter);
				htmlWriter.WriteLine("</span>");

				htmlWriter.WriteLine("<a href = '' class='address_expand'>");
				htmlWriter.Write("<span class='count_bcc' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write("></span><span class='people_bcc' ");
				htmlWriter.Write(hideStyle);
				htmlWriter.Write(">");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.Others);
				htmlWriter.WriteLine("</a>");
			}

			htmlWriter.WriteLine("</span>");

			// The generic "and others" span is written for every message regardless of counts; its
			// count span is left empty here.
			htmlWriter.Write("<span class='other'");
			htmlWriter.Write(hideStyle);
			htmlWriter.WriteLine(">");
			htmlWriter.Write("<span class='and_other'> ");
			htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.And);
			htmlWriter.Write(@"</span>
							<a href = '' class='address_expand'>
								<span class='count'></span><span class='people'>");
			htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.Others);
			htmlWriter.WriteLine(@"</span>
							</a>
						</span>
					</span>");

			// With zero or one recipient in total, the expanded block is skipped entirely.
			if (recipientsCount > 1) 
			{
				htmlWriter.Write(@"<div class='addresses_expanded' style='display: none'>
						<div class='addresses_to_text' style='float: left'>");
				htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.To3);
				htmlWriter.WriteLine(@"&nbsp;</div>
						<div class='addresses_to expanded_address_container'></div>");

				if (mailInfo.MailEnvelope.CC.Count > 0)
				{
					htmlWriter.Write(@"
						<div class='addresses_cc_text' style='float: left'>");
					htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.CopyTo);
					htmlWriter.Write(@"&nbsp;</div>
						<div class='addresses_cc expanded_address_container'></div>");
				}

				if (mailInfo.MailEnvelope.Bcc.Count > 0)
				{
					htmlWriter.Write(@"
						<div class='addresses_bcc_text' style='float: left'>");
					htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.BccTo);
					htmlWriter.Write(@"&nbsp;</div>
						<div class='addresses_bcc expanded_address_container'></div>");
				}

				htmlWriter.WriteLine("</div>");
				htmlWriter.Write("");
			}
		}

		/// <summary>
		/// Writes one mailto anchor per address, with comma spans between them. The display text
		/// depends on two settings read once per call: whether to use a matching contact's name,
		/// and whether to add the email address.
		/// </summary>
		private void createRecipientsLinks(MailAddress[] addressCollection, TextWriter htmlWriter)
		{
			bool first = true;

			bool showEmailAddress = Program.Settings.ShowEmailAddressInHeader;
			bool showContactName = Program.Settings.ShowNameFromContact;

			foreach (MailAddress address in addressCollection)
			{
				if (!first)
					htmlWriter.Write("<span>, </span>");

				string displayText;

				if (showContactName)
				{
					// Among contacts matching the address and display name, contacts with a
					// caption come first, then contacts with an avatar; each key maps present to 0
					// and missing to 1. Only the chosen contact's caption is used here.
					var contact = Program.AccountManager.FindContactByEmailAndDisplayName(address.Address, address.Name, true)
						.OrderBy(ci => ci.BaseCaption == null ? 1 : 0)
						.ThenBy(ci => ci.Avatar == null ? 1 : 0)
						.FirstOrDefault();

					string displayName;
					// A missing contact, or one without a caption, falls through to the same rules
					// that apply when contact names are turned off.
					if (contact != null && (displayName = contact.BaseCaption) != null)
					{
						displayText = showEmailAddress ? displayName + " <" + address.Address + ">" : displayName;
					}
					else
					{
						if (showEmailAddress)
						{
							displayText = address.ToDisplayString();
						}
						else
						{
							if (!string.IsNullOrEmpty(address.Name) && MailAddress.TryCreateFromDisplay(address.Name, out MailAddress nameAsAddress) && !address.EqualAddress(nameAsAddress))
							{
								displayText = address.ToDisplayString();
							}
							else
							{
								displayText = address.ToShortString();
							}
						}
					}
				}
				else
				{
					if (showEmailAddress)
					{
						displayText = address.ToDisplayString();
					}
					else
					{
						// Same name-looks-like-a-different-address rule as the contact branch
						// above.
						if (!string.IsNullOrEmpty(address.Name) && MailAddress.TryCreateFromDisplay(address.Name, out MailAddress nameAsAddress) && !address.EqualAddress(nameAsAddress))
						{
							displayText = address.ToDisplayString();
						}
						else
						{
							displayText = address.ToShortString();
						}
					}
				}

				// The href carries the bare address, fulladdress carries the encoded full form,
				// and both are escaped as attribute values. Each handler checks typeof first, so a
				// missing page function does nothing; onclick with event.detail 0, as for keyboard
				// activation, follows the mailto link instead of calling contactClick.
				htmlWriter.Write("<a href='mailto:");
				htmlWriter.WriteAsEscapedHtmlAttributeValue(address.Address);
				htmlWriter.Write("' fulladdress='");
				htmlWriter.WriteAsEscapedHtmlAttributeValue(address.ToEncodedString());
				htmlWriter.Write(@"' class='mail_address' 
					onmouseEnter='if (typeof contactMailEnter !== ""undefined"") return contactMailEnter.call(this, elementRect(this));'
					onmouseLeave='if (typeof contactMailLeave !== ""undefined"") return contactMailLeave.call(this, elementRect(this));'
					onclick='if (event.detail === 0) window.location = this.href; else if (typeof contactClick !== ""undefined"") contactClick.call(this); return false;'
					ondragstart='if (typeof contactDrag !== ""undefined"") {contactDrag.call(this); event.preventDefault(); event.stopPropagation();} return false;'
					ondblclick='window.location = this.href;'
					oncontextmenu='if (typeof addressContextMenu !== ""undefined"") return addressContextMenu.call(this);'>");
				htmlWriter.WriteAsHtmlEscapedString(displayText);
				htmlWriter.Write("</a>");

				first = false;
			}
		}

		/// <summary>
		/// Dispatches action names sent from the page; an unknown name does nothing. Most branches
		/// that need MailItem stop silently when it is null.
		/// </summary>
		protected override void HandleAction(MailDisplayInfo displayInfo, string action, string messageId)
		{
			switch (action)
			{
				// Sets UnsafeContentUnblocked on the stored item if there is one, clears the
				// recorded URL attempts, reloads only this message and hides its banner. The
				// tracking pixel is also enabled when IsFeatureRestricted reports mail tracking as
				// restricted.
				case "unsafe":
					if (displayInfo.MailItem != null)
						displayInfo.MailItem.Flags |= MailFlags.UnsafeContentUnblocked;

					displayInfo.AttemptedURLs.Clear();

					displayInfo.DisplayUnsafeContent = true;
					if (Program.LicensingManager.IsFeatureRestricted(null, FeatureRestriction.RestrictedFeature.MailTracking, false))
					{
						displayInfo.DisplayTrackingPixel = true;
					}
					parentControl.WebBrowser.ExecuteJavaScript(string.Format("reloadMessage('{0}'); hideAdditionalInfo('{0}', 'info_unsafe_content');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					break;
				case "unsafe_always":
					// Builds a minimal contact holding only the From address as a work email, with
					// empty strings for the other two email fields.
					ContactComposer contactData = new ContactComposer(ContactType.Contact);
					contactData.Emails.Add(new ContactEmail(displayInfo.MailEnvelope.From, string.Empty, string.Empty, ContactEmailType.Work));

					// Whitelists the From address, then reloads every displayed mail from that
					// address still blocking content, not only the current one.
					Program.AccountManager.UnsafeContentWhitelistFolder.ContactItems.Add(new ContactItem(contactData));

					// Collects one reloadMessage call per matching displayed message, including
					// the current one if it is still blocked, and runs them as a single script.
					// Unlike "unsafe", no banner is hidden and no MailItem flag is set.
					StringBuilder sb = new StringBuilder();
					foreach (var i in parentControl.DisplayedMessages)
					{
						var mailInfo = i.Value as MailDisplayInfo;
						if (mailInfo != null && !mailInfo.DisplayUnsafeContent && mailInfo.MailEnvelope.From.EqualAddress(displayInfo.MailEnvelope.From))
						{
							mailInfo.AttemptedURLs.Clear();

							mailInfo.DisplayUnsafeContent = true;
							if (Program.LicensingManager.IsFeatureRestricted(null, FeatureRestriction.RestrictedFeature.MailTracking, false))
							{
								mailInfo.DisplayTrackingPixel = true;
							}

							sb.AppendFormat("reloadMessage('{0}');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(i.Key));
						}
					}

					parentControl.WebBrowser.ExecuteJavaScript(sb.ToString());
					break;

				// Clears the recorded tracking providers before reloading, so the pixel is
				// requested again with display allowed.
				case "tracking_pixel":
					displayInfo.AttemptedTrackingProviders.Clear();
					displayInfo.DisplayTrackingPixel = true;

					parentControl.WebBrowser.ExecuteJavaScript(string.Format("reloadMessage('{0}'); hideAdditionalInfo('{0}', 'info_tracking_pixel');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					break;

				// Both names open the same modal dialog, which is disposed by the using block;
				// without a decoder nothing happens.
				case "signed_by":
				case "signature_warning":
					if (displayInfo.Decoder == null)
						break;

					using (FormSignatureInfo fsi = new FormSignatureInfo(displayInfo.Decoder.Info.Signature))
						fsi.ShowDialog(parentControl.DialogOwner);

					break;

				case "encrypted":
				case "encryption_warning":
					if (displayInfo.Decoder == null)
						break;

					using (FormEncryptionInfo fei = new FormEncryptionInfo(displayInfo.Decoder.Info.Encryption))
						fei.ShowDialog(parentControl.DialogOwner);

					break;

				// Queued on the control's thread with BeginInvoke rather than run inline. IsLoaded
				// and CloudAttachmentsLoaded are reset so RefreshMessage loads the message again
				// with the password prompt enabled.
				case "encryption_password":
					parentControl.BeginInvoke(new MethodInvoker(() =>
					{
						displayInfo.AskForEncryptionPassword = true;
						displayInfo.IsLoaded = false;
						displayInfo.CloudAttachmentsLoaded = false;
						parentControl.RefreshMessage(displayInfo);
					}));
					break;

				case "receipt_send":
					if (displayInfo.MailItem == null)
						break;

					parentControl.sendReadReceipt(displayInfo.MailItem, messageId);
					break;

				// Hides the receipt banner and sets OutNoMDNSentFlagged on the item without
				// sending anything.
				case "receipt_dismiss":
					if (displayInfo.MailItem == null)
						break;

					parentControl.WebBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_receipt')", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					displayInfo.MailItem.Flags |= MailFlags.OutNoMDNSentFlagged;
					break;

				case "unsubscribe":
					if (displayInfo.MailItem == null)
						break;

					parentControl.Unsubscribe(displayInfo.MailItem);
					break;

				case "download":
					if (displayInfo.MailItem == null)
						break;

					parentControl.downloadMessage(displayInfo.MailItem, messageId);
					break;

				// A draft opens in its editor; anything else gets a reply built from
				// displayInfo.Mail, so the reply works even when MailItem is null.
				case "reply":
					if (displayInfo.MailItem != null && displayInfo.MailItem.IsDraft)
					{
						UI.Mail.CommonOperations.Open(parentControl.DialogOwner, displayInfo.MailItem);
					}
					else
					{
						parentControl.PerformMailAction(displayInfo.Mail, UI.Mail.CommonOperations.MailActionType.Reply);
					}
					break;

				case "translate_now":
					{
						// Stays true when there is no detected language or no frame, so the banner
						// still switches from 'info_translate' to 'info_translating'. Only when
						// translateFrameContent runs does its result decide the switch.
						var translationCompleted = true;

						if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
						{
							CefFrame frame = parentControl.getFrameByMessageId(messageId);

							if (frame != null)
								translationCompleted = parentControl.translateFrameContent(frame, displayInfo.DetectedLanguage, displayInfo.TranslationTargetLanguage, messageId);
						}

						if (translationCompleted)
							parentControl.WebBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_translate');showAdditionalInfo('{0}', 'info_translating');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					}
					break;

				case "translate_never":
					// Records a Never preference only when a language was detected; the banner is
					// hidden either way.
					if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
					{
						Program.TranslateHelper.TranslateDefaultActions.SetTranslateAction(displayInfo.DetectedLanguage, TranslateDefaultActions.TranslateActionType.Never);
					}
					parentControl.WebBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_translate');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					break;

				case "translate_original":
					_ = parentControl.getFrameByMessageId(messageId);
					// Turns off the stored translation, or marks an in-memory one, then resets the
					// loaded flags and refreshes so the original content and unreferenced
					// attachments are rendered again.
					if (displayInfo.Translation != null)
					{
						displayInfo.Translation.Show = false;
					}
					else
					{
						parentControl.TryToMarkInMemoryTranslationAsShowOriginal(displayInfo);
					}
					displayInfo.LoadUnreferencedAttachments = true;
					displayInfo.CloudAttachmentsLoaded = false;
					displayInfo.IsLoaded = false;
					parentControl.RefreshMessage(displayInfo);
					parentControl.WebBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_translated');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));
					break;
				case "import_publickeys":
					{
						// When there is no decoder, a null signature is passed through.
						UI.Security.CommonOperations.AddCertificateFromSignatureToStore(displayInfo.Decoder?.Info.Signature, parentControl.DialogOwner);
					}
					break;
				case "import_publickeys_from_attachment":
					{
						UI.Security.CommonOperations.AddCertificateToStore(displayInfo.Mail, parentControl.DialogOwner);
					}
					break;
				case "view_certificates":
					{
						var signatureInfo = displayInfo.Decoder?.Info.Signature;
						UI.Security.CommonOperations.ViewCertificates(parentControl.DialogOwner, signatureInfo);
					}
					break;
				case "view_certificates_from_attachment":
					{
						UI.Security.CommonOperations.ViewCertificates(parentControl.DialogOwner, displayInfo.Mail);
					}
					break;
				case "edit_note":
					{
						var item = displayInfo.MailItem;
						if (item != null)
						{
							FormEditNote.Show(parentControl.DialogOwner, item);
						}
					}
					break;
				case "activate":
					{

						// Requires an item carrying a non-empty activation-key header and a
						// license source of the type tested below; otherwise nothing happens, not
						// even hiding the banner.
						if (displayInfo.MailItem == null || !displayInfo.MailItem.Headers.TryGetValue("x-zaltavik-activation-key", out var activationKey) || string.IsNullOrEmpty(activationKey))
						{
							break;
						}

						if (Program.LicensingManager.Source is not zaltaVikLicenseSource eMSource) break;

						parentControl.WebBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_activate');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)));

						// Activation is attempted only with no license or in demo mode, but the
						// license form opens in both cases.
						if (eMSource.License == null || eMSource.DemoMode == true)
						{
							eMSource.Activate(activationKey, true, true);
						}
						eMSource.ShowLicenseForm();
					}
					break;
				case "unflag":
					{
						// Both this and mark_as_read change a single property directly on the item
						// and ignore a null item.
						var flaggedItem = displayInfo.MailItem;
						if (flaggedItem != null)
							flaggedItem.Flagged = false;
					}
					break;
				case "mark_as_read":
					var mailItem = displayInfo.MailItem;
					if (mailItem != null)
						mailItem.IsUnread = false;
					break;
			}
		}
	}
}
