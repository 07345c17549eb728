/*
 * Static factories that build and pre-fill compose windows for several cases: new mail, mailto
 * links, replies, forwards, drafts, resends, externally supplied mail and attachment lists.
 * Replies and forwards first split a message into the stored original and a decoded copy with
 * GetDecodedAndOriginalMails. They mark the original as read, construct the form, and add template
 * recipients. Next they set the subject and the reference ids. Only after that do they await
 * createReplyForwardOrMapi or load a body document. New messages go through the private createNew,
 * which picks the account's "New" template and signature presets when none is given. Drafts are
 * tracked in openedMailForms, so reopening the same draft restores its existing window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Common.UI;
using MailClient.Common.UI.TaskDialog;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.Logging;
using MailClient.Mail;
using MailClient.Protocols;
using MailClient.Protocols.AI;
using MailClient.Protocols.Exchange;
using MailClient.Protocols.TurkCell;
using MailClient.Providers.Client;
using MailClient.Resources;
using MailClient.Schedule;
using MailClient.Schedule.Recurrence;
using MailClient.Security;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Schedule;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;
using MailClient.Storage.Mail.Data;
using MailClient.Settings.Model;
using MailClient.UI.Attachments;
using MailClient.UI.Categories;
using MailClient.UI.Controls;
using MailClient.UI.Mail;
using MailClient.UI.Mail.Composing;
using MailClient.UI.Security;
using MailClient.Utils;
using MailClient.Providers.Security;
using MailClient.Common.DateTimeParsing;
using MailClient.HtmlTextTemplating;
using MailClient.HtmlTextTemplating.Mail;
using MessageFlags = MailClient.Storage.Mail.MailFlags;

namespace MailClient.UI.Forms
{
	public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
	{
		#region Creation

		/// <summary>
		/// Builds a forward from a calendar event, using the event's summary as the subject and its
		/// description as the body. It also copies the event's attachments. For Exchange and
		/// TurkCell events that have attendees, it records the event's unique id, and sometimes its
		/// recurrence id, on the form. Returns null if the user cancels the series-or-occurrence
		/// dialog, so callers must handle null.
		/// </summary>
		public static formSendMail CreateForwardFromEvent(IWin32Window parent, EventItem eventItem)
		{
			var subject = BaseTextHelpers.GenerateForwardSubject(eventItem.Summary, Program.Settings.SubjectForwardsStyleOptions);
			// The template is null, so createNew falls back to the account's "New" template preset
			// when an account is selected.
			formSendMail NewMail = createNew(null, eventItem.GetMailAccount(), eventItem.Description);
			NewMail.textSubject.Text = subject;
			var attachments = Attachments.CommonOperations.ConvertToMailAttachments(eventItem);
			if (attachments.Any())
				NewMail.AddAttachments(attachments);
			if ((eventItem.Folder.Account is ExchangeAccount || eventItem.Folder.Account is TurkCellAccount) && eventItem.Attendees.Any())
			{
				// An occurrence item records its own unique id without asking. Other non-single
				// types reach the dialog below.
				if (eventItem.Type == RecurringItemType.Occurrence)
				{
					if (eventItem?.DataObject.UniqueId != null)
						NewMail.forwardedEventUniqueId = eventItem.DataObject.UniqueId.ToString();
				}
				else if (eventItem.Type != RecurringItemType.SingleOrRecuring)
				{
					// Custom button ids 100 and 101 map to "All" and "This occurrence". Cancel
					// comes back as DialogResult.Cancel.
					var dialog = new TaskDialog
					{
						WindowTitle = System.Windows.Forms.Application.ProductName.EnsureNotNull(),
						MainInstruction = UI_base.ForwardinRecurringEventTitle,
						Content = UI_base.ForwardingRecurringEventDescription,
						CommonButtons = TaskDialogCommonButtons.Cancel,
						Buttons = new[] {
							                new TaskDialogButton(100, UI_base.All),
							                new TaskDialogButton(101, UI_base.ThisOccurrence)
						                },
						DefaultButton = 100,
						CustomMainIconList = MultiResImageResources.Repeat
					};
					var result = dialog.Show(parent);
					if (result == (int) DialogResult.Cancel)
						return null;
					if (result == 100)
					{
						//All
						EventItem parentEvent = eventItem.ParentItem as EventItem;
						// ParentItem is read with "as", so a missing or non-event parent falls
						// back to the event itself.
						if ((parentEvent ?? eventItem)?.DataObject.UniqueId != null)
							NewMail.forwardedEventUniqueId = (parentEvent ?? eventItem).DataObject.UniqueId.ToString();
					}
					else if (result == 101)
					{
						//This occurrence
						EventItem parentEvent = (EventItem) eventItem.ParentItem;
						// Here ParentItem is cast directly, so this branch relies on the
						// occurrence having an EventItem parent.
						if (parentEvent.DataObject.UniqueId != null)
						{
							// This pairs the series id with the occurrence's RecurrenceId, which
							// identifies the single instance within the series.
							NewMail.forwardedEventUniqueId = parentEvent.DataObject.UniqueId.ToString();
							NewMail.forwardedEventRecurrenceId = eventItem.RecurrenceId.ToString();
						}
					}
					else
					{
						// The dialog can only return Cancel, 100 or 101, so any other value is
						// treated as out of range.
						throw new ArgumentOutOfRangeException();
					}
				}
				else
				{
					if (eventItem.DataObject.UniqueId != null)
						NewMail.forwardedEventUniqueId = eventItem.DataObject.UniqueId.ToString();
				}
			}

			return NewMail;
		}

		public static formSendMail CreateNew()
		{
			return createNew();
		}

		/// <summary>
		/// Opens a compose window pre-filled from a mailto URI: recipients, subject, body, CC, BCC
		/// and In-Reply-To.
		/// </summary>
		public static formSendMail CreateNew(string mailTo, MailAccount mailAccount)
		{
			MailtoUriParser parser = null;
			// A malformed URI leaves parser null, and the form opens with an empty body and no
			// recipients instead of failing.
			try
			{
				parser = new MailtoUriParser(mailTo);
			}
			catch (UriFormatException)
			{
			}

			// The mailto body is plain text, so it is HTML-escaped before being inserted into the
			// HTML document.
			formSendMail NewMail = createNew(null, mailAccount, parser != null ? HtmlConversion.HtmlConversion.HtmlEscape(parser.Body) : string.Empty);
			if (parser != null)
			{
				parser.To.ForEach(to => appendRecipient(NewMail.textTo, to));
				if (!string.IsNullOrEmpty(parser.Subject))
					NewMail.textSubject.Text = parser.Subject;
				if (parser.CC != null && parser.CC.Count > 0)
				{
					foreach (string cc in parser.CC)
						appendRecipient(NewMail.textCC, cc);
					// The CC/BCC rows are revealed only when the URI actually supplies addresses
					// for them.
					NewMail.ShowCcBcc();
				}

				if (parser.BCC != null && parser.BCC.Count > 0)
				{
					foreach (string bcc in parser.BCC)
						appendRecipient(NewMail.textBCC, bcc);
					NewMail.ShowCcBcc();
				}

				// In-Reply-To ids from the URI become the reply references carried by the new
				// message.
				if (parser.InReplyTo != null && parser.InReplyTo.Count > 0)
					NewMail.replyReferences = new MessageIdCollection(parser.InReplyTo.Select(id => new MessageId(id)).ToArray());
			}

			return NewMail;
		}

		/// <summary>
		/// The order of steps matters: recipients, subject and references must all be set before
		/// createReplyForwardOrMapi builds the quoted body.
		/// </summary>
		public static async Task<formSendMail> CreateReplyAsync(IMail mail, bool toAll, IWin32Window parentWindow,
		                                                        Template template = null,
		                                                        Snippet signature = null,
		                                                        ReplyWithAI? replyWithAI = null,
		                                                        string replyWithAIAdditionalData = null)
		{
			// Afterwards, mail is the stored original, used for read-marking and the form's
			// source. decodedMail is used for all header and body content.
			IMail decodedMail = GetDecodedAndOriginalMails(ref mail);
			markOriginalAsRead(mail);
			formSendMail NewMail = new formSendMail(mail, SendResponseType.Reply, null, decodedMail);
			InsertTemplateRecipients(template, NewMail, SendResponseType.Reply);
			Storage.Application.Mail.MailItem mItem = mail as Storage.Application.Mail.MailItem;
			var folderType = mItem?.Folder?.SpecialType ?? SpecialFolderType.Unspecified;
			// Replying to one's own message sends it back to the original To list rather than to
			// ReplyTo. Example: a message in Sent addressed to two people gets both as To
			// recipients.
			var checkForSentFolder = folderType == SpecialFolderType.Outbox
			                         || folderType == SpecialFolderType.Sent
			                         || mItem != null && mItem.Flags.HasFlag(MessageFlags.SentByMe);
			if (checkForSentFolder)
				NewMail.textTo.AddMailAddresses(decodedMail.Envelope.To);
			else
				// Add the Reply To field first
				NewMail.textTo.AddMailAddress(decodedMail.Envelope.ReplyTo);
			if (toAll)
			{
				// Then add the rest of the To fields
				if (!checkForSentFolder && decodedMail.Envelope.To.Count > 0)
				{
					var toList = new List<MailAddress>();
					foreach (MailAddress address in decodedMail.Envelope.To)
					{
						// Drops the sender's own selected address, so reply-all does not mail the
						// user.
						if (NewMail.SelectedAccount != null && address.EqualAddress(NewMail.SelectedAddress))
							continue;
						toList.Add(address);
					}

					NewMail.textTo.AddMailAddresses(toList);
				}

				if (decodedMail.Envelope.CC.Count > 0)
				{
					var ccList = new List<MailAddress>();
					foreach (MailAddress address in decodedMail.Envelope.CC)
					{
						// In the sent case the own address is kept in CC and BCC, matching how the
						// To list was copied unchanged.
						if (!checkForSentFolder && NewMail.SelectedAccount != null && address.EqualAddress(NewMail.SelectedAddress))
							continue;
						ccList.Add(address);
					}

					NewMail.textCC.AddMailAddresses(ccList);
					NewMail.ShowCcBcc();
				}
				if (decodedMail.Envelope.Bcc.Count > 0)
				{
					var ccList = new List<MailAddress>();
					foreach (MailAddress address in decodedMail.Envelope.Bcc)
					{
						if (!checkForSentFolder && NewMail.SelectedAccount != null && address.EqualAddress(NewMail.SelectedAddress))
							continue;
						ccList.Add(address);
					}

					NewMail.textBCC.AddMailAddresses(ccList);
					NewMail.ShowCcBcc();
				}
			}

			NewMail.textSubject.Text = BaseTextHelpers.GenerateReplySubject(decodedMail.Envelope.Subject, Program.Settings.SubjectRepliesStyleOptions);
			// The references chain is built as follows. With References [a, b] and MessageId c,
			// the result is [a, b, c]. With no References and exactly one In-Reply-To x, it is [x,
			// c]. With neither, or with several In-Reply-To ids, it is just [c].
			var refs = new MessageIdCollection();
			if (decodedMail.Envelope.References.Count > 0)
				refs.AddRange(decodedMail.Envelope.References);
			else if (decodedMail.Envelope.InReplyTo.Count == 1) //if the message has no refs, and no inreplyto, we skip this branch
				refs.AddRange(decodedMail.Envelope.InReplyTo);
			refs.Add(decodedMail.Envelope.MessageId);

			NewMail.replyReferences = refs;
			await createReplyForwardOrMapi(SendResponseType.Reply, NewMail, decodedMail, template, signature, parentWindow, replyWithAI, replyWithAIAdditionalData);
			return NewMail;
		}

		/// <summary>
		/// Three cases. A mail that is already a decoder yields itself as the decoded copy, and
		/// mail is replaced by its OriginalMail. An encrypted or signed mail gets a newly created
		/// decoder and mail is left unchanged. Any other mail is used as both values.
		/// </summary>
		private static IMail GetDecodedAndOriginalMails(ref IMail mail)
		{
			IMail decodedMail;
			if (mail is ICryptographicDecoder decoder)
			{
				decodedMail = decoder;
				mail = decoder.OriginalMail;
			}
			else if (DecoderFactory.IsDecoderNeeded(mail))
			{
				// Blocks synchronously on the asynchronous decoder creation, so callers wait until
				// decoding and any passphrase prompt have finished.
				decodedMail = Security.CommonOperations.CreateDecoderWithCallbacksAsync(mail, Program.SecurityManager,
				                                                                        Program.PassphraseSource, new PassphraseSourceUIInteraction(null, false), true).GetAwaiter().GetResult();
			}
			else
				decodedMail = mail;

			return decodedMail;
		}

		/// <summary>
		/// If a form is already open for this draft, that window is restored and returned instead
		/// of opening a second editor for the same message.
		/// </summary>
		public static async Task<formSendMail> CreateDraftAsync(Storage.Application.Mail.MailItem mail, IWin32Window parentWindow)
		{
			foreach (KeyValuePair<IMail, formSendMail> openedForm in openedMailForms)
			{
				if (openedForm.Key.Equals(mail))
				{
					CommonUIUtils.Restore(openedForm.Value);
					return openedForm.Value;
				}
			}

			var newMail = await createFromMailAsync(mail, SendResponseType.Draft, parentWindow);
			newMail.isReopenedDraft = true;
			// These lines restore state saved in the draft's headers: references, the
			// watch-for-reply options and the forwarded message id.
			newMail.replyReferences = mail.Envelope.References;
			if (mail.Headers.ContainsKey("X-Em-WatchForReply"))
				newMail.menuItem_WatchForReply_NotifyWhenReplied.Checked = true;
			if (mail.Headers.ContainsKey("X-Em-WatchForNotReplied"))
				newMail.SetWatchForNotReplied(mail.Headers["X-Em-WatchForNotReplied"]);
			if (mail.Headers.TryGetValue("X-Forwarded-Message-ID", out string forwardedMessageId))
				newMail.forwardReference = MessageId.FromEncodedString(forwardedMessageId!);
			// Registers the form so a later call with the same draft reaches the early return
			// above.
			openedMailForms.Add(new KeyValuePair<IMail, formSendMail>(mail, newMail));
			
			return newMail;
		}

		/// <summary>
		/// Finds the "notify when not replied" sub-item whose Tag text equals option and checks it,
		/// along with the parent menu and toolbar button. When no tag matches, nothing changes.
		/// </summary>
		public void SetWatchForNotReplied(string option)
		{
			var item = menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(t => t.Tag != null && t.Tag.EnsureNotNull().ToString() == option);
			if (item != null)
			{
				item.Checked = true;
				menuItem_WatchForReply_NotifyWhenNotReplied.Checked = true;
				menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = false;
				stripButton_WatchForReply.Checked = true;
			}
		}

		public static Task<formSendMail> ResendAsync(Storage.Application.Mail.MailItem mail, IWin32Window parentWindow = null)
		{
			return createFromMailAsync(mail, SendResponseType.Resend, parentWindow);
		}

		/// <summary>
		/// The optional temporary file and streams are kept on the form alongside the message
		/// created from the external mail.
		/// </summary>
		public static async Task<formSendMail> CreateFromExternalAsync(Storage.Application.Mail.MailItem mail, IWin32Window parentWindow = null, string temporaryFile = null, IEnumerable<Stream> temporaryStreams = null)
		{
			var newMail = await createFromMailAsync(mail, SendResponseType.FromExternal, parentWindow);
			if (temporaryFile != null)
				newMail.temporaryFiles.Add(temporaryFile);
			if (temporaryStreams != null)
				newMail.temporaryStreamsExternal = new List<Stream>(temporaryStreams);
			return newMail;
		}

		/// <summary>
		/// Picks an account, builds the form through the mailto path, and attaches the files. With
		/// deleteFiles, the paths are also recorded in temporaryFiles.
		/// </summary>
		public static formSendMail CreateNewWithAttachments(string mailTo, IReadOnlyList<string> files, bool deleteFiles = false)
		{
			var mailAccount = UIUtils.PickMailComposeAccount(null);
			formSendMail NewMail = CreateNew(mailTo, mailAccount);
			NewMail.AddAttachments(files);
			if (deleteFiles) NewMail.temporaryFiles.AddRange(files);
			return NewMail;
		}

		/// <summary>
		/// Synchronous wrapper that pumps Windows messages until the task finishes, so
		/// continuations posted to the UI thread can still run. GetResult rethrows any exception
		/// from the task.
		/// </summary>
		public static formSendMail CreateForward(IMail mail, IWin32Window parentWindow, Template template = null)
		{
			var task = CreateForwardAsync(mail, parentWindow, template);
			while (!task.IsCompleted)
				System.Windows.Forms.Application.DoEvents();
			return task.GetAwaiter().GetResult();
		}

		public static async Task<formSendMail> CreateForwardAsync(IMail mail, IWin32Window parentWindow, Template template = null, Snippet signature = null)
		{
			IMail decodedMail = GetDecodedAndOriginalMails(ref mail);
			markOriginalAsRead(mail);
			formSendMail NewMail = new formSendMail(mail, SendResponseType.Forward, null, decodedMail);
			InsertTemplateRecipients(template, NewMail, SendResponseType.Forward);
			NewMail.textSubject.Text = BaseTextHelpers.GenerateForwardSubject(decodedMail.Envelope.Subject, Program.Settings.SubjectForwardsStyleOptions);
			// The forward reference uses the original message's id, not the decoded copy's.
			NewMail.forwardReference = mail.Envelope.MessageId;
			// With inline forwarding, attachments are not copied here.
			if (getReplyOrForwardStyle(SendResponseType.Forward) != ReplyForwardStyle.Inline)
				await NewMail.AddAttachmentsAsync(decodedMail);
			await createReplyForwardOrMapi(SendResponseType.Forward, NewMail, decodedMail, template, signature, parentWindow);
			return NewMail;
		}

		/// <summary>
		/// Forwards a message with its subject unchanged, its original format, its attachments and
		/// its decoded body loaded directly, without a template or signature.
		/// </summary>
		public static async Task<formSendMail> CreateForwardAsOriginalAsync(IMail mail)
		{
			IMail decodedMail = GetDecodedAndOriginalMails(ref mail);
			markOriginalAsRead(mail);
			formSendMail NewMail = new formSendMail(mail, SendResponseType.Forward, null, decodedMail);
			InsertTemplateRecipients(null, NewMail, SendResponseType.Forward);
			NewMail.textSubject.Text = mail.Envelope.Subject;
			NewMail.SetMessageFormat(getMessageFormatFromMail(new MailView(decodedMail, null)));
			await NewMail.AddAttachmentsAsync(decodedMail);
			// The body load is stored as an action so the unsafe-content check can run it again.
			// It is also called once right away.
			Action action = () => NewMail.controlMessageEditor.LoadDocument(decodedMail, controlMessageEditor.CssAppendType.AllWithColor);
			NewMail.AddUnsafeContentCheck(decodedMail, action);
			action();
			checkDarkBackground(NewMail);
			return NewMail;
		}

		/// <summary>
		/// Forwards one or more messages as attached items. Decoders are unwrapped first, so the
		/// stored originals are what get attached.
		/// </summary>
		public static formSendMail CreateForwardAsAttachment(IList<IMail> mails, Template template = null, Snippet signature = null)
		{
			var mailsList = new List<IMail>();

			foreach (var mail in mails)
			{
				if (mail is ICryptographicDecoder decoder)
					mailsList.Add(decoder.OriginalMail);
				else
					mailsList.Add(mail);
			}
			mails = mailsList;

			formSendMail newMail;
			// For several mails, the form gets the shared account only when every MailItem has the
			// same account as the first. Example: three mails from account A give A, and one from
			// B gives no preset account. Non-MailItem entries are ignored in this comparison.
			if (mails.Count > 1)
			{
				// Check if the mails are from the same account
				MailAccount firstAccount = (mails[0] as Storage.Application.Mail.MailItem)?.GetMailAccount();
				if (mails.Any(x => x is Storage.Application.Mail.MailItem item && !ReferenceEquals(item.GetMailAccount(), firstAccount)))
					newMail = new formSendMail(null, SendResponseType.Forward, null, null);
				else
					newMail = new formSendMail(null, SendResponseType.Forward, firstAccount, null);
			}
			else
			{
				newMail = new formSendMail(mails.Count == 1 ? mails[0] : null, SendResponseType.Forward, null, null);
			}
			InsertTemplateRecipients(template, newMail, SendResponseType.Forward);
			var attachments = new List<Attachment>();
			// Attachments are created inside a long-operation dialog and added to the form only
			// after it finishes.
			FormLongOperation.InitOperation(Resources.UI.Forms.DownloadingMessages, () =>
			{
				foreach (var mail in mails)
				{
					attachments.Add((Attachment)Attachment.Create(mail));
				}
			});
			foreach (Attachment attachment in attachments)
			{
				newMail.AddAttachment(attachment);
			}
			if (newMail.SelectedAccount != null)
			{
				// With no template given, the account's "Forward" template preset is used. A
				// template found this way replaces the subject.
				if (template == null)
					template = Program.Templates.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(newMail.SelectedAddress.Address).Forward);
				if (template != null)
					newMail.textSubject.Text = template.Subject;
			}
			if (signature == null)
				signature = newMail.SelectedAccount != null ? Program.Snippets.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetSignaturePresetForEmailAddress(newMail.SelectedAddress.Address).Forward) : null;
			// The body is built from the template and signature with empty content, because the
			// messages travel as attachments.
			Stream document = Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, signature, string.Empty, MailCss.Provider, AppendEmSignature);
			// The stream is rewound so the plain-text conversion or the reader below starts from
			// the beginning.
			document.Seek(0, SeekOrigin.Begin);
			string documentContents;
			// Plain-text format converts the document with composer CSS, while HTML format uses
			// the document as generated.
			if (newMail.MessageFormat == MessageFormatType.Plain)
				documentContents = HtmlConversion.HtmlConversion.MakePlainHtml(document, MailCss.GetCssAsArray(MailCssType.Composer));
			else
			{
				using (StreamReader reader = new StreamReader(document))
					documentContents = reader.ReadToEnd();
			}

			newMail.controlMessageEditor.LoadDocument(documentContents, true);
			checkDarkBackground(newMail);
			return newMail;
		}

		private static formSendMail createNew()
		{
			return createNew(null, null, string.Empty);
		}

		/// <summary>
		/// Common path for new messages. It creates the form, picks the signature and any missing
		/// template from the selected address's "New" presets, adds the template's recipients,
		/// builds the body around bodyHtml, and finally adds the template's attachments.
		/// </summary>
		private static formSendMail createNew(Template template, MailAccount mailAccount, string bodyHtml)
		{
			formSendMail NewMail = new formSendMail(null, SendResponseType.New, mailAccount, null);
			Snippet signature = NewMail.SelectedAccount != null ? Program.Snippets.GetByUniqueId(NewMail.SelectedAccount.MailConfiguration.GetSignaturePresetForEmailAddress(NewMail.SelectedAddress.Address).New) : null;
			if (template == null && NewMail.SelectedAccount != null)
				template = Program.Templates.GetByUniqueId(NewMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(NewMail.SelectedAddress.Address).New);
			InsertTemplateRecipients(template, NewMail, SendResponseType.New);
			Stream document = Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, signature, bodyHtml, MailCss.Provider, AppendEmSignature);
			document.Seek(0, SeekOrigin.Begin);
			string documentContents;
			if (NewMail.MessageFormat == MessageFormatType.Plain)
				documentContents = HtmlConversion.HtmlConversion.MakePlainHtml(document, MailCss.GetCssAsArray(MailCssType.Composer));
			else
			{
				using (StreamReader reader = new StreamReader(document))
					documentContents = reader.ReadToEnd();
			}

			// The ReadInPlaintext setting switches to loading with AllWithColor CSS appended.
			if (Program.Settings.ReadInPlaintext)
				NewMail.controlMessageEditor.LoadDocument(documentContents, controlMessageEditor.CssAppendType.AllWithColor, true);
			else
				NewMail.controlMessageEditor.LoadDocument(documentContents, true);

			// Template attachments are added after the body is loaded, and only when a template
			// was given or found.
			if (template != null)
				NewMail.AddAttachmentsFromTemplate(template);
			checkDarkBackground(NewMail);
			return NewMail;
		}

		#endregion
	}
}
