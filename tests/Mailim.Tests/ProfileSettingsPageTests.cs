/*
 * Drives the profile settings page through its dialogs on the UI thread: creating, renaming and
 * deleting profiles, refusing to delete the profile the program is running on, and the free
 * licence's restrictions. Each button opens modal dialogs that block PerformClick until they
 * close, so every click is preceded by a Script whose timer ticks inside the modal loop and
 * answers the dialogs in order. Press and Answer build those steps, and All finds controls at any
 * depth. Profiles added during the test are removed at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlButtons;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.UI.Controls.SettingsControls;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    public class ProfileSettingsPageTests
    {
        /// <summary>On the UI thread: each tick offers the open forms to the next step, which acts on one and says so.</summary>
        private static void Script(params Func<Form, bool>[] steps)
        {
            var queue = new Queue<Func<Form, bool>>(steps);
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // Forms are offered newest first, so the topmost dialog is tried first; at most
                // one step runs per tick, and a step that matches no form stays queued for the
                // next tick.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
                    if (queue.Count > 0 && queue.Peek()(form))
                    {
                        queue.Dequeue();
                        break;
                    }
                // Once every step has acted, the timer is disposed so it stops ticking.
                if (queue.Count == 0)
                    timer.Dispose();
            };
            timer.Start();
        }

        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        private static Func<Form, bool> Press(string button, List<string> captions = null) => form =>
        {
            // Mnemonic ampersands are stripped, so "&OK" matches "OK".
            var target = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
            // The caption is recorded for every form this step is offered, whether or not the
            // button is found, so a test can see which dialog it met.
            captions?.Add(form.Text);
            target?.PerformClick();
            return target != null;
        };

        private static Func<Form, bool> Answer(string text) => form =>
        {
            if (form is not FormInputBox)
                return false;
            // Single throws unless the input box holds exactly one text box.
            All(form).OfType<TextBox>().Single().Text = text;
            return Press("OK")(form);
        };

        [Fact]
        public void ProfilesAreCreatedRenamedAndDeletedButNotTheRunningOne()
        {
            UiThread.Run(() =>
            {
                TestFolders.StartProgram("profiles");
                var profiles = ProfileManager.Instance;
                // The finally block uses this snapshot to remove only the profiles this test adds.
                var before = profiles.Profiles.ToList();
                using var host = new Form();
                var page = new ControlSettingsProfile { Dock = DockStyle.Fill };
                host.Controls.Add(page);
                host.Show();
                page.LoadSettings();
                var grid = Reflect.Field<ControlDataGrid>(page, "dataGrid_Profiles");
                ControlButton Button(string name) => Reflect.Field<ControlButton>(page, "button_" + name);
                try
                {
                    // A fresh folder name keeps separate runs from colliding.
                    string folder = Path.Combine(TestFolders.Root, "work-" + Guid.NewGuid());
                    Script(form =>
                    {
                        if (form is not wizardAddProfile)
                            return false;
                        Reflect.Field<TextBox>(form, "textName").Text = "Work";
                        Reflect.Field<TextBox>(form, "textFolder").Text = folder;
                        return Press("OK")(form);
                    });
                    Button("Create").PerformClick();
                    var work = profiles.Profiles.Single(p => p.Name == "Work");
                    Assert.Equal(new object[] { work }, grid.SelectedItems);

                    var asked = new List<string>();
                    // The first name differs from the default profile only in case and is expected
                    // to raise an Error dialog; after OK dismisses it, the input box returns and
                    // takes Job.
                    Script(Answer("default PROFILE"), Press("OK", asked), Answer("Job"));
                    Button("Rename").PerformClick();
                    Assert.Equal(new[] { "Error" }, asked);
                    Assert.Equal(folder, profiles.Profiles.Single(p => p.Name == "Job").Path);
                    Assert.DoesNotContain(profiles.Profiles, p => p.Name == "Work");

                    // This profile points at the folder the program is running on, which the page
                    // must refuse to delete; Reload makes the grid show it.
                    var running = profiles.Add("Running", Program.DataStore.Location);
                    page.Reload();
                    grid.SelectedItems = new[] { running };
                    var refused = new List<string>();
                    Script(Press("OK", refused));
                    Button("Delete").PerformClick();
                    Assert.Single(refused);
                    Assert.Contains(running, profiles.Profiles);

                    grid.SelectedItems = new[] { profiles.Profiles.Single(p => p.Name == "Job") };
                    Script(Press("Delete the profile, keep its data"));
                    Button("Delete").PerformClick();
                    Assert.DoesNotContain(profiles.Profiles, p => p.Name == "Job");
                    // Keeping the data leaves the profile's folder on disk.
                    Assert.True(Directory.Exists(folder));

                    // The free licence restricts the profile manager: launching and showing it at start are refused.
                    var restricted = new List<string>();
                    Script(Press("Close", restricted), Press("Close", restricted));
                    Button("Launch").PerformClick();
                    var check = Reflect.Field<ControlCheckBox>(page, "check_General_ShowProfileManager");
                    check.Checked = true;
                    Assert.False(check.Checked);
                    // Both the launch and the check box raised the restricted-feature dialog, and
                    // the check box was set back to unchecked.
                    Assert.Equal(2, restricted.Count(c => c == MailClient.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle));
                }
                finally
                {
                    foreach (var added in profiles.Profiles.Except(before).ToList())
                        profiles.Remove(added);
                }
            });
        }
    }
}
