using System;
using System.IO;
using System.Linq;
using MailClient.Schedule;
using MailClient.UI.DataObjects;
using MailClient.UI.Forms;
using MailClient.VObject;

namespace MailClient.UI
{
    /// <summary>What the switches that take files (/open of a calendar or a card, /import) do with them.</summary>
    public static class FileSwitches
    {
        /// <summary>
        /// Shows the first event of an iCalendar file in the event window (read only: the event is
        /// in no calendar); false when the file holds no event.
        /// </summary>
        public static bool ShowCalendarFile(string fileName)
        {
            foreach (var calendar in VComponent.Parse(File.ReadAllText(fileName)))
            {
                var component = calendar.Components.FirstOrDefault(c => c.Name.Equals("VEVENT", StringComparison.OrdinalIgnoreCase));
                if (component != null)
                {
                    formEvent.ShowEventForm(new EventComposer(component, calendar));
                    return true;
                }
            }
            return false;
        }

        /// <summary>The contacts of vCard files put in the default contacts folder, under a progress window.</summary>
        public static void ImportCards(string[] fileNames)
        {
            ContactDataObject.Import(UIUtils.GetDefaultFolderContact(), fileNames);
        }

        /// <summary>
        /// /import: the files of the source's kind at path (a file, or a folder of files) imported
        /// under a progress window: "vcf" vCards into the default contacts folder, "vnt" vNotes into the
        /// default notes folder, "ics" events and tasks into the default calendar and task folders
        /// and journals into the default notes folder. False for another source or a
        /// path that is neither a file nor a folder.
        /// </summary>
        public static bool Import(string source, string path)
        {
            string[] files = Directory.Exists(path) ? Directory.GetFiles(path) : File.Exists(path) ? new[] { path } : null;
            if (files == null)
                return false;
            switch (source.ToLowerInvariant())
            {
                case "vcf":
                    ImportCards(files);
                    return true;
                case "vnt":
                    NoteDataObject.Import(UIUtils.GetDefaultFolderNote(), files.Where(f => UIUtils.GetItemType(f) == UIUtils.FileItemType.Note).ToArray());
                    return true;
                case "ics":
                    // Events and tasks go to the default calendar and task folders, as a drop of the files there does.
                    var drop = new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.FileDrop, files);
                    ScheduleDataObject.PasteFromDataObject(drop, UIUtils.GetDefaultFolderCalendar());
                    if (UIUtils.GetDefaultFolderTask() != UIUtils.GetDefaultFolderCalendar())
                        ScheduleDataObject.PasteFromDataObject(drop, UIUtils.GetDefaultFolderTask());
                    NoteDataObject.Import(UIUtils.GetDefaultFolderNote(), files.Where(f => UIUtils.GetItemType(f) == UIUtils.FileItemType.Ics).ToArray());
                    return true;
                default:
                    return false;
            }
        }
    }
}
