using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MailClient.Schedule.Recurrence
{
    /// <summary>
    /// The repeat rule of an item (RRULE, RFC 5545): frequency, interval, until (UTC) or count,
    /// week days. Every change is handed to the item holding it.
    /// </summary>
    public class RecurrenceRule
    {
        private static readonly string[] DayNames = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        private RecurrenceFrequency frequency;
        private int interval = 1;
        private DateTime until = DateTime.MinValue;
        private int count;
        private List<DayOfWeek> byDay = new List<DayOfWeek>();

        /// <summary>Called after each change.</summary>
        internal Action Changed;

        public RecurrenceFrequency Frequency
        {
            get => frequency;
            set { frequency = value; Changed?.Invoke(); }
        }

        /// <summary>Every how many periods the series repeats (1 and up).</summary>
        public int Interval
        {
            get => interval;
            set { interval = Math.Max(1, value); Changed?.Invoke(); }
        }

        /// <summary>The last start of the series, in UTC; MinValue for none.</summary>
        public DateTime Until
        {
            get => until;
            set { until = value; Changed?.Invoke(); }
        }

        /// <summary>How many times the series happens; 0 for no count.</summary>
        public int Count
        {
            get => count;
            set { count = value; Changed?.Invoke(); }
        }

        /// <summary>The week days of a weekly series.</summary>
        public IReadOnlyList<DayOfWeek> ByDay
        {
            get => byDay;
            set { byDay = value?.ToList() ?? new List<DayOfWeek>(); Changed?.Invoke(); }
        }

        /// <summary>Takes every value of other.</summary>
        public void CopyFrom(RecurrenceRule other)
        {
            frequency = other.frequency;
            interval = other.interval;
            until = other.until;
            count = other.count;
            byDay = other.byDay.ToList();
            Changed?.Invoke();
        }

        /// <summary>The RRULE value; null when the item does not repeat.</summary>
        public override string ToString()
        {
            if (frequency == RecurrenceFrequency.None)
                return null;
            var parts = new List<string> { "FREQ=" + frequency.ToString().ToUpperInvariant() };
            if (interval > 1)
                parts.Add("INTERVAL=" + interval.ToString(CultureInfo.InvariantCulture));
            if (until > DateTime.MinValue)
                parts.Add("UNTIL=" + until.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
            else if (count > 0)
                parts.Add("COUNT=" + count.ToString(CultureInfo.InvariantCulture));
            if (byDay.Count > 0)
                parts.Add("BYDAY=" + string.Join(",", byDay.Select(d => DayNames[(int)d])));
            return string.Join(";", parts);
        }

        /// <summary>The rule of an RRULE value; a rule that does not repeat for null or unreadable text.</summary>
        public static RecurrenceRule Parse(string text)
        {
            var rule = new RecurrenceRule();
            if (string.IsNullOrEmpty(text))
                return rule;
            foreach (var part in text.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                    continue;
                string name = part.Substring(0, equals).ToUpperInvariant();
                string value = part.Substring(equals + 1);
                switch (name)
                {
                    case "FREQ":
                        if (Enum.TryParse(value, true, out RecurrenceFrequency f))
                            rule.frequency = f;
                        break;
                    case "INTERVAL":
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                            rule.interval = Math.Max(1, i);
                        break;
                    case "COUNT":
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int c))
                            rule.count = c;
                        break;
                    case "UNTIL":
                        if (DateTime.TryParseExact(value, new[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime u))
                            rule.until = u;
                        break;
                    case "BYDAY":
                        rule.byDay = value.Split(',').Select(d => d.Length >= 2 ? Array.IndexOf(DayNames, d.Substring(d.Length - 2).ToUpperInvariant()) : -1)
                            .Where(d => d >= 0).Select(d => (DayOfWeek)d).ToList();
                        break;
                }
            }
            return rule;
        }
    }
}
