using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Mail;
using MailClient.UI.Forms;
using MailClient.Accounts.Mail;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>Up to this many items open at once without a question.</summary>
        public const int MultipleItemsOpeningLowerBoundary = 10;

        /// <summary>More than this many items are not opened at once.</summary>
        public const int MultipleItemsOpeningUpperBoundary = 50;

        /// <summary>The program's main window, else its top-level window.</summary>
        public static Form FindMainForm()
        {
            return Program.Context?.MainForm ?? FindTopLevelForm();
        }

        /// <summary>The account a new message is sent from: the first mail account that is on, else the local one.</summary>
        public static MailAccount PickMailComposeAccount(IWin32Window owner)
        {
            return Program.AccountManager.FallbackMailAccount as MailAccount
                ?? Program.AccountManager.Accounts.OfType<MailAccount>().FirstOrDefault();
        }

        /// <summary>Opens the composer on a new message to mailTo (the part of a mailto URL after "mailto:"); none gives an empty one.</summary>
        public static void ShowNewMessage(string mailTo)
        {
            formSendMail form = string.IsNullOrEmpty(mailTo) ? formSendMail.CreateNew() : formSendMail.CreateNew(mailTo, PickMailComposeAccount(null));
            form.Restore();
        }

        /// <summary>Whether the program opens files of this kind itself (mails, keys, certificates).</summary>
        public static bool IsSupportedItemType(FileItemType type)
        {
            return type == FileItemType.Email || type == FileItemType.OutlookMessage || type == FileItemType.PgpKey || type == FileItemType.SMimeKey;
        }

        /// <summary>What a file of this kind is, for the user.</summary>
        public static string GetItemDescription(FileItemType type, string fileName)
        {
            switch (type)
            {
                case FileItemType.Email:
                    return Resources.UI.Mail.EMLFile;
                case FileItemType.OutlookMessage:
                    return Resources.UI.Mail.MSGFile;
                case FileItemType.PgpKey:
                    return Resources.UI_base.PGPKeyImport;
                case FileItemType.SMimeKey:
                    return Resources.UI_base.SMimeKeyImport;
                default:
                    string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToUpperInvariant();
                    return string.IsNullOrEmpty(extension) ? Resources.UI.Mail.File : string.Format(Resources.UI.Mail.ExtensionFile, extension);
            }
        }

        /// <summary>The system's icon for files named like fileName.</summary>
        public static Image GetItemIcon(FileItemType type, string fileName, IconReader.IconSize size)
        {
            return IconReader.GetFileIcon(fileName, size, false);
        }

        /// <summary>
        /// Opens the item a stream holds in the program: a mail in the reading window, a key or
        /// certificate into the key store. False when the program took it; true when the
        /// system's opener should have the file.
        /// </summary>
        public static bool OpenItemStream(IWin32Window owner, FileItemType type, Stream stream, string fromAddress)
        {
            switch (type)
            {
                case FileItemType.Email:
                    formMail.ShowMailForm(new MailParser(stream));
                    return false;
                case FileItemType.OutlookMessage:
                    formMail.ShowMailForm(new MsgParser(stream));
                    return false;
                case FileItemType.PgpKey:
                    MailClient.UI.Mail.CommonOperations.ImportPgpKeys(owner, stream, fromAddress);
                    return false;
                case FileItemType.SMimeKey:
                    MailClient.UI.Mail.CommonOperations.ImportSMimeKeys(owner, stream, fromAddress);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>Opens a saved temporary file: in the program when it reads such files, else read-only with the system's opener.</summary>
        public static void OpenTempFile(IWin32Window owner, string fileName, FileItemType type, string fromAddress)
        {
            bool openInDefaultApp = true;
            if (IsSupportedItemType(type))
            {
                using (Stream stream = File.OpenRead(fileName))
                    openInDefaultApp = OpenItemStream(owner, type, stream, fromAddress);
            }

            if (openInDefaultApp)
            {
                File.SetAttributes(fileName, FileAttributes.ReadOnly);
                OpenFileInDefaultApp(fileName);
            }
        }

        public static void OpenTempFile(IWin32Window owner, string fileName, string fromAddress)
        {
            OpenTempFile(owner, fileName, GetItemType(fileName), fromAddress);
        }
    }
}
