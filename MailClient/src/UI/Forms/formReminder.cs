/*
 * Keeps the reminder items in a list and mirrors each one as a list-view row whose Tag is the
 * item, so rows and items can be matched again. Dismiss, Snooze and Open hand the chosen items to
 * Program.ReminderManager or the item windows and change no rows themselves. Rows leave only
 * through RemoveItem, which closes the visible window once the list is empty. The buttons are
 * enabled again after each add, removal and change of selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Schedule;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Task;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The reminders window: the events and tasks whose reminder has come, each with its time.
    /// Dismiss puts the chosen ones away, Snooze brings them back after the time chosen, Open
    /// (or a double-click) opens the item's window.
    /// </summary>
    public partial class formReminder : BorderlessBaseForm
    {
        private readonly List<IScheduleObject> items = new List<IScheduleObject>();

        /// <summary>
        /// The combo box gets one entry per element in this order, and Snooze reads this array by
        /// the combo's index, so the two must stay in step.
        /// </summary>
        private static readonly TimeSpan[] SnoozeTimes =
        {
            TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
            TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(4), TimeSpan.FromDays(1), TimeSpan.FromDays(7)
        };

        public formReminder()
        {
            InitializeComponent();
            // Whole days read "1 Day" or "7 Days"; below a day, hours use HoursShort (2 hours
            // gives 2); below an hour, minutes use MinutesShort (30 minutes gives 30).
            foreach (var time in SnoozeTimes)
                combo_Snooze.Items.Add(time.TotalDays >= 1 ? time.TotalDays + " " + (time.TotalDays == 1 ? Resources.UI.ScheduleForms.Day : Resources.UI.ScheduleForms.Days)
                    : time.TotalHours >= 1 ? string.Format(Resources.UI.ScheduleForms.HoursShort, time.TotalHours) : string.Format(Resources.UI.ScheduleForms.MinutesShort, time.TotalMinutes));
            // Starts at 5 minutes, so a snooze has a time even if the user never opens the combo.
            combo_Snooze.SelectedIndex = 0;
            RefreshButtons();
        }

        /// <summary>The items listed, in the order they came.</summary>
        public IReadOnlyList<IScheduleObject> ItemList => items;

        /// <summary>The items chosen in the list.</summary>
        public IEnumerable<IScheduleObject> SelectedItems => listView_Reminders.SelectedItems.Cast<ListViewItem>().Select(i => (IScheduleObject)i.Tag).ToList();

        public void AddItem(IScheduleObject item)
        {
            // An item already listed, as List.Contains finds it, adds no second row.
            if (items.Contains(item))
                return;
            items.Add(item);
            // The columns are summary, time text and location; the time is empty when there is no
            // ReminderManager.
            var listItem = new ListViewItem(new[] { item.Summary, Program.ReminderManager?.GetItemTimeText(item) ?? string.Empty, item.Location }) { Tag = item };
            listView_Reminders.Items.Add(listItem);
            // Only the first row added to an empty selection is selected, so a choice the user
            // made is kept.
            if (listView_Reminders.SelectedItems.Count == 0)
                listItem.Selected = true;
            RefreshButtons();
        }

        /// <summary>Takes the item out of the list; the window closes when the list is empty.</summary>
        public void RemoveItem(IScheduleObject item)
        {
            // Calls may still come after the window has closed and been disposed; they are
            // ignored.
            if (IsDisposed)
                return;
            items.Remove(item);
            // The matching rows are copied first because a collection cannot be changed while it
            // is enumerated.
            foreach (var listItem in listView_Reminders.Items.Cast<ListViewItem>().Where(i => i.Tag == item).ToList())
                listView_Reminders.Items.Remove(listItem);
            RefreshButtons();
            // A hidden window whose list empties stays open, so Restore can show it again later.
            if (items.Count == 0 && Visible)
                Close();
        }

        /// <summary>Shows the item's summary, time and place again.</summary>
        public void UpdateItem(IScheduleObject item)
        {
            // The sub-item order must match the column order that AddItem builds.
            foreach (var listItem in listView_Reminders.Items.Cast<ListViewItem>().Where(i => i.Tag == item))
            {
                listItem.SubItems[0].Text = item.Summary;
                listItem.SubItems[1].Text = Program.ReminderManager?.GetItemTimeText(item) ?? string.Empty;
                listItem.SubItems[2].Text = item.Location;
            }
        }

        /// <summary>Shows the window (from hidden or minimized) and brings it forward.</summary>
        public void Restore()
        {
            if (!Visible)
                Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
        }

        private void RefreshButtons()
        {
            // Dismiss, Snooze and Open need a selected row, while Dismiss All needs only a listed
            // item.
            bool any = listView_Reminders.SelectedItems.Count > 0;
            button_Dismiss.Enabled = button_Snooze.Enabled = button_Open.Enabled = any;
            button_DismissAll.Enabled = items.Count > 0;
        }

        private void button_Dismiss_Click(object sender, EventArgs e)
        {
            foreach (var item in SelectedItems)
                Program.ReminderManager.Dismiss(item);
        }

        private void button_DismissAll_Click(object sender, EventArgs e)
        {
            // The loop runs over a copy, so it is not disturbed if dismissing removes items from
            // the list.
            foreach (var item in items.ToList())
                Program.ReminderManager.Dismiss(item);
        }

        private void button_Snooze_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen; Math.Max turns that into the first time,
            // 5 minutes.
            var time = SnoozeTimes[Math.Max(0, combo_Snooze.SelectedIndex)];
            foreach (var item in SelectedItems)
                Program.ReminderManager.Snooze(item, time);
        }

        /// <summary>Opens the chosen items' windows: an event's, a task's.</summary>
        private void button_Open_Click(object sender, EventArgs e)
        {
            foreach (var item in SelectedItems)
            {
                // An item that is neither a task nor an event opens no window.
                if (item is TaskItem task)
                    formTask.ShowTaskForm(task);
                else if (item is EventItem evnt)
                    formEvent.ShowEventForm(evnt);
            }
        }

        private void listView_Reminders_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtons();
        }
    }
}
