using System.Collections.Generic;
using System.Linq;
using System.Text;
using MailClient.Attachments;

namespace MailClient.UI.DataObjects
{
    /// <summary>Attachments of items other than mail on the clipboard or in a drag: as files, and as their names.</summary>
    public class AttachmentDataObject : BaseDataObject
    {
        /// <summary>Whether the data holds attachments of items other than mail (CommonAttachmentDataObject's AttachmentItems).</summary>
        public static bool IsAttachmentDataObject(System.Windows.Forms.IDataObject dataObject)
        {
            return dataObject.GetDataPresent("AttachmentItems");
        }

        /// <summary>The attachments the data holds (AttachmentItems); none when it holds none.</summary>
        public static IEnumerable<IAttachment> GetAttachments(System.Windows.Forms.IDataObject dataObject)
        {
            return dataObject.GetData("AttachmentItems") as List<IAttachment> ?? new List<IAttachment>();
        }

        public static IEnumerable<IFileDescriptor> GetFileDescriptors(IEnumerable<IAttachment> attachments)
        {
            return attachments.Select(a => new FileDescriptor { Name = a.Filename, GetStream = () => a.ContentStream }).ToList();
        }

        /// <summary>The attachments' file names, a line each.</summary>
        public static string GetTextRepresentation(IEnumerable<IAttachment> attachments)
        {
            var text = new StringBuilder();
            foreach (var attachment in attachments)
                text.AppendLine(attachment.Filename);
            return text.ToString();
        }
    }
}
