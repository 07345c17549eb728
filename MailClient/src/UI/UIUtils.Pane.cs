using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>Has the system's shell carry out the verb on the file or address (Open: OpenUrl), away from the window's thread.</summary>
        public static System.Threading.Tasks.Task ShellExecute(this Control owner, string target, ShellVerb verb)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                switch (verb)
                {
                    case ShellVerb.Open:
                        OpenUrl(target);
                        break;
                }
            });
        }

        /// <summary>The calendar new events of the account go to: its first folder of events, else the default calendar.</summary>
        public static Folder GetDefaultFolderCalendar(IAccount account)
        {
            return GetAccountFolder(account, ItemType.Event) ?? GetDefaultFolderCalendar();
        }

        /// <summary>The folder new tasks of the account go to: its first folder of tasks, else the default one.</summary>
        public static Folder GetDefaultFolderTask(IAccount account)
        {
            return GetAccountFolder(account, ItemType.Task) ?? GetDefaultFolderTask();
        }

        private static Folder GetAccountFolder(IAccount account, ItemType type)
        {
            return Program.DataStore?.Folders.FirstOrDefault(f => f.Account == account && (f.Type & type) != 0 && f.IsPhysical);
        }

        /// <summary>
        /// Whether the mails may be deleted: mails of read-only folders may not; when asked to, the
        /// user confirms deleting them.
        /// </summary>
        public static bool AllowDeleteMails(IList<MailItem> mails, bool askForConfirmation)
        {
            if (mails.Any(m => m.Folder?.IsReadOnly == true))
            {
                MailClient.Common.UI.MessageBox.Show(Resources.UI.Forms.CannotDeleteFromReadOnlyFolder, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (!askForConfirmation)
                return true;
            return MailClient.Common.UI.MessageBox.Show(string.Format(Resources.UI.Forms.DeleteMailsQuestion, mails.Count), Resources.UI.Forms.Delete, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
