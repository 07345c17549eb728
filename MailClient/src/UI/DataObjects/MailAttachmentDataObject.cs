using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MailClient.Storage.Application;
using MailClient.Mail;

namespace MailClient.UI.DataObjects
{
    /// <summary>Attachments of mail messages on the clipboard or in a drag: as files, and as their names.</summary>
    public class MailAttachmentDataObject : BaseDataObject
    {
        public static IEnumerable<IFileDescriptor> GetFileDescriptors(IEnumerable<Attachment> attachments)
        {
            return attachments.Select(a => new FileDescriptor { Name = a.FileName, GetStream = () => a.ContentStream }).ToList();
        }

        /// <summary>Whether the data holds attachments of mail messages (CommonAttachmentDataObject's MailAttachmentItems).</summary>
        public static bool IsMailAttachmentDataObject(IDataObject dataObject)
        {
            return dataObject.GetDataPresent("MailAttachmentItems");
        }

        /// <summary>The attachments of mail messages the data holds (MailAttachmentItems); none when it holds none.</summary>
        public static IEnumerable<Attachment> GetAttachments(IDataObject dataObject)
        {
            return dataObject.GetData("MailAttachmentItems") as List<Attachment> ?? new List<Attachment>();
        }

        /// <summary>
        /// The attachments put in the folder as the items they are, as files dropped on it would be
        /// (messages, contacts, events and tasks, notes); None for no folder or none taken.
        /// </summary>
        public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder)
        {
            if (folder == null || dataObject.GetData("MailAttachmentItems") is not List<Attachment> attachments)
                return DragDropEffects.None;
            var files = new DataObject(DataFormats.FileDrop, FileDataObject.WriteFiles(GetFileDescriptors(attachments).ToArray()));
            var effects = new[]
            {
                MailDataObject.PasteFromDataObject(files, folder),
                ContactDataObject.PasteFromDataObject(files, folder),
                ScheduleDataObject.PasteFromDataObject(files, folder),
                NoteDataObject.PasteFromDataObject(files, folder)
            };
            return effects.Any(e => e != DragDropEffects.None) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>Data of the attachments: as files (their descriptors), as the attachments (MailAttachmentItems), and as their names.</summary>
        public static MailAttachmentDataObject Create(IEnumerable<Attachment> attachments)
        {
            var list = attachments.ToList();
            var data = new MailAttachmentDataObject();
            data.SetData(GetFileDescriptors(list).ToArray());
            data.SetData("MailAttachmentItems", list);
            data.SetData(DataFormats.UnicodeText, GetTextRepresentation(list));
            return data;
        }

        /// <summary>The attachments' file names, a line each.</summary>
        public static string GetTextRepresentation(IEnumerable<Attachment> attachments)
        {
            var text = new StringBuilder();
            foreach (var attachment in attachments)
                text.AppendLine(attachment.FileName);
            return text.ToString();
        }
    }
}
