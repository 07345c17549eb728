using System;
using System.Windows.Forms;
using MailClient.Resources.UI;
using MailClient.Storage.Application;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The main window: the folder tree on the left; for a mail folder selected in it, its
    /// conversations (controlConversations) and the selected one in the reading pane
    /// (ControlMessageDetail); a double-click or Enter on a conversation opens it in its window.
    /// </summary>
    [AppContextForm]
    public partial class formMain : Form
    {
        private readonly MailClient.UI.Controls.Folders.controlFolders folders;
        private readonly MailClient.UI.Controls.Mail.controlConversations conversations;
        private readonly MailClient.UI.Controls.ControlMessageDetail.ControlMessageDetail messageDetail;

        public formMain()
        {
            InitializeComponent();
            Text = ThisAssembly.AssemblyTitle;
            // The reading pane fills what the folder tree and the conversation list leave. The
            // controls docked last are laid out first, so the pane is added first.
            messageDetail = new MailClient.UI.Controls.ControlMessageDetail.ControlMessageDetail { Dock = DockStyle.Fill };
            Controls.Add(messageDetail);
            conversations = new MailClient.UI.Controls.Mail.controlConversations { Dock = DockStyle.Left, Width = 440, BoundMessageDetail = messageDetail };
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(conversations);
            // The left pane: the accounts with their folders. Added before the menu, so the menu
            // docks first, across the top.
            folders = new MailClient.UI.Controls.Folders.controlFolders { Dock = DockStyle.Left, Width = 260 };
            folders.TreeView.AfterSelect += Folders_AfterSelect;
            // A folder the tree selected as it was made (the one selected last time) is shown too.
            if (folders.SelectedFolder != null)
                Folders_AfterSelect(folders.TreeView, EventArgs.Empty);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(folders);
            // Tools > Settings opens the settings window.
            var tools = new ToolStripMenuItem(SettingsWindow.MenuTools);
            tools.DropDownItems.Add(SettingsWindow.MenuSettings, null, (sender, e) => MailClient.Settings.UISettingsManager.ShowSettings(null));
            var menu = new MenuStrip();
            menu.Items.Add(tools);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        /// <summary>The folder tree.</summary>
        internal MailClient.UI.Controls.Folders.controlFolders Folders => folders;

        /// <summary>The conversations of the selected mail folder.</summary>
        internal MailClient.UI.Controls.Mail.controlConversations Conversations => conversations;

        /// <summary>The reading pane.</summary>
        internal MailClient.UI.Controls.ControlMessageDetail.ControlMessageDetail MessageDetail => messageDetail;

        /// <summary>A mail folder selected in the tree shows its conversations; another kind of folder shows none.</summary>
        private void Folders_AfterSelect(object sender, EventArgs e)
        {
            var folder = folders.SelectedFolder;
            HideChatView();
            if (folder != null && (folder.Type & ItemType.Mail) != 0)
            {
                if (folder != conversations.Folder)
                {
                    conversations.DismissFilter();
                    conversations.ShowFolder(folder);
                    if (conversations.CurrentItem.Item1 == null)
                        messageDetail.Refresh((MailClient.Storage.Application.Conversation.ConversationItem)null);
                }
            }
            else if (folder?.Account is MailClient.Accounts.IIMAccount)
            {
                // A chat account's contacts folder shows its contacts' transcripts in the pane.
                conversations.ShowFolder(null);
                messageDetail.Refresh(GetTranscripts(folder));
            }
            else
            {
                conversations.ShowFolder(null);
                messageDetail.Refresh((MailClient.Storage.Application.Conversation.ConversationItem)null);
            }
        }
    }
}
