using System.IO;
using System.Runtime.CompilerServices;

namespace MailClient.Mail
{
    /// <summary>The temporary files attachments were copied to, so a copy is read again instead of the message.</summary>
    public static class TempAttachmentTable
    {
        private static readonly ConditionalWeakTable<Attachment, TempAttachmentData> table = new ConditionalWeakTable<Attachment, TempAttachmentData>();

        /// <summary>Keeps the file the attachment was copied to.</summary>
        public static void Add(Attachment attachment, string tempFileName)
        {
            table.Remove(attachment);
            table.Add(attachment, new TempAttachmentData(tempFileName));
        }

        /// <summary>The temporary copy of the attachment, when one was kept and its file is still there.</summary>
        public static bool TryGetValue(Attachment attachment, out TempAttachmentData data)
        {
            return table.TryGetValue(attachment, out data) && File.Exists(data.TempFileName);
        }
    }
}
