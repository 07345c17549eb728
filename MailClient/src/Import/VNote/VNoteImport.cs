using System.Collections.Generic;
using System.IO;
using MailClient.Storage.Application.Note;

namespace MailClient.Import.VNote
{
    /// <summary>Reads the notes of vNote (.vnt, .note) files, one item per note.</summary>
    public class VNoteImport : FileImporter
    {
        public VNoteImport(IEnumerable<string> fileNames)
            : base(fileNames)
        {
        }

        public override IEnumerable<object> ReadFile(string fileName)
        {
            foreach (var note in VObject.VNote.ParseNotes(File.ReadAllText(fileName)))
                yield return new NoteItem(note);
        }
    }
}
