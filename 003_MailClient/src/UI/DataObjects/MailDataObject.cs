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
