using System.Collections.Generic;
using System.IO;
using MailClient.Storage.Application.Note;
using MailClient.VObject;

namespace MailClient.Import.Ics
{
    /// <summary>
    /// Reads the items of iCalendar (.ics) files the store keeps: journal entries, as notes. Events
    /// and tasks are skipped until the store keeps them.
    /// </summary>
    public class IcsImport : FileImporter
    {
        public IcsImport(IEnumerable<string> fileNames)
            : base(fileNames)
        {
        }

        public override IEnumerable<object> ReadFile(string fileName)
        {
            foreach (var note in VObject.VNote.ParseNotes(File.ReadAllText(fileName)))
                if (note is Journal)
                    yield return new NoteItem(note);
        }
    }
}
