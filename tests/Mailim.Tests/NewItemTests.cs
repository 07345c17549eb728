/*
 * Runs command-line switches through the program's own parser, against a program started under a
 * test data folder, and checks the forms they open and what they keep. Each test starts the
 * program, feeds it one switch, takes the newest open form of the expected type, fills that form's
 * text boxes and presses its buttons. It then starts the program again on the same data location
 * and reads back what was stored. The main-view switches are fed with the main-view flag set, and
 * each main window is closed before the next switch is tried.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.UI;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>/newcontact, /newnote and the main-view switches, from the program's start.</summary>
    public class NewItemTests
    {
        /// <summary>
        /// Calls made after a save pass Program.DataLocation, so the program started again reads
        /// the folder that the previous run wrote.
        /// </summary>
        private static void Start(string data = null)
        {
            TestFolders.StartProgram("newitems", data);
        }

        private static void Switch(string name, bool mainView = false)
        {
            // The parser gets a new application object and a callback that does nothing. DoEvents
            // then lets the form that the switch opened be shown before the test looks for it.
            CmdArgsParser.ProcessCmdArgs(new List<string> { name }, new DesktopMailClientApplication(), a => { }, mainView);
            Application.DoEvents();
        }

        /// <summary>
        /// Last takes the final form of that type in OpenForms, and it throws when none is open,
        /// which fails the test at once.
        /// </summary>
        private static T Opened<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        [Fact]
        public void NewContactSwitchSavesTheContactIntoTheDefaultContactsFolder()
        {
            UiThread.Run(() =>
            {
                Start();
                var contacts = UIUtils.GetDefaultFolderContact();
                Assert.Equal(SpecialFolderType.Contacts, contacts.SpecialType);

                // Cancel keeps nothing.
                Switch("/newcontact");
                var form = Opened<formContact>();
                Reflect.Field<TextBox>(form, "text_Name").Text = "Nobody";
                Reflect.Field<Button>(form, "button_Cancel").PerformClick();
                Assert.True(form.IsDisposed);
                // The contacts folder was taken before the switch, so this checks the same default
                // folder that a save would write to.
                Assert.Empty(contacts.ContactItems);

                Switch("/newcontact");
                form = Opened<formContact>();
                Assert.Equal("New contact", form.Text);
                // The second switch opens a new form, and the name typed into the cancelled one
                // does not carry over to it.
                Assert.Equal("", Reflect.Field<TextBox>(form, "text_Name").Text);
                Reflect.Field<TextBox>(form, "text_Name").Text = "Ann Smith";
                Reflect.Field<TextBox>(form, "text_Email").Text = "ann@example.org";
                Reflect.Field<TextBox>(form, "text_Phone").Text = "+1 555 0100";
                Reflect.Field<Button>(form, "button_Save").PerformClick();
                Assert.True(form.IsDisposed);

                // Kept in the data folder.
                Start(Program.DataLocation);
                // The folder is looked up again after the program is started anew. Single also
                // shows that the cancelled contact was never written.
                var contact = UIUtils.GetDefaultFolderContact().ContactItems.Single();
                Assert.Equal("Ann Smith", contact.Caption);
                Assert.Equal("ann@example.org", contact.PrimaryEmail.Email.Address);
                // The phone number is read back from the contact card's TEL value.
                Assert.Equal("+1 555 0100", contact.Card.GetValue("TEL"));
            });
        }

        [Fact]
        public void NewNoteSwitchSavesTheNoteIntoTheDefaultNotesFolder()
        {
            UiThread.Run(() =>
            {
                Start();
                var notes = UIUtils.GetDefaultFolderNote();
                Assert.Equal(SpecialFolderType.Notes, notes.SpecialType);

                Switch("/newnote");
                var form = Opened<formNote>();
                Assert.Equal("New note", form.Text);
                Assert.Equal("", Reflect.Field<TextBox>(form, "text_Note").Text);
                Reflect.Field<TextBox>(form, "text_Note").Text = "Shopping\r\nMilk, bread";
                Reflect.Field<Button>(form, "button_Save").PerformClick();
                Assert.True(form.IsDisposed);

                Start(Program.DataLocation);
                var note = UIUtils.GetDefaultFolderNote().NoteItems.Single();
                // The title is the first line of the text, and the stored body has the text box's
                // CRLF turned into a bare LF.
                Assert.Equal("Shopping", note.Title);
                Assert.Equal("Shopping\nMilk, bread", note.vNote.Body);
            });
        }

        [Fact]
        public void MainViewSwitchesSelectTheDefaultFolderOfTheirKind()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = UIUtils.GetDefaultFolderInbox();
                // One plain mail and one multipart mail with a part marked as an attachment, so
                // that the attachment view can be told apart from the mail view.
                inbox.MailItems.Add(new MailItem("Subject: plain\r\nMessage-ID: <1@example.org>\r\n\r\nHello"));
                inbox.MailItems.Add(new MailItem("Subject: with file\r\nMessage-ID: <2@example.org>\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=b\r\n\r\n"
                    + "--b\r\nContent-Type: text/plain\r\n\r\nSee the file\r\n--b\r\nContent-Type: text/plain; name=a.txt\r\nContent-Disposition: attachment; filename=a.txt\r\n\r\nData\r\n--b--\r\n"));
                // Each entry gives a switch, the special folder the main window must select for
                // it, and the sorted subjects its list must show. The empty arrays mean the other
                // default folders show no conversation rows.
                var views = new (string Switch, SpecialFolderType Folder, string[] Subjects)[]
                {
                    ("/mainmail", SpecialFolderType.Inbox, new[] { "plain", "with file" }),
                    ("/maincalendar", SpecialFolderType.Calendar, new string[0]),
                    ("/maincontact", SpecialFolderType.Contacts, new string[0]),
                    ("/maintask", SpecialFolderType.Tasks, new string[0]),
                    ("/mainnote", SpecialFolderType.Notes, new string[0]),
                    ("/mainattachment", SpecialFolderType.Inbox, new[] { "with file" })
                };
                foreach (var view in views)
                {
                    Switch(view.Switch, true);
                    var main = Opened<formMain>();
                    try
                    {
                        Assert.Equal(view.Folder, main.Folders.SelectedFolder.SpecialType);
                        // Subjects are read from each row's Tag as a conversation and then sorted,
                        // so the check does not depend on the grid's own order.
                        var rows = main.Conversations.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => ((ConversationItem)r.Tag).Subject).OrderBy(s => s);
                        Assert.Equal(view.Subjects, rows);
                    }
                    finally
                    {
                        // The window is closed in finally so that a failed check does not leave a
                        // main window that Opened would pick up on the next pass.
                        main.Close();
                    }
                }

                // /mainchat: the chat view (empty without a chat account) in place of the list, until a folder is chosen in the tree.
                Switch("/mainchat", true);
                var window = Opened<formMain>();
                Assert.True(window.ChatView.Visible);
                Assert.False(window.Conversations.Visible);
                window.Folders.SelectedFolder = UIUtils.GetDefaultFolderNote();
                Assert.False(window.ChatView.Visible);
                Assert.True(window.Conversations.Visible);
                window.Close();
            });
        }
    }
}
