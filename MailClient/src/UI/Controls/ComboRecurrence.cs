using System;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.TimeZone;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// The choice of how an event or a task repeats: not at all, daily, weekly (on the start's week
    /// day), monthly or yearly. Changed tells that the user chose another.
    /// </summary>
    public class ComboRecurrence : ComboBox
    {
        private bool loading;
        private RecurrenceRule loaded = new RecurrenceRule();

        public ComboRecurrence()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.Add(Resources.UI.ScheduleForms.NoRecurrence);
            foreach (RecurrenceFrequency frequency in Enum.GetValues(typeof(RecurrenceFrequency)))
                if (frequency != RecurrenceFrequency.None)
                    Items.Add(frequency);
            loading = true;
            SelectedIndex = 0;
            loading = false;
        }

        /// <summary>The account the item is kept in.</summary>
        public IAccount Account { get; set; }

        /// <summary>The start of the series.</summary>
        public DateTime Start { get; set; } = DateTime.MinValue;

        /// <summary>The user chose another repeat since the rule was loaded.</summary>
        public bool Changed { get; set; }

        public RecurrenceFrequency Frequency => SelectedItem is RecurrenceFrequency frequency ? frequency : RecurrenceFrequency.None;

        /// <summary>Shows the item's rule.</summary>
        public void LoadRecurrenceRule(RecurrenceRule rule)
        {
            loading = true;
            loaded = new RecurrenceRule();
            loaded.CopyFrom(rule);
            SelectedIndex = rule.Frequency == RecurrenceFrequency.None ? 0 : Items.IndexOf(rule.Frequency);
            loading = false;
            Changed = false;
        }

        /// <summary>
        /// True when the choice can be kept: a repeating item needs a start. Otherwise, with
        /// showMessage, tells the user so.
        /// </summary>
        public bool CheckRecurrenceFields(bool showMessage)
        {
            if (Frequency == RecurrenceFrequency.None || Start != DateTime.MinValue)
                return true;
            if (showMessage)
                MailClient.Common.UI.MessageBox.Show(Resources.UI.ScheduleForms.RecurrenceNeedsStart, Resources.UI.ScheduleForms.Recurrence, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>
        /// Writes the choice to rule: the frequency, with the loaded rule's interval, end and count
        /// when the frequency is kept, else once every period without end; a weekly series repeats
        /// on the start's week day (in timeZone).
        /// </summary>
        public void SaveRecurrenceRule(RecurrenceRule rule, TimeZoneInfo timeZone)
        {
            var result = new RecurrenceRule();
            result.Frequency = Frequency;
            if (Frequency == loaded.Frequency)
                result.CopyFrom(loaded);
            else if (Frequency == RecurrenceFrequency.Weekly && Start != DateTime.MinValue)
                result.ByDay = new[] { Start.DayOfWeek };
            rule.CopyFrom(result);
            loaded = new RecurrenceRule();
            loaded.CopyFrom(result);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!loading)
                Changed = true;
            base.OnSelectedIndexChanged(e);
        }
    }
}
