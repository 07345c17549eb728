using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>The calendar new events go to: the local account's first folder of events; null when there is none.</summary>
        public static Folder GetDefaultFolderCalendar()
        {
            return GetDefaultFolder(ItemType.Event);
        }

        /// <summary>The folder new tasks go to: the local account's first folder of tasks; null when there is none.</summary>
        public static Folder GetDefaultFolderTask()
        {
            return GetDefaultFolder(ItemType.Task);
        }

        /// <summary>The main windows open (each shows every kind of item, the given one among them).</summary>
        public static IEnumerable<MailClient.UI.Forms.formMain> FindMainForms(ItemType itemType)
        {
            return System.Windows.Forms.Application.OpenForms.OfType<MailClient.UI.Forms.formMain>().Where(f => !f.IsDisposed).ToList();
        }

        private static Folder GetDefaultFolder(ItemType type)
        {
            var folders = Program.DataStore?.Folders.Where(f => (f.Type & type) != 0 && f.IsPhysical).ToList();
            if (folders == null)
                return null;
            var local = Program.AccountManager?.DefaultLocalAccount;
            var special = type == ItemType.Event ? SpecialFolderType.Calendar : SpecialFolderType.Tasks;
            return folders.FirstOrDefault(f => f.Account == local && f.SpecialType == special) ?? folders.FirstOrDefault(f => f.Account == local) ?? folders.FirstOrDefault();
        }
    }
}
