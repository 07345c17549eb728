/*
 * Exercises shared Windows Forms pieces against a fresh data folder: toolbar layouts saved and
 * loaded, group order and overflow in ControlToolStrip, categories read from disk and toggled on a
 * mail, the folder picker, pasting files into an attachment strip, and the progress window's
 * outcome. Start prepares each run with a unique folder seeded with a categories file, then points
 * Program.Initialize at it through /dblocation, so runs never share categories or stores. The
 * bodies run inside UiThread.Run because they create forms and controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Categories;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.UI.Controls;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    public class CommonUITests
    {
        /// <summary>
        /// The invoke form is created only when none exists yet, so repeated starts in one process
        /// reuse it. The Guid in the folder name keeps each run's data apart.
        /// </summary>
        private static string Start()
        {
            TestFolders.Use();
            if (Marshalling.InvokeForm == null)
                Marshalling.CreateInvokeForm();
            string dataFolder = Path.Combine(TestFolders.Root, "commonui-" + Guid.NewGuid());
            Directory.CreateDirectory(dataFolder);
            // The seeded file holds two categories: "work", with a display name, a ParentTypes
            // value and a shortcut, and "trip", with only a ParentTypes value. The category test
            // reads exactly these values back.
            File.WriteAllText(Path.Combine(dataFolder, CategoryManager.FileName),
                "[{\"Name\":\"work\",\"DisplayName\":\"Work\",\"ParentTypes\":1,\"Shortcut\":131121},{\"Name\":\"trip\",\"ParentTypes\":4}]");
            Program.Initialize(new[] { "/dblocation", dataFolder });
            return dataFolder;
        }

        /// <summary>
        /// Every button joins the "format" group except one named "custom", which joins
        /// "customize", the group that the loader and strip tests treat separately.
        /// </summary>
        private static ControlToolStrip Strip(params string[] names)
        {
            var strip = new ControlToolStrip { Width = 1000 };
            foreach (var name in names)
                strip.Items.Add(new ControlToolStripButton { Name = name, Text = name, GroupKey = name == "custom" ? "customize" : "format" });
            return strip;
        }

        [Fact]
        public void ToolbarLayoutIsSavedAndComesBackWithRemovedButtonsWhereTheLoaderSays()
        {
            UiThread.Run(() =>
            {
                Start();
                string key = "strip-" + Guid.NewGuid();
                var strip = Strip("a", "b", "c", "custom");
                // The loader is attached before any change, and Save stores the current order and
                // positions under a fresh key, so layouts saved by other runs cannot leak in.
                var loader = new ToolStripItemsLoader { ToolStrip = strip, SettingsKey = key, IgnoredGroups = "customize" };
                // Moving "c" to the front, taking "b" off and putting "custom" on the right give
                // three separate things to restore.
                strip.Items.Insert(0, strip.Items.First(i => i.Name == "c"));
                strip.Items.First(i => i.Name == "b").Position = ToolStripItemPosition.None;
                strip.Items.First(i => i.Name == "custom").Position = ToolStripItemPosition.Right;
                loader.Save();

                var again = Strip("a", "b", "c", "custom");
                // A new strip in default order loads the layout: the order c, a, b, custom comes
                // back and "b" stays off, but "custom", being in the ignored "customize" group,
                // comes back Left rather than the saved Right.
                new ToolStripItemsLoader { ToolStrip = again, SettingsKey = key, IgnoredGroups = "customize" }.Load();
                Assert.Equal(new[] { "c", "a", "b", "custom" }, again.Items.Select(i => i.Name));
                Assert.Equal(ToolStripItemPosition.None, again.Items.First(i => i.Name == "b").Position);
                Assert.Equal(ToolStripItemPosition.Left, again.Items.First(i => i.Name == "custom").Position);

                var overflow = Strip("a", "b", "c", "custom");
                // With no ignored groups but HiddenItemPosition set to Overflow, the removed "b"
                // is put in the overflow instead of staying at None.
                new ToolStripItemsLoader { ToolStrip = overflow, SettingsKey = key, HiddenItemPosition = ToolStripItemPosition.Overflow }.Load();
                Assert.Equal(ToolStripItemPosition.Overflow, overflow.Items.First(i => i.Name == "b").Position);
            });
        }

        [Fact]
        public void StripOrdersItsGroupsAndHidesWhatDoesNotFitOrIsTakenOff()
        {
            UiThread.Run(() =>
            {
                // The strip sits in a shown form so that it has a handle and is laid out.
                using var form = new Form();
                var strip = Strip("a", "b", "custom");
                form.Controls.Add(strip);
                form.Show();
                // Adding the "customize" group and refreshing puts "custom" ahead of the "format"
                // buttons "a" and "b".
                strip.ItemGroups.Add(new ToolStripItemGroup { GroupName = "customize" });
                strip.RefreshGroups();
                Assert.Equal(new[] { "custom", "a", "b" }, strip.Items.Select(i => i.Name));

                // Position None and Visibility Disabled both hide a button, leaving only "custom"
                // visible.
                strip.Items.First(i => i.Name == "a").Position = ToolStripItemPosition.None;
                strip.Items.First(i => i.Name == "b").Visibility = ToolStripItemVisibility.Disabled;
                Assert.Equal(new[] { "custom" }, strip.Items.Where(i => i.Visible).Select(i => i.Name));

                // At 40 pixels the three buttons cannot all fit, so after layout fewer than three
                // are visible and the strip's "more" button shows.
                strip.Width = 40;
                strip.Items.First(i => i.Name == "a").Position = ToolStripItemPosition.Left;
                strip.Items.First(i => i.Name == "b").Visibility = ToolStripItemVisibility.Visible;
                strip.PerformLayout();
                Assert.True(strip.Items.Count(i => i.Visible) < 3);
                Assert.Contains(strip.Controls.OfType<ControlToolStripButton>(), b => strip.IsMoreButton(b) && b.Visible);
                form.Close();
            });
        }

        [Fact]
        public void CategoriesComeFromTheDataFolderAndTheTagButtonPutsAMailInAndOut()
        {
            UiThread.Run(() =>
            {
                Start();
                // Only "work" has a shortcut in the seeded file, so the Control+D1 lookup is
                // expected to find it and Control+D2 finds nothing. ToString gives the display
                // name.
                var work = Program.CategoryManager.GetCategory(Keys.Control | Keys.D1);
                Assert.Equal("Work", work.ToString());
                Assert.True(work.ParentTypes.HasFlag(ItemType.Mail));
                Assert.Null(Program.CategoryManager.GetCategory(Keys.Control | Keys.D2));
                // Categories keep their file order, so Last is "trip".
                Assert.Equal(ItemType.Event, Program.CategoryManager.Categories.Last().ParentTypes);

                // The mail is built from raw text: headers, a blank line, then the body.
                var mail = new MailItem("Subject: hi\r\nMessage-ID: <c1@example.org>\r\n\r\nHello");
                var tag = new ToolStripSelectCategory();
                tag.SetSource(mail, ItemType.Mail, null);
                // Toggling the same category twice first adds it and then removes it; the mail
                // stores the category's Name, not its display name.
                tag.ToggleCategory(work);
                Assert.Equal(new[] { "work" }, mail.CategoryNames);
                tag.ToggleCategory(work);
                Assert.Empty(mail.CategoryNames);
            });
        }

        [Fact]
        public void FolderDialogOffersOnlyWritableFoldersOfTheKindAndKeepsTheLastMailFolder()
        {
            UiThread.Run(() =>
            {
                Start();
                var local = Program.AccountManager.DefaultLocalAccount;
                var inbox = local.FolderCache.GetSpecialFolder(SpecialFolderType.Inbox, true);
                var contacts = local.FolderCache.GetSpecialFolder(SpecialFolderType.Contacts, true);
                // The dialog is opened for mail folders with the inbox preselected; each tree node
                // holds its folder in Tag.
                using var dialog = new formSelectFolder(inbox, FolderType.Mail, false, false);
                dialog.Show();
                var tree = Reflect.Field<TreeView>(dialog, "tree");
                // Local recursive function that flattens the tree so that folders at any depth are
                // checked.
                System.Collections.Generic.IEnumerable<TreeNode> all(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
                Assert.Same(inbox, tree.SelectedNode.Tag);
                // The contacts folder, which is not a mail folder, must not appear anywhere in the
                // tree.
                Assert.DoesNotContain(all(tree.Nodes), n => n.Tag == contacts);
                // Closing with OK sets SelectedFolder and also the static LastSelectedMailFolder,
                // which stays set after the dialog is gone.
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
                Assert.Same(inbox, dialog.SelectedFolder);
                Assert.Same(inbox, formSelectFolder.LastSelectedMailFolder);
            });
        }

        [Fact]
        public void AttachmentStripTakesPastedFilesOnly()
        {
            UiThread.Run(() =>
            {
                string file = Path.Combine(TestFolders.Root, "note-" + Guid.NewGuid() + ".txt");
                Directory.CreateDirectory(TestFolders.Root);
                File.WriteAllText(file, "some text");
                using var strip = new ControlAttachmentsNonMail();
                // Plain text is refused and adds nothing; only a FileDrop list of paths is taken.
                Assert.False(strip.PasteFromDataObject(new DataObject(DataFormats.Text, "plain")));
                Assert.False(strip.HasItems);
                var files = new DataObject();
                files.SetData(DataFormats.FileDrop, new[] { file });
                Assert.True(strip.PasteFromDataObject(files));
                // The attachment keeps the file's name, and its content stream yields the file's
                // text.
                var attachment = Assert.Single(strip.Attachments);
                Assert.Equal(Path.GetFileName(file), attachment.Filename);
                using var reader = new StreamReader(attachment.ContentStream);
                Assert.Equal("some text", reader.ReadToEnd());
            });
        }

        [Fact]
        public void ProgressWindowTellsWhetherTheWorkWasCancelled()
        {
            UiThread.Run(() =>
            {
                // The first form's delegate only sets the cancel flag, and Cancelled reads true.
                // The second, async, reports half-way and then completion, and Cancelled reads
                // false.
                using (var cancelled = new formProgress("work", (owner, worker, e, token) => e.Cancel = true, true))
                {
                    cancelled.ShowDialog();
                    Assert.True(cancelled.Cancelled);
                }
                // reported starts at -1, so the later assert shows that the delegate ran through
                // its ReportProgress call.
                int reported = -1;
                using (var done = new formProgress("work", async (owner, reporter, token) => { reporter.ReportProgress(50, "half"); reported = 50; await Task.Yield(); reporter.ReportCompleted(); }))
                {
                    done.ShowDialog();
                    Assert.False(done.Cancelled);
                    Assert.Equal(50, reported);
                }
            });
        }

        [Fact]
        public void ProgressWindowClosesAfterTheErrorItsWorkReported()
        {
            UiThread.Run(() =>
            {
                // A progress of -1 with a message is handled as an error: the message appears in a
                // box, and once that box is answered the form is disposed or hidden.
                using var form = new formProgress("work", (owner, worker, e, token) => worker.ReportProgress(-1, "no such folder"), true);
                Assert.Contains("no such folder", UiThread.AnswerMessageBox(form.Show));
                Assert.True(form.IsDisposed || !form.Visible);
            });
        }
    }
}
