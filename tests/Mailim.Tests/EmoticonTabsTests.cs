/*
 * Drives the emoticon picker inside a real form on the UI thread and checks what its browser page
 * lists and what it reports when an item is picked. WithPicker starts the program against a given
 * GIF search server and hosts the picker. It hands each test two probes: one reads the img sources
 * out of the page HTML, the other sends the page's click message to the browser and returns the
 * last ItemSelected event. PumpUntil keeps the message loop running while results load, because
 * they arrive asynchronously.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.UI.Controls.Emoticons;
using Xilium.CefGlue;
using Xunit;

namespace MailClient.Tests
{
    public class EmoticonTabsTests
    {
        /// <summary>On the UI thread: a shown picker, the items it reports picked, and its page's images.</summary>
        private static void WithPicker(string gifServer, Action<ControlEmoticonTabs, Func<string[]>, Func<string, string, ItemSelectedEventArgs>> act)
        {
            TestFolders.StartProgram("emoticons");
            // Set before the picker below is constructed, so the picker's tabs find this server in
            // the settings when they are built.
            Program.Settings.GifSearchServer = gifServer;
            using var form = new Form { Width = 700, Height = 500 };
            var picker = new ControlEmoticonTabs { Dock = DockStyle.Fill };
            form.Controls.Add(picker);
            form.Show();
            // Holds the most recent ItemSelected event. pick returns it, so a click that raises no
            // event gives null, or the previous pick.
            ItemSelectedEventArgs picked = null;
            picker.ItemSelected += (sender, e) => picked = e;
            // Takes the src of every single-quoted img tag in the current page HTML. The result is
            // an empty array while the WebView or its HTML is not there yet.
            string[] images() => Regex.Matches(picker.Browser.WebView?.MainFrame.Html ?? "", "<img src='([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // As the page's function sends it when an item is clicked.
            ItemSelectedEventArgs pick(string function, string url)
            {
                var message = CefProcessMessage.Create("FunctionCallback");
                message.Arguments.SetString(0, function);
                message.Arguments.SetString(1, url);
                // The message goes to the browser process by the same route the page's script
                // uses. picked is read straight afterwards, so the picker must raise ItemSelected
                // while handling the message for pick to see it.
                picker.Browser.Browser.GetMainFrame().SendProcessMessage(CefProcessId.Browser, message);
                return picked;
            }
            act(picker, images, pick);
            form.Close();
        }

        private static void PumpUntil(Func<bool> done, int seconds = 10)
        {
            // Sleeps 10 ms between passes and gives up silently at the deadline, so the caller's
            // assert reports the outcome. When done is always false, it simply pumps for the whole
            // time given.
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
        }

        [Fact]
        public void GifSearchListsTheResultsAndPickingOneGivesItsImage()
        {
            string server = Environment.GetEnvironmentVariable("MAILIM_GIF_SERVER");
            Assert.False(string.IsNullOrEmpty(server), "MAILIM_GIF_SERVER names the GIF search stand-in (.ci/test starts it).");
            UiThread.Run(() => WithPicker(server, (picker, images, pick) =>
            {
                // With no search text the tab lists four results. The counts 4 and 2 depend on
                // what the configured server answers.
                PumpUntil(() => images().Length == 4);
                Assert.Equal(4, images().Length);
                picker.ActiveTab.SetSearch("hello");
                PumpUntil(() => images().Length == 2);
                // The list shows the tiny variants. Picking passes the full-size URL, and the
                // picker returns it as the inserted HTML.
                Assert.Equal(new[] { server + "media/1-tiny.gif", server + "media/2-tiny.gif" }, images());
                var picked = pick("gifSelected", server + "media/2.gif");
                Assert.Equal(ItemKind.Gif, picked.Kind);
                Assert.Equal($"<img src='{server}media/2.gif' />", picked.ItemHtml);
                // Clearing the search brings back the initial list of four.
                picker.ActiveTab.SetSearch("");
                PumpUntil(() => images().Length == 4);
                Assert.Equal(4, images().Length);
            }));

            // A service that can't be reached: nothing is shown, and no error.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            UiThread.Run(() => WithPicker($"http://127.0.0.1:{closedPort}/", (picker, images, pick) =>
            {
                // Nothing to wait for, so this pumps the full two seconds, giving the refused
                // request time to finish.
                PumpUntil(() => false, 2);
                Assert.Empty(images());
                Assert.False(picker.ControlWaitingVisible);
            }));
        }

        [Fact]
        public void StickerTabListsTheStickersAndPickingOneGivesItsHtml()
        {
            UiThread.Run(() => WithPicker(Environment.GetEnvironmentVariable("MAILIM_GIF_SERVER"), (picker, images, pick) =>
            {
                // Switching tabs must render the sticker page immediately: the images are read
                // below without pumping. They must match every sticker's image-protocol URL, in
                // the manager's order.
                picker.ActiveTab = picker.Tabs.OfType<TabStickers>().Single();
                Assert.Equal(Program.StickersManager.AllStickers.Select(s => InternetProtocol.ImageProtocol.GetImageUrl(s, default)), images());
                Assert.Equal(3, images().Length);
                var picked = pick("stickerSelected", images()[0]);
                Assert.Equal(ItemKind.Sticker, picked.Kind);
                // Sticker HTML uses double quotes and no space before the slash, unlike the GIF
                // HTML above.
                Assert.Equal($"<img src=\"{images()[0]}\"/>", picked.ItemHtml);
            }));
        }
    }
}
