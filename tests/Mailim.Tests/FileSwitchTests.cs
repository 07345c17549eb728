/*
 * Runs the program's command-line switch handling inside a started program and checks the windows
 * it opens, the items it stores and the messages it shows. Each test starts a fresh program with
 * its own data folder, writes input files into it with Write, and passes a switch to Switch, which
 * runs the parser and then one pass of the message loop. Opened finds the open forms of one type,
 * Local finds a special folder of the default local account, and Message returns the message-box
 * text raised by a switch. Windows are closed or disposed before the next switch so the later form
 * counts start from none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Storage.Application;
using MailClient.UI.Controls.Compose;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>The switches that take a file or a URL: /open of an event or a card, /mapisendmail, /url, /import.</summary>
    public class FileSwitchTests
    {
        /// <summary>
        /// Minimal vCard 3.0 with a name and an email. The import test makes a second card from it
        /// by replacing the name and the start of the address.
        /// </summary>
        private const string Card = "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Ann Smith\r\nEMAIL:ann@example.org\r\nEND:VCARD\r\n";

        /// <summary>
        /// Data folder of the program started by Start. Write and the paths in each test use it, so
        /// Start must run first in every test.
        /// </summary>
        private static string data;

        private static void Start()
        {
            data = TestFolders.StartProgram("files");
        }

        private static string Write(string name, string text)
        {
            // Creating the directory allows names with subfolders, such as the in/ files of the
            // import test.
            string file = Path.Combine(data, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// First throws if the default local account has no folder of that special type.
        /// </summary>
        private static Folder Local(SpecialFolderType type) => Program.DataStore.Folders.First(f => f.SpecialType == type && f.Account == Program.AccountManager.DefaultLocalAccount);

        private static void Switch(params string[] args)
        {
            // After the parser returns, DoEvents lets the forms the switch opened finish showing
            // before the test looks for them.
            CmdArgsParser.ProcessCmdArgs(args.ToList(), new DesktopMailClientApplication(), a => { }, false);
            Application.DoEvents();
        }

        private static List<T> Opened<T>() where T : Form => Application.OpenForms.OfType<T>().ToList();

        /// <summary>
        /// Runs the switch through UiThread.AnswerMessageBox and returns its text. The tests search
        /// that text for a file name or an error resource.
        /// </summary>
        private static string Message(params string[] args) => UiThread.AnswerMessageBox(() => Switch(args));

        [Fact]
        public void OpenShowsAnEventFileInTheEventWindowAndPutsACardInTheContacts()
        {
            UiThread.Run(() =>
            {
                Start();
                // The start and end carry a TZID, and the expected Start below has the same hour
                // and minute as the file, so the form is expected to show the time as written.
                string ics = Write("meeting.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:board-1\r\nSUMMARY:Board meeting\r\nLOCATION:Room 7\r\n" +
                    "DTSTART;TZID=Europe/Berlin:20270105T100000\r\nDTEND;TZID=Europe/Berlin:20270105T113000\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
                Switch("/open", ics);
                var form = Opened<formEvent>().Single();
                Assert.Equal("Board meeting", Reflect.Field<TextBox>(form, "text_General_Summary").Text);
                Assert.Equal("Room 7", Reflect.Field<TextBox>(form, "text_General_Location").Text);
                // Start is a non-public instance property, so it is read by reflection.
                Assert.Equal(new DateTime(2027, 1, 5, 10, 0, 0), (DateTime)form.GetType().GetProperty("Start", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                // The event is only shown: it is in no calendar.
                Assert.Empty(UI.UIUtils.GetDefaultFolderCalendar().EventItems);
                form.Dispose();

                // A lone file name of a card: its contact in the default contacts folder.
                Switch(Write("ann.vcf", Card));
                var contact = Local(SpecialFolderType.Contacts).ContactItems.Single();
                Assert.Equal("Ann Smith", contact.Caption);
                Assert.Equal("ann@example.org", contact.PrimaryEmail.Email.Address);

                // A missing file gives a message naming it and opens no event window.
                Assert.Contains("missing.ics", Message("/open", Path.Combine(data, "missing.ics")));
                Assert.Empty(Opened<formEvent>());
            });
        }

        [Fact]
        public void OpenOfAFileThatIsNotAMailShowsTheOpeningError()
        {
            UiThread.Run(() =>
            {
                Start();
                // The fixed seed gives the same 4096 random bytes on every run. The same bytes are
                // written under both the .eml and the .msg extension.
                var bytes = new byte[4096];
                new Random(1).NextBytes(bytes);
                foreach (string file in new[] { Path.Combine(data, "garbage.eml"), Path.Combine(data, "garbage.msg") })
                {
                    File.WriteAllBytes(file, bytes);
                    // The expected text is the resource formatted with the file and an empty
                    // second argument. Contains leaves room for anything the program adds to the
                    // shown message.
                    Assert.Contains(string.Format(MailClient.Resources.UI.Forms.OpeningMessageError, file, ""), Message("/open", file));
                }
                Assert.Empty(Opened<formMail>());
            });
        }

        [Fact]
        public void MapiSendMailOpensTheComposerOnTheFileAndDeletesItWhenClosed()
        {
            UiThread.Run(() =>
            {
                Start();
                // Headers, a blank line, then a plain body. The composer must take the recipient,
                // the subject and the body from it.
                string file = Write("mapi.eml", "To: Bob <bob@example.org>\r\nSubject: Report attached\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nThe quarterly report");
                Switch("/mapisendmail", file);
                var composer = Opened<formSendMail>().Single();
                Assert.Equal(new[] { "bob@example.org" }, Reflect.Field<ControlRecipientsTextBox>(composer, "textTo").MailAddresses.Select(a => a.Address));
                Assert.Equal("Report attached", Reflect.Field<TextBox>(composer, "textSubject").Text);
                var editor = Reflect.Field<MailClient.UI.Controls.controlMessageEditor>(composer, "controlMessageEditor");
                // The editor fills its document asynchronously, so this pumps for up to 10 seconds
                // until the body text appears. The != true test also covers a null DocumentHtml.
                for (var end = DateTime.Now.AddSeconds(10); editor.WebBrowser.DocumentHtml?.Contains("The quarterly report") != true && DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents();
                Assert.Contains("The quarterly report", editor.WebBrowser.DocumentHtml);
                // Closing must dispose the composer and delete the file it was opened on.
                composer.Close();
                Application.DoEvents();
                Assert.True(composer.IsDisposed);
                Assert.False(File.Exists(file));

                // A missing file gives a message naming it and opens no composer.
                Assert.Contains("gone.eml", Message("/mapisendmail", Path.Combine(data, "gone.eml")));
                Assert.Empty(Opened<formSendMail>());
            });
        }

        [Fact]
        public void UrlOpensAMailtoInTheComposerAndAnyOtherInTheSystemBrowser()
        {
            UiThread.Run(() =>
            {
                Start();
                // The subject parameter of the mailto query fills the subject box.
                Switch("/url", "mailto:carol@example.org?subject=Lunch");
                var composer = Opened<formSendMail>().Single();
                Assert.Equal(new[] { "carol@example.org" }, Reflect.Field<ControlRecipientsTextBox>(composer, "textTo").MailAddresses.Select(a => a.Address));
                Assert.Equal("Lunch", Reflect.Field<TextBox>(composer, "textSubject").Text);
                composer.Dispose();

                // The system's opener (xdg-open) here is a script that writes down what it was given.
                TestFolders.WithOpener(record =>
                {
                    Switch("/url", "https://example.org/page?a=1");
                    // Waits up to 10 seconds for the record file without pumping messages. The
                    // extra 200 ms gives the script time to finish writing before the file is
                    // read.
                    for (var end = DateTime.Now.AddSeconds(10); !File.Exists(record) && DateTime.Now < end; Thread.Sleep(50)) { }
                    Thread.Sleep(200);
                    // Trim ignores surrounding whitespace, such as a line end after the URL.
                    Assert.Equal("https://example.org/page?a=1", File.ReadAllText(record).Trim());
                });
                // A non-mailto URL opens no composer.
                Assert.Empty(Opened<formSendMail>());
            });
        }

        [Fact]
        public void ImportPutsTheFilesOfTheSourceIntoTheDefaultFolderOfTheirKind()
        {
            UiThread.Run(() =>
            {
                Start();
                // A folder: its cards imported, the other files left.
                Write("in/one.vcf", Card);
                Write("in/two.vcf", Card.Replace("Ann Smith", "Bob Jones").Replace("ann@", "bob@"));
                Write("in/list.vnt", "BEGIN:VNOTE\r\nVERSION:1.1\r\nSUMMARY:Shopping\r\nBODY:Milk\r\nEND:VNOTE\r\n");
                // The vcf source on a folder imports only its cards, so the .vnt file beside them
                // must not reach the notes folder.
                Switch("/import", "vcf", Path.Combine(data, "in"));
                Assert.Equal(new[] { "Ann Smith", "Bob Jones" }, Local(SpecialFolderType.Contacts).ContactItems.Select(c => c.Caption).OrderBy(c => c));
                Assert.Empty(Local(SpecialFolderType.Notes).NoteItems);

                // A single file is accepted as the source path as well as a folder.
                Switch("/import", "vnt", Path.Combine(data, "in", "list.vnt"));
                Assert.Equal("Shopping", Local(SpecialFolderType.Notes).NoteItems.Single().Title);

                // An iCalendar file's events go to the default calendar.
                Switch("/import", "ics", Write("plan.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:plan-1\r\nSUMMARY:Planning\r\nDTSTART:20270105T090000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
                Assert.Contains(MailClient.UI.UIUtils.GetDefaultFolderCalendar().EventItems, e => e.Summary == "Planning");

                // An unknown source and a missing path are invalid parameters.
                Assert.Contains(MailClient.Resources.UI.Forms.InvalidCommandLineParameter, Message("/import", "csv", Path.Combine(data, "in")));
                Assert.Contains(MailClient.Resources.UI.Forms.InvalidCommandLineParameter, Message("/import", "vcf", Path.Combine(data, "nowhere")));
                Assert.Equal(2, Local(SpecialFolderType.Contacts).ContactItems.Count);
            });
        }
    }
}
