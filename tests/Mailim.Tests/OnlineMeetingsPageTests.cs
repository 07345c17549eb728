/*
 * Opens the settings page for online meeting services on the UI thread and checks its grid, its
 * Add menu, and the removal of a row after a confirmation. Two services are added to the program's
 * meeting manager, and a calendar account bound to a mail account supplies a third row. The page
 * is examined in a callback registered before the call that opens the settings window, which
 * returns only once that window is closed. The results are checked after that, and again against a
 * manager read anew from the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Mail;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.Imap;
using MailClient.Protocols.OnlineMeeting.Meetn;
using MailClient.Protocols.OnlineMeeting.Webex;
using MailClient.UI;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    public class OnlineMeetingsPageTests
    {
        /// <summary>
        /// Every control under c, depth first, each one listed before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        [Fact]
        public void TheMeetingServicesAreListedAndOneIsRemovedAfterYes()
        {
            UiThread.Run(() =>
            {
                string data = TestFolders.StartProgram("meetings");
                var services = Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations;
                var webex = new WebexAccountConfiguration { Credentials = { Username = "ann@example.org" } };
                var meetn = new MeetnAccountConfiguration { RoomName = "standup" };
                services.Add(webex);
                services.Add(meetn);
                // A Google calendar bound to a mail account shows that account's address.
                var mail = Program.AccountManager.Add(new ImapAccountConfiguration { EmailAddress = new MailAddress("bob@example.org") });
                Program.AccountManager.Add(new GdataCalendarAccountConfiguration { BindingConfigurationUID = mail.Configuration.ConfigurationUID, OnlineMeetingEnabled = true });

                List<string> rows = null;
                Reflect.WhenOpen<formSettings>(settings =>
                {
                    var grid = Reflect.Field<ControlDataGrid>(settings.CurrentPage, "dataGrid_OnlineMeeting_Providers");
                    rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[2].Value).ToList();
                    // The Add button offers the services that can be added.
                    Assert.Contains("Zoom", Reflect.Field<ControlButton>(settings.CurrentPage, "controlButton_Add").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                    // Only the first row is selected, so the Webex service is the one removed.
                    grid.SelectedItems = new[] { grid.Rows[0].Tag };
                    // The removal confirmation is modal and blocks the Remove click. A timer
                    // therefore polls every 100 ms for a visible form with the removal title,
                    // disposes itself once it finds one, and clicks the button whose text, without
                    // the & mnemonic, is Yes.
                    var yes = new Timer { Interval = 100 };
                    yes.Tick += (s, e) =>
                    {
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == MailClient.Resources.UI.Controls_base.RemoveSettingsItemsTItle);
                        if (box == null)
                            return;
                        yes.Dispose();
                        All(box).OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                    };
                    yes.Start();
                    Reflect.Field<ControlButton>(settings.CurrentPage, "controlButton_Remove").PerformClick();
                    // The row count is taken after Remove returns, that is, after the box was
                    // answered. A count of two shows that only one row went.
                    rows.Add(grid.Rows.Count + " rows");
                    settings.Close();
                });
                UIUtils.OpenOnlineMeetingProvidersSettings(true);

                Assert.Equal(new[] { "Webex ann@example.org", "Meetn standup", "Google Meet bob@example.org", "2 rows" }, rows);
                Assert.Equal(new IOnlineMeetingAccountConfiguration[] { meetn }, services);
                // Kept in the data folder: a manager read anew has only the Meetn room.
                Assert.Equal("standup", Assert.IsType<MeetnAccountConfiguration>(Assert.Single(new OnlineMeetingManager(data).OnlineMeetingProvidersConfigurations)).RoomName);
            });
        }
    }
}
