/*
 * Checks CmdArgsParser.ProcessCmdArgs by handing it a fake application that logs each call, then
 * comparing that log with the calls each command line should produce; it also checks the list
 * helpers that read switch values. Process logs the parser's hook as "before" in the same list, so
 * each expected sequence shows both whether the hook ran and that it came ahead of the application
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Interop.MailClientApplication;
using MailClient.UI;
using Xunit;

namespace MailClient.Tests
{
    public class CmdArgsParserTests
    {
        /// <summary>
        /// Every interface call appends its name and arguments to Calls, so one sequence comparison
        /// checks both which calls were made and their order.
        /// </summary>
        private class RecordingApplication : IMailClientApplication
        {
            public readonly List<string> Calls = new List<string>();
            public void NewMessage(string to) => Calls.Add("NewMessage " + to);
            public void OpenUrl(string url) => Calls.Add("OpenUrl " + url);
            public void Subscribe(string url) => Calls.Add("Subscribe " + url);
            public void OpenFile(string fileName) => Calls.Add("OpenFile " + fileName);
            public void MapiSendMail(string fileName) => Calls.Add("MapiSendMail " + fileName);
            public void NewEvent() => Calls.Add("NewEvent");
            public void NewTask() => Calls.Add("NewTask");
            public void NewContact() => Calls.Add("NewContact");
            public void NewNote() => Calls.Add("NewNote");
            public void NewChatMessage() => Calls.Add("NewChatMessage");
            public void NewFormMain(UIElement startupUI) => Calls.Add("NewFormMain " + startupUI);
            public void Import(string source, string path) => Calls.Add("Import " + source + " " + path);
        }

        /// <summary>
        /// The hook's argument is ignored; only the fact and the order of its call are recorded.
        /// The returned bool says whether the parser took the command line.
        /// </summary>
        private static bool Process(RecordingApplication app, bool mainFormUI, params string[] args)
        {
            return CmdArgsParser.ProcessCmdArgs(args.ToList(), app, a => app.Calls.Add("before"), mainFormUI);
        }

        [Fact]
        public void MailUrlOpensANewMessageToTheAddress()
        {
            var app = new RecordingApplication();
            Assert.True(Process(app, false, "/mailurl", "mailto:a@b.c"));
            Assert.Equal(new[] { "before", "NewMessage a@b.c" }, app.Calls);
        }

        [Fact]
        public void SwitchesFollowTheirPriorityAndImportSkipsTheBeforeHook()
        {
            var app = new RecordingApplication();
            // Given both the new-task switch and /url, only OpenUrl is called, so /url takes
            // priority.
            Assert.True(Process(app, false, Win7TaskbarUtils.NewTaskParameter, "/url", "http://x"));
            Assert.Equal(new[] { "before", "OpenUrl http://x" }, app.Calls);

            app.Calls.Clear();
            // /import reads two values, source then path, and calls Import with no "before" entry.
            Assert.True(Process(app, false, "/import", "eml", "/tmp/a.eml"));
            Assert.Equal(new[] { "Import eml /tmp/a.eml" }, app.Calls);

            app.Calls.Clear();
            // While mainFormUI is false the chat switch is declined and logs nothing, so Calls
            // holds only the second run's entries.
            Assert.False(Process(app, false, Win7TaskbarUtils.NewMainFormChatParameter));
            Assert.True(Process(app, true, Win7TaskbarUtils.NewMainFormChatParameter));
            Assert.Equal(new[] { "before", "NewFormMain Chat" }, app.Calls);
        }

        [Fact]
        public void MissingValueShowsTheInvalidParameterMessageAndCallsNothing()
        {
            UiThread.Run(() =>
            {
                var app = new RecordingApplication();
                bool handled = false;
                var dialogs = UiThread.CloseDialogsDuring(() => handled = Process(app, false, "/open"));

                Assert.True(handled);
                Assert.Empty(app.Calls);
                Assert.NotEmpty(dialogs);
            });
        }

        [Fact]
        public void ValueForKeyTreatsAFollowingSwitchAsMissing()
        {
            // Keys match regardless of case. GetValueForKey counts the following "/other" as a
            // switch and returns the default, while GetPathForKey accepts it as the path.
            var args = new List<string> { "/DBLocation", "/other" };
            Assert.Equal("def", args.GetValueForKey("/dblocation", "def"));
            Assert.Equal("/other", args.GetPathForKey("/dblocation"));
            Assert.Null(new List<string>().GetFullPathForKey("/dblocation"));
        }
    }
}
