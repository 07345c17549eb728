using System;
using System.Threading;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Note;
using MailClient.VObject;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// A new note: its text. Save puts it into the folder (the default notes folder of the
    /// store), as a drop of notes does; its first line is its title.
    /// </summary>
    public partial class formNote : BorderlessBaseForm
    {
        private readonly Folder folder;

        public formNote(Folder folder)
        {
            this.folder = folder;
            InitializeComponent();
        }

        /// <summary>A window on a new note of the folder.</summary>
        public static void ShowNoteForm(Folder folder)
        {
            new formNote(folder).Show();
        }

        /// <summary>The note as a vNote: the text, its first line as the title, made and changed now.</summary>
        private VNote CreateNote()
        {
            var note = new VNote();
            note.Summary = text_Note.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)[0].Trim();
            note.Body = text_Note.Text;
            note.Created = note.LastModified = DateTime.UtcNow;
            return note;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            folder.NoteItems.AddRange(new[] { new NoteItem(CreateNote()) }, CancellationToken.None);
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
