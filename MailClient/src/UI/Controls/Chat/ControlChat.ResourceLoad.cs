/*
 * Handles every resource request made by the chat's embedded browser and decides whether it loads
 * in place or becomes a chat action. Internal about and msg URLs, and YouTube loads in subframes,
 * load normally. Anything that does not parse as an absolute URI is blocked. Every other request
 * is cancelled and dispatched on its scheme: mailto opens a compose window, web and ftp links open
 * outside the control, and custom schemes run paging, thread, attachment, reaction and message
 * actions. Unmatched schemes go to LinkClicked.
 */
using MailClient.Accounts.AI;
using MailClient.Accounts.IM;
using MailClient.Accounts.Mail;
using MailClient.Common;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlMessagesList;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Contact;
using MailClient.Contact.Groups;
using MailClient.HtmlOperations;
using MailClient.Utils;
using MailClient.IM;
using static MailClient.Common.UI.InternetProtocol;
using MailClient.Settings.Client;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Json;
using MailClient.Storage.Views;
using MailClient.UI.Forms;
using MailClient.UI.Helpers;
using Microsoft.Extensions.DependencyInjection;
using MailClient.UI.ViewModels;
using MailClient.UI.Utilities;
using MailClient.UI.Widgets;
using System;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
#nullable enable

namespace MailClient.UI.Controls.Chat
{
    public partial class ControlChat : UserControl, IUIDispatcher
    {

