using System;
using MailClient.Note;
using MailClient.Storage.Note;
using MailClient.VObject;

namespace MailClient.Storage.Application.Note
{
    /// <summary>
    /// A note of the local store, kept as the object it was made from: a vNote, or an iCalendar
    /// journal entry (read as a vNote).
    /// </summary>
    public class NoteItem : INote
    {
        /// <param name="original">A VNote or a Journal.</param>
        public NoteItem(VComponent original)
        {
            OriginalvNote = original;
            vNote = original as VNote ?? ((Journal)original).ToVNote();
        }

        /// <summary>The note as a vNote.</summary>
        public VNote vNote { get; }

        /// <summary>What the note was made from, as it is kept.</summary>
        public VComponent OriginalvNote { get; }

        /// <summary>The folder holding the item; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        public NoteFlags Flags { get; set; }

        public string Title => vNote.Summary ?? string.Empty;

        public DateTime Created => vNote.Created?.ToLocalTime() ?? DateTime.MinValue;

        public DateTime LastModified => vNote.LastModified?.ToLocalTime() ?? Created;

        public override string ToString() => Title;
    }
}
