/*
 * Packages notes for the clipboard and drag-and-drop in three forms, and accepts notes or note
 * files dropped onto a folder. The three forms are one virtual file per note, the note list under
 * a private key, and a plain-text summary. On drop, PasteFromDataObject first checks that the
 * target folder accepts notes. It then tries the in-process note list, copying or moving in a long
 * operation grouped by source folder. If that is absent it tries dropped file paths, then promised
 * files, both of which go through Import. GetNotes reads the list back, leaving out deleted notes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Reflection;
using MailClient.Attachments;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Note;
using MailClient.Storage.Note;
using MailClient.UI.Forms;
using MailClient.Utils;
using MailClient.Utils.Text;
using MailClient.Import;
using MailClient.Import.Ics;
using MailClient.Import.VNote;
using MailClient.UI.Importers;
using System.Collections;
using System.Text;
using MailClient.Note;
using MailClient.VObject;
using MailClient.Streams;

namespace MailClient.UI.DataObjects
{
	internal class NoteDataObject : BaseDataObject
    {
        /// <summary>
        /// The same key is written by the constructor and read by IsNoteDataObject,
        /// PasteFromDataObject and GetNotes; the stored value must stay a List&lt;INote&gt; for
        /// their type checks to match.
        /// </summary>
        private const string DataObjectKey = "NoteItems";

        private NoteDataObject(IEnumerable<INote> items)
        {
            List<FileDescriptor> fileDescriptors = new List<FileDescriptor>();
            foreach (INote item in items)
            {
                // Every item passed in must be a NoteItem here, or the cast throws.
                NoteItem itemCopy = (NoteItem)item;

                string extension = ".note";
                // A note whose original parsed object is a Journal gets an .ics name; every other
                // note, including one with no original, gets .note.
                if (itemCopy.OriginalvNote is not null && itemCopy.OriginalvNote is Journal)
                    extension = ".ics";

                FileDescriptor fileDescriptor = new()
                {
                    Name = item.Title + extension,
                    GetStream = () => new ScatteredMemoryStream(Encoding.UTF8.GetBytes(itemCopy.vNote.Compose()))
                };

                fileDescriptors.Add(fileDescriptor);
            }

            IFileDescriptor[] fds = fileDescriptors.ToArray();
			SetData(fds);

			// The new list holds its own set of references, so later changes to the caller's
			// sequence do not alter what was placed on the data object.
			SetData(DataObjectKey, new List<INote>(items));
			StringBuilder sb = new StringBuilder();

			// The text form has one block per note: title, created time, last-modified time, then
			// a blank line.
			foreach (INote item in items)
			{
				sb.AppendLine(item.Title);
				sb.AppendLine(DateTimeUtils.DateTimeToString2(item.Created, true));
				sb.AppendLine(DateTimeUtils.DateTimeToString2(item.LastModified, true));
				sb.AppendLine();
			}

			SetText(sb.ToString());
			SetDragAndDropImage(Resources_MultiResImages.Note_32);
		}

        public static NoteDataObject Create<TItem>(IEnumerable<TItem> items)
            where TItem : INote
        {
            // OfType passes every non-null element, since TItem already implements INote, and
            // drops null entries.
            return new NoteDataObject(items.OfType<INote>());
        }

        /// <summary>
        /// With includeFile false, only the in-process note list counts. With true, any file drop
        /// or file promise counts without checking file types; Import later ignores files it cannot
        /// classify.
        /// </summary>
        public static bool IsNoteDataObject(IDataObject dataObject, bool includeFile = true)
        {
            if (dataObject.GetDataPresent(DataObjectKey))
                return true;
            if (includeFile)
            {
                if (dataObject.GetDataPresent(DataFormats.FileDrop) || FileDataObject.IsFilePromise(dataObject))
                    return true;
            }
            return false;
        }

        public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
        {
            if (!IsNoteDataObject(dataObject))
                return ItemType.None;
            return ItemType.Note;
        }

        public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder)
        {
            // The folder must accept notes and be physical or a category; otherwise nothing is
            // pasted.
            if ((folder.Type & ItemType.Note) == 0 || !folder.IsPhysicalOrCategory)
                return DragDropEffects.None;
            object data = dataObject.GetData(DataObjectKey);
            if (data is List<INote> notes)
            {
                // "Preferred DropEffect" is the shell format holding a 4-byte DragDropEffects
                // value; for example, a cut stores Move (2). When it is absent, the paste defaults
                // to Copy.
                object preferredDropEffectObj = dataObject.GetData("Preferred DropEffect");
                DragDropEffects effect = DragDropEffects.Copy;
                if (preferredDropEffectObj != null)
                {
                    BinaryReader reader = new BinaryReader((MemoryStream)preferredDropEffectObj);
                    effect = (DragDropEffects)reader.ReadInt32();
                }
                // Any other value is rejected, such as Link or the combined Copy|Move value 3.
                if (effect != DragDropEffects.Copy && effect != DragDropEffects.Move)
                    return DragDropEffects.None;
                try
                {
                    string operationName = effect == DragDropEffects.Move ? Resources.UI.Note.MovingNotes : Resources.UI.Note.CopyingNotes;
                    Program.LongOperationService.InitOperation(operationName, (cancellationToken) => {
                        // Deleted notes and entries that are not NoteItem are skipped. If nothing
                        // remains, no work is done, but the effect is still returned.
                        List<NoteItem> items = new List<NoteItem>(notes.Count);
                        foreach (INote inote in notes)
                        {
                            NoteItem item = inote as NoteItem;
                            if (item != null && (item.Flags & NoteFlags.Deleted) == 0)
                                items.Add(item);
                        }
                        if (items.Count > 0)
                        {
                            // Grouping by source folder lets each source collection handle its own
                            // items in one range call with the shared cancellation token.
                            if (effect == DragDropEffects.Move)
                                items.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.NoteItems.MoveRange(g, folder, cancellationToken));
                            else
                                items.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.NoteItems.CopyRange(g, folder, cancellationToken));
                        }
                    });
                }
                catch (TargetInvocationException ex)
                {
                    // An OperationException wrapped in the TargetInvocationException is shown as a
                    // warning and the effect is still returned; any other inner exception is
                    // rethrown.
                    if (ex.InnerException is OperationException opEx)
                        Common.UI.MessageBox.Show(opEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        throw;
                }

                return effect;
            }
            else if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                // FileDrop data that is not a string[] falls through to None.
                string[] fileNames = dataObject.GetData(DataFormats.FileDrop) as string[];
                if (fileNames != null)
                {
                    Import(folder, fileNames);
                    return DragDropEffects.Copy;
                }
            }
            else if (FileDataObject.IsFilePromise(dataObject))
            {
                // Each promised file is imported on its own as a one-element array, so each file
                // gets its own progress dialog.
                FileDataObject.ReceivePromisedFiles(dataObject, (file) => Import(folder, [file]));
                return DragDropEffects.Copy;
            }
            return DragDropEffects.None;
        }

		/// <summary>
		/// Files are classified by UIUtils.GetItemType, and unmatched files are ignored. The vNote
		/// batch runs before the ics batch, each in a modal progress dialog, so there are at most
		/// two dialogs and none for empty input.
		/// </summary>
		public static void Import(Folder folder, string[] fileNames)
        {
            List<string> vNoteFileNames = new List<string>();
            List<string> icsFileNames = new List<string>();
            foreach (string file in fileNames)
            {
                if (UIUtils.GetItemType(file) == UIUtils.FileItemType.Note)
                    vNoteFileNames.Add(file);
                else if (UIUtils.GetItemType(file) == UIUtils.FileItemType.Ics)
                    icsFileNames.Add(file);
            }

            if (vNoteFileNames.Any())
            {
                VNoteImport import = new(vNoteFileNames);
                ImporterJob job = new(Resources.UI_base.Import, import, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

                using (formProgress form = new formProgress(job.Name, job.ImportDataWorker, true))
                    form.ShowDialog();
            }

            if (icsFileNames.Any())
            {
                IcsImport import = new(icsFileNames);
                ImporterJob job = new(Resources.UI_base.Import, import, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

                using (formProgress form = new formProgress(job.Name, job.ImportDataWorker, true))
                    form.ShowDialog();
            }
        }

        public static IEnumerable<INote> GetNotes(IDataObject dataObject)
        {
            // A missing key or a value of another type gives null here, and nothing is yielded.
            List<INote>? items = dataObject.GetData(DataObjectKey) as List<INote>;
            if (items is not null)
            {
                foreach (INote item in items)
                {
                    // Entries that are not NoteItem are always yielded; a NoteItem is yielded only
                    // while its Deleted flag is clear.
                    NoteItem? noteItem = item as NoteItem;
                    if (noteItem is null)
                        yield return item;
                    else if ((noteItem.Flags & NoteFlags.Deleted) == 0)
                        yield return noteItem;
                }
            }
        }
    }
}
