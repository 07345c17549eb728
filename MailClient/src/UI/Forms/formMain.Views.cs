using MailClient.Storage.Application;

namespace MailClient.UI.Forms
{
    /// <summary>The main window's views, as the main-view switches (/mainmail ... /mainchat) name them.</summary>
    public partial class formMain
    {
        /// <summary>
        /// Shows the view: the default folder of its kind selected in the folder tree (mail: the
        /// inbox; events: the default calendar; contacts, tasks, notes: their default folders);
        /// attachments: the inbox's conversations with an attachment; chat: the chat view.
        /// </summary>
        public void ShowView(UIElement view)
        {
            if (view == UIElement.Chat)
            {
                ShowChatView();
                return;
            }

            Folder folder = DefaultFolder(view);
            if (folder == null)
                return;
            folders.SelectedFolder = folder;
            // The tree raises no AfterSelect for the node already selected: the window follows it here.
            Folders_AfterSelect(folders.TreeView, System.EventArgs.Empty);
            if (view == UIElement.Attachment)
                conversations.ShowFolder(folder.CreateFilteredFolder(new MailClient.Storage.Query.AttachmentQuery(), false));
        }

        /// <summary>A folder chosen in the tree shows the conversation list and the reading pane again in place of the chat view.</summary>
        private void HideChatView()
        {
            if (chatView != null)
                chatView.Visible = false;
            conversations.Visible = messageDetail.Visible = true;
        }

        private static Folder DefaultFolder(UIElement view)
        {
            switch (view)
            {
                case UIElement.Event:
                    return UIUtils.GetDefaultFolderCalendar();
                case UIElement.Contact:
                    return UIUtils.GetDefaultFolderContact();
                case UIElement.Task:
                    return UIUtils.GetDefaultFolderTask();
                case UIElement.Note:
                    return UIUtils.GetDefaultFolderNote();
                default:
                    return UIUtils.GetDefaultFolderInbox();
            }
        }
    }
}
