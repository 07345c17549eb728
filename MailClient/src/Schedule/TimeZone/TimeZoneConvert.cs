using System;

namespace MailClient.Schedule.TimeZone
{
    /// <summary>
    /// Times of events and tasks with their time zones. Floating is the zone of a time kept without
    /// one (an all-day event's): it is read as local time wherever the user is.
    /// </summary>
    public static class TimeZoneConvert
    {
        public static readonly TimeZoneInfo Floating = TimeZoneInfo.CreateCustomTimeZone("Floating", TimeSpan.Zero, "Floating", "Floating");

        /// <summary>The zone a time of timeZone is really in: Local for Floating (and null).</summary>
        private static TimeZoneInfo Resolve(TimeZoneInfo timeZone)
        {
            return timeZone == null || timeZone.Id == Floating.Id ? TimeZoneInfo.Local : timeZone;
        }

        /// <summary>The time (given in sourceTimeZone) in destinationTimeZone.</summary>
        public static DateTime ConvertTimeToTimeZone(TimeZoneInfo sourceTimeZone, DateTime dateTime, TimeZoneInfo destinationTimeZone)
        {
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
                return dateTime;
            return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified), Resolve(sourceTimeZone), Resolve(destinationTimeZone));
        }

        /// <summary>The time (given in timeZone) in UTC.</summary>
        public static DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo timeZone)
        {
            return DateTime.SpecifyKind(ConvertTimeToTimeZone(timeZone, dateTime, TimeZoneInfo.Utc), DateTimeKind.Utc);
        }

        /// <summary>The UTC time in timeZone.</summary>
        public static DateTime ConvertTimeFromUtc(DateTime utc, TimeZoneInfo timeZone)
        {
            return ConvertTimeToTimeZone(TimeZoneInfo.Utc, utc, timeZone);
        }

        /// <summary>The zone of the id: Floating, else the system's, else null.</summary>
        public static TimeZoneInfo FindTimeZone(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            if (id == Floating.Id)
                return Floating;
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (TimeZoneNotFoundException)
            {
                return null;
            }
            catch (InvalidTimeZoneException)
            {
                return null;
            }
        }
    }
}
