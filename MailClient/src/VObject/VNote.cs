using System;
using System.Collections.Generic;
using System.Linq;

namespace MailClient.VObject
{
    /// <summary>A vNote (.vnt): a note's title, text and times.</summary>
    public class VNote : VComponent
    {
        public VNote()
            : base("VNOTE")
        {
        }

        public string Summary
        {
            get => GetValue("SUMMARY");
            set => SetValue("SUMMARY", value);
        }

        public string Body
        {
            get => GetValue("BODY");
            set => SetValue("BODY", value);
        }

        public DateTime? Created
        {
            get => GetDateTime("DCREATED");
            set => SetDateTime("DCREATED", value);
        }

        public DateTime? LastModified
        {
            get => GetDateTime("LAST-MODIFIED");
            set => SetDateTime("LAST-MODIFIED", value);
        }

        /// <summary>The vNotes and iCalendar journals (Journal) of a text, at any depth; its other objects are skipped.</summary>
        public static List<VComponent> ParseNotes(string text)
        {
            static IEnumerable<VComponent> Notes(VComponent component) => component is VNote or Journal
                ? new[] { component }
                : component.Components.SelectMany(Notes);
            return Parse(text, name => name == "VNOTE" ? new VNote() : name == "VJOURNAL" ? new Journal() : null).SelectMany(Notes).ToList();
        }
    }
}
