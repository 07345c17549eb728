using System;
using MailClient.Interop.MailClientApplication;
using MailClient.Protocols;
using MailClient.UI;
using MailClient.UI.Forms;

namespace MailClient
{
    /// <summary>
    /// The running program's answers to command-line switches. A member whose part is not in the
    /// program yet does nothing (the README lists them).
    /// </summary>
    public class DesktopMailClientApplication : IMailClientApplication
    {
        /// <summary>The composer on a new message; to is a mailto URL without "mailto:" (empty for a blank one).</summary>
        public void NewMessage(string to)
        {
            UIUtils.ShowNewMessage(to);
        }

        /// <summary>
        /// A mailto URL opens the composer (as /mailurl); a URL of the program's own scheme is the
        /// redirect of a sign-in in the system browser; any other goes to the system browser.
        /// </summary>
        public void OpenUrl(string url)
        {
            if (url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                UIUtils.ShowNewMessage(url.Substring(7));
            else if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                if (uri.Scheme.Equals(BrandingUtils.ApplicationUriScheme, StringComparison.OrdinalIgnoreCase))
                    InteractionController.ProcessOAuthUri(uri);
                else
                    UIUtils.OpenUrl(uri);
            }
        }

        /// <summary>/subscribe: the calendar at the URL becomes a WebCal subscription; one that can't be read is told.</summary>
        public void Subscribe(string url)
        {
            if (!MailClient.Protocols.WebCal.WebCalAccount.Subscribe(Program.AccountManager, url))
                MailClient.Common.UI.MessageBox.Show(MailClient.Resources.UI.Forms.ErrorOccurredDuringDownloading + Environment.NewLine + url,
                    MailClient.Resources.UI.Forms.DownloadError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
        /// <summary>
        /// Opens a file in its window by its kind: a mail (.eml, .msg) in the reading window, an
        /// event (.ics) in the event window; a card (.vcf) is imported into the default contacts.
        /// </summary>
        public void OpenFile(string fileName)
        {
            switch (UIUtils.GetItemType(fileName))
            {
                case UIUtils.FileItemType.Email:
                case UIUtils.FileItemType.OutlookMessage:
                    openMailFile(fileName);
                    break;
                case UIUtils.FileItemType.Ics:
                    openCalendarFile(fileName);
                    break;
                case UIUtils.FileItemType.VCard:
                    FileSwitches.ImportCards(new[] { fileName });
                    break;
            }
        }

        private static void openCalendarFile(string fileName)
        {
            try
            {
                FileSwitches.ShowCalendarFile(fileName);
            }
            catch (System.IO.IOException ex)
            {
                MailClient.Common.UI.MessageBox.Show(string.Format(MailClient.Resources.UI.Forms.OpeningFileError, fileName, ex.Message),
                    MailClient.Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>The mails read from files, by full path, so a file opened again brings its window forward.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, MailClient.Mail.IMail> openedMailFiles = new System.Collections.Generic.Dictionary<string, MailClient.Mail.IMail>(StringComparer.OrdinalIgnoreCase);

        private static void openMailFile(string fileName)
        {
            try
            {
                string path = System.IO.Path.GetFullPath(fileName);
                if (!openedMailFiles.TryGetValue(path, out MailClient.Mail.IMail mail))
                {
                    using (var stream = System.IO.File.OpenRead(path))
                        mail = UIUtils.GetItemType(path) == UIUtils.FileItemType.Email ? new MailClient.Mail.MailParser(stream) : new MailClient.Mail.MsgParser(stream);
                    openedMailFiles[path] = mail;
                }
                formMail.ShowMailForm(mail);
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is FormatException)
            {
                MailClient.Common.UI.MessageBox.Show(string.Format(MailClient.Resources.UI.Forms.OpeningMessageError, fileName, ex.Message),
                    MailClient.Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The composer on the message another program handed over in the file (a temporary .eml,
        /// deleted when the composer closes).
        /// </summary>
        public void MapiSendMail(string fileName)
        {
            try
            {
                var mail = new MailClient.Storage.Application.Mail.MailItem(System.IO.File.ReadAllText(fileName));
                formSendMail.CreateFromExternalAsync(mail, null, fileName).GetAwaiter().GetResult().Restore();
            }
            catch (System.IO.IOException ex)
            {
                MailClient.Common.UI.MessageBox.Show(string.Format(MailClient.Resources.UI.Forms.OpeningMessageError, fileName, ex.Message),
                    MailClient.Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>/newevent: a new event of the default calendar, starting at the next half hour.</summary>
        public void NewEvent()
        {
            var folder = UIUtils.GetDefaultFolderCalendar();
            if (folder == null)
                return;
            DateTime now = DateTime.Now;
            DateTime start = now.Date.AddMinutes(Math.Ceiling(now.TimeOfDay.TotalMinutes / 30) * 30);
            MailClient.UI.Forms.formEvent.ShowEventForm(folder, start, false);
        }

        /// <summary>/newtask: a new task of the default task folder.</summary>
        public void NewTask()
        {
            var folder = UIUtils.GetDefaultFolderTask();
            if (folder != null)
                MailClient.UI.Forms.formTask.ShowTaskForm(folder);
        }
        /// <summary>/newcontact: a new contact of the default contacts folder.</summary>
        public void NewContact()
        {
            var folder = UIUtils.GetDefaultFolderContact();
            if (folder != null)
                formContact.ShowContactForm(folder);
        }

        /// <summary>/newnote: a new note of the default notes folder.</summary>
        public void NewNote()
        {
            var folder = UIUtils.GetDefaultFolderNote();
            if (folder != null)
                formNote.ShowNoteForm(folder);
        }
        /// <summary>/newchatmessage: the new-chat dialog over the chat accounts; the contact chosen gets a chat.</summary>
        public void NewChatMessage()
        {
            var main = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<formMain>(System.Windows.Forms.Application.OpenForms)) ?? new formMain();
            main.Show();
            FormChatInviteMember.ShowNewMessage(main, System.Linq.Enumerable.FirstOrDefault(Program.AccountManager.LocalIMAccounts));
        }
        /// <summary>/import source path: the files at path imported into the default folder of their kind (FileSwitches.Import).</summary>
        public void Import(string source, string path)
        {
            if (!FileSwitches.Import(source, path))
                System.Windows.Forms.MessageBox.Show(MailClient.Resources.UI.Forms.InvalidCommandLineParameter);
        }

        public void NewFormMain(UIElement startupUI)
        {
            var main = new formMain();
            main.Show();
            main.ShowView(startupUI);
        }
    }
}
