using System.Collections.Generic;
using System.Linq;
using System.Text;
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