        private async void Browser_BeforeResourceLoad(object sender, BrowseEventArgs e)
        {
            string uriString = MsgProtocol.TranslateRequestUrl(e.Request) ?? string.Empty;

            // A request that does not parse as an absolute URI is blocked instead of loaded.
            if (!Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
            {
                e.Cancel = true;
                return;
            }

            // not intercept internal scheme
            if (uri.Scheme == "about" || uri.Scheme == "msg")
            {
                return;
            }

            // Only YouTube requests from a subframe load in place; a main-frame navigation there
            // is cancelled and opened externally below.
            if (e.Frame?.IsMain == false && uri.Host == "www.youtube.com")
            {
                return;
            }

            // The account may remap the URI to a local one, and the remapped URI replaces the
            // original before dispatch, so its scheme picks the branch.
            string? localUri = Account?.TransformUriToLocal(uri);
            if (!localUri.IsNullOrEmpty())
            {
                uri = new Uri(localUri!);
            }

            // Set before any await: the handler is async void, so the caller reads Cancel as soon
            // as the first await yields, and a later assignment would come too late.
            e.Cancel = true;

            if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
            {
                string mailTo = uri.ToString();
                try
                {
                    // Seven is the length of "mailto:", which leaves the address part. An
                    // InvalidOperationException while opening the compose window is swallowed, so
                    // the click then does nothing.
                    formSendMail.CreateNew(mailTo.StartsWith("mailto:") ? mailTo.Substring(7) : mailTo, (MailAccount?)null).Show();
                }
                catch (InvalidOperationException)
                {
                }
                
            }
            else if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
            {
                UIUtils.OpenUrl(uri.AbsoluteUri);
            }
            else if (uri.Scheme == "loadolder")
            {
                await LoadOlderMessages();
            }
            else if (uri.Scheme == "loadlatter")
            {
                await LoadLaterMessages();
            }
            else if (uri.Scheme == "openthread")
            {
                var paramsCollection = HttpUtility.ParseQueryString(uri.Query);
                string messageUrl = paramsCollection["threadid"] ?? "";
                string userId = paramsCollection["userid"] ?? "";
                await OpenThreadView(messageUrl, userId);
            }
            else if (uri.Scheme == "cancelfiletransfer")
            {
                // The URI host carries the transfer id, and an unknown id is ignored.
                var transfer = IMManager.Instance.FileTransferManager.GetFileTransfer(uri.Host);
                if (transfer == null)
                {
                    return;
                }

                transfer.Stop();
            }
            else if (uri.Scheme == "openfiletransfer")
            {
                var transfer = IMManager.Instance.FileTransferManager.GetFileTransfer(uri.Host);
                // Only a completed transfer is opened; transfers in any other state are ignored.
                if (transfer == null ||
                    transfer.State != IMFileTransfer.FileTransferState.Completed)
                {
                    return;
                }

                UIUtils.OpenFileInDefaultApp(transfer.FileName!);
            }
            else if (uri.Scheme == "openimage")
            {
                // Not awaited, so the handler returns while the image is still downloading.
                DownloadAndOpenImageAsync(EncodedImageUriToUrl(uri));
            }
            else if (uri.Scheme == "openfile")
            {
                // The host must parse as a ulong attachment id; anything else is dropped silently,
                // and the downloadfile branch follows the same rule.
                if (ulong.TryParse(uri.Host, out ulong idAttachment))
                {
                    IMManager.Instance.OpenAttachment(idAttachment, Properties.IMAccount!, this);
                }
            }
            else if (uri.Scheme == "downloadfile")
            {
                if (ulong.TryParse(uri.Host, out ulong idAttachment))
                {
                    IMManager.Instance.DownloadAttachment(idAttachment, Properties.IMAccount!, this);
                }
            }
            else if (uri.Scheme == "mentionuser")
            {
            }
            else if (uri.Scheme == "mentionchannel")
            {
                // The contactId parameter identifies the user whose channel is looked up and
                // shown.
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var contactId = queryParams["contactId"];

                IContact? contact = 
                    await FindChannelForUser(contactId!);

                ShowConversation(contact!);
            }
            else if (uri.Scheme == "openmessage")
            {
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var hostId = queryParams["userid"];
                var targetTimestamp = queryParams["ts"];
                var contact = await FindChannelForUser(hostId!);

                // When no channel is found for the user, nothing is shown.
                if (contact != null)
                {
                    ShowMessage(contact, targetTimestamp!);
                }
            }
            else if (uri.Scheme == "delete")
            {
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var msgId = queryParams["messageid"];

                await DeleteMessageAsync(msgId!);
            }
            else if (uri.Scheme == "reaction")
            {
                // The reaction applies to the message under the mouse, and with no hovered message
                // the click is ignored.
                if (hoveredReactionMessage == null)
                {
                    return;
                }

                // The host holds the reaction's UTF-8 bytes as dash-separated decimals, so "65-66"
                // decodes to "AB"; a part outside 0 to 255 makes Convert.ToByte throw.
                var byteArray =
                    uri.Host.Split('-').Select(b => Convert.ToByte(b)).ToArray();
                string reaction = Encoding.UTF8.GetString(byteArray);

                await AddMessageReaction(hoveredReactionMessage, reaction);

            }
            else if (uri.Scheme == "reactionname")
            {
                if (SelectedMessage == null)
                {
                    return;
                }

                var reaction = uri.Host;

                // Named reactions pass an empty character string plus the name, and they target
                // the selected message instead of the hovered one.
                await AddMessageReaction(SelectedMessage, string.Empty, reaction);

            }
            else if (uri.Scheme == "reactionform")
            {
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var msgId = queryParams["messageid"];

                var msg = FindMessage(msgId!, false)!;

                AddReaction(msg);
            }
            else if (uri.Scheme == "remind")
            {
                // Remind links carry the message id in the host, while the other message actions
                // read a messageid query parameter.
                var msgId = uri.Host;

                var msg = FindMessage(msgId!, false)!;

                RemindMeMessage(msg);
            }
            else if (uri.Scheme == "savemessage")
            {
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var msgId = queryParams["messageid"];

                var msg = FindMessage(msgId!, false)!;

                await SaveMessage(msg);
            }
            else if (uri.Scheme == "editmessage")
            {
                var queryParams = HttpUtility.ParseQueryString(uri.Query);

                var msgId = queryParams["messageid"];

                var msg = FindMessage(msgId!, false)!;

                StartMessageEditing(msg);
            }
            else if (uri.Scheme == "accountsettings")
            {
                // Opens the property page of the chat's own account.
                formAccounts.ShowAccountProperties(Account!);
            }
            else
            {
                // The page's other links (a message's reply, reply all and forward, the avatar loaded, the approval's answers).
                LinkClicked(new CefWebBrowserEx.BrowseEventArgs(e.Frame, e.Request));
            }
        }
    }
}
