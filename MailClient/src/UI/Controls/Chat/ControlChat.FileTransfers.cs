/*
 * Lays out the chat control's child controls and shows instant-message file transfers as rows in
 * its web view. Transfer manager events are first filtered to this conversation's recipient and
 * thread. Until loadingFinished is set, they are queued in listFileTransfersToBeAdded for
 * UpdateFileTransfers to replay. After that, a new transfer is rendered once by
 * getFileTransferHtml, and later events change that row in place through JavaScript that finds
 * elements by ids built from the transfer id.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Timers;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;

using System.Collections.Generic;


using System.Windows.Forms;

using Xilium.CefGlue.Common.Browser.Enums;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI;

using Xilium.CefGlue.WindowsForms.Event;
using Xilium.CefGlue.WindowsForms;
using Xilium.CefGlue.Common.Browser;
using Xilium.CefGlue.Common.Browser.DomNodes;

using Timer = System.Windows.Forms.Timer;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using System.Threading.Channels;
using MailClient.HtmlOperations;
using MailClient.Settings;
using MailClient.Storage;
using MailClient.UI.Forms.Controls.Utils.TaskDialog;
using MailClient.Utils;

using MailClient.UI.Forms.Controls.Dictionary;

using MailClient.IM;
using MailClient.Utils.Text;


namespace MailClient.UI.Controls.Chat
{
	public partial class ControlChat : UserControl, MailClient.Storage.Views.IUIDispatcher
	{
		#region Designer
		/// <summary>
		/// Creates every child control, applies the localized resources and attaches the handlers.
		/// Layout stays suspended until all properties are set, so the control lays out once. The
		/// attachment list, message editor and typing label fill rows 0, 1 and 2 of the table. The
		/// activity timer ticks every 8000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlChat));
			this.menuStripWebBrowser = new MailClient.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_WebBrowser_OpenImage = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_DownloadImage = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_WebBrowser_CopyLinkAddress = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Copy = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_SelectAll = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_ReplyInThread = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_AddReaction = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Save = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_RemindMe = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Invite = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_WebBrowser_Delete = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.tableLayoutPanel = new MailClient.Common.UI.Controls.TableLayoutPanelEx();
			this.stripButton_Send = new ControlToolStripButtonSendMessage();
			this.stripButton_CancelEdit = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.timerActivity = new System.Windows.Forms.Timer(this.components);
			this.webBrowser = new MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelOverlay = new System.Windows.Forms.Panel();
			this.menuItem_WebBrowser_Share = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
			this.textMessage = new controlMessageEditor();
			this.controlAttachments = new ControlAttachmentsNonMail();
			this.stripButton_Attachment = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.stripButton_Mentions = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.labelTyping = new MailClient.Common.UI.Controls.LabelEx();
			this.menuStripWebBrowser.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripWebBrowser
			// 
			this.menuStripWebBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_WebBrowser_OpenImage,
			this.menuItem_WebBrowser_DownloadImage,
			this.menuItem_WebBrowser_CopyLinkAddress,
			this.menuItem_WebBrowser_Copy,
			this.menuItem_WebBrowser_SelectAll,
			this.menuItem_WebBrowser_Separator1,
			this.menuItem_WebBrowser_ReplyInThread,
			this.menuItem_WebBrowser_AddReaction,
			this.menuItem_WebBrowser_Save,
			this.menuItem_WebBrowser_RemindMe,
			this.menuItem_WebBrowser_Invite,
			this.menuItem_WebBrowser_Delete});
			this.menuStripWebBrowser.Name = "menuStripWebBrowser";
			resources.ApplyResources(this.menuStripWebBrowser, "menuStripWebBrowser");
			// 
			// menuItem_WebBrowser_OpenImage
			// 
			this.menuItem_WebBrowser_OpenImage.Name = "menuItem_WebBrowser_OpenImage";
			resources.ApplyResources(this.menuItem_WebBrowser_OpenImage, "menuItem_WebBrowser_OpenImage");
			this.menuItem_WebBrowser_OpenImage.Click += new System.EventHandler(this.MenuItem_WebBrowser_OpenImage_Click);
			// 
			// menuItem_WebBrowser_DownloadImage
			// 
			this.menuItem_WebBrowser_DownloadImage.Name = "menuItem_WebBrowser_DownloadImage";
			resources.ApplyResources(this.menuItem_WebBrowser_DownloadImage, "menuItem_WebBrowser_DownloadImage");
			this.menuItem_WebBrowser_DownloadImage.Click += new System.EventHandler(this.MenuItem_WebBrowser_DownloadImage_Click);
			// 
			// menuItem_WebBrowser_Separator1
			// 
			this.menuItem_WebBrowser_Separator1.Name = "menuItem_WebBrowser_Separator1";
			resources.ApplyResources(this.menuItem_WebBrowser_Separator1, "menuItem_WebBrowser_Separator1");
			// 
			// menuItem_WebBrowser_CopyLinkAddress
			// 
			this.menuItem_WebBrowser_CopyLinkAddress.Name = "menuItem_WebBrowser_CopyLinkAddress";
			resources.ApplyResources(this.menuItem_WebBrowser_CopyLinkAddress, "menuItem_WebBrowser_CopyLinkAddress");
			this.menuItem_WebBrowser_CopyLinkAddress.Click += new System.EventHandler(this.copyLinkAddressToolStripMenuItem_Click);
			// 
			// menuItem_WebBrowser_Copy
			// 
			this.menuItem_WebBrowser_Copy.Name = "menuItem_WebBrowser_Copy";
			resources.ApplyResources(this.menuItem_WebBrowser_Copy, "menuItem_WebBrowser_Copy");
			this.menuItem_WebBrowser_Copy.Click += new System.EventHandler(this.CopyToolStripMenuItem_Click);
			// 
			// menuItem_WebBrowser_SelectAll
			// 
			this.menuItem_WebBrowser_SelectAll.Name = "menuItem_WebBrowser_SelectAll";
			resources.ApplyResources(this.menuItem_WebBrowser_SelectAll, "menuItem_WebBrowser_SelectAll");
			this.menuItem_WebBrowser_SelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.controlAttachments, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.textMessage, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.labelTyping, 0, 2);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// stripButton_Send
			// 
			resources.ApplyResources(this.stripButton_Send, "stripButton_Send");
			this.stripButton_Send.IsHighlighted = true;
			this.stripButton_Send.Name = "stripButton_Send";
			this.stripButton_Send.Click += new System.EventHandler(this.stripButton_Send_Click);
			this.stripButton_Send.Style = MailClient.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			// 
			// stripButton_CancelEdit
			// 
			resources.ApplyResources(this.stripButton_CancelEdit, "stripButton_CancelEdit");
			this.stripButton_CancelEdit.Name = "stripButton_CancelEdit";
			this.stripButton_CancelEdit.Style = MailClient.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
			this.stripButton_CancelEdit.Visible = false;
			this.stripButton_CancelEdit.Click += new System.EventHandler(this.stripButton_CancelEdit_Click);
			// 
			// timerActivity
			// 
			this.timerActivity.Interval = 8000;
			this.timerActivity.Tick += new System.EventHandler(this.timerActivity_Tick);
			// 
			// webBrowser
			// 
			this.webBrowser.ContextMenuStrip = this.menuStripWebBrowser;
			this.webBrowser.DefaultBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ZoomStep = 20;
			this.webBrowser.SizeChanged += new System.EventHandler(this.webBrowser_SizeChanged);
			this.webBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser_PreviewKeyDown);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelOverlay);
			this.panel1.Controls.Add(this.webBrowser);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panelOverlay
			// 
			resources.ApplyResources(this.panelOverlay, "panelOverlay");
			this.panelOverlay.Name = "panelOverlay";
			// 
			// textMessage
			// 
			this.textMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textMessage, "textMessage");
			this.textMessage.Name = "textMessage";
			this.textMessage.Tag = "advanced";
			this.textMessage.UseImageEmoticons = false;
			this.textMessage.ShowInsertVariable = false;
			this.textMessage.AllowImageInsertion = false;
			this.textMessage.Dock = DockStyle.Fill;
			this.textMessage.TextBoxMode = true;
			this.textMessage.Enter += new System.EventHandler(this.textMessage_Enter);
			this.textMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textMessage_KeyDown);
			this.textMessage.Leave += new System.EventHandler(this.textMessage_Leave);
			this.textMessage.PasteNeeded += new EventHandler<HtmlEditorControl.PasteNeededEventArgs>(this.testMessage_PasteNeeded);
			this.textMessage.ShowPasteAsQuote = false;
			// 
			// controlAttachments
			// 
			this.controlAttachments.AllowDrop = true;
			resources.ApplyResources(this.controlAttachments, "controlAttachments");
			this.controlAttachments.Name = "controlAttachments";
			this.controlAttachments.Tag = "";
			this.controlAttachments.ItemsChanged += new System.EventHandler(this.controlAttachments_AttachmentsChanged);
			// 
			// stripButton_Attachment
			// 
			resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
			this.stripButton_Attachment.Name = "stripButton_Attachment";
			this.stripButton_Attachment.GroupKey = "nonFormat";
			this.stripButton_Attachment.Style = MailClient.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Attachment.Click += new System.EventHandler(this.stripButton_Attachment_Click);
			// 
			// stripButton_Mentions
			// 
			resources.ApplyResources(this.stripButton_Mentions, "stripButton_Mentions");
			this.stripButton_Mentions.Name = "stripButton_Mentions";
			this.stripButton_Mentions.GroupKey = "nonFormat";
			this.stripButton_Mentions.Style = MailClient.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Mentions.Click += new System.EventHandler(this.stripButton_Mentions_Click);
			// 
			// menuItem_WebBrowser_ReplyInThread
			// 
			this.menuItem_WebBrowser_ReplyInThread.Name = "menuItem_WebBrowser_ReplyInThread";
			resources.ApplyResources(this.menuItem_WebBrowser_ReplyInThread, "menuItem_WebBrowser_ReplyInThread");
			this.menuItem_WebBrowser_ReplyInThread.Click += new System.EventHandler(this.menuItem_WebBrowser_ReplyInThread_Click);
			// 
			// menuItem_WebBrowser_AddReaction
			// 
			this.menuItem_WebBrowser_AddReaction.Name = "menuItem_WebBrowser_AddReaction";
			resources.ApplyResources(this.menuItem_WebBrowser_AddReaction, "menuItem_WebBrowser_AddReaction");
			this.menuItem_WebBrowser_AddReaction.Click += new System.EventHandler(this.menuItem_WebBrowser_AddReaction_Click);
			// 
			// menuItem_WebBrowser_Share
			// 
			this.menuItem_WebBrowser_Share.Name = "menuItem_WebBrowser_Share";
			resources.ApplyResources(this.menuItem_WebBrowser_Share, "menuItem_WebBrowser_Share");
			// 
			// menuItem_WebBrowser_Save
			// 
			this.menuItem_WebBrowser_Save.Name = "menuItem_WebBrowser_Save";
			resources.ApplyResources(this.menuItem_WebBrowser_Save, "menuItem_WebBrowser_Save");
			this.menuItem_WebBrowser_Save.Click += new System.EventHandler(this.menuItem_WebBrowser_Save_Click);
			// 
			// menuItem_WebBrowser_RemindMe
			// 
			this.menuItem_WebBrowser_RemindMe.Name = "menuItem_WebBrowser_RemindMe";
			resources.ApplyResources(this.menuItem_WebBrowser_RemindMe, "menuItem_WebBrowser_RemindMe");
			this.menuItem_WebBrowser_RemindMe.Click += new System.EventHandler(this.menuItem_WebBrowser_RemindMe_Click);
			// 
			// menuItem_WebBrowser_Invite
			// 
			this.menuItem_WebBrowser_Invite.Name = "menuItem_WebBrowser_Invite";
			resources.ApplyResources(this.menuItem_WebBrowser_Invite, "menuItem_WebBrowser_Invite");
			this.menuItem_WebBrowser_Invite.Click += new System.EventHandler(this.menuItem_WebBrowser_Invite_Click);
			// 
			// menuItem_WebBrowser_Delete
			// 
			this.menuItem_WebBrowser_Delete.Name = "menuItem_WebBrowser_Delete";
			resources.ApplyResources(this.menuItem_WebBrowser_Delete, "menuItem_WebBrowser_Delete");
			this.menuItem_WebBrowser_Delete.Click += new System.EventHandler(this.menuItem_WebBrowser_Delete_Click);
			// 
			// labelTyping
			// 
			resources.ApplyResources(this.labelTyping, "labelTyping");
			this.labelTyping.Name = "labelTyping";
			// 
			// ControlChat
			// 
			this.AllowDrop = true;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "ControlChat";
			resources.ApplyResources(this, "$this");
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlChat_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ControlChat_DragEnter);
			this.menuStripWebBrowser.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void UpdateFileTransfers()
		{
			// Queued transfers are replayed once loading has finished. Completed ones also need
			// completion handling, because their completion event arrived before they had a row.
			foreach (var fileTransfer in listFileTransfersToBeAdded)
			{
				// The row is rendered from the transfer's current state, so a queued transfer that
				// was canceled or failed shows its final status without further handling.
				AddFileTransfer(fileTransfer);

				if (fileTransfer.State == IMFileTransfer.FileTransferState.Completed)
					HandleCompletedFileTransfer(fileTransfer);
			}
		}

		/// <summary>
		/// Besides returning the HTML, this updates isFirstMessage, currentMessageDirection and
		/// currentMessageDateTimeString. Calling it without adding the result to the page would
		/// therefore misgroup the next entry.
		/// </summary>
		private string getFileTransferHtml(IMFileTransfer transfer)
		{
			var text = string.Empty;

			var avatar = string.Empty;
			var avatarName = string.Empty;

			var nameHtml = string.Empty;
			// Outgoing transfers show the account username, or the localized "You" when it is
			// empty. Incoming transfers show the channel caption, or "?" when there is none.
			if (transfer.Direction != FileTransferDirection.Incoming)
				nameHtml = string.IsNullOrEmpty(Properties.IMAccount.IMConfiguration.Credentials.Username) ?
					Resources.UI.Forms.You : Properties.IMAccount.IMConfiguration.Credentials.Username;
			else
				nameHtml = Channel?.Caption ?? "?";

			// The row is stamped with the time it is rendered, not with any time taken from the
			// transfer.
			var now = DateTime.UtcNow;
			var nowString = now.ToLocalTime().ToUIString();

			// Avatar and name are shown only on the first message or when the direction flips, so
			// consecutive messages from the same side stay grouped.
			if (isFirstMessage || (transfer.Direction == FileTransferDirection.Incoming && currentMessageDirection.HasFlag(IMFlags.Outgoing)) ||
				(transfer.Direction == FileTransferDirection.Outgoing && currentMessageDirection.HasFlag(IMFlags.Incoming)))
			{
				// Both avatar URLs ask for an AVATAR_SIZE square. Incoming rows use the "other"
				// image and outgoing rows use the "me" image.
				var meAvatarUri = InternetProtocol.ImageProtocol.GetImageUrl("avatar_chatavatarme", new Size(AVATAR_SIZE, AVATAR_SIZE), false);
				var otherAvatarUri = InternetProtocol.ImageProtocol.GetImageUrl("avatar_chatavatarother", new Size(AVATAR_SIZE, AVATAR_SIZE), false);

				if (Properties.IMAccount.SupportsChannels())
				{
					avatar = transfer.Direction == FileTransferDirection.Incoming ?
						$"<img src=\"{otherAvatarUri}\" class=\"avatar\">" :
						$"<img src=\"{meAvatarUri}\" class=\"avatar\">";
				}
				else
				{
					avatar = transfer.Direction == FileTransferDirection.Incoming ?
						$"<img src=\"{otherAvatarUri}\" class=\"avatar\">" :
						$"<img src=\"{meAvatarUri}\" class=\"avatar\">";
				}

				// The name is escaped before it is placed inside the heading.
				avatarName = string.Format("<h1>{0}</h1>", HtmlConversion.HtmlConversion.HtmlEscape(nameHtml));
			}

			// Cleared after the check above, so only the very first message is forced to show an
			// avatar.
			if (isFirstMessage)
				isFirstMessage = false;

			// The small icon for the file's type is embedded below as a PNG data URI.
			var fileTypeIcon = IconReader.GetFileIcon(transfer.FileName, IconReader.IconSize.Small, false);
			// Cancel is shown only while the transfer is preparing or transferring. Open is shown
			// only for a completed incoming transfer.
			var cancelVisibility = transfer.State == IMFileTransfer.FileTransferState.Transferring
				|| transfer.State == IMFileTransfer.FileTransferState.Preparing ?
				"class=\"filetransfer-command\"" : "class=\"hidden\"";

			var openVisibility = transfer.State == IMFileTransfer.FileTransferState.Completed
				&& transfer.Direction == FileTransferDirection.Incoming ?
				string.Empty : "class=\"hidden\"";

			// This pairs with GetStringAndRelease below, which hands the builder back to the
			// cache.
			var stringBuilder = StringBuilderCache.Acquire();

			// Each element id carries the transfer id, as in progress-, status-, cancel- and
			// open-, and the handlers below find the row by these ids. The bar's max is Size and
			// its value is BytesReceived. The '&' characters are stripped from the Cancel and Open
			// captions.
			stringBuilder.Append($@"<div id=""container-{transfer.Id}"" class=""container"">
							<div id=""name-{transfer.Id}"" class=""filetransfer-name"">
								<span class=""filetransfer-filetypeicon hyperlink-preview"">");
			TextHelpers.AppendDataURIImage(stringBuilder, fileTypeIcon, System.Drawing.Imaging.ImageFormat.Png);
			stringBuilder.Append($@"		</span>
								{HtmlConversion.HtmlConversion.HtmlEscape(transfer.Name)} {HtmlConversion.HtmlConversion.HtmlEscape(transfer.Description)}
							</div>
							<div class='progress_line'>
								<progress id=""progress-{transfer.Id}"" max=""{transfer.Size}"" value=""{transfer.BytesReceived}"" ></progress>
								<span>
									<a id=""cancel-{transfer.Id}"" href=""cancelfiletransfer://{transfer.Id}"" {cancelVisibility}>{Resources.UI.Controls_base.Cancel.Replace("&", string.Empty)}</a>
									<a id=""open-{transfer.Id}"" href=""openfiletransfer://{transfer.Id}"" {openVisibility}>{Resources.UI.Controls_base.Open.Replace("&", string.Empty)}</a>
								</span>
							</div>
							<div id=""status-{transfer.Id}"" class=""filetransfer-state"">{HtmlConversion.HtmlConversion.HtmlEscape(GetTransferStatusText(transfer))}</div>
						</div>");
			var innerText = StringBuilderCache.GetStringAndRelease(stringBuilder);

			// Transfers map onto message flags, so they group with ordinary messages by the same
			// direction test.
			var thisMessageDirection = transfer.Direction == FileTransferDirection.Incoming ? IMFlags.Incoming : IMFlags.Outgoing;

			// The version string comes from the current UTC time, so each rendering gets a
			// distinct value.
			text += GetBaseMessageHtml(transfer.Id, "ver_" + DateTime.UtcNow.ToBinary().ToString(), avatar, now, avatarName, string.Empty, innerText,
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true, 0, thisMessageDirection, MessageType.Text, false);

			// Recorded so the next message can decide whether it starts a new group.
			currentMessageDirection = thisMessageDirection;
			currentMessageDateTimeString = nowString;
			return text;
		}

		/// <summary>
		/// On error, the row's commands and bar are hidden and the status shows the error text.
		/// Before loading finishes, the transfer is only queued, and its replayed row takes the
		/// status from its state.
		/// </summary>
		private void FileTransferManager_TransferError(object sender, FileTransferEventArgs e)
		{
			// The else below belongs to the loadingFinished check, so a transfer outside this
			// channel is dropped and never queued.
			if(IsTransferInChannel(e.FileTransfer))
			if (loadingFinished)
			{
				// Ids and status text are encoded because they are placed inside single-quoted
				// JavaScript strings.
				var id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id, escapeBackslashes: false);
				var status = JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(e.FileTransfer), escapeBackslashes: false);

				// The try/catch keeps a missing element from raising a script error.
				var javascript = $@"
						try {{
							document.getElementById('cancel-{id}').className='hidden';
							document.getElementById('open-{id}').className='hidden';
							document.getElementById('progress-{id}').className='hidden';
							document.getElementById('status-{id}').innerHTML='{status}';
						}} catch(e) {{ }}
					";

				webBrowser.ExecuteJavaScript(javascript);
			}
			else
			{
				// Several events for one transfer can arrive before loading finishes, and this
				// check keeps only one queued entry per transfer.
				if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
					listFileTransfersToBeAdded.Add(e.FileTransfer);
			}
		}

		/// <summary>
		/// Canceled and declined transfers share one update. The shown text still differs, because
		/// it comes from the transfer's State.
		/// </summary>
		private void FileTransferManager_TransferCanceled(object sender, FileTransferEventArgs e)
		{
			CancellFileTransfer(e);
		}

		/// <summary>
		/// This uses the same row update as a cancel.
		/// </summary>
		private void FileTransferManager_TransferDeclined(object sender, FileTransferEventArgs e)
		{
			CancellFileTransfer(e);
		}

		private void FileTransferManager_TransferCompleted(object sender, FileTransferEventArgs e)
		{
			// A completed transfer queued here is picked up by UpdateFileTransfers, which also
			// runs the completion handling for it.
			if (IsTransferInChannel(e.FileTransfer))
			if (loadingFinished)
			{
				HandleCompletedFileTransfer(e.FileTransfer);
			}
			else
			{
				if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
					listFileTransfersToBeAdded.Add(e.FileTransfer);
			}
		}

		private void FileTransferManager_TransferProgressChanged(object sender, FileTransferProgressEventArgs e)
		{
			if (IsTransferInChannel(e.FileTransfer))
			if (loadingFinished)
			{
				// Late progress events are ignored once the transfer is completed, so a percentage
				// never overwrites the completed status.
				if (e.FileTransfer.State == IMFileTransfer.FileTransferState.Completed)
					return;

				// The id is encoded because it ends up inside a single-quoted JavaScript string.
				var id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id, escapeBackslashes: false);

				// The page is asked first whether this transfer's row exists, because the progress
				// and status elements may not have been rendered.
				webBrowser.EvaluateJavaScript("hasFileTransfer('" + id + "')", value =>
				{
					// A null or non-boolean result counts as "not present".
					if (!(value as bool? == true))
					{
						return;
					}

					try
					{
						// This uses the byte count from the event for the bar and the transfer's
						// PercentCompleted for the text.
						var javascript = string.Format("document.getElementById('progress-{0}').setAttribute('value', {1});", id, e.BytesReceived) +
							"document.getElementById('status-" + id + "').innerHTML='" +
							JsUtils.JavaScriptStringEncodeNoXmlEmbed(string.Format(Resources.UI.Controls_base.PercentCompleted, e.FileTransfer.PercentCompleted), escapeBackslashes: false) + "';";
						webBrowser.ExecuteJavaScript(javascript);
					}
					catch(Exception exc)
					{
						Debug.WriteLine("exception ln 406: " + exc.GetType());
					}
				});
			}
			else
			{
				if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
					listFileTransfersToBeAdded.Add(e.FileTransfer);
			}
		}

		private void FileTransferManager_TransferAdded(object sender, FileTransferEventArgs e)
		{
			if (IsTransferInChannel(e.FileTransfer))
			if (loadingFinished)
				AddFileTransfer(e.FileTransfer);
			else
				listFileTransfersToBeAdded.Add(e.FileTransfer);
		}

		/// <summary>
		/// Both links are hidden, but unlike the error case the bar stays visible with the
		/// 'inactive' class.
		/// </summary>
		private void CancellFileTransfer(FileTransferEventArgs e)
		{
			if (IsTransferInChannel(e.FileTransfer))
			if (loadingFinished)
			{
				var javascript = string.Format(@"document.getElementById('cancel-{0}').className='hidden';document.getElementById('open-{0}').className='hidden';" +
					"document.getElementById('progress-{0}').className='inactive';document.getElementById('status-{0}').innerHTML='{1}';",
					JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.FileTransfer.Id, escapeBackslashes: false),
					JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(e.FileTransfer), escapeBackslashes: false));

				webBrowser.ExecuteJavaScript(javascript);
			}
			else
			{
				if (!listFileTransfersToBeAdded.Contains(e.FileTransfer))
					listFileTransfersToBeAdded.Add(e.FileTransfer);
			}
		}

		/// <summary>
		/// For example, a transfer to the same Uin with a null thread matches a conversation whose
		/// Thread is empty. When ContactIM is null, only a transfer with a null To can match.
		/// </summary>
		private bool IsTransferInChannel(IMFileTransfer fileTransfer)
		{
			// && binds tighter than ||, so the recipient must always match, and then the threads
			// match when both are empty or when they are equal.
			return fileTransfer.To == ContactIM?.Uin // Check recipient
				  &&
				  (Thread.IsNullOrEmpty() && fileTransfer.Thread.IsNullOrEmpty() ||
				  Thread == fileTransfer.Thread);
		}

		/// <summary>
		/// After appending, UpdateDatesAndAvatars refreshes the page's date and avatar display.
		/// </summary>
		private void AddFileTransfer(IMFileTransfer fileTransfer)
		{
			AddMessageHtml(getFileTransferHtml(fileTransfer), false, false, false);
			UpdateDatesAndAvatars();
		}

		/// <summary>
		/// An incoming file that has an image extension and loads as an image has its msg_ row
		/// removed. Every other completed transfer gets its row updated to the finished state, or
		/// removed for outgoing transfers on channel accounts.
		/// </summary>
		private void HandleCompletedFileTransfer(IMFileTransfer fileTransfer)
		{
			var saveImageToCache = false;

			if (fileTransfer.Direction == FileTransferDirection.Incoming)
			{
				var fileExtension = string.Empty;

				try
				{
					// An ArgumentException leaves the extension empty, so the file is not treated
					// as an image.
					fileExtension = Path.GetExtension(fileTransfer.FileName).ToLower();
				}
				catch (ArgumentException)
				{ }

				// The image check goes only by the lower-cased extension, and the file is then
				// actually loaded to confirm it.
				if (BaseUtils.IsImage(fileExtension))
				{
					try
					{
						// If loading fails, saveImageToCache stays false and the normal status
						// update below runs instead.
						var image = Image.FromFile(fileTransfer.FileName);

						float scaleFactor = 1;

						var maxWidthOrHeightF = 300;
						var largestWidthOrHeight = Math.Max(image.Width, image.Height);

						// Only the longer side is capped at 300. For example, 1200×800 gives
						// 300/1200 = 0.25, and 200×150 keeps 1.
						if (largestWidthOrHeight > maxWidthOrHeightF)
							scaleFactor = (float)maxWidthOrHeightF / largestWidthOrHeight;

						var newWidth = image.Width;
						var newHeight = image.Height;
						// The image is disposed as soon as its sizes are read, so the file is not
						// held open.
						image.Dispose();

						var id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(fileTransfer.Id, escapeBackslashes: false);

						// Let's attempt to remove progress bars and transfer rows
						var removeTransferJs = "var el = document.getElementById('msg_" + id + "');\n" +
											"if (el) el.remove();";
						 

						webBrowser.ExecuteJavaScript(removeTransferJs);

						// The row has been removed, so the status update below is skipped.
						saveImageToCache = true;
					}
					catch
					{ }
				}
			}

			// This branch also covers incoming images that failed to load.
			if (!saveImageToCache)
			{
				var id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(fileTransfer.Id, escapeBackslashes: false);
				
				// Outgoing transfers on accounts that support channels lose their row instead of
				// showing a finished status.
				var openableDirectly = fileTransfer.Direction == FileTransferDirection.Outgoing && Account?.SupportsChannels() == true;

				if (openableDirectly)
				{
					var javascript = $"var el = document.getElementById('msg_{id}');\n" +
					$"if (el) el.remove();";
					webBrowser.ExecuteJavaScript(javascript);
				}
				else
				{
					// The Open link is shown for incoming transfers and for any JabberAccount
					// transfer, and the status text is set from the state.
					var javascript = string.Format(@"document.getElementById('cancel-{0}').className='hidden';" +

						(fileTransfer.Direction == FileTransferDirection.Incoming || fileTransfer.Account is Protocols.Jabber.JabberAccount ? "document.getElementById('open-{0}').className='filetransfer-command';" : string.Empty) +

						"document.getElementById('status-{0}').innerHTML='{1}';",
						id,
						JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetTransferStatusText(fileTransfer), escapeBackslashes: false));

					webBrowser.ExecuteJavaScript(javascript);

					// The bar is filled to the full size, because the last progress event may have
					// reported less.
					webBrowser.ExecuteJavaScript($"document.getElementById('progress-{id}').setAttribute('value', {fileTransfer.Size})");
				}
			}
		}

		/// <summary>
		/// A state not listed below gives an empty status string.
		/// </summary>
		private string GetTransferStatusText(IMFileTransfer fileTransfer)
		{
			var transferStatus = String.Empty;

			switch (fileTransfer.State)
			{
				case IMFileTransfer.FileTransferState.Transferring:
					// The resource is a format string that takes the completion percentage.
					transferStatus = String.Format(Resources.UI.Controls_base.PercentCompleted, fileTransfer.PercentCompleted);
					break;

				case IMFileTransfer.FileTransferState.Preparing:
					transferStatus = Resources.UI.Controls_base.Preparing;
					break;

				case IMFileTransfer.FileTransferState.Canceled:
					transferStatus = Resources.UI.Controls_base.TransferCanceled;
					break;

				case IMFileTransfer.FileTransferState.Completed:
					transferStatus = Resources.UI.Controls_base.TransferCompleted;
					break;

				case IMFileTransfer.FileTransferState.Declined:
					transferStatus = Resources.UI.Controls_base.TransferDeclined;
					break;

				case IMFileTransfer.FileTransferState.Offline:
					transferStatus = Resources.UI.Controls_base.TransferCouldNotConnect;
					break;

				case IMFileTransfer.FileTransferState.Error:
					transferStatus = Resources.UI.Controls_base.TransferErrorOccurred;
					break;
			}

			return transferStatus;
		}

		/// <summary>
		/// This unescapes the query after dropping its first five characters, and a query shorter
		/// than that makes Substring throw.
		/// </summary>
		private string EncodedImageUriToUrl(Uri uri)
		{
			// Escape %20's &%-quotes etc. back to UTF-8 octets
			return Uri.UnescapeDataString(uri.Query.Substring(5));
		}
	}
}
