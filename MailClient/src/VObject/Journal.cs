using System;

namespace MailClient.VObject
{
    /// <summary>An iCalendar journal entry (VJOURNAL), which the program keeps as a note.</summary>
    public class Journal : VComponent
    {
        public Journal()
            : base("VJOURNAL")
        {
        }

        /// <summary>The entry as a vNote: its summary, description and times.</summary>
        public VNote ToVNote()
        {
            return new VNote
            {
                Summary = GetValue("SUMMARY"),
                Body = GetValue("DESCRIPTION"),
                Created = GetDateTime("CREATED") ?? GetDateTime("DTSTAMP"),
                LastModified = GetDateTime("LAST-MODIFIED") ?? GetDateTime("DTSTAMP")
            };
        }
    }
}
