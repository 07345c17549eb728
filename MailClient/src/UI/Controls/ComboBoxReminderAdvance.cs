/*
 * Offers reminder lead times as a drop-down of Entry items, each wrapping a TimeSpan and producing
 * its own label. The list holds a negative "none" entry first, then advances in ascending order.
 * The SelectedAdvance setter relies on that order to place an unlisted advance.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// The choice of how long before an item its reminder comes: none (the first entry), then
    /// minutes, hours and days. An advance not in the list is added to it when chosen.
    /// </summary>
    public class ComboBoxReminderAdvance : ComboBox
    {
        private sealed class Entry
        {
            public Entry(TimeSpan advance)
            {
                Advance = advance;
            }

            public TimeSpan Advance { get; }

            /// <summary>
            /// Picks the largest whole unit: 2880 minutes gives 2 days, 120 gives 2 hours, and 90
            /// gives 90 minutes because TotalHours is 1.5.
            /// </summary>
            public override string ToString()
            {
                if (Advance < TimeSpan.Zero)
                    return Resources.UI.ScheduleForms.None;
                if (Advance.TotalDays >= 1 && Advance.TotalDays % 1 == 0)
                    return Advance.TotalDays == 1 ? "1 " + Resources.UI.ScheduleForms.Day : Advance.TotalDays + " " + Resources.UI.ScheduleForms.Days;
                if (Advance.TotalHours >= 1 && Advance.TotalHours % 1 == 0)
                    return string.Format(Resources.UI.ScheduleForms.HoursShort, Advance.TotalHours);
                return string.Format(Resources.UI.ScheduleForms.MinutesShort, Advance.TotalMinutes);
            }
        }

        public ComboBoxReminderAdvance()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            // -1 becomes a one-tick negative span, so index 0 is always the none entry.
            foreach (var minutes in new[] { -1, 0, 5, 10, 15, 30, 60, 120, 1440, 2880, 10080 })
                Items.Add(new Entry(minutes < 0 ? new TimeSpan(-1) : TimeSpan.FromMinutes(minutes)));
        }

        /// <summary>The advance chosen; negative for no reminder.</summary>
        public TimeSpan SelectedAdvance
        {
            get => (SelectedItem as Entry)?.Advance ?? new TimeSpan(-1);
            set
            {
                if (value < TimeSpan.Zero)
                {
                    SelectedIndex = 0;
                    return;
                }
                var entry = Items.Cast<Entry>().FirstOrDefault(e => e.Advance == value);
                if (entry == null)
                {
                    // Counts the entries smaller than value; for 45 minutes that is six entries,
                    // so the new entry lands before 60.
                    int index = Items.Cast<Entry>().TakeWhile(e => e.Advance < value).Count();
                    Items.Insert(index, entry = new Entry(value));
                }
                SelectedItem = entry;
            }
        }
    }
}
