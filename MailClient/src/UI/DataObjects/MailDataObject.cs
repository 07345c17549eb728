using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI.DataObjects
{
    /// <summary>Mail messages in a drag or on the clipboard: message (.eml) files.</summary>
    public class MailDataObject : BaseDataObject
    {
        private static string[] MessageFiles(IDataObject dataObject)
        {
            return (dataObject.GetData(DataFormats.FileDrop) as string[] ?? new string[0])
                .Where(f => Path.GetExtension(f).Equals(".eml", System.StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>The messages as message files, each named after its subject.</summary>
        public static MailDataObject Create<TMail>(IEnumerable<TMail> mails)
            where TMail : MailClient.Mail.IMail
        {
            var data = new MailDataObject();
            data.SetData(mails.Select(mail => (IFileDescriptor)new FileDescriptor { Name = MailClient.UI.Mail.CommonOperations.GenerateFileNameSimple(mail), GetStream = () =>
            {
                var stream = new MemoryStream();
                mail.MimeMessage.WriteTo(stream);
                stream.Position = 0;
                return stream;
            } }).ToArray());
            return data;
        }

        /// <summary>Whether a receiver is to move the messages (cut) or copy them; the "Preferred DropEffect" format.</summary>
        public DragDropEffects PreferredDropEffect
        {
            get => GetData("Preferred DropEffect") is MemoryStream stream && stream.Length >= 4 ? (DragDropEffects)BitConverter.ToInt32(stream.ToArray(), 0) : DragDropEffects.None;
            set => SetData("Preferred DropEffect", new MemoryStream(BitConverter.GetBytes((int)value)));
        }

        public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
        {
            return MessageFiles(dataObject).Length > 0 ? ItemType.Mail : ItemType.None;
        }

        /// <summary>The messages put in the folder, unread; None when the folder holds no mail of its own or there are none.</summary>
        public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder)
        {
            var files = MessageFiles(dataObject);
            if ((folder.Type & ItemType.Mail) == 0 || !folder.HasPhysicalDataObject || files.Length == 0)
                return DragDropEffects.None;
            foreach (var file in files)
                folder.MailItems.Add(new MailItem(File.ReadAllText(file)));
            return DragDropEffects.Copy;
        }
    }
}
