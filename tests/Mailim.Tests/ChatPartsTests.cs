/*
 * Tests chat controls on the UI thread: the typing label, the editor-height debouncer, the
 * file-transfer panel (progress, speed, file name and stop button), the colon emoji suggestions
 * and the account balloon. Timers and updates from other threads only run while the message loop
 * does, so PumpUntil keeps the loop going until a condition holds. Private fields and methods are
 * reached by name through Reflect, so renaming any of them breaks these tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts.IM;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Storage.Application.Contact;
using MailClient.UI.Controls;
using MailClient.UI.Controls.Chat;
using MailClient.UI.Controls.DetailControls;
using MailClient.VObject;
using Xunit;

namespace MailClient.Tests
{
    public class ChatPartsTests
    {
        /// <summary>
        /// Processes window messages every 5 ms until done returns true or 5 seconds pass. On
        /// timeout it returns quietly, and the assertion after it reports the failure.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < until; Thread.Sleep(5))
                Application.DoEvents();
        }

        [Fact]
        public void TypingLabelNamesWhoIsTypingAndTheDebouncerAppliesTheLastHeight()
        {
            UiThread.Run(() =>
            {
                var label = new LabelEx();
                var typing = new ControlTypingLabel(label);
                // Builds a contact from a minimal vCard 3.0 that holds only a formatted name.
                ContactItem Person(string name) => new ContactItem(VCard.ParseCards($"BEGIN:VCARD\r\nVERSION:3.0\r\nFN:{name}\r\nEND:VCARD\r\n").Single());
                var (ann, bob) = (Person("Ann"), Person("Bob"));
                typing.AddTypingUser(ann);
                Assert.Equal("Ann is typing", label.Text);
                typing.AddTypingUser(bob);
                // Adding Ann a second time adds no second entry, and the names stay in the order
                // they were first added.
                typing.AddTypingUser(ann);
                Assert.Equal("Ann, Bob are typing", label.Text);
                typing.RemoveTypingUser(ann);
                typing.RemoveTypingUser(bob);
                Assert.Equal(string.Empty, label.Text);

                var editor = new controlMessageEditor { Height = 10 };
                using var debouncer = new TextMessageDebouncer(editor);
                // Two heights are set in a row. Neither is applied at once, and only the last one,
                // 70, reaches the editor once the message loop runs.
                debouncer.PendingHeight = 40;
                debouncer.PendingHeight = 70;
                Assert.Equal(10, editor.Height);
                PumpUntil(() => editor.Height != 10);
                Assert.Equal(70, editor.Height);
            });
        }

        /// <summary>Gives its first bytes at once, then nothing until the read is canceled.</summary>
        private class StallingStream : MemoryStream
        {
            /// <summary>
            /// The reads first return this zeroed buffer of the given length.
            /// </summary>
            public StallingStream(int length) : base(new byte[length]) { }

            public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                // Reads come from the buffer, perhaps over several calls, until Position reaches
                // Length. After that a read waits until its token is canceled and then ends with a
                // TaskCanceledException.
                if (Position < Length)
                    return Read(buffer, offset, count);
                await Task.Delay(Timeout.Infinite, cancellationToken);
                return 0;
            }
        }

        [Fact]
        public void FileTransferPanelShowsProgressAndSpeedAndStopStopsTheTransfer()
        {
            UiThread.Run(() =>
            {
                string target = Path.Combine(Path.GetTempPath(), "transfer-" + Guid.NewGuid() + ".pdf");
                // The transfer expects 300000 bytes but the stream gives only 100000. Progress
                // therefore stops at 100000 / 300000 = 33%, and the transfer stays Sending.
                var transfer = new IMFileTransfer(null, "report.pdf", target, 300000, FileTransferDirection.Incoming, "1", null, null, null);
                using var form = new Form();
                var panel = new ControlIMFileTransferPanel(transfer);
                form.Controls.Add(panel);
                form.Show();
                using var file = File.Create(target);
                // The copy runs off the UI thread so that PumpUntil can keep processing the
                // panel's updates.
                var copy = Task.Run(() => transfer.CopyAsync(new StallingStream(100000), file));
                var progressBar = Reflect.Field<ProgressBar>(panel, "progressBar");
                PumpUntil(() => progressBar.Value == 33);
                Assert.Equal(IMFileTransfer.FileTransferState.Sending, transfer.State);
                Assert.Equal(33, progressBar.Value);
                // A speed above zero and a remaining time other than MinValue show that the panel
                // computed both from the bytes received so far.
                Assert.True(Reflect.Field<double>(panel, "speed") > 0);
                Assert.NotEqual(TimeSpan.MinValue, Reflect.Field<TimeSpan>(panel, "remainingTime"));
                // The file's name is drawn above the progress bar.
                var table = Reflect.Field<TableLayoutPanel>(panel, "tableLayoutPanel");
                using (var shot = new Bitmap(table.Width, table.Height))
                {
                    table.DrawToBitmap(shot, new Rectangle(Point.Empty, table.Size));
                    // The top-right pixel is taken as the background. Some pixel in the left half,
                    // between row 2 and the row just above the progress bar, must differ from it.
                    var background = shot.GetPixel(table.Width - 1, 0);
                    Assert.Contains(Enumerable.Range(0, table.Width / 2), x => Enumerable.Range(2, progressBar.Top - 2).Any(y => shot.GetPixel(x, y) != background));
                }

                var stop = Reflect.Field<ControlToolStripButton>(panel, "toolStripLookButtonStop");
                // Calls OnClick through Reflect, as a click would.
                Reflect.Call(stop, "OnClick", EventArgs.Empty);
                // Stop must cancel the stalled read. The copy task then ends within 5 seconds, the
                // transfer ends Canceled and the stop button is hidden.
                Assert.True(copy.Wait(5000));
                Assert.Equal(IMFileTransfer.FileTransferState.Canceled, transfer.State);
                Assert.False(stop.Visible);
                form.Close();
            });
        }

        [Fact]
        public void ColonEmojiOffersAtMostTenMatchesInTheCodesOrder()
        {
            UiThread.Run(() =>
            {
                using var form = new Form();
                var editor = new HtmlEditorControl.HtmlEditorBrowser { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                using var helper = new ChatColonEmojiPopupWindowHelper(null) { Browser = editor };
                // As the editor's page tells of ":smi" being typed.
                var message = Xilium.CefGlue.CefProcessMessage.Create("Suggestion");
                // Argument 0 names the kind of suggestion, and argument 1 is the text typed after
                // the colon.
                message.Arguments.SetString(0, "Colon");
                message.Arguments.SetString(1, "smi");
                editor.Browser.GetMainFrame().SendProcessMessage(Xilium.CefGlue.CefProcessId.Browser, message);

                // More than ten emoji have a word that begins with smi, so the limit of ten is
                // really exercised.
                var matches = MailClient.Emoji.EmojiList.All.Count(e => e.Name.Split('_').Any(w => w.StartsWith("smi")));
                Assert.True(matches > 10);
                Assert.Equal(10, helper.Suggestions.Count);
                Assert.All(helper.Suggestions, e => Assert.Contains("smi", e.Name));
                // Higher Priority comes first, and ties are ordered by display text in
                // current-culture order; that puts :smile: first.
                Assert.Equal(helper.Suggestions.OrderByDescending(e => e.Priority).ThenBy(e => e.ToString(), StringComparer.CurrentCulture), helper.Suggestions);
                Assert.Equal(":smile:", helper.Suggestions[0].ToString());
                // Once it has matches, the popup is shown.
                Assert.True(helper.Visible);
                form.Close();
            });
        }

        [Fact]
        public void AccountBalloonShowsTheConnectionFailedCaptionAndTheText()
        {
            UiThread.Run(() =>
            {
                using var balloon = new ControlBalloonAccountDetail();
                // A string value becomes the text, shown under the fixed caption Connection
                // failed.
                balloon.SetValue("The server imap.example.org did not answer.");
                Assert.Equal("Connection failed", balloon.Caption);
                Assert.Equal("The server imap.example.org did not answer.", balloon.Text);
                // A value that is not a string clears the text.
                balloon.SetValue(42);
                Assert.Equal(string.Empty, balloon.Text);
            });
        }
    }
}
