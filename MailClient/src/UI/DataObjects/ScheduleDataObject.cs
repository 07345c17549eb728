using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.VObject;

namespace MailClient.UI.DataObjects
{
    /// <summary>Events and tasks in a drag or on the clipboard: iCalendar (.ics) files.</summary>
    public class ScheduleDataObject : BaseDataObject
    {
        private static string[] CalendarFiles(IDataObject dataObject)
        {
            return (dataObject.GetData(DataFormats.FileDrop) as string[] ?? new string[0])
                .Where(f => UIUtils.GetItemType(f) == UIUtils.FileItemType.Ics).ToArray();
        }

        public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
        {
            return CalendarFiles(dataObject).Length > 0 ? ItemType.Event | ItemType.Task : ItemType.None;
        }

        /// <summary>
        /// The files' events (to a folder holding events) and tasks (to one holding tasks) put in
        /// the folder; None when it takes none.
        /// </summary>
        public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder)
        {
            if ((folder.Type & (ItemType.Event | ItemType.Task)) == 0 || !folder.IsPhysicalOrCategory)
                return DragDropEffects.None;
            var items = CalendarFiles(dataObject)
                .SelectMany(f => VComponent.Parse(File.ReadAllText(f)))
                .SelectMany(calendar => calendar.Components)
                .Where(c => (c.Name.ToUpperInvariant() == "VEVENT" && (folder.Type & ItemType.Event) != 0) || (c.Name.ToUpperInvariant() == "VTODO" && (folder.Type & ItemType.Task) != 0))
                .Select(c => EventItem.Create(c)).ToList();
            if (items.Count == 0)
                return DragDropEffects.None;
            folder.EventItems.AddRange(items, CancellationToken.None);
            return DragDropEffects.Copy;
        }
    }
}
