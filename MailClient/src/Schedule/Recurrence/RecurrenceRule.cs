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

        /// <summary>
        /// The starts of the series beginning at start (given in timeZone): start itself, then every
        /// Interval days, weeks (on ByDay, else start's week day), months or years, up to Count
        /// starts or Until; only start for a rule that does not repeat.
        /// </summary>
        public IEnumerable<DateTime> GetOccurrences(DateTime start, TimeZoneInfo timeZone)
        {
            int made = 0;
            bool Ended(DateTime occurrence) => (count > 0 && made >= count)
                || (until > DateTime.MinValue && MailClient.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(occurrence, timeZone) > until);
            if (frequency == RecurrenceFrequency.None)
            {
                yield return start;
                yield break;
            }
            int periodsPerYear = frequency == RecurrenceFrequency.Daily ? 365 : frequency == RecurrenceFrequency.Weekly ? 52 : frequency == RecurrenceFrequency.Monthly ? 12 : 1;
            for (int period = 0; ; period++)
            {
                // Dates end with the year 9999.
                if (start.Year + (long)period * interval / periodsPerYear > 9990)
                    yield break;
                IEnumerable<DateTime> starts;
                switch (frequency)
                {
                    case RecurrenceFrequency.Daily:
                        starts = new[] { start.AddDays((double)period * interval) };
                        break;
                    case RecurrenceFrequency.Weekly:
                        DateTime weekStart = start.Date.AddDays(-(int)start.DayOfWeek + 7.0 * period * interval) + start.TimeOfDay;
                        starts = (byDay.Count == 0 ? new List<DayOfWeek> { start.DayOfWeek } : byDay).OrderBy(d => d).Select(d => weekStart.AddDays((int)d)).Where(d => d >= start);
                        break;
                    case RecurrenceFrequency.Monthly:
                        starts = new[] { start.AddMonths(period * interval) };
                        break;
                    default:
                        starts = new[] { start.AddYears(period * interval) };
                        break;
                }
                foreach (var occurrence in starts)
                {
                    if (Ended(occurrence))
                        yield break;
                    made++;
                    yield return occurrence;
                }
            }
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
