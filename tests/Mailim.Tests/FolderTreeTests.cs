/*
 * Shows the main window in a started program and checks its folder tree against the data store.
 * The tests cover account roots, special folders, unread and total counts, live adds and removes,
 * connection warnings with their balloons, drag and drop, the list's classification menu, and
 * clipboard copy and paste. InMainWindow creates and shows formMain and hands the test the tree
 * taken from the form's folders field by reflection. Node searches the whole tree for a folder's
 * node. Non-public handlers such as OnDragOver, OnMouseMove and ProcessCmdKey are called through
 * Reflect, so input is simulated without a real mouse or keyboard.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Accounts;
using MailClient.Common.UI.Controls.ControlTreeView;
using MailClient.IM;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Jabber;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.DetailControls;
using MailClient.UI.Controls.Folders;
using MailClient.UI.Folders;
using MailClient.UI.Forms;
using Xunit;
using TreeNode = MailClient.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = MailClient.Common.UI.Controls.ControlTreeView.TreeNodeCollection;

namespace MailClient.Tests
{
    public class FolderTreeTests
    {
        /// <summary>
        /// Returns the data folder so a later call can start again on the same folder and see what
        /// the store kept.
        /// </summary>
        private static string Start(string dataFolder = null)
        {
            dataFolder = TestFolders.StartProgram("tree", dataFolder);
            return dataFolder;
        }

        /// <summary>
        /// n gives the mail subject m&lt;n&gt; and its own Message-ID. seen sets only the Read
        /// flag, and otherwise the mail has no flags.
        /// </summary>
        private static MailItem Mail(int n, bool seen) => new MailItem($"Subject: m{n}\r\nMessage-ID: <{n}@example.org>\r\n\r\nHello") { Flags = seen ? MailFlags.Read : MailFlags.None };

        private static void InMainWindow(Action<formMain, ControlTreeView> act)
        {
            using var form = new formMain();
            // The form is shown and pumped once before act, so the tree is built when the test
            // reads it.
            form.Show();
            Application.DoEvents();
            act(form, Reflect.Field<controlFolders>(form, "folders").TreeView);
            form.Close();
        }

        private static FolderTreeNode Node(ControlTreeView tree, Folder folder)
        {
            // Recursive local function that lists every node, each one before its children.
            System.Collections.Generic.IEnumerable<TreeNode> all(TreeNodeCollection nodes) => nodes.SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
            // Returns null when the folder has no node, as after its removal. SingleOrDefault
            // throws if two nodes hold the same folder.
            return all(tree.Nodes).OfType<FolderTreeNode>().SingleOrDefault(n => n.Folder == folder);
        }

        [Fact]
        public void MainWindowShowsTheAccountsFoldersWithCountsAndFollowsTheStore()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                var imap = new ImapAccountConfiguration { AccountName = "Work", Host = "imap.example.org" };
                var work = Program.AccountManager.Add(imap);
                var projects = new Folder(work, "Projects", ItemType.Mail);
                Program.DataStore.Add(projects);
                // One read and two unread mails, which gives the unread count of 2 asserted below.
                foreach (var (n, seen) in new[] { (1, true), (2, false), (3, false) })
                    projects.MailItems.Add(Mail(n, seen));
                // A single read mail in Inbox. With nothing unread, Inbox shows its total instead.
                Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox).MailItems.Add(Mail(4, true));
                // A search folder with no account, for the text m2 over Projects. Only the second
                // mail's subject contains m2, so its count is 1.
                Program.DataStore.Add(new Folder(null, "Hello", ItemType.Mail) { QueryTextAndFolders = new QueryTextAndFolders("m2", new[] { projects }) });

                // The account and its folders come back from the data folder.
                Start(data);
                InMainWindow((form, tree) =>
                {
                    var roots = tree.Nodes.OfType<RootFolderTreeNode>().ToList();
                    Assert.Equal(new[] { "Local", "Work" }, roots.Select(r => r.Folder.DisplayName));
                    // The local root comes first, with its special folders in this fixed order.
                    Assert.Equal(new[] { "Inbox", "Sent", "Drafts", "Trash", "Contacts", "Notes", "Calendar", "Tasks" }, roots[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    var projectsNode = (FolderTreeNode)roots[1].Nodes.Cast<TreeNode>().Single();
                    // The node text of a non-special folder carries its item type in parentheses.
                    Assert.Equal("Projects (Mail)", projectsNode.Text);
                    // Unread count 2 comes from the one read and two unread mails added above.
                    Assert.Equal((FolderCountKind.Unread, 2), (projectsNode.GetCount(false).Kind, projectsNode.GetCount(false).Value));
                    var inbox = (FolderTreeNode)roots[0].Nodes[0];
                    // Inbox has no unread mail, so its count kind is All, with the single mail it
                    // holds.
                    Assert.Equal((FolderCountKind.All, 1), (inbox.GetCount(false).Kind, inbox.GetCount(false).Value));
                    // The search folder sits under a single heading node, not under an account
                    // root.
                    var heading = Assert.Single(tree.Nodes.OfType<DummyFolderTreeNode>());
                    var search = (FolderTreeNode)Assert.Single(heading.Nodes.Cast<TreeNode>());
                    Assert.Equal(1, search.GetCount(false).Value);

                    var local = Program.AccountManager.DefaultLocalAccount;
                    // A folder added with a parent must appear at once under that parent's node.
                    // Removing it must take its node away, leaving Inbox with no children.
                    var added = new Folder(local, "Archive", ItemType.Mail) { ParentFolder = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox) };
                    Program.DataStore.Add(added);
                    Assert.Same(inbox, Node(tree, added).Parent);
                    Program.DataStore.Remove(added);
                    Assert.Null(Node(tree, added));
                    Assert.Empty(inbox.Nodes);

                    // A mail added to the store redraws the counts.
                    bool painted = false;
                    tree.Paint += (sender, e) => painted = true;
                    // Update flushes any pending paint first. The flag is reset afterwards, so
                    // only a repaint caused by the new mail sets it.
                    tree.Update();
                    painted = false;
                    Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox).MailItems.Add(Mail(5, false));
                    // Pumps for up to 5 seconds until the tree repaints.
                    for (var until = DateTime.Now.AddSeconds(5); !painted && DateTime.Now < until; Application.DoEvents())
                        ;
                    Assert.True(painted);
                });
            });
        }

        [Fact]
        public void AChatAccountWhoseServerIsDownShowsItsWarningWhoseBalloonTellsWhatFailed()
        {
            UiThread.Run(() =>
            {
                Start();
                // Nothing listens on the port: the server is down.
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The account is added before the window opens, so the tree has a root node for
                // it.
                var account = (JabberAccount)Program.AccountManager.Add(new JabberAccountConfiguration("ann", new CredentialsConfiguration { Username = "ann", Password = "secret" },
                    true, "127.0.0.1", port, "localhost", false, OnlineStatus.Online, CredentialsModelTypes.UsernamePassword, new NotificationSettingCollection()));
                InMainWindow((form, tree) =>
                {
                    var node = tree.Nodes.OfType<RootFolderTreeNode>().Single(n => n.Account == account);
                    // Going online starts a connection attempt. Waiting up to 10 seconds on
                    // Connecting lets the attempt fail before the warning is checked.
                    account.Online = true;
                    Assert.True(account.Connecting.Wait(10000));
                    // The warning appears after the failure is handled, so this pumps for up to 5
                    // seconds until it shows.
                    for (var until = DateTime.Now.AddSeconds(5); !node.ShowWarning && DateTime.Now < until; Application.DoEvents())
                        ;
                    // Repaints the tree before the hover below, which is placed by the node's
                    // WarningBounds.
                    tree.Refresh();
                    // A mouse move two pixels inside the warning bounds, sent through the
                    // non-public OnMouseMove, must open the account's balloon.
                    Reflect.Call(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, node.WarningBounds.X + 2, node.WarningBounds.Y + 2, 0));
                    var balloon = Reflect.Field<BalloonManager>(Reflect.Field<controlFolders>(form, "folders"), "balloons").CurrentBalloon;
                    // The balloon must be the account-detail kind, and its text the
                    // failed-server-connection resource.
                    Assert.Equal(MailClient.Resources.UI_base.ConnectionFailedServer, Assert.IsType<ControlBalloonAccountDetail>(balloon).Text);
                });
            });
        }

        [Fact]
        public void VCardsDroppedOnAContactsFolderAreImportedAndBadDropsAreRefused()
        {
            UiThread.Run(() =>
            {
                Start();
                var local = Program.AccountManager.DefaultLocalAccount;
                var contacts = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Contacts);
                // A read-only contacts folder, and a mail folder with a child, give the two drops
                // that must be refused.
                var readOnly = new Folder(local, "Shared", ItemType.Contact) { IsReadOnly = true };
                var parent = new Folder(local, "Parent", ItemType.Mail);
                Program.DataStore.Add(readOnly);
                Program.DataStore.Add(parent);
                var child = new Folder(local, "Child", ItemType.Mail) { ParentFolder = parent };
                Program.DataStore.Add(child);
                // A uniquely named directory under the test root, outside the data folder, so the
                // dropped files come from elsewhere.
                string dir = Path.Combine(TestFolders.Root, "vcards-" + Guid.NewGuid());
                Directory.CreateDirectory(dir);
                // Two cards that carry only a formatted name, which becomes each contact's
                // caption.
                var files = new[] { "Ann", "Bob" }.Select(name =>
                {
                    string file = Path.Combine(dir, name + ".vcf");
                    File.WriteAllText(file, $"BEGIN:VCARD\r\nVERSION:3.0\r\nFN:{name}\r\nEND:VCARD\r\n");
                    return file;
                }).ToArray();

                InMainWindow((form, tree) =>
                {
                    DragEventArgs Drag(IDataObject data, Folder over)
                    {
                        var bounds = Node(tree, over).Bounds;
                        // The point is 40 pixels in and 4 pixels above the bottom of the node's
                        // bounds, converted to screen coordinates because DragEventArgs carries
                        // screen points.
                        var point = tree.PointToScreen(new System.Drawing.Point(bounds.X + 40, bounds.Y + bounds.Height - 4));
                        // Copy and Move are allowed. The effect starts as None, so whatever the
                        // drag-over handler sets is what the asserts read.
                        return new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
                    }
                    // Through the tree, as a drop from the desktop arrives.
                    var drop = Drag(new DataObject(DataFormats.FileDrop, files), contacts);
                    // OnDragOver runs before OnDragDrop, as in a real drag. It must choose Copy
                    // for files over a contacts folder, and the drop then imports both cards.
                    Reflect.Call(tree, "OnDragOver", drop);
                    Assert.Equal(DragDropEffects.Copy, drop.Effect);
                    Reflect.Call(tree, "OnDragDrop", drop);
                    Assert.Equal(new[] { "Ann", "Bob" }, contacts.ContactItems.Select(c => c.Caption).OrderBy(c => c));

                    var onReadOnly = Drag(new DataObject(DataFormats.FileDrop, files), readOnly);
                    // Calls the node's own DragOver directly, skipping the tree's hit test.
                    Node(tree, readOnly).DragOver(onReadOnly);
                    Assert.Equal(DragDropEffects.None, onReadOnly.Effect);
                    // Dragging a folder's node onto its own child must be refused.
                    var onChild = Drag(new DataObject(new TreeNodeDataObject(Node(tree, parent))), child);
                    Node(tree, child).DragOver(onChild);
                    Assert.Equal(DragDropEffects.None, onChild.Effect);
                    // The same folder node dragged onto an unrelated folder must be a Move.
                    var onContacts = Drag(new DataObject(new TreeNodeDataObject(Node(tree, parent))), contacts);
                    Node(tree, contacts).DragOver(onContacts);
                    Assert.Equal(DragDropEffects.Move, onContacts.Effect);
                    // The refused drop on the read-only folder must have imported nothing.
                    Assert.Empty(readOnly.ContactItems);
                });
            });
        }

        [Fact]
        public void TheListsClassificationMenuNamesNoneCheckedForAMailOfNoClass()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox);
                inbox.MailItems.Add(Mail(1, true));
                InMainWindow((form, tree) =>
                {
                    // Selecting Inbox fills the conversation list, and the first row's tag then
                    // selects its one mail.
                    form.Folders.SelectedFolder = inbox;
                    Application.DoEvents();
                    var grid = form.Conversations.DataGrid;
                    grid.SelectedItems = new[] { grid.Rows[0].Tag };
                    // The row's menu, and its Classification submenu.
                    grid.ContextMenuStrip.Show(grid, System.Drawing.Point.Empty);
                    var menu = Reflect.Field<ToolStripMenuItem>(form.Conversations, "classificationsMenuItem");
                    // The submenu is dropped down before its first item is read.
                    menu.ShowDropDown();
                    var first = (ToolStripMenuItem)menu.DropDownItems[0];
                    // The menu is closed before the assert, which reads the item through the
                    // reference taken above.
                    grid.ContextMenuStrip.Close();
                    // A mail with no class must show None as the first item, checked.
                    Assert.Equal(("None", true), (first.Text, first.Checked));
                });
            });
        }

        [Fact]
        public void CtrlCOnTheListAndCtrlVOnAFolderCopyMailsAndImportVCardsOnContacts()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox);
                var sent = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Sent);
                var contacts = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Contacts);
                inbox.MailItems.Add(Mail(1, true));
                // A card file with a unique name under the test root, outside the data folder.
                string card = Path.Combine(TestFolders.Root, "paste-" + Guid.NewGuid() + ".vcf");
                File.WriteAllText(card, "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Dana\r\nEND:VCARD\r\n");

                InMainWindow((form, tree) =>
                {
                    // Focuses the given control, then sends the keys through that control's
                    // non-public ProcessCmdKey with an empty Message. A true result means the
                    // shortcut was handled.
                    void Key(Control control, Keys keys, Control focus)
                    {
                        focus.Focus();
                        Assert.True((bool)Reflect.Call(control, "ProcessCmdKey", new Message(), keys));
                    }
                    void Paste(Folder on)
                    {
                        // Paste acts on the selected folder, so that folder is selected before the
                        // keys go to the folders control with the tree focused.
                        form.Folders.SelectedFolder = on;
                        Key(form.Folders, Keys.Control | Keys.V, tree);
                    }
                    form.Folders.SelectedFolder = inbox;
                    Application.DoEvents();
                    // No row is selected here. The one mail in Inbox must still be copied, as the
                    // check on Sent shows.
                    Key(form.Conversations, Keys.Control | Keys.C, form.Conversations.DataGrid);
                    Paste(sent);
                    // The pasted copy keeps the subject of the mail built by Mail(1, true).
                    Assert.Equal("m1", sent.MailItems.Single().MimeMessage.Subject);
                    // A mail is no vCard: the contacts folder takes nothing of it.
                    Paste(contacts);
                    Assert.Empty(contacts.ContactItems);

                    // Replaces the clipboard with a file drop of the card. The true argument keeps
                    // the data on the clipboard after the process exits.
                    Clipboard.SetDataObject(new DataObject(DataFormats.FileDrop, new[] { card }), true);
                    Paste(contacts);
                    // The pasted card must become the only contact, captioned with its formatted
                    // name.
                    Assert.Equal("Dana", contacts.ContactItems.Single().Caption);
                });
            });
        }
    }
}
