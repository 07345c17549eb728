/*
 * Tests the /subscribe switch, passed through CmdArgsParser as if it came from the command line. A
 * calendar URL becomes a WebCal account with one calendar folder read from that URL. That account
 * must survive restarts and appear in the main window's folder tree. Refusals are checked too: a
 * subscription beyond the allowed account count shows its dialog and leaves the stored JSON
 * untouched. A missing file, a malformed URL or a missing argument shows an error and adds no
 * account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Protocols.WebCal;
using MailClient.Storage.Application;
using MailClient.UI.Controls.Folders;
using MailClient.UI.Forms;
using Xunit;
using TreeNode = MailClient.Common.UI.Controls.ControlTreeView.TreeNode;

namespace MailClient.Tests
{
    /// <summary>/subscribe: a calendar URL becomes a WebCal subscription, read from the URL.</summary>
    public class SubscribeTests
    {
        /// <summary>The tests' calendar (WebCal/calendar.ics), served by the HTTP server .ci/test starts.</summary>
        private static string CalendarUrl
        {
            get
            {
                // Fails the test instead of returning null when the variable is unset.
                string url = Environment.GetEnvironmentVariable("MAILIM_WEBCAL_URL");
                Assert.False(string.IsNullOrEmpty(url), "MAILIM_WEBCAL_URL names the calendar of the HTTP server (.ci/test starts it)");
                return url;
            }
        }

        private static string Start(string data = null)
        {
            return TestFolders.StartProgram("subscribe", data);
        }

        /// <summary>
        /// Each call uses a new DesktopMailClientApplication and an empty callback, with false as
        /// the last argument.
        /// </summary>
        private static void Switch(params string[] args) => CmdArgsParser.ProcessCmdArgs(args.ToList(), new DesktopMailClientApplication(), a => { }, false);

        [Fact]
        public void SubscribeAddsTheCalendarAsAWebCalAccountWithItsEventsKeptAcrossRestarts()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                Switch("/subscribe", CalendarUrl.Replace("http://", "webcal://"));
                // Pass 0 checks the new subscription, and pass 1 repeats the same checks after
                // Start(data) reopens the data folder.
                for (int run = 0; run < 2; run++)
                {
                    var account = Assert.Single(Program.AccountManager.Accounts.OfType<WebCalAccount>());
                    Assert.True(account.Online);
                    Assert.Equal("Team holidays", account.Configuration.AccountName);
                    Assert.Equal(CalendarUrl, ((WebCalAccountConfiguration)account.Configuration).Url);
                    var folder = Assert.Single(account.FolderCache.Folders);
                    Assert.Equal((ItemType.Event, SpecialFolderType.Calendar), (folder.Type, folder.SpecialType));
                    // The events must come back in order, and the second one's location and UTC
                    // start are checked too.
                    Assert.Equal(new[] { "Christmas Day", "Year-end party" }, folder.EventItems.Select(e => e.Summary));
                    Assert.Equal("Main hall", folder.EventItems[1].Location);
                    Assert.Equal(new DateTime(2026, 12, 31, 18, 0, 0, DateTimeKind.Utc), folder.EventItems[1].StartUTC);

                    // The main window shows it under its account, beside the local calendar.
                    using (var main = new formMain())
                    {
                        main.Show();
                        // DoEvents lets the shown form fill its folder tree before the tree is
                        // read by reflection.
                        Application.DoEvents();
                        var tree = Reflect.Field<controlFolders>(main, "folders").TreeView;
                        // Exactly one root node must belong to the WebCal account, and its only
                        // child must be the calendar folder.
                        var root = tree.Nodes.OfType<RootFolderTreeNode>().Single(r => r.Folder.Account == account);
                        Assert.Equal("Team holidays", root.Folder.DisplayName);
                        Assert.Equal(folder, ((FolderTreeNode)root.Nodes.Cast<TreeNode>().Single()).Folder);
                        main.Close();
                    }

                    // Started again on the same data folder: the subscription is read again.
                    Start(data);
                }
            });
        }

        [Fact]
        public void ASubscriptionPastTheLicencesAccountCountIsRefusedWithItsDialogAndAddsNothing()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                Switch("/subscribe", CalendarUrl);
                // The same URL is accepted twice, giving two accounts, so duplicates are not
                // refused. The third call below is the one past the count.
                Switch("/subscribe", CalendarUrl);
                string[] files = { Path.Combine(data, "accounts.json"), Path.Combine(data, "store", "folders.json") };
                // The file contents are captured here so the test can show that the refusal writes
                // nothing.
                var kept = files.Select(File.ReadAllText).ToList();

                // The captions of the dialogs closed during the call must be exactly one, the
                // restricted-feature title.
                var captions = UiThread.CloseDialogsDuring(() => Switch("/subscribe", CalendarUrl));

                Assert.Equal(new[] { MailClient.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle }, captions);
                Assert.Equal(2, Program.AccountManager.Accounts.OfType<WebCalAccount>().Count(a => a.Online));
                Assert.Equal(kept, files.Select(File.ReadAllText));
            });
        }

        [Fact]
        public void AnUnreadableUrlOrAMissingOneIsToldAndSubscribesNothing()
        {
            UiThread.Run(() =>
            {
                Start();
                // A URL whose file does not exist and text that is no URL at all must each bring a
                // download error that names the URL.
                foreach (string url in new[] { CalendarUrl.Replace("calendar.ics", "missing.ics"), "not a url" })
                {
                    string text = UiThread.AnswerMessageBox(() => Switch("/subscribe", url));
                    Assert.Contains(MailClient.Resources.UI.Forms.ErrorOccurredDuringDownloading, text);
                    Assert.Contains(url, text);
                }
                // With no URL, the switch reports an invalid command line parameter.
                Assert.Contains(MailClient.Resources.UI.Forms.InvalidCommandLineParameter, UiThread.AnswerMessageBox(() => Switch("/subscribe")));
                Assert.Empty(Program.AccountManager.Accounts.OfType<WebCalAccount>());
                // The stored accounts file is checked as well as the live account list.
                Assert.DoesNotContain("WebCal", File.ReadAllText(Path.Combine(Program.DataLocation, "accounts.json")));
            });
        }
    }
}
