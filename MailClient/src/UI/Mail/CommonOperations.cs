/*
 * Collects the static UI operations of the mail client that sit between user commands and storage:
 * opening mails, conversations and drafts in the right form; saving mails, templates and snippets
 * to files; opening, saving and previewing attachments; importing PGP and S/MIME keys; creating
 * reply and forward forms; moving messages to spam, inbox or archive; and routing links clicked in
 * the embedded browser. Most save paths show a file or folder dialog on the caller's thread and
 * then run the I/O inside a formProgress delegate. That delegate reports progress and asks its
 * error questions through marshalled message boxes. Attachment copies all go through
 * SaveAttachmentStreamCopyAsync, which chooses the input stream and carries a running position and
 * percent across a batch. Shared state is limited to the static icon cache, plus settings such as
 * CommonSettings.LastSaveDirectory and Program.Settings that several methods read and write.
 */
using MailClient.Accounts;
using MailClient.Accounts.Rules;
using MailClient.Attachments;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Preview;
using MailClient.Common.UI.Themes;
using MailClient.Controls;
using MailClient.Controls.GlobalExplorer;
using MailClient.Controls.GlobalExplorer.MailExplorer;
using MailClient.Controls.MailExplorer;
using MailClient.Controls.MailExplorer.MailView;
using MailClient.Controls.Panels;
using MailClient.Controls.RemoteFileExplorer;
using MailClient.Controls.RemoteFileExplorer.FolderItemView;
using MailClient.Filters;
using MailClient.Filters.UserRules;
using MailClient.Globalization;
using MailClient.HtmlOperations.Sanitization;
using MailClient.Import.Msg;
using MailClient.Logging.Services;
using MailClient.Mail;
using MailClient.MultiScaleImages;
using MailClient.Net.Smtp;
using MailClient.Printing.Mail;
using MailClient.Printing.Mail.MailView;
using MailClient.Protocols.AI;
using MailClient.Protocols.CloudStorage;
using MailClient.Security.Keybook.Client;
using MailClient.Serialization;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;
using MailClient.Storage.Mail.Data;
using MailClient.Storage.Mail.Query;
using MailClient.Storage.Query;
using MailClient.Storage.Rule;
using MailClient.Storage.Snippet.Data;
using MailClient.Streams;
using MailClient.UI.Commands;
using MailClient.UI.DataObjects;
using MailClient.UI.FileFolderBrowserDialogEx;
using MailClient.UI.Forms;
using MailClient.UI.Security;
using MailClient.Utils;
using MailClient.Utils.Buffers;
using Org.BouncyCastle.Bcpg.OpenPgp;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.UI.Mail
{
  /// <summary>
  /// A static helper class: it holds no instance state, and iconCache is its only static field, so
  /// every call depends on its arguments and on the program-wide services reached through Program.
  /// </summary>
  public class CommonOperations
  {
    /// <summary>
    /// Opens email client 
    /// </summary>
    /// <param name="mail"></param>
    public static void Open(IWin32Window owner, MailItem mail)
    {
      // The account's all-items folder is passed as the view provider, with default modifiers and
      // no sort fields. Drafts and Outbox items are still sent to the compose form by the overload
      // below.
      Open(owner, mail.Folder.Account.FolderCache.AllItemFolder, ViewModifiers.Default, null, mail);
    }

    public static void Open(IWin32Window owner, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields, MailItem mail)
    {
      // Two cases count as a draft: any item that sits in the Outbox, whatever its flags, and any
      // item flagged IsDraft in any folder. Both open in the compose form; all other items open in
      // the read form with the given view context.
      var isDraft = mail.Folder.SpecialType == SpecialFolderType.Outbox || mail.IsDraft;

      if (isDraft)
      {
        showFormSendMail(owner, mail);
      }
      else
      {
        formMail.ShowMailForm(mail, viewProvider, viewModifiers, sortFields);
      }
    }

    public static void Open(IWin32Window owner, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields, ConversationItem conversation)
    {
      // The draft lookup runs only when the view is a Folder that is Drafts or Outbox, either by
      // its own SpecialType or by equality with the matching global folder. Any other view opens
      // the conversation form directly.
      if (viewProvider is Folder &&
        (((Folder)viewProvider).SpecialType == SpecialFolderType.Drafts ||
        object.Equals(viewProvider, Program.AccountManager.GlobalFolders[SpecialFolderType.Drafts]) ||
        ((Folder)viewProvider).SpecialType == SpecialFolderType.Outbox ||
        object.Equals(viewProvider, Program.AccountManager.GlobalFolders[SpecialFolderType.Outbox])))
      {
        // Filters the account's all-items folder by the conversation id, orders the matches by
        // received date in reversed direction, and takes the first one that is a draft or lies in
        // the Outbox. Only that one message is opened, even when the conversation holds several
        // drafts.
        var draft = conversation.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId)).MailItems.OrderBy(new OrderModifier(new SortField[] { MailSort.ReceivedDate.ReverseDirection() })).FirstOrDefault(m => m.IsDraft || m.Folder.SpecialType == SpecialFolderType.Outbox);

        // When the conversation has no draft or Outbox message, control falls through to the
        // normal conversation form below.
        if (draft != null)
        {
          showFormSendMail(owner, draft);
          return;
        }
      }

      formMail.ShowMailForm(conversation, viewProvider, viewModifiers, sortFields);
    }

    /// <summary>
    /// As an async void method it cannot be awaited, and its exceptions cannot be observed by
    /// callers, so the expected failures are handled here. The form returned by CreateDraftAsync is
    /// shown only when it has not been disposed during creation.
    /// </summary>
    private static async void showFormSendMail(IWin32Window owner, MailItem mail)
    {
      try
      {
        var form = await formSendMail.CreateDraftAsync(mail, owner);
        if (!form.IsDisposed)
        {
          form.Show();
        }
      }
      catch (InvalidOperationException)
      {
        // occurs when called on main thread and thread waiting for sync call
        // ignoring the exception should fix the situation
      }
      catch (IOException ex)
      {
        // The error box shows the draft's trimmed subject and the I/O message through a localized
        // format string. No form is shown in this case.
        MessageBox.Show(owner,
          string.Format(Resources.UI.Forms.DraftMessageError,
          mail.Envelope.Subject.Trim(),
          ex.Message),
          Resources.UI.Forms.ErrorTitle,
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Opens more mails in email client 
    /// </summary>
    public static void OpenMultiple(IList<MailItem> messages, IWin32Window owner, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields)
    {
      // Each item goes through Open, so drafts and Outbox items get the compose form and the rest
      // get the read form. The cast back to MailItem succeeds because the source list is typed
      // IList<MailItem>.
      Action<IMail> openMailItem = (message) =>
      {
        Open(owner, viewProvider, viewModifiers, sortFields, (MailItem)message);
      };

      // The confirmation comes before any form opens. Above the upper boundary the request is
      // refused with an error; between the boundaries the user must answer Yes; at or below the
      // lower boundary nothing is asked.
      if (!AskMultipleOpening(owner, messages.Count()))
      {
        return;
      }

      // Each message has its own try block. A failure on one message is either skipped
      // (InvalidOperationException) or reported in a box (IOException), and the loop goes on with
      // the next message.
      foreach (var item in messages)
      {
        try
        {
          openMailItem(item);
        }
        catch (InvalidOperationException)
        {
          // occurs when called on main thread and thread waiting for sync call
          // ignoring the exception should fix the situation
        }
        catch (IOException ex)
        {
          MessageBox.Show(owner,
            string.Format(Resources.UI.Forms.OpeningMessageError,
            item.Envelope.Subject.Trim(),
            ex.Message),
            Resources.UI.Forms.ErrorTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Opens more conversation in email client 
    /// </summary>
    public static void OpenMultiple(IList<ConversationItem> conversations, IWin32Window owner, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields)
    {
      // Conversations go through the conversation overload of Open, which first looks for a draft
      // inside the conversation when the view is Drafts or Outbox.
      Action<ConversationItem> openConversationItem = (conversation) =>
      {
        Open(owner, viewProvider, viewModifiers, sortFields, conversation);
      };

      // The same confirmation bands as for single messages apply, using the number of
      // conversations, not the number of messages inside them.
      if (!AskMultipleOpening(owner, conversations.Count()))
      {
        return;
      }

      // Failures are handled per conversation, so one bad conversation does not stop the remaining
      // ones from opening.
      foreach (var conversation in conversations)
      {
        try
        {
          openConversationItem(conversation);
        }
        catch (InvalidOperationException)
        {
          // occurs when called on main thread and thread waiting for sync call
          // ignoring the exception should fix the situation
        }
        catch (IOException ex)
        {
          // The error text uses the conversation's own Subject, trimmed, because a conversation
          // has no single envelope.
          MessageBox.Show(owner,
            string.Format(Resources.UI.Forms.OpeningMessageError,
            conversation.Subject.Trim(),
            ex.Message),
            Resources.UI.Forms.ErrorTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
        }
      }
    }

        /// <summary>
        /// Saves mail to the selected folder in EML format
        /// </summary>
        /// <param name="mail">Mail to save</param>
        public static void SaveAs(IWin32Window owner, IMail mail, bool allowTemplateSave = false)
        {
            // Offers EML and PDF, plus EMLT when allowTemplateSave is true. The extension of the
            // chosen name, not the selected filter, decides the output: .pdf goes to the mail
            // printer, and any other extension gets the raw mail stream.
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {

                string directory = CommonSettings.LastSaveDirectory;
                // The suggested name comes from GenerateFileNameSimple, which is already passed
                // through CreateValidFilename. Whatever extension that name carries becomes the
                // dialog's DefaultExt.
                string fileName = GenerateFileNameSimple(mail);

                saveDialog.InitialDirectory = directory;
                saveDialog.FileName = fileName;
                saveDialog.DefaultExt = Path.GetExtension(fileName);

                if (allowTemplateSave)
                {
                    saveDialog.Filter = String.Format("{0} (*.eml)|*.eml|{1} (*.pdf)|*.pdf|{2} (*.emlt)|*.emlt",
                    Resources.UI.Mail.EMLFile,
                    Resources.Printing_base.PDFFile,
                    Resources.UI.Mail.TemplateFile);
                }
                else
                {
                    saveDialog.Filter = String.Format("{0} (*.eml)|*.eml|{1} (*.pdf)|*.pdf",
                        Resources.UI.Mail.EMLFile,
                        Resources.Printing_base.PDFFile);
                }

                // RestoreDirectory makes the dialog put the process's current directory back after
                // it closes, so the user's browsing does not change relative paths used elsewhere.
                saveDialog.RestoreDirectory = true;
                if (saveDialog.ShowDialog(owner) == DialogResult.OK)
                {
                    try
                    {

                        CommonSettings.LastSaveDirectory = saveDialog.FileName;
                        // The extension is lowered before comparing, so 'Report.PDF' also goes to
                        // the PDF printer, while 'Report.eml' or a name with no extension goes to
                        // the stream copy.
                        if (Path.GetExtension(saveDialog.FileName).ToLower() == ".pdf")
                        {
                            // The printer needs a Control. When owner is only an IWin32Window, or
                            // is null, the main form found by UIUtils is used instead.
                            MailPrinter.PrintToPdf(owner as Control ?? UIUtils.FindMainForm(), mail, saveDialog.FileName);
                        }
                        else
                        {
                            // The EML copy runs as a formProgress delegate, which receives the
                            // BackgroundWorker used to report progress and to carry the cancel
                            // request while the dialog is shown.
                            using (formProgress frm = new formProgress(Resources.UI.Mail.SavingMail,
                            delegate (IWin32Window own, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
                            {
                                try
                                {
                                    // Progress 0 carries the mail subject as user state, so the
                                    // dialog can show which message is being written.
                                    worker.ReportProgress(0, mail.Envelope.Subject);

                                    // FileMode.Create truncates an existing file, so overwriting
                                    // replaces the whole old content. The source stream comes from
                                    // a MailView wrapped around the mail, and both streams are
                                    // disposed when the block ends.
                                    using (Stream output = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
                                    using (Stream input = new MailView(mail).Stream)
                                    {
                                        // CopyStream receives the worker, and a false result is
                                        // turned into e.Cancel, which marks the whole operation as
                                        // cancelled.
                                        e.Cancel = !input.CopyStream(output, worker);
                                    }

                                    worker.ReportProgress(100);
                                }
                                catch (SystemException ex)
                                {
                                    // Errors inside the worker are not rethrown; they are reported
                                    // as progress -1, with the formatted message (original file
                                    // name and exception text) as user state.
                                    worker.ReportProgress(-1, String.Format(Resources.UI.Mail.ErrorWhenSavingMessage,
                            fileName,
                            ex.Message));
                                }
                            }, true))
                                frm.ShowDialog();
                        }
                    }
                    catch (SystemException ex)
                    {
                        // This outer catch covers failures that happen outside the worker
                        // delegate, such as the PDF printer path or creating and showing the
                        // progress form.
                        MessageBox.Show(owner,
                String.Format(Resources.UI.Mail.ErrorWhenSavingMessage,
                fileName,
                ex.Message),
                Resources.UI.Mail.Error,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the emails to the selected folder in EML format
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="owner"></param>
        /// <param name="mails"></param>
        public static void SaveAs<T>(IWin32Window owner, IEnumerable<T> mails)
            where T : MailClient.Mail.IMail
        {
            // The input is copied once into a list, so it can be checked for emptiness and walked
            // twice inside the worker (first for sizes, then for saving) without enumerating the
            // source again.
            List<T> mailsList = new List<T>(mails);

            // Empty input returns before any folder dialog is shown.
            if (mailsList.Count == 0)
            {
                return;
            }

            using (FolderBrowserDialogEx browseFolder = new FolderBrowserDialogEx())
            {
                browseFolder.Prompt = Resources.UI.Forms.Save;
                browseFolder.ShowNewFolderButton = true;
                browseFolder.Description = Resources.UI.Mail.SelectFolderWhereSelectedMessagesWillBeSaved;
        // Starts the browser at the last save location, the same setting used by the other save
        // methods.
        browseFolder.SelectedPath = CommonSettings.LastSaveDirectory;

                if (browseFolder.ShowDialog(owner) == DialogResult.OK)
                {
                    try
                    {
            CommonSettings.LastSaveDirectory = browseFolder.SelectedPath;
                        using (formProgress frm = new formProgress(Resources.UI.Mail.SavingMail,
          delegate (IWin32Window own, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
          {
            // The total work is the sum of all sizes, each clamped to at least 1, so zero-size
            // mails still count and maxSize cannot be zero for a non-empty list. Example: sizes 0,
            // 300 and 700 give maxSize 1 + 300 + 700 = 1001.
            long maxSize = 0;
            foreach (T m in mailsList)
            {
              IMail mail = (IMail)m;
              maxSize += Math.Max(mail.Size, 1);
            }

            long position = 0;
            // fileAction is passed by ref to every AskIfFileExists call, so a decision recorded
            // for one existing file can apply to the following ones. The third argument tells the
            // prompt whether more than one mail is being saved.
            PathUtils.ExistingFileAction? fileAction = null;
            foreach (T m in mailsList)
            {
              IMail mail = (IMail)m;

              // get proper filename for export mail item
              string fileName = Path.Combine(browseFolder.SelectedPath, GenerateFileName(mail));

              // AskIfFileExists may change fileName through its ref parameter. A Skip result moves
              // on to the next mail without writing anything and without advancing position.
              if (PathUtils.AskIfFileExists(owner, ref fileName, mailsList.Count > 1, ref fileAction) == PathUtils.ExistingFileAction.Skip)
              {
                continue;
              }

              try
              {
                // The percentage is computed before this mail is written, as position * 100 /
                // maxSize capped at 100. Example: with maxSize 1001, after mails of size 0 and 300
                // position is 301, and 30100 / 1001 reports 30.
                worker.ReportProgress((int)Math.Min(position * 100 / maxSize, 100), mail.Envelope.Subject);

                using (Stream output = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite))
                using (Stream input = new MailView(mail).Stream)
                {
                  input.CopyStream(output, worker);
                }

                // Position advances by the same clamped size that was added to maxSize, so after
                // the last mail the two sums match.
                position += Math.Max(mail.Size, 1);
              }
              catch (SystemException ex)
              {
                // A failed mail still adds its size, so the percentages for later mails are not
                // held back by the failure.
                position += Math.Max(mail.Size, 1);

                DialogResult result = DialogResult.None;

                // The worker runs away from the form's thread, so the Yes/No error box is shown
                // through the invoke form. The closure writes the user's answer into result, which
                // is checked right after.
                MailClient.Common.UI.Marshalling.SafeInvoke(MailClient.Common.UI.Marshalling.InvokeForm, () =>
                {
                  // Taskbar progress is paused while the question is open and resumed afterwards,
                  // and only when taskbar progress is supported.
                  if (Win7TaskbarUtils.IsSupported)
                  {
                    Win7TaskbarUtils.PauseProgress();
                  }

                  result = MessageBox.Show(String.Format(Resources.UI.Mail.ErrorWhenSavingMessages,
                  fileName,
                  ex.Message),
                  Resources.UI.Mail.Error,
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Error);

                  if (Win7TaskbarUtils.IsSupported)
                  {
                    Win7TaskbarUtils.ResumeProgress();
                  }
                });

                // No ends the whole batch by returning from the delegate; Yes goes on with the
                // next mail.
                if (result == DialogResult.No)
                {
                  return;
                }
              }

              // A pending cancel is checked after each mail. The delegate then sets e.Cancel and
              // returns, and the mails not yet reached stay unwritten.
              if (worker.CancellationPending)
              {
                // Cancel clicked
                e.Cancel = true;
                return;
              }
            }
          }, true))
                            frm.ShowDialog(owner);
                    }
                    catch (PathTooLongException)
                    {
                        // A PathTooLongException that reaches this level produces a single error
                        // box, and the method returns.
                        MessageBox.Show(owner,
                  Resources.UI.Forms.SpecifiedPathTooLong,
                  Resources.UI.Mail.Error,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
                        return;
                    }
                }
            }
        }

    /// <summary>
    /// Saves the mail template to the selected folder in EMLT format
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="template"></param>
    public static void SaveTemplateAs(IWin32Window owner, MailClient.Storage.Application.Template.Template template)
    {
      // A template can be exported as EMLT, a full MIME message, or as HTML text. The extension of
      // the chosen file picks the format.
      using (SaveFileDialog saveDialog = new SaveFileDialog())
      {
        string directory = CommonSettings.LastSaveDirectory;
        // An unnamed template falls back to the localized Template word. The suffix .emlt is
        // always appended, so a template named 'Weekly' is suggested as 'Weekly.emlt'.
        string fileName = string.IsNullOrEmpty(template.Name) ? Resources.UI.Mail.Template : template.Name;
        fileName += ".emlt";

        saveDialog.InitialDirectory = directory;
        saveDialog.FileName = fileName;
        saveDialog.DefaultExt = Path.GetExtension(fileName);
        saveDialog.Filter = String.Format("{0} (*.emlt)|*.emlt|{1} (*.htm, *.html)|*.htm;*.html",
          Resources.UI.Mail.TemplateFile,
          Resources.UI.Forms.HTMLFile);
        saveDialog.RestoreDirectory = true;

        if (saveDialog.ShowDialog(owner) == DialogResult.OK)
        {
          try
          {
            CommonSettings.LastSaveDirectory = saveDialog.FileName;

            string ext = Path.GetExtension(saveDialog.FileName).ToLower();
            // For .htm or .html the template's ToHtml(true) text is written directly. StreamWriter
            // encodes as UTF-8 by default, and disposing it flushes the text and closes the file.
            if (ext == ".html" || ext == ".htm")
            {
              string html = template.ToHtml(true);
              using (FileStream output = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
              using (StreamWriter sw = new StreamWriter(output))
              {
                sw.Write(html);
              }
            }
            else
            {
              // Any other extension gets a MIME message built by CreateMailFromTemplate. It is
              // serialized through MailView and copied without a worker, so there is no progress
              // and no cancel.
              IMail mail = CreateMailFromTemplate(template);
              using (Stream output = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
              using (Stream input = new MailView(mail).Stream)
              {
                input.CopyStream(output, null);
              }
            }
          }
          catch (SystemException ex)
          {
            MessageBox.Show(owner,
              String.Format(Resources.UI.Mail.ErrorWhenSavingMessage,
              fileName,
              ex.Message),
              Resources.UI.Mail.Error,
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
          }
        }
      }
    }

    /// <summary>
    /// Saves the mail templates to the selected folder in EMLT format
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="templates"></param>
    public static void SaveTemplatesAs(IWin32Window owner, IEnumerable<MailClient.Storage.Application.Template.Template> templates)
    {
      // Copied into a list so it can be counted for the percentage and indexed inside the worker
      // loop.
      List<MailClient.Storage.Application.Template.Template> templatesList = new List<MailClient.Storage.Application.Template.Template>(templates);
      if (templatesList.Count == 0)
      {
        return;
      }

      using (FolderBrowserDialogEx browseFolder = new FolderBrowserDialogEx()
      {
        Prompt = Resources.UI.Forms.Save,
        ShowNewFolderButton = true,
        Description = Resources.UI.Mail.SelectFolderWhereSelectedTemplatesWillBeSaved,
        SelectedPath = CommonSettings.LastSaveDirectory
      })
      {
        if (browseFolder.ShowDialog(owner) == DialogResult.OK)
        {
          try
          {
            CommonSettings.LastSaveDirectory = browseFolder.SelectedPath;
            using (formProgress frm = new formProgress(Resources.UI.Mail.SavingTemplate,
              delegate (IWin32Window own, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
              {
                // count rises after every template that was tried, whether it saved or failed, but
                // not for skipped ones. Progress is count * 100 / total; with 4 templates and the
                // third one in progress, 2 * 100 / 4 reports 50.
                int count = 0;

                PathUtils.ExistingFileAction? fileAction = null;
                for (int i = 0; i < templatesList.Count; i++)
                {
                  var template = templatesList[i];

                  // get proper filename for exported template
                  string fileName = string.IsNullOrEmpty(template.Name) ? Resources.UI.Mail.Template : template.Name;
                  fileName += ".emlt";

                  fileName = Path.Combine(browseFolder.SelectedPath, fileName);

                  // The same shared fileAction handling as for mails. A Skip leaves count
                  // unchanged and writes nothing.
                  if (PathUtils.AskIfFileExists(owner, ref fileName, templatesList.Count > 1, ref fileAction) == PathUtils.ExistingFileAction.Skip)
                  {
                    continue;
                  }

                  try
                  {
                    worker.ReportProgress((int)Math.Min(count * 100 / templatesList.Count, 100), template.Name);

                    // Each template is first turned into a MIME message and then serialized
                    // through MailView into its own .emlt file in the chosen folder.
                    IMail mail = CreateMailFromTemplate(template);
                    using (FileStream output = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite))
                    using (Stream input = new MailView(mail).Stream)
                    {
                      input.CopyStream(output, worker);
                    }
                  }
                  catch (SystemException ex)
                  {
                    DialogResult result = DialogResult.None;

                    MailClient.Common.UI.Marshalling.SafeInvoke(MailClient.Common.UI.Marshalling.InvokeForm, () =>
                    {
                      if (Win7TaskbarUtils.IsSupported)
                      {
                        Win7TaskbarUtils.PauseProgress();
                      }

                      result = MessageBox.Show(String.Format(Resources.UI.Mail.ErrorWhenSavingMessages,
                          fileName,
                          ex.Message),
                          Resources.UI.Mail.Error,
                          MessageBoxButtons.YesNo,
                          MessageBoxIcon.Error);

                      if (Win7TaskbarUtils.IsSupported)
                      {
                        Win7TaskbarUtils.ResumeProgress();
                      }
                    });

                    // No ends the loop with break. The delegate then finishes normally, without
                    // setting e.Cancel, and the remaining templates are not written.
                    if (result == DialogResult.No)
                    {
                      break;
                    }
                  }

                  count++;

                  // The cancel check comes after count is increased, so the template just
                  // processed is counted before the worker stops.
                  if (worker.CancellationPending)
                  {
                    e.Cancel = true;
                    return;
                  }
                }
              }, true))
              frm.ShowDialog(owner);
          }
          catch (PathTooLongException)
          {
            MessageBox.Show(owner,
              Resources.UI.Forms.SpecifiedPathTooLong,
              Resources.UI.Mail.Error,
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Saves the mail template to the selected folder in HTML format
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="snippet"></param>
    public static void SaveSnippetAs(IWin32Window owner, Snippet snippet)
    {
      // A snippet is saved as one HTML file, written by the snippet's own WriteHtml.
      using (SaveFileDialog saveDialog = new SaveFileDialog())
      {
        string directory = CommonSettings.LastSaveDirectory;
        // Name fallback when the snippet has no name: a signature uses the localized Signature
        // word, a quick text uses the QuickText word, and any other type uses an empty string. An
        // unnamed snippet of another type is therefore suggested as just '.html'.
        string fileName = string.IsNullOrEmpty(snippet.Name) ?
          snippet.Type == SnippetType.Signature ? Resources.UI.Mail.Signature : snippet.Type == SnippetType.QuickText ? Resources.UI.Mail.QuickText : string.Empty :
          snippet.Name;

        fileName += ".html";

        saveDialog.InitialDirectory = directory;
        saveDialog.FileName = fileName;
        saveDialog.DefaultExt = Path.GetExtension(fileName);
        saveDialog.Filter = String.Format("{0} (*.htm, *.html)|*.htm;*.html",
          Resources.UI.Forms.HTMLFile);
        saveDialog.RestoreDirectory = true;

        // Cancelling the dialog returns at once, so LastSaveDirectory is not touched.
        if (saveDialog.ShowDialog(owner) != DialogResult.OK)
        {
          return;
        }

        try
        {
          CommonSettings.LastSaveDirectory = saveDialog.FileName;

          using (Stream output = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
          using (StreamWriter sw = new StreamWriter(output))
          {
            // WriteHtml writes through the StreamWriter. Disposing the writer flushes the buffered
            // text and closes the file stream.
            snippet.WriteHtml(sw);
          }
        }
        catch (SystemException ex)
        {
          MessageBox.Show(owner,
            String.Format(Resources.UI.Mail.ErrorWhenSavingMessage,
            fileName,
            ex.Message),
            Resources.UI.Mail.Error,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Saves the mail templates to the selected folder in HTML format
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="snippets"></param>
    public static void SaveSnippetsAs(IWin32Window owner, IEnumerable<Snippet> snippets)
    {
      List<Snippet> snippetsList = new List<Snippet>(snippets);
      if (snippetsList.Count == 0)
      {
        return;
      }

      // The batch form of SaveSnippetAs: one folder prompt, then one HTML file per snippet inside
      // a progress dialog.
      using (FolderBrowserDialogEx browseFolder = new FolderBrowserDialogEx())
      {
        browseFolder.Prompt = Resources.UI.Forms.Save;
        browseFolder.ShowNewFolderButton = true;
        browseFolder.Description = Resources.UI.Mail.SelectFolderWhereSelectedSignaturesWillBeSaved;
        browseFolder.SelectedPath = CommonSettings.LastSaveDirectory;

        if (browseFolder.ShowDialog(owner) != DialogResult.OK)
        {
          return;
        }
      
        try
        {
          CommonSettings.LastSaveDirectory = browseFolder.SelectedPath;
          using (formProgress frm = new formProgress(Resources.UI.Mail.SavingTemplate,
            delegate (IWin32Window own, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
            {
              PathUtils.ExistingFileAction? fileAction = null;
              int count = 0;
              for (int i = 0; i < snippetsList.Count; i++)
              {
                var snippet = snippetsList[i];

                string fileName = string.IsNullOrEmpty(snippet.Name) ?
                  snippet.Type == SnippetType.Signature ? Resources.UI.Mail.Signature : snippet.Type == SnippetType.QuickText ? Resources.UI.Mail.QuickText : string.Empty :
                  snippet.Name;

                fileName += ".html";

                fileName = Path.Combine(browseFolder.SelectedPath, fileName);

                // Here the worker's own window handle (own) is passed to the overwrite prompt. The
                // mail and template loops above pass the outer owner instead.
                if (PathUtils.AskIfFileExists(own, ref fileName, snippetsList.Count > 1, ref fileAction) == PathUtils.ExistingFileAction.Skip)
                {
                  continue;
                }

                try
                {
                  // The percentage follows the same count-based formula as the template loop, with
                  // the snippet name as the status text.
                  worker.ReportProgress((int)Math.Min(count * 100 / snippetsList.Count, 100), snippet.Name);

                  using (Stream output = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite))
                  using (StreamWriter sw = new StreamWriter(output))
                  {
                    snippet.WriteHtml(sw);
                  }
                }
                catch (SystemException ex)
                {
                  DialogResult result = DialogResult.None;

                  MailClient.Common.UI.Marshalling.SafeInvoke(MailClient.Common.UI.Marshalling.InvokeForm, () =>
                  {
                    if (Win7TaskbarUtils.IsSupported)
                    {
                      Win7TaskbarUtils.PauseProgress();
                    }

                    result = MessageBox.Show(String.Format(Resources.UI.Mail.ErrorWhenSavingMessages,
                    fileName,
                    ex.Message),
                    Resources.UI.Mail.Error,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error);

                    if (Win7TaskbarUtils.IsSupported)
                    {
                      Win7TaskbarUtils.ResumeProgress();
                    }
                  });

                  if (result == DialogResult.No)
                  {
                    break;
                  }
                }

                count++;

                if (worker.CancellationPending)
                {
                  e.Cancel = true;
                  return;
                }
              }
            }, true))
            frm.ShowDialog(owner);
        }
        catch (PathTooLongException)
        {
          MessageBox.Show(owner,
            Resources.UI.Forms.SpecifiedPathTooLong,
            Resources.UI.Mail.Error,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
          return;
        }
      }
    }

    /// <summary>
    /// Builds an in-memory MailComposer for a template. It holds an HTML body, wrapped together
    /// with the template's attachments in multipart/mixed when there are any, an envelope with the
    /// template's recipients, and the template subject in a custom header.
    /// </summary>
    private static IMail CreateMailFromTemplate(MailClient.Storage.Application.Template.Template template)
    {
      // ToHtml(false) is used for the MIME body, while the plain HTML export in SaveTemplateAs
      // uses ToHtml(true).
      string html = template.ToHtml(false);

      // The body is the HTML encoded as UTF-8 bytes, labelled text/html with charset utf-8 and
      // sent as quoted-printable.
      MimePart body = new MimePart(Encoding.UTF8.GetBytes(html))
      {
        MediaType = "text/html",
        CharSet = "utf-8",
        ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
      };

      MimePart content;

      List<IAttachment> attachments = template.AllAttachments.ToList();
      // Without attachments the body part alone is the content. With attachments, a
      // multipart/mixed container backed by an empty stream holds the body first and then one part
      // per attachment, in the template's order.
      if (attachments.Any())
      {
        content = new MimePart(Stream.Null)
        {
          MediaType = "multipart/mixed"
        };
        content.Subparts.Add(body);

        foreach (IAttachment attachment in attachments)
        {
          Stream contentStream = attachment.ContentStream;
          // Each attachment becomes a base64-encoded part named after the attachment's file name.
          MimePart subPart = new MimePart(contentStream)
          {
            Name = attachment.Filename,
            ContentTransferEncoding = ContentTransferEncoding.Base64
          };

          if (!(contentStream is ISharedInputStream))
          {
                        contentStream.Dispose();
                    }

                    // The media type comes from the attachment's declared ContentType. When that
                    // is null, empty or whitespace, it is derived from the file name.
                    if (!string.IsNullOrWhiteSpace(attachment.ContentType))
                    {
                        subPart.MediaType = attachment.ContentType;
                    }
                    else
                    {
                        subPart.MediaType = MailClient.Utils.Utils.MimeTypeFromFilename(attachment.Filename);
                    }

                    // A part with a Content-ID is marked inline and keeps that id; a part without
                    // one gets the attachment disposition. In both cases the disposition carries
                    // the file name.
                    if (attachment?.ContentId != null)
                    {
                        subPart.ContentId = attachment.ContentId;
                        subPart.ContentDisposition = new ContentDisposition("inline");
                    }
                    else
                    {
                        subPart.ContentDisposition = new ContentDisposition("attachment");
                    }

                    subPart.ContentDisposition.FileName = attachment.Filename;

                    content.Subparts.Add(subPart);
                }
            }
            else
            {
                content = body;
            }

            // Null To, Cc or Bcc strings fall back to the empty string, which is then parsed into
            // a recipient collection.
            MailAddressCollection toAdress = MailAddressCollection.FromDisplay(template.To ?? string.Empty);
            MailAddressCollection ccAdress = MailAddressCollection.FromDisplay(template.Cc ?? string.Empty);
            MailAddressCollection bccAdress = MailAddressCollection.FromDisplay(template.Bcc ?? string.Empty);

            // The envelope uses the current local time and the template's Name, empty addresses
            // for the three single-address slots, fresh empty message-id collections, a new
            // MessageId and Normal importance.
            MailEnvelope envelope = new MailEnvelope(DateTime.Now, template.Name, MailAddress.Create(string.Empty),
                MailAddress.Create(string.Empty), MailAddress.Create(string.Empty), toAdress, ccAdress, bccAdress,
                new MessageIdCollection(), new MessageIdCollection(), new MessageId(), MailImportance.Normal);

            // The template's Subject is stored in the X-TemplateSubject header. It is RFC 2047
            // encoded, so non-ASCII text stays valid inside a header.
            MailHeaderDictionary headers = new MailHeaderDictionary()
            {
                { "X-TemplateSubject", MailHeaderDictionary.EncodeRfc2047Value(template.Subject) }
            };

            return new MailComposer(envelope, headers, content);
        }

        /// <summary>
        /// Ask user if too many items are open
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="count"></param>
        /// <returns>true to continue</returns>
        public static bool AskMultipleOpening(IWin32Window owner, int count)
        {
            // There are three bands. A count at or below the lower boundary returns true with no
            // question, a count up to the upper boundary asks Yes/No, and anything above the upper
            // boundary is refused with an error. With boundaries 10 and 50, a count of 5 opens, 20
            // asks, and 60 returns false.
            int lowerBoundary = UIUtils.MultipleItemsOpeningLowerBoundary;
            int upperBoundary = UIUtils.MultipleItemsOpeningUpperBoundary;

            if (count > lowerBoundary)
            {
                if (count > upperBoundary)
                {
                    MessageBox.Show(owner, string.Format(Resources.UI.Forms.OpeningTooManyMessages, count, upperBoundary),
                        Resources.UI.Mail.TooManyMessages, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else if (MessageBox.Show(owner, string.Format(Resources.UI.Forms.OpeningTooManyMessagesWarning, count),
                  Resources.UI.Mail.TooManyMessages, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Opens the attachment in the owning email client or ask user for saving it.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="attachment"></param>
        /// <param name="fromAddress"></param>
        public static void OpenOrSaveAttachment(IWin32Window owner, MailClient.Mail.Attachment attachment, string fromAddress, Action<MailClient.Mail.Attachment> prepareAttachment = null)
        {
            // A missing file name is treated as 'attachment.bin', so the type and extension checks
            // below still have something to work with.
            string fileName = attachment.FileName ?? "attachment.bin";

            // Types the app can display itself, and cloud attachments (which open their shared
            // link), go straight to OpenAttachment with no prompt.
            if (UIUtils.IsSupportedItemType(UIUtils.GetItemType(fileName)) || attachment is ReceivedCloudAttachment)
            {
                OpenAttachment(owner, attachment, fromAddress, prepareAttachment);
            }
            else
            {
                // The extension is kept without its leading dot. The same string is used to look
                // up stored actions and to store a new one.
                string extension = Path.GetExtension(fileName);
                if (extension.StartsWith("."))
                {
                    extension = extension.Substring(1);
                }

                // secure starts true, so an attachment without an extension gets no 'don't ask
                // again' option. With an extension, secure stays true only for exe, com and dll.
                bool alwaysAsk = true;
                bool secure = true;
                AttachmentDefaultActions.AttachmentActionType type = AttachmentDefaultActions.AttachmentActionType.None;
                if (extension.Length > 0)
                {
                    string ext = extension.ToLower();
                    // For exe, com and dll no stored action is looked up, so these always reach
                    // the prompt, and the remember checkbox is hidden.
                    secure = ext == "exe" || ext == "com" || ext == "dll";
                    if (!secure)
                    {
                        // The first stored action whose extension matches, ignoring case, wins and
                        // turns off the prompt.
                        foreach (var action in AttachmentDefaultActions.GetAttachmentActions())
                        {
                            if (action.Extension.Equals(extension, StringComparison.CurrentCultureIgnoreCase))
                            {
                                type = action.Action;
                                alwaysAsk = false;
                                break;
                            }
                        }
                    }
                }

                // A stored action of None also falls back to the prompt, just like having no
                // stored action.
                if (alwaysAsk || type == AttachmentDefaultActions.AttachmentActionType.None)
                {
                    MailClient.Common.UI.TaskDialog.TaskDialog td = new MailClient.Common.UI.TaskDialog.TaskDialog();
                    string itemDescription = GetAttachmentDescription(attachment);
                    Image icon = GetAttachmentIcon(attachment, MailClient.UI.IconReader.IconSize.Large);
                    td.WindowTitle = Resources.UI.Controls_base.OpeningMailAttachment;
                    td.MainInstruction = Resources.UI.Controls_base.WouldYouLikeToOpenThe;
                    td.Content = string.Format(Resources.UI.Controls_base.Name0NType1, attachment.DisplayName ?? attachment.FileName ?? Resources.UI.Controls_base.UnnamedAttachment, itemDescription);
                    // Button ids 100 and 101 stand for Open and Save; the third button uses the
                    // DialogResult.Cancel value. Save is the default button.
                    td.Buttons = new MailClient.Common.UI.TaskDialog.TaskDialogButton[] { new MailClient.Common.UI.TaskDialog.TaskDialogButton(100, Resources.UI.Controls_base.Open), new MailClient.Common.UI.TaskDialog.TaskDialogButton(101, Resources.UI.Controls_base.Save), new MailClient.Common.UI.TaskDialog.TaskDialogButton((int)DialogResult.Cancel, Resources.UI.Controls_base.Cancel) };
                    td.VerificationFlagChecked = false;
                    // The remember checkbox is offered only when secure is false, so choices are
                    // never stored for executables or for files without an extension.
                    td.VerificationText = secure ? null : Resources.UI.Controls_base.DontAskMeAgainForThisExtension;
                    td.DefaultButton = 101;
                    td.CustomMainIcon = icon;
                    switch (td.Show(owner))
                    {
                        case 100:
                            OpenAttachment(owner, attachment, fromAddress, prepareAttachment);
                            // A remembered choice is stored only after the chosen action ran, and
                            // only when the checkbox was offered and ticked. Any other dialog
                            // result does nothing.
                            if (td.VerificationFlagChecked && !secure)
                            {
                                AttachmentDefaultActions.AddAttachmentAction(extension, AttachmentDefaultActions.AttachmentActionType.Open);
                            }
                            break;
                        case 101:
                            SaveAttachment(owner, attachment);
                            if (td.VerificationFlagChecked && !secure)
                            {
                                AttachmentDefaultActions.AddAttachmentAction(extension, AttachmentDefaultActions.AttachmentActionType.Save);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (type)
                    {
                        case AttachmentDefaultActions.AttachmentActionType.Open:
                            OpenAttachment(owner, attachment, fromAddress, prepareAttachment);
                            break;
                        case AttachmentDefaultActions.AttachmentActionType.Save:
                            SaveAttachment(owner, attachment);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public static Image GetAttachmentIcon(MailClient.Mail.Attachment attachment, IconReader.IconSize size)
        {
            return UIUtils.GetItemIcon(GetAttachmentType(attachment), attachment.FileName ?? string.Empty, size);
        }

        /// <summary>
        /// A MIME attachment whose content type is exactly message/rfc822 counts as an email,
        /// whatever its file name; every other attachment is typed by its file name.
        /// </summary>
        public static UIUtils.FileItemType GetAttachmentType(MailClient.Mail.Attachment attachment)
        {
            MailClient.Mail.MimePartAttachment mimePartAttachment = attachment as MailClient.Mail.MimePartAttachment;
            if (mimePartAttachment != null)
            {
                if (mimePartAttachment.MimePart.ContentType.MediaType.Equals("message/rfc822"))
                {
                    return UIUtils.FileItemType.Email;
                }
            }

            return UIUtils.GetItemType(attachment.FileName);
        }

        public static string GetAttachmentDescription(MailClient.Mail.Attachment attachment)
        {
            return UIUtils.GetItemDescription(GetAttachmentType(attachment), attachment.FileName);
        }

        public static void OpenAttachment(IWin32Window owner, MailClient.Mail.Attachment attachment, string fromAddress, Action<MailClient.Mail.Attachment> prepareAttachment = null)
        {
            // Cloud attachments are not downloaded here; their shared link is opened instead.
            if (attachment is ReceivedCloudAttachment cloudAttachment)
            {
                UIUtils.OpenUrl(cloudAttachment.SharedLink.Link);
                return;
            }

            Stream stream = null;

            try
            {
                // The optional prepareAttachment callback runs before the content stream is read.
                // A failure in either step shows a box and ends the method before anything is
                // opened.
                if (prepareAttachment != null)
                {
                    prepareAttachment(attachment);
                }

                stream = attachment.ContentStream;
            }
            catch (MailClient.Storage.Application.Mail.NotDownloadedException)
            {
                MessageBox.Show(owner,
                  Resources.UI.Mail.TheAttachmentCannotBeDownloaded,
                  Resources.UI.Controls_base.AttachmentOpeningFailed,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);

                return;
            }
            catch (SystemException ex)
            {
                MessageBox.Show(owner,
                String.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
                Resources.UI.Controls_base.AttachmentOpeningFailed,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

                return;
            }
            catch (TargetInvocationException tiex) when (tiex.InnerException is SystemException ex)
            {
                // Failures wrapped in TargetInvocationException are shown with the inner
                // SystemException's message.
                MessageBox.Show(owner,
                String.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
                Resources.UI.Controls_base.AttachmentOpeningFailed,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

                return;
            }

            var type = GetAttachmentType(attachment);

            // The content stream is disposed when this block ends. When it is a
            // SharedFileInputStream, the same object is also bound to sharedStream.
            using (stream)
            using (SharedFileInputStream sharedStream = stream as SharedFileInputStream)
            {
                // Direct opening needs a shared file stream whose backing file has the same
                // extension as the attachment. For example, a backing 'x.tmp' for 'report.pdf'
                // goes through the copy path instead.
                if (sharedStream != null && Path.GetExtension(sharedStream.Name) == Path.GetExtension(attachment.FileName))
                {
                    // open by using the original attachment file but only if the extensions are the same

                    bool openedByUI = false;
                    if (UIUtils.IsSupportedItemType(type))
                    {
                        openedByUI = UIUtils.OpenItemStream(owner, type, sharedStream, fromAddress);
                    }

                    // The default application is launched for unsupported types, and for supported
                    // types only when OpenItemStream returned true.
                    if (!UIUtils.IsSupportedItemType(type) || openedByUI)
                    {
                        var filename = sharedStream.Name;

                        TempAttachmentData attachmentData;
                        // A temp copy registered in TempAttachmentTable for this attachment is
                        // opened in place of the shared stream's own file.
                        if (TempAttachmentTable.TryGetValue(attachment, out attachmentData))
                        {
                            filename = attachmentData.TempFileName;
                        }

                        UIUtils.OpenFileInDefaultApp(filename);
                    }
                }
                else
                {
                    // open from tempory directory = copy attachment before opening
                    // flow:
                    // 1. save it to memory or to temp file
                    // 2. try open in UI
                    // 3. save to temporary file
                    // 4. open file in default app

                    Stream outputStream = System.IO.Stream.Null;
                    // error and temporaryFileName are set inside the progress delegate and read
                    // here after ShowDialog returns, when deciding what to open.
                    bool error = false;
                    string temporaryFileName = String.Empty;

                    using (formProgress frm = new formProgress(Resources.UI.Mail.OpeningAttachment,
                    async delegate (IWin32Window own, IProgressReporter progressReporter, CancellationToken cancellationToken)
                    {
                        try
                        {
                            // Supported types other than PGP and S/MIME keys are buffered in
                            // memory. Unsupported types and the two key types are written to a new
                            // temporary subfolder, under a sanitized form of the attachment's file
                            // name.
                            if (UIUtils.IsSupportedItemType(type) && type != UIUtils.FileItemType.PgpKey && type != UIUtils.FileItemType.SMimeKey)
                            {
                                outputStream = new ScatteredMemoryStream();
                            }
                            else
                            {
                                string path = TemporaryFilesManager.CreateTemporarySubfolder();
                                temporaryFileName = Path.Combine(path, PathUtils.CreateValidFilename(attachment.FileName ?? string.Empty));
                                // FileShare.ReadWrite allows other handles to open the temp file
                                // while this stream is still open.
                                outputStream = System.IO.File.Open(temporaryFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                            }

                            await SaveAttachmentAsync(progressReporter, attachment, outputStream, cancellationToken).ConfigureAwait(false);
                        }
                        catch (MailClient.Storage.Application.Mail.NotDownloadedException)
                        {
                            MessageBox.Show(own,
                              Resources.UI.Mail.TheAttachmentCannotBeDownloaded,
                              Resources.UI.Controls_base.AttachmentOpeningFailed,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Error);

                            error = true;
                        }
                        catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
                        {
                            // This catch applies only when no cancel was requested; errors that
                            // follow a cancel are not caught here.
                            MessageBox.Show(own,
                            String.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
                            Resources.UI.Controls_base.AttachmentOpeningFailed,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                            error = true;
                        }
                        catch (TargetInvocationException tiex) when (tiex.InnerException is SystemException ex)
                        {
                            MessageBox.Show(owner,
                            String.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
                            Resources.UI.Controls_base.AttachmentOpeningFailed,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        }
                    }, true))
                    {
                        frm.ShowDialog(owner);
                        // Nothing is opened if the user cancelled or if one of the handled
                        // failures set error.
                        if (!frm.Cancelled && !error)
                        {
                            bool openedByUI = false;
                            if (UIUtils.IsSupportedItemType(type))
                            {
                                // The stream is rewound because the copy left its position at the
                                // end of the data.
                                outputStream.Position = 0;
                                openedByUI = UIUtils.OpenItemStream(owner, type, outputStream, fromAddress);
                            }

                            // The temp file goes to the default application for unsupported types,
                            // and for supported types that the UI opened from a temp file (the key
                            // types). Memory-buffered types are never written to disk.
                            if (!UIUtils.IsSupportedItemType(type) || (openedByUI && !string.IsNullOrEmpty(temporaryFileName)))
                            {
                                // The stream is closed first, so the write handle is released
                                // before the file is made read-only and handed to another program.
                                // A failed attribute change is ignored.
                                outputStream.Close();
                                try
                                {
                                    System.IO.File.SetAttributes(temporaryFileName, FileAttributes.ReadOnly);
                                }
                                catch (SystemException)
                                {
                                }

                                UIUtils.OpenFileInDefaultApp(temporaryFileName);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes one attachment to a fixed path under a progress dialog. When a handled failure
        /// occurs, the partly written file is removed.
        /// </summary>
        public static void SaveAttachment(IWin32Window owner, MailClient.Mail.Attachment attachment, String fileName)
        {
            using (formProgress frm = new formProgress(Resources.UI.Mail.SavingAttachment,
           async delegate (IWin32Window own, IProgressReporter progressReporter, CancellationToken cancellationToken)
            {
                // delete is set only by the two handled failure cases. A failure that follows a
                // cancel request is not caught, so this cleanup does not run for it.
                bool delete = false;
                try
                {
                    // FileMode.Create truncates an existing file at that path before the copy
                    // starts.
                    using (Stream outputStream = System.IO.File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        await SaveAttachmentAsync(progressReporter, attachment, outputStream, cancellationToken).ConfigureAwait(false);
                    }
                }
                catch (MailClient.Storage.Application.Mail.NotDownloadedException)
                {
                    MessageBox.Show(own,
                      Resources.UI.Mail.TheAttachmentCannotBeDownloaded,
                      Resources.UI.Controls_base.AttachmentSavingFailed,
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Error);

                    delete = true;
                }
                catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
                {
                    MessageBox.Show(own,
                      String.Format(Resources.UI.Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message),
                      Resources.UI.Controls_base.AttachmentSavingFailed,
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Error);

                    delete = true;
                }

                if (delete)
                {
                    // delete incomplete file
                    try
                    {
                        // The delete is best effort; any exception from it is swallowed.
                        System.IO.File.Delete(fileName);
                    }
                    catch { }
                }
            }, true))
                frm.ShowDialog(owner);
        }

        /// <summary>
        /// Saves the attachment to the selected path
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="attachment"></param>
        public static void SaveAttachment(IWin32Window owner, MailClient.Mail.Attachment attachment)
        {
            // Cloud attachments open their shared link instead of showing a save dialog.
            if (attachment is ReceivedCloudAttachment cloudAttachment)
            {
                UIUtils.OpenUrl(cloudAttachment.SharedLink.Link);
                return;
            }

            using (SaveFileDialog dlgSaveFile = new SaveFileDialog())
            {
                string directory = CommonSettings.LastSaveDirectory;
                // The filter is built from the attachment's extension; '.pdf' gives
                // '*.pdf|*.pdf|*.*|*.*'. A missing extension gives '*|*|*.*|*.*', and DefaultExt
                // falls back to empty.
                string extension = Path.GetExtension(attachment.FileName);
                string fileName = PathUtils.CreateValidFilename(attachment.FileName ?? string.Empty);

                dlgSaveFile.InitialDirectory = directory;
                dlgSaveFile.FileName = fileName;
                dlgSaveFile.Filter = $"*{extension}|*{extension}|*.*|*.*";
                dlgSaveFile.DefaultExt = extension ?? string.Empty;
                if (dlgSaveFile.ShowDialog(owner) == DialogResult.OK)
                {
                    CommonSettings.LastSaveDirectory = dlgSaveFile.FileName;
                    SaveAttachment(owner, attachment, dlgSaveFile.FileName);
                }
            }
        }

        /// <summary>
        /// Copies one attachment by itself. It reports 0 with the display name, copies with the
        /// attachment's own size as the total, then reports 100. progressReporter may be null, and
        /// every report is skipped in that case.
        /// </summary>
        private static async Task SaveAttachmentAsync(IProgressReporter progressReporter, MailClient.Mail.Attachment attachment, Stream outputStream, CancellationToken cancellationToken)
        {
            progressReporter?.ReportProgress(0, attachment.DisplayName);

            // Passing the attachment's size as the total, with position and percent starting at 0,
            // makes the byte progress run from 0 to 100 for this one attachment.
            await SaveAttachmentStreamCopyAsync(progressReporter, attachment, outputStream, attachment.Size, 0, 0, cancellationToken).ConfigureAwait(false);

            progressReporter?.ReportProgress(100);
        }

        /// <summary>
        /// Saves the attachments of this mail to the selected directory
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="attachments"></param>
        /// <param name="savedFiles"></param>
        /// <param name="directory"></param>
        /// <param name="dontAsk"></param>
        /// <param name="cancellationToken"></param>
        private static async Task SaveAttachmentsAsync(IWin32Window owner, IProgressReporter progressReporter, IEnumerable<MailClient.Mail.Attachment> attachments, List<(MailClient.Mail.Attachment, string)> savedFiles, string directory, bool dontAsk, CancellationToken cancellationToken)
        {
            // The first pass counts attachments and sums their sizes. Negative sizes count as 1
            // and zero counts as 0, so maxSize can stay 0; the progress call below is guarded for
            // that case.
            long maxSize = 0;
            int attachmentCount = 0;
            PathUtils.ExistingFileAction? fileAction = null;
            // unnamed collects attachments whose raw file name is null or empty. It is used later
            // to decide whether such an attachment needs a substitute name.
            List<MailClient.Mail.Attachment> unnamed = new List<MailClient.Mail.Attachment>();
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (MailClient.Mail.Attachment attachment in attachments)
            {
                attachmentCount++;

                maxSize += (attachment.Size >= 0 ? attachment.Size : 1);

                string filename = attachment.RawFileName;
                if (string.IsNullOrEmpty(filename))
                {
                    unnamed.Add(attachment);
                    continue;
                }

                if (filename.IndexOfAny(invalidChars) != -1)
                {
                    // there are some invalid chars in filename
                    foreach (char c in invalidChars)
                    {
                        filename = filename.Replace(c, '_');
                    }

                    if (string.IsNullOrEmpty(filename))
                    {
                        // sometimes, even if there's some filename set, it isn't valid => after removing some invalid chars => empty string
                        unnamed.Add(attachment);
                        continue;
                    }
                }
            }

            // The second pass enumerates the same sequence again, so attachments has to yield the
            // same items both times.
            long position = 0;
            int percent = 0;

            foreach (MailClient.Mail.Attachment attachment in attachments)
            {
                // Cancellation is checked before each attachment and throws out of the loop; files
                // already written stay in place.
                cancellationToken.ThrowIfCancellationRequested();

                ReceivedCloudAttachment cloudAttachment = attachment as ReceivedCloudAttachment;
                // Cloud attachments only open their shared link. They are not written and are not
                // added to savedFiles.
                if (cloudAttachment != null)
                {
                    UIUtils.OpenUrl(cloudAttachment.SharedLink.Link);
                    continue;
                }

                TempAttachmentData attachmentData;
                // In dontAsk mode an existing temp copy is reused: its path goes into savedFiles,
                // and nothing is copied.
                if(dontAsk && TempAttachmentTable.TryGetValue(attachment, out attachmentData))
                {
                  savedFiles?.Add((attachment, attachmentData.TempFileName));
                  continue;
                }

                string savedFile = Path.Combine(directory, PathUtils.CreateValidFilename(attachment.FileName ?? string.Empty));

                // In dontAsk mode an existing file never causes a prompt; a substitute name is
                // used instead.
                if (dontAsk)
                {
                    savedFile = PathUtils.GetSubstituteFileNameIfExists(savedFile);
                }
                else
                {
                    // When more than one attachment has no raw name, they may map to the same
                    // target, so a substitute name is taken when the file already exists, before
                    // the overwrite prompt runs.
                    if (unnamed.Contains(attachment) && unnamed.Count > 1)
                    {
                        savedFile = PathUtils.GetSubstituteFileNameIfExists(savedFile);
                    }

                    // The prompt is told there are several items whenever the batch holds more
                    // than one attachment, cloud links included.
                    if (PathUtils.AskIfFileExists(owner, ref savedFile, attachmentCount > 1, ref fileAction) == PathUtils.ExistingFileAction.Skip)
                    {
                        continue;
                    }
                }

                // This guard keeps a zero maxSize from dividing by zero and keeps the report from
                // going past 100 once position reaches the total.
                if (position < maxSize)
                {
                    progressReporter.ReportProgress((int)(position * 100 / maxSize), attachment.DisplayName);
                }


                // The position and percent returned from each copy are fed back into the next one,
                // so a single progress bar covers the whole batch.
                using (FileStream outputStream = System.IO.File.Open(savedFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    (position, percent) = await SaveAttachmentStreamCopyAsync(progressReporter, attachment, outputStream, maxSize, position, percent, cancellationToken).ConfigureAwait(false);
                    // The pair is recorded only after the copy finished without throwing, while
                    // the output stream is still open.
                    savedFiles?.Add((attachment, savedFile));
                }
            }

            progressReporter.ReportProgress(100);
        }

        internal static async Task<(long position, int percent)> SaveAttachmentStreamCopyAsync(MailClient.UI.IProgressReporter progressReporter, MailClient.Mail.Attachment attachment, Stream outputStream, long totalSize, long position, int percent, CancellationToken cancellationToken)
        {
            // Returns the updated running position and percent, which the caller passes back in
            // for the next attachment of a batch.
            long attachmentSize = attachment.Size;

            Stream inputStream;
            // The input is chosen in order: a temp file registered for this attachment, then a
            // download from the cloud provider matching the link's configuration uid, then the
            // attachment's own content stream.
            if (MailClient.Mail.TempAttachmentTable.TryGetValue(attachment, out MailClient.Mail.TempAttachmentData attachmentData))
            {
                inputStream = new MailClient.Streams.SharedFileInputStream(attachmentData.TempFileName);
            }
            else if (attachment is MailClient.Mail.CloudAttachment cloudAttachment)
            {
                var provider = Program.CloudStorageManager.GetCloudStorageProviderForConfigurationUid(cloudAttachment.SharedLink.ConfigurationUid);
                // With no matching provider, nothing is copied and the running values come back
                // unchanged, so the output stays empty.
                if (provider == null)
                {
                    return (position, percent);
                }

                inputStream = await provider.DownloadAsync(cloudAttachment.SharedLink, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                inputStream = attachment.ContentStream;
            }

            // The buffer comes from the shared ArrayPool through a Rent extension scoped by the
            // using block. ArrayPool may hand back an array longer than 16384 bytes, and each read
            // uses the whole array.
            byte[] buffer = null;
            using (inputStream)
            using (ArrayPool<byte>.Shared.Rent(16384, ref buffer))
            {
                int read;
                while ((read = await inputStream.ReadAsync(buffer.AsMemory(), cancellationToken).ConfigureAwait(false)) > 0)
                {
                    await outputStream.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
                    // Byte progress is counted only when the attachment's size is above 0.
                    // Example: with a total of 2000, a position of 500 and a read of 500 bytes,
                    // position becomes 1000 and percent becomes 1000 * 100 / 2000 = 50.
                    if (attachmentSize > 0)
                    {
                        position += read;

                        percent = (int)Math.Min(position * 100 / totalSize, 100);

                        progressReporter?.ReportProgress(percent);
                    }
                    else
                    {
                        // For unknown or zero sizes, position grows by one per read rather than
                        // per byte, and percent is left as it was.
                        position++;
                    }
                }

                // The output is flushed before the input is disposed, so any buffered bytes reach
                // the target stream.
                await outputStream.FlushAsync(cancellationToken).ConfigureAwait(false);
            }

            return (position, percent);
        }

        public static void SaveAttachments(IWin32Window owner, IEnumerable<MailClient.Mail.Attachment> attachments, string directory)
        {
            // Runs the batch save in a progress dialog with dontAsk set to false, so existing
            // files raise the overwrite prompt. No list of saved files is kept.
            using (formProgress frm = new formProgress(Resources.UI.Mail.SavingAttachment,
            async delegate (IWin32Window own, IProgressReporter progressReporter, CancellationToken cancellationToken)
            {
                try
                {
                    // The outer owner, not the progress dialog, is passed on as the parent window
                    // for the overwrite prompts.
                    await SaveAttachmentsAsync(owner, progressReporter, attachments, null, directory, false, cancellationToken).ConfigureAwait(false);
                }
                catch (MailClient.Storage.Application.Mail.NotDownloadedException)
                {
                    MessageBox.Show(own,
                      Resources.UI.Mail.TheAttachmentCannotBeDownloaded,
                      Resources.UI.Controls_base.AttachmentSavingFailed,
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Error);
                }
                catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
                {
                    MessageBox.Show(own,
                    String.Format(Resources.UI.Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message),
                    Resources.UI.Controls_base.AttachmentSavingFailed,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                }
            }, true))
            frm.ShowDialog(owner);
        }

        public static void SaveAttachments(IWin32Window owner, IEnumerable<MailClient.Mail.Attachment> attachments)
        {
            // When every attachment is a cloud link, no folder is needed, because the batch only
            // opens the links, so an empty directory is passed. All() is also true for an empty
            // sequence, so an empty list takes this path too.
            if (attachments.All((a) => a is ReceivedCloudAttachment))
            {
                SaveAttachments(owner, attachments, string.Empty);
                return;
            }

            using (FolderBrowserDialogEx browseFolder = new FolderBrowserDialogEx())
            {
                browseFolder.SelectedPath = CommonSettings.LastSaveDirectory;
                browseFolder.Prompt = Resources.UI.Forms.Save;
                if (browseFolder.ShowDialog(owner) == DialogResult.OK)
                {
                    // The chosen folder becomes the new shared last-save location before the save
                    // starts.
                    CommonSettings.LastSaveDirectory = browseFolder.SelectedPath;
                    SaveAttachments(owner, attachments, browseFolder.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Saves the attachments of this mail to the selected directory
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mail"></param>
        public static void SaveAttachments(IWin32Window owner, IMail mail)
        {
            // The mail is wrapped in a MailView to get its attachment list, which then goes
            // through the folder-prompt overload.
            IMailView mailView = new MailView(mail);
            SaveAttachments(owner, mailView.Attachments);
        }

        /// <summary>
        /// Saves the attachments of these mails to the selected directory
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="owner"></param>
        /// <param name="mails"></param>
        public static void SaveAttachments<T>(IWin32Window owner, IEnumerable<T> mails)
            where T : IMail
        {
            // Attachments from all the mails are merged into one list, so a single folder prompt
            // and a single progress run cover them all.
            List<MailClient.Mail.Attachment> attachments = new List<MailClient.Mail.Attachment>();
            foreach (T m in mails)
            {
                var mail = (IMail)m;
                IMailView view = new MailView(mail);
                attachments.AddRange(view.Attachments);
            }

            SaveAttachments(owner, attachments);
        }

        public static void OpenAttachments(IWin32Window owner, IEnumerable<MailClient.Mail.Attachment> attachments, string fromAddress)
        {
            // All attachments are saved into one new temp subfolder without prompts. After the
            // dialog closes, each saved file is opened by its type.
            string tempPath = TemporaryFilesManager.CreateTemporarySubfolder();
            // The worker fills this list with (attachment, path) pairs, reused temp copies
            // included, and it is read on this thread after ShowDialog.
            List<(MailClient.Mail.Attachment, string)> savedFiles = new List<(MailClient.Mail.Attachment, string)>();

            using (formProgress frm = new formProgress(Resources.UI.Mail.OpeningAttachment,
                async delegate (IWin32Window own, MailClient.UI.IProgressReporter progressReporter, CancellationToken cancellationToken)
                {
                    try
                    {
                        await SaveAttachmentsAsync(owner, progressReporter, attachments, savedFiles, tempPath, true, cancellationToken).ConfigureAwait(false);
                    }
                    catch (MailClient.Storage.Application.Mail.NotDownloadedException)
                    {
                        MessageBox.Show(own,
                          Resources.UI.Mail.TheAttachmentCannotBeDownloaded,
                          Resources.UI.Controls_base.AttachmentOpeningFailed,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error);
                    }
                    catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show(own,
                            String.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
                            Resources.UI.Controls_base.AttachmentOpeningFailed,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }, true))
            {
                frm.ShowDialog(owner);
                if(savedFiles != null)
                {
                    // Files saved before an error or a cancel are still opened, because the list
                    // keeps every file that finished copying.
                    foreach(var saved in savedFiles)
                    {
                        var type = GetAttachmentType(saved.Item1);
                        UIUtils.OpenTempFile(owner, saved.Item2, type, fromAddress);
                    }
                }
            }
        }

        public static bool ImportPgpKeys(IWin32Window owner, Stream stream, string fromAddress)
        {
            IEnumerable<MailClient.Security.Certificate> certificates;
            try
            {
                // Every PGP certificate in the stream is parsed. A null or empty result returns
                // true with no prompts, and any parse exception shows an error and returns false.
                certificates = MailClient.Security.Certificate.ManyFromPGP(stream);

                if (certificates == null || certificates.IsEmpty())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(owner, Resources.UI_base.AttachmentDoesntContainValidPublicPGP, Resources.UI_base.PGPKeyImport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // filter existing keys

            // Feature #353920 - PGP key not matching.
            certificates = GetImportableCertificates(certificates).ToList();

            // GetImportableCertificates drops certificates whose keys are already stored and tells
            // the user about each one. If none remain the method returns false; otherwise
            // biometric verification must not fail, and it is waited on synchronously.
            if (certificates.IsEmpty())
            {
                return false;
            }
            else if (Program.BiometricProtection.VerifyUserAsync(owner ?? UIUtils.FindTopLevelForm(), string.Format(Resources.UI.Security.AppNeedsToVerifyUserIdentityWhenImportingCertificates, BrandingUtils.ShortBrandName)).GetAwaiter().GetResult() == MailClient.Security.UserVerificationResult.Failure)
            {
                return false;
            }

            // ask user to add certificates
            bool ignore = false;
            // Two remembered answers are kept apart: one for certificates whose emails all differ
            // from the sender, one for all others. Once the remember box was ticked in a dialog,
            // later certificates of that kind reuse its answer without asking.
            DialogResult dlgResult = DialogResult.None;
            bool emailMismatch = false;
            DialogResult emailMismatchDialogResult = DialogResult.None;
            // count is only used to decide whether the remember checkbox is offered, which happens
            // only when there is more than one certificate.
            int count = certificates.Count();
            var importedCertificates = new List<MailClient.Security.Certificate>();
            // last keeps the certificate added most recently, for the message shown after a single
            // import.
            MailClient.Security.Certificate last = null;
            foreach (var certificate in certificates)
            {
                DialogResult certificateResult;
                // A mismatch means the certificate lists at least one email, a sender address is
                // known, and no non-null email equals the sender, ignoring case. A certificate
                // with no emails, or a call without fromAddress, never counts as a mismatch.
                if (certificate.Emails.Count() > 0 && !(String.IsNullOrEmpty(fromAddress)) && certificate.Emails.Where(e => e != null).All((e) => !e.Equals(fromAddress, StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (!emailMismatch)
                    {
                        emailMismatchDialogResult = askForKey(Resources.UI.Security.PGPPublicKeyNotMachingSenderEmail, true, out emailMismatch, certificate);
                    }

                    certificateResult = emailMismatchDialogResult;
                }
                else
                {
                    if (!ignore)
                    {
                        dlgResult = askForKey(Resources.UI_base.DoYouWantToSavePGPCertificate, false, out ignore, certificate);
                    }

                    certificateResult = dlgResult;
                }

                // Cancel stops the loop; certificates already added stay added.
                if (certificateResult == DialogResult.Cancel)
                {
                    break;
                }

                // Only Yes adds the certificate; No skips this one and moves to the next.
                if (certificateResult == DialogResult.Yes)
                {
                    Program.SecurityManager.AddCertificate(last = certificate);
                    importedCertificates.Add(certificate);
                }
            }

            if (importedCertificates.Count > 0 && last != null)
            {
                // Certificates imported in this call are passed to TryUploadCertificatesToKeybook
                // after they have been added locally.
                MailClient.UI.Security.CommonOperations.TryUploadCertificatesToKeybook(owner, importedCertificates);

                // One import names the certificate in the message; several imports give only a
                // count.
                string msg = importedCertificates.Count > 1 ? String.Format(Resources.UI.Security.CertificatesImported, importedCertificates.Count) : String.Format(Resources.UI_base.PGPKeyImported, last.FriendlyName);

                // The confirmation is queued with BeginInvoke on the invoke form, so this method
                // returns without waiting for the box to close.
                MailClient.Common.UI.Marshalling.InvokeForm.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(owner, msg, Resources.UI_base.PGPKeyImport, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
            }

            return false;

            // A local iterator. A candidate passes when none of its public or secret key ids
            // (subkeys included) matches a stored certificate, and a null key list counts as no
            // conflict. The info box for each rejected candidate appears lazily, while ToList
            // enumerates.
            IEnumerable<MailClient.Security.Certificate> GetImportableCertificates(IEnumerable<MailClient.Security.Certificate> possible)
            {
                foreach (var candidate in possible)
                {
                    if ((candidate.PgpPublicKeyList?.All(pk => Program.SecurityManager.FindPgpCertificateByKeyId(pk.KeyId, MailClient.Security.PgpCertificateFindOptions.IncludeSubkeys) == null) ?? true) &&
                        (candidate.PgpSecretKeyList?.All(pk => Program.SecurityManager.FindPgpCertificateByKeyId(pk.KeyId, MailClient.Security.PgpCertificateFindOptions.IncludeSubkeys) == null) ?? true))
                    {
                        yield return candidate;
                        continue;
                    }

                    MessageBox.Show(owner, string.Format(Resources.UI.Security.PGPKeyAlreadyImported, candidate.Emails.FirstOrDefault() ?? candidate.FriendlyIdentification), Resources.UI_base.PGPKeyImport, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // A local helper that builds a Yes/No/Cancel task dialog with No as default. The
            // format string receives the certificate's name, its emails joined by commas and the
            // sender; remember returns the checkbox state.
            DialogResult askForKey(string message, bool warning, out bool remember, MailClient.Security.Certificate certificate)
            {
                var td = new MailClient.Common.UI.TaskDialog.TaskDialog()
                {
                    WindowTitle = Resources.UI_base.PGPKeyImport,
                    Content = string.Format(message, certificate.FriendlyName, String.Join(", ", certificate.Emails), fromAddress),
                    MainIcon = warning ? MessageBoxIcon.Warning : MessageBoxIcon.Question,
                    CommonButtons = MailClient.Common.UI.TaskDialog.TaskDialogCommonButtons.Yes | MailClient.Common.UI.TaskDialog.TaskDialogCommonButtons.No | MailClient.Common.UI.TaskDialog.TaskDialogCommonButtons.Cancel,
                    DefaultButton = (int)DialogResult.No,
                    VerificationText = count > 1 ? Resources.UI.Controls_base.RememberChoiceForAllRemainingItems : null
                };

                return (DialogResult)td.Show(owner, out remember);
            }
        }

        public static bool ImportSMimeKeys(IWin32Window owner, Stream stream, string fromAddress)
        {
            MailClient.Security.Certificate newCert;
            try
            {
                // The whole stream is copied into memory and parsed as one X.509 certificate. Any
                // failure in copying or parsing shows an error and returns false.
                using (ScatteredMemoryStream msc = new ScatteredMemoryStream())
                {
                    StreamHelper.CopyStream(stream, msc);
                    msc.Seek(0, SeekOrigin.Begin);
                    var t = new X509Certificate2(msc.ToArray());
                    newCert = MailClient.Security.Certificate.FromX509(t);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(owner,
                  Resources.UI_base.AttachmentDoesntContainValidPublicSMIME,
                  Resources.UI_base.SMimeKeyImport,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);

                return false;
            }

            // Duplicates are found by issuer name and the first serial number. An existing match
            // shows an info box and stops the import.
            MailClient.Security.Certificate existingCert = Program.SecurityManager.FindCertificateByIssuerAndSerial(newCert.IssuerName, newCert.SerialNumbers.First()).FirstOrDefault();

            if (existingCert != null)
            {
                MessageBox.Show(owner, String.Format(Resources.UI.Security.SMIMECertificateAlreadyImported, existingCert.FriendlyIdentification), Resources.UI_base.SMimeKeyImport, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }

            // The same sender-mismatch rule as for PGP keys decides between a warning and a plain
            // question; both are Yes/No boxes.
            DialogResult dlgResult;
            // Feature #353920 - PGP key not matching.
            if (newCert.Emails.Count() > 0 && !(String.IsNullOrEmpty(fromAddress)) && newCert.Emails.Where(e => e != null).All((e) => !e.Equals(fromAddress, StringComparison.InvariantCultureIgnoreCase)))
            {
                dlgResult = MessageBox.Show(owner,
                  String.Format(Resources.UI.Security.SmimePublicKeyNotMachingSenderEmail, newCert.FriendlySubjectName,
                  String.Join(", ", newCert.Emails), fromAddress),
                  Resources.UI_base.SMimeKeyImport,
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Warning);
            }
            else
            {
                dlgResult = MessageBox.Show(owner,
                  String.Format(Resources.UI_base.DoYouWantToSaveSMIMECertificate, newCert.FriendlySubjectName, String.Join(", ", newCert.Emails)),
                  Resources.UI_base.SMimeKeyImport,
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question);
            }

            // Here biometric verification comes after the user agreed, while the PGP path verifies
            // before any question is asked.
            if (dlgResult == DialogResult.Yes)
            {
                if (Program.BiometricProtection.VerifyUserAsync(owner ?? UIUtils.FindTopLevelForm(), string.Format(Resources.UI.Security.AppNeedsToVerifyUserIdentityWhenImportingCertificates, BrandingUtils.ShortBrandName)).GetAwaiter().GetResult() == MailClient.Security.UserVerificationResult.Failure)
                {
                    return false;
                }

                Program.SecurityManager.AddCertificate(newCert);

                // inform user that everything goes well
                MailClient.Common.UI.Marshalling.InvokeForm.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(owner, String.Format(Resources.UI_base.SMimeKeyImported, newCert.FriendlySubjectName),
                    Resources.UI_base.SMimeKeyImport,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                }));

                return false;
            }
            // The method returns true when the user answered No.
            return true;
        }

        /// <summary>
        /// Opens new mail form with rule wizard form on it
        /// </summary>
        /// <param name="parent">Parent window</param>
        /// <param name="account">Selected email account</param>
        /// <param name="addresses">Addresses to be included in rule wizard</param>
        public static void ComposeRuleFromEmails(IWin32Window parent, IServerRulesAccount account, IEnumerable<MailAddress> addresses)
        {
            wizardRule.ShowWizard(parent, account, addresses);
        }
        #region Filename generators
        /// <summary>
        /// Both generators take the name from BaseCommonOperations and pass it through
        /// CreateValidFilename so it can be used as a file name.
        /// </summary>
        public static String GenerateFileNameSimple(IMail mailItem)
        {
            return PathUtils.CreateValidFilename(BaseCommonOperations.GenerateFileNameSimple(mailItem));
        }
        /// <summary>
        /// Generate proper filename for exported mailitem
        /// </summary>
        public static String GenerateFileName(IMail mailItem)
        {
            return PathUtils.CreateValidFilename(BaseCommonOperations.GenerateFileName(mailItem));
        }
        #endregion

        /// <summary>
        /// Copy mail data to clipboard
        /// </summary>
        /// <typeparam name="TMail"></typeparam>
        /// <param name="mailObjects"></param>
        /// <param name="cut"></param>
        public static void CopyToClipboard<TMail>(IEnumerable<TMail> mailObjects, bool cut)
            where TMail : IMail
        {
            // The wait cursor is shown while the data object is built and put on the clipboard,
            // and set back to the default cursor at the end.
            Cursor.Current = Cursors.WaitCursor;
            // create mail data object
            MailDataObject data = MailDataObject.Create(mailObjects);
            // PreferredDropEffect tells a paste target to move the mails for a cut, or to copy
            // them otherwise.
            data.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;

            try
            {
                // Clipboard.SetDataObject throws ExternalException when the clipboard cannot be
                // opened. That case is swallowed, so the call just ends with no message.
                Clipboard.SetDataObject(data);
            }
            catch (ExternalException)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        public static Image GetMailIcon(object sender, MailItem mail, Size size, Color? tintColor = null)
        {
            return GetMailIcon(sender, mail.ActionFlags, size, tintColor);
        }

        /// <summary>
        /// A cache of rendered status icons keyed by flags, size and tint. Entries stay until
        /// ClearIconCache, including null entries stored for flag combinations that have no icon.
        /// </summary>
        private static Dictionary<(Storage.Mail.MailFlags, Size, Color), Image> iconCache = new Dictionary<(Storage.Mail.MailFlags, Size, Color), Image>();
        public static Image GetMailIcon(object sender, Storage.Mail.MailFlags flags, Size size, Color? tintColor = null)
        {
            // A missing tint becomes Transparent, so that calls without a tint share one cache
            // key.
            var tint = tintColor ?? Color.Transparent;
            var key = (flags, size, tint);

            if (!iconCache.TryGetValue(key, out var image))
            {
                switch (flags)
                {
                    // Only these exact values map to the marked image: no flags, Flag, Subscribed,
                    // or both. Any other mix of bits falls to default, and null is cached for it.
                    case 0:
                    case Storage.Mail.MailFlags.Flag:
                    case Storage.Mail.MailFlags.Subscribed:
                    case Storage.Mail.MailFlags.Flag | Storage.Mail.MailFlags.Subscribed:
                        // The marked image is recoloured from this fixed source colour to the
                        // theme's unread-marker colour unless the two already match. The cache key
                        // does not include the theme, so a cached marked icon stays until
                        // ClearIconCache runs.
                        Color markSpecificColor = Color.FromArgb(255, 148, 0);
                        if (!ThemeManager.Instance.GetActiveTheme(sender).MessagesUnreadMarkerColor.ARGBEquals(markSpecificColor))
                        {
                            image = MultiResImageResources.Marked.GetSuitableImageForSizeRecolored(null, size, markSpecificColor, ThemeManager.Instance.GetActiveTheme(sender).MessagesUnreadMarkerColor);
                        }
                        else
                        {
                            image = MultiResImageResources.Marked.GetSuitableImageForSize(size);
                        }
                        break;
                    case Storage.Mail.MailFlags.Forwarded:
                        // Forwarded, Answered and both together map to their arrow images,
                        // recoloured from black to the tint.
                        image = MultiResImageResources.ForwardSmall.GetSuitableImageForSizeRecolored(null, size, Color.Black, tint);
                        break;
                    case Storage.Mail.MailFlags.Answered:
                        image = MultiResImageResources.ReplySmall.GetSuitableImageForSizeRecolored(null, size, Color.Black, tint);
                        break;
                    case Storage.Mail.MailFlags.Forwarded | Storage.Mail.MailFlags.Answered:
                        image = MultiResImageResources.ArrowsBothSmall.GetSuitableImageForSizeRecolored(null, size, Color.Black, tint);
                        break;
                    default:
                        break;
                }

                iconCache[key] = image;
            }

            return image;
        }

        public static void ClearIconCache()
        {
            iconCache.Clear();
        }

        /// <summary>
        /// Perform action on specified messages
        /// </summary>
        /// <param name="messages"></param>
        /// <param name="forwardReplyType"></param>
        /// <param name="owner"></param>
        /// <param name="restore"></param>
        /// <returns></returns>
        public static Task<List<formSendMail>> PerformMailActionAsync(IEnumerable<MailItem> messages, MailActionType forwardReplyType, IWin32Window owner, Template template, Snippet signature, bool restore, params object[] additionalParameters)
        {
            // Passes the MailItem sequence to the IMail overload through a lazy Cast, so the
            // source is enumerated there.
            return PerformMailActionAsync(messages.Cast<IMail>(), forwardReplyType, owner, template, signature, restore, additionalParameters);
        }

    public static async Task<List<formSendMail>> PerformMailActionAsync(IEnumerable<IMail> messages, MailActionType forwardReplyType, IWin32Window owner, Template template = null, Snippet signature = null, bool restore = true, params object[] additionalParameters)
    {
      // Counting stops at 2, which is enough to tell none, one or several without walking the
      // whole sequence.
      int count = 0;
      foreach (IMail message in messages)
      {
        if (++count >= 2)
        {
          break;
        }
      }

      // Empty input returns null, not an empty list.
      if (count == 0)
      {
        return null;
      }

      // Plain Forward is resolved here: one message becomes ForwardWithCustomSetting, and two or
      // more become ForwardAsAttachment.
      if (forwardReplyType == MailActionType.Forward)
      {
        forwardReplyType = count == 1 ? MailActionType.ForwardWithCustomSetting : MailActionType.ForwardAsAttachment;
      }

      List<formSendMail> openedForms = new List<formSendMail>();

      // The previous cursor is restored in finally, whichever path the method returns by.
      Cursor current = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        // Forward-as-attachment builds one form for all the messages and returns it in a one-item
        // list, or null if creation failed. This path skips AskMultipleOpening and calls Restore
        // whatever the restore flag says.
        if (forwardReplyType == MailActionType.ForwardAsAttachment)
        {
          formSendMail form = null;
          try
          {
            form = formSendMail.CreateForwardAsAttachment(messages.ToList(), template, signature);
            form.Restore();
          }
          catch (InvalidOperationException)
          {
            // occurs when called on main thread and thread waiting for sync call
            // ignoring the exception should fix the situation
          }
          catch (TargetInvocationException ex)
          {
            // Shows the inner exception's message when there is one, otherwise the wrapper's own
            // message.
            MessageBox.Show(owner,
              String.Format(Resources.UI.Forms.ForwardingMessagesError,
              ex.InnerException != null ? ex.InnerException.Message : ex.Message),
              Resources.UI.Forms.ErrorTitle,
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
          }
          catch (IOException ex)
          {
            MessageBox.Show(owner,
              String.Format(Resources.UI.Forms.ForwardingMessagesError, ex.Message),
              Resources.UI.Forms.ErrorTitle,
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
          }

          List<formSendMail> listSend;

          if (form != null)
          {
            listSend = new List<formSendMail>(1);
            listSend.Add(form);
          }
          else
          {
            listSend = null;
          }
          return listSend;
        }

        // Each remaining case sets the error format used for I/O failures and a delegate that
        // creates one compose form per message.
        string errorMessage;
        Func<IMail, Task<formSendMail>> processMessageDelegate;

        switch (forwardReplyType)
        {
          case MailActionType.ForwardWithCustomSetting:
          {
            errorMessage = Resources.UI.Forms.ForwardingMessageError;
            _ = Resources.UI.Forms.ForwardingTooManyMessagesWarning;
            _ = Resources.UI.Forms.ForwardingTooManyMessages;
              processMessageDelegate = (message) =>
              {
                return formSendMail.CreateForwardAsync(message, owner, template, signature);
              };
          }
          break;

          case MailActionType.ForwardAsOriginal:
          {
            errorMessage = Resources.UI.Forms.ForwardingMessageError;
            _ = Resources.UI.Forms.ForwardingTooManyMessagesWarning;
            _ = Resources.UI.Forms.ForwardingTooManyMessages;
              processMessageDelegate = (message) =>
              {
                return formSendMail.CreateForwardAsOriginalAsync(message);
              };
          }
          break;

          case MailActionType.Reply:
          case MailActionType.ReplyAll:
          case MailActionType.ReplyWithQuickText:
          case MailActionType.ReplyAllWithQuickText:
          {
            errorMessage = Resources.UI.Forms.ReplyingMessageError;
            _ = Resources.UI.Forms.ReplyingTooManyMessagesWarning;
            _ = Resources.UI.Forms.ReplyingTooManyMessages;
              processMessageDelegate = async (message) =>
              {
                // Reply-to-all is used for ReplyAll and ReplyAllWithQuickText; Reply and
                // ReplyWithQuickText answer the sender only.
                var form = await formSendMail.CreateReplyAsync(message, forwardReplyType == MailActionType.ReplyAll || forwardReplyType == MailActionType.ReplyAllWithQuickText, owner, template, signature).ConfigureAwait(false);
                if (forwardReplyType == MailActionType.ReplyWithQuickText || 
                  forwardReplyType == MailActionType.ReplyAllWithQuickText)
                {
                  // Quick text is used only when exactly one extra parameter is given and it is a
                  // Snippet. It is added in the form's BrowserLoadEnd handler, not right away.
                  if (additionalParameters.Length == 1)
                  {
                    if (additionalParameters[0] is Snippet quickText)
                    {
                      form.BrowserLoadEnd += (s, e) =>
                      {
                        form.AddQuickText(quickText);
                      };
                    }
                  }
                }

                return form;
              };
          }
          break;

          case MailActionType.Resend:
          {
            errorMessage = Resources.UI.Forms.ForwardingMessageError;
            _ = Resources.UI.Forms.ForwardingTooManyMessagesWarning;
            _ = Resources.UI.Forms.ForwardingTooManyMessages;
              processMessageDelegate = (message) =>
              {
                // Resend wraps the IMail in a new MailItem before ResendAsync creates the form.
                return formSendMail.ResendAsync(new MailItem(message), owner);
              };
          }
          break;

          case MailActionType.ReplyWithAI:
          case MailActionType.ReplyAllWithAI:
          {
            errorMessage = Resources.UI.Forms.ReplyingMessageError;
            _ = Resources.UI.Forms.ReplyingTooManyMessagesWarning;
            _ = Resources.UI.Forms.ReplyingTooManyMessages;
              processMessageDelegate = async (message) =>
              {
                // Expected extra parameters: first a ReplyWithAI value, optionally followed by a
                // prompt string. Anything else leaves both null.
                ReplyWithAI? replyWithAIType = null;
                string prompt = null;

                if (additionalParameters.Length > 0 && additionalParameters[0] is ReplyWithAI)
                {
                  replyWithAIType = (ReplyWithAI)additionalParameters[0];

                  if (additionalParameters.Length > 1)
                  {
                    if (additionalParameters[1] is string promptParameter)
                    {
                      prompt = promptParameter;
                    }
                  }
                }

                // The signature is passed only when an AI reply type was given; otherwise null
                // goes in its place.
                return await formSendMail.CreateReplyAsync(message, forwardReplyType == MailActionType.ReplyAllWithAI, owner, template, replyWithAIType.HasValue ? signature : null, replyWithAIType, prompt).ConfigureAwait(false);
              };
          }
          break;


          default:
            // Plain Forward was resolved above and ForwardAsAttachment already returned, so only
            // values without a case reach this throw.
            throw new ArgumentOutOfRangeException(nameof(forwardReplyType));
        }

        // The full count is taken here, which enumerates messages again. The confirmation bands
        // are applied before any form is created.
        if (!AskMultipleOpening(owner, messages.Count()))
        {
          return null;
        }

        foreach (IMail message in messages)
        {
          try
          {
            // Forms are created one at a time in input order, and each is awaited before the next
            // one starts.
            formSendMail sendMailForm = await processMessageDelegate(message);

            // A form that was disposed during creation is left out of the result.
            if (sendMailForm.IsDisposed)
            {
              continue;
            }

            openedForms.Add(sendMailForm);
          }
          catch (Exception ex)
          {
            // InvalidOperationException skips the message, IOException shows the subject and error
            // and then continues, and any other exception is rethrown, which ends the loop.
            switch (ex)
            {
              case InvalidOperationException iox:
                continue;
              case IOException io:
                MessageBox.Show(owner,
                string.Format(errorMessage,
                message.Envelope.Subject.Trim(),
                ex.Message),
                Resources.UI.Forms.ErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                break;
              default:
                throw ex;
            }
          }
        }

        // Restore runs only after every form exists, in creation order, and only when restore is
        // true.
        if (restore)
        {
          foreach (formSendMail openedForm in openedForms)
          {
            openedForm.Restore();
          }
        }

        return openedForms;
      }
      finally
      {
        Cursor.Current = current;
      }
    }

    /// <summary>
    /// Moves messages to inbox as ham
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="mails"></param>
    public static bool MoveMessagesToInbox(IWin32Window owner, IEnumerable<MailItem> mails)
    {
      // see if there are any rules added
      LocalRule rule = null;
      UIRule uiRule = null;

      // Only the first user rule of type Move2Box is used, and its stored XML is deserialized to
      // read its from-people list.
      foreach (LocalRule r in Program.MailFilterManager.UserRules.GetRules())
      {
        if (r.Type == RuleType.Move2Box)
        {
          rule = r;
          uiRule = UIRule.Deserialize(r.ComposeRuleXml);
          break;
        }
      }

      if (rule != null)
      {
        bool address = false;
        bool domain = false;

        if (uiRule != null)
        {
          // Only mails currently in the spam folder contribute sender addresses, so the question
          // can only come up for senders of those mails.
          if (uiRule.fromPeople)
          {
            // get addresses
            List<string> adresses = (from item in mails
                                     where item != null && item.Folder != null && item.Folder.SpecialType == SpecialFolderType.SpamFolder
                                     select item).ToList().Select((i) => i.Envelope.From.Address).ToList();

            // Entries starting with '@' are domains and match as an address suffix, ignoring case;
            // other entries match whole addresses, also ignoring case.
            if (uiRule.fromPeopleData != null && uiRule.fromPeopleData.Length > 0)
            {
              foreach (string people in uiRule.fromPeopleData)
              {
                if (people.StartsWith("@"))
                {
                  // domain
                  if (!domain && adresses.Any((a) => a.EndsWith(people, StringComparison.InvariantCultureIgnoreCase)))
                  {
                    domain = true;
                  }
                }
                else
                {
                  // email
                  if (!address && adresses.Contains(people, StringComparer.InvariantCultureIgnoreCase))
                  {
                    address = true;
                  }
                }

                // Stops once both an address match and a domain match were found.
                if (address && domain)
                {
                  break;
                }
              }
            }
          }
        }

        // If the rule lists none of these senders, the mails move to the inbox with no question.
        if (!address && !domain)
        {
          MoveToInbox(mails, MoveOutFromSpamCommand.MoveToInboxType.Inbox);

          return true;
        }

        MailClient.Common.UI.TaskDialog.TaskDialog td = new MailClient.Common.UI.TaskDialog.TaskDialog();
        td.MainIcon = MessageBoxIcon.Question;
        td.WindowTitle = Resources.UI.Forms.MoveToInbox;
        td.MainInstruction = Resources.UI.Forms.WhatActionDoYouWant;

        // The buttons depend on what matched: 100 only moves, 101 also removes the listed address,
        // 102 also removes the listed domain.
        if (address && domain)
        {
          td.Buttons = new MailClient.Common.UI.TaskDialog.TaskDialogButton[] {
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(100, Resources.UI.Forms.MoveToInbox),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(101, Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedEmail),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(102, Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedDomain),
          };
        }
        else if (address)
        {
          td.Buttons = new MailClient.Common.UI.TaskDialog.TaskDialogButton[] {
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(100, Resources.UI.Forms.MoveToInbox),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(101, Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedEmail),
          };
        }
        else
        {
          td.Buttons = new MailClient.Common.UI.TaskDialog.TaskDialogButton[] {
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(100, Resources.UI.Forms.MoveToInbox),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(102, Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedDomain),
          };
        }
        td.DefaultButton = 100;

        switch (td.Show(owner))
        {
          case 100:
            MoveToInbox(mails, MoveOutFromSpamCommand.MoveToInboxType.Inbox);

            return true;
          case 101:
            MoveToInbox(mails, MoveOutFromSpamCommand.MoveToInboxType.InboxAndRemoveBlackListEmail);

            return true;
          case 102:
            MoveToInbox(mails, MoveOutFromSpamCommand.MoveToInboxType.InboxAndRemoveBlackListDomain);

            return true;
          default:// cancel

            return false;
        }
      }
      else
      {
        // no filters therefore there is nothing to ask about ignoring
        MoveToInbox(mails, MoveOutFromSpamCommand.MoveToInboxType.Inbox);
        return true;
      }
    }

    /// <summary>
    /// Moves messages to spam folder as spam
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="mails"></param>
    public static bool MoveMessagesToSpam(IWin32Window owner, IEnumerable<MailItem> mails)
    {
      // A stored default action skips the dialog. Any other setting value reaches the question in
      // the default case.
      MailClient.Settings.DefaultMoveToSpamAction defOptions = Program.Settings.MoveToSpamDefaultActionOptions;

      switch (defOptions)
      {
        case MailClient.Settings.DefaultMoveToSpamAction.MoveWithoutNote:
          MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.Spam);
          return true;
        case MailClient.Settings.DefaultMoveToSpamAction.MoveAndBlockAddress:
          MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListEmail);
          return true;
        case MailClient.Settings.DefaultMoveToSpamAction.MoveAndBlockName:
          MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListDomain);
          return true;
        default:
          MailClient.Common.UI.TaskDialog.TaskDialog td = new MailClient.Common.UI.TaskDialog.TaskDialog();
          td.MainIcon = MessageBoxIcon.Question;
          td.WindowTitle = Resources.UI.Forms.MoveToJunk;
          td.MainInstruction = Resources.UI.Forms.WhatActionDoYouWant;
          td.VerificationFlagChecked = false;
          td.VerificationText = Resources.UI.Controls_base.DontAskMeAgain;

          td.Buttons = new MailClient.Common.UI.TaskDialog.TaskDialogButton[] {
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(100, Resources.UI.Forms.MoveToJunk),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(101, Resources.UI.Forms.MoveToJunkAndBlacklistEmail),
            new MailClient.Common.UI.TaskDialog.TaskDialogButton(102, Resources.UI.Forms.MoveToJunkAndBlacklistDomain),
          };
          td.DefaultButton = 100;

          switch (td.Show(owner))
          {
            case 100:
              MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.Spam);

              // Ticking 'don't ask again' stores the chosen action as the new default, which the
              // switch above then applies without asking.
              if (td.VerificationFlagChecked)
              {
                Program.Settings.MoveToSpamDefaultActionOptions = MailClient.Settings.DefaultMoveToSpamAction.MoveWithoutNote;
              }

              return true;
            case 101:
              MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListEmail);

              if (td.VerificationFlagChecked)
              {
                Program.Settings.MoveToSpamDefaultActionOptions = MailClient.Settings.DefaultMoveToSpamAction.MoveAndBlockAddress;
              }

              return true;
            case 102:
              MoveToSpam(mails, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListDomain);

              if (td.VerificationFlagChecked)
              {
                Program.Settings.MoveToSpamDefaultActionOptions = MailClient.Settings.DefaultMoveToSpamAction.MoveAndBlockName;
              }

              return true;
            default:
              return false;
          }
      }
    }

    public static void MoveToSpam(IEnumerable<MailItem> mails, MoveToSpamCommand.MoveToSpamType type)
    {
      try
      {
        // The command is built with the user's mark-as-read setting and the long-operation
        // service, registered for undo when possible, and then run.
        BaseMoveToSpamCommandFactory.Create(mails, type, Program.Settings.MarkMessagesReadMovedToSpam, Program.LongOperationService).SetUndoIfPossibleAndExecute();
      }
      catch (Exception ex) when ((ex is TargetInvocationException ? (ex as TargetInvocationException)?.InnerException : ex) is OperationException oex)
      {
        // Only an OperationException, thrown directly or wrapped in TargetInvocationException,
        // becomes a warning box; other exceptions propagate.
        MessageBox.Show(oex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    public static void MoveToInbox(IEnumerable<MailItem> mails, MoveOutFromSpamCommand.MoveToInboxType type)
    {
      try
      {
        // Follows the same pattern as MoveToSpam, with the chosen inbox type deciding whether a
        // listed address or domain is also removed.
        BaseMoveOutFromSpamCommandFactory.CreateForMoveToInbox(mails, type, Program.LongOperationService).SetUndoIfPossibleAndExecute();
      }
      catch (Exception ex) when ((ex is TargetInvocationException ? (ex as TargetInvocationException)?.InnerException : ex) is OperationException oex)
      {
        MessageBox.Show(oex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    public static void MoveToArchive(IEnumerable<MailItem> mails)
    {
      try
      {
        // Uses the separate mark-as-read setting for archiving, with the same undo and error
        // handling as the spam and inbox moves.
        BaseMoveToArchiveCommandFactory.Create(mails, Program.Settings.MarkMessagesReadMovedToArchive, Program.LongOperationService).SetUndoIfPossibleAndExecute();
      }
      catch (Exception ex) when ((ex is TargetInvocationException ? (ex as TargetInvocationException)?.InnerException : ex) is OperationException oex)
      {
        MessageBox.Show(oex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

        public static bool HandleBrowseAction(CefWebBrowserEx browser, BrowseEventArgs args)
        {
            // Returns false only for the msg scheme, and for about: URLs when the frame's URL is
            // empty, missing or about:blank. Every other path returns true after the link has been
            // handled here.
            string url = InternetProtocol.MsgProtocol.TranslateRequestUrl(args.Request.EnsureNotNull());
            if (string.IsNullOrWhiteSpace(url))
            {
                // An empty or whitespace translation returns true without doing anything.
                return true;
            }

            string originalUrl = url;
            if (url.StartsWith("www", StringComparison.CurrentCultureIgnoreCase))
            {
                url = "http://" + url;
            }

            Uri uri;
            // A URL that cannot be parsed still opens a compose form when it starts with mailto:;
            // otherwise nothing happens.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                if (url.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase))
                {
                    composeMail(url);
                }

                return true;
            }

            if (uri.Scheme == "msg")
            {
                return false;
            }
            else if (uri.Scheme == "about")
            {
                // internal resources. if request was not from frame, block
                return !String.IsNullOrEmpty(args.Frame?.Url) && args.Frame.Url != "about:blank";
            }
            else if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
            {
                // Web and FTP links are first recorded in the browser's visited history and then
                // opened outside the app.
                using (var host = browser.Browser.GetHost())
                {
                    host.AddVisitedUrl(originalUrl);
                }
                UIUtils.OpenUrl(uri.AbsoluteUri);
            }
            else if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
            {
                composeMail(url);
            }
            else
            {
                using (var host = browser.Browser.GetHost())
                {
                    host.AddVisitedUrl(originalUrl);
                }
                if (uri.Scheme == "file")
                {
                    // Local file links use the decoded LocalPath. They open only after a Yes on a
                    // warning box, which is queued on the browser's thread.
                    string fileName = uri.LocalPath;

                    MailClient.Common.UI.Marshalling.SafeBeginInvoke(browser, () =>
                    {
            if (MessageBox.Show(String.Format(Resources.UI.Controls_base.YouAreTryingToOpenLocalFile, fileName),
                Resources.UI.Controls_base.OpeningDangerousLink,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.Yes)
            {
              UIUtils.OpenFileInDefaultApp(fileName);
            }
          });
        }
        else
        {
          // Any other scheme is passed to the default application handler after a warning that
          // names the original URL.
          MailClient.Common.UI.Marshalling.SafeBeginInvoke(browser, () =>
          {
            if (MessageBox.Show(String.Format(Resources.UI.Controls_base.YouAreTryingToOpenUnknownUrl, originalUrl),
              Resources.UI.Controls_base.OpeningDangerousLink,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Warning) == DialogResult.Yes)
            {
              UIUtils.OpenFileInDefaultApp(url);
            }
          });
        }
      }

      return true;

      // mailto: is removed by dropping the first 7 characters, so 'mailto:abc?subject=x' seeds a
      // new compose form with 'abc?subject=x'. InvalidOperationException from creating the form is
      // ignored.
      void composeMail(string mailtoUrl)
      {
        using (var host = browser.Browser.GetHost())
        {
          host.AddVisitedUrl(mailtoUrl);
        }

        MailClient.Common.UI.Marshalling.SafeBeginInvoke(browser, () =>
        {
          try
          {
            formSendMail.CreateNew(mailtoUrl.Substring(7), null).Show();
          }
          catch (InvalidOperationException)
          {
          }
        });
      }
    }

        /// <summary>
        /// Is email address on whitelist of unsafe content?
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool IsUnsafeContentWhitelistedAddress(String address)
        {
            // These wrappers pass the program-wide account manager, plus settings where needed, to
            // BaseCommonOperations.
            return BaseCommonOperations.IsUnsafeContentWhitelistedAddress(address, Program.AccountManager);
        }

        public static bool IsUnsafeContentWhitelistedContact(String address)
        {
            return BaseCommonOperations.IsUnsafeContentWhitelistedContact(address, Program.AccountManager);
        }
        public static (bool hideExternalImages, bool queryWhitelistUnsafeContentAddress) ComposeShowUnsafeContent(IMail originalMail)
        {
            return BaseCommonOperations.ComposeShowUnsafeContent(Program.Settings, Program.AccountManager, originalMail);
        }


        /// <summary>
        /// Undo sending for specified messages
        /// </summary>
        /// <param name="messages"></param>
        public static void UndoSend(IEnumerable<MailItem> messages)
        {
            // Hands the messages to BaseCommonOperations together with the program-wide account
            // manager.
            BaseCommonOperations.UndoSend(Program.AccountManager, messages);
        }

        /// <summary>
        /// Creates search folder from target mail address
        /// </summary>
        /// <param name="address"></param>
        public static void CreateSearchFolderFromMailAddress(MailAddress address)
        {
            BaseCommonOperations.CreateSearchFolderFromMailAddress(address, Program.AccountManager);
        }

        /// <summary>
        /// Show attachment previews
        /// </summary>
        /// <param name="attachments"></param>
        /// <returns>If the content indicated that has changed</returns>
        public static bool PreviewAttachments(IWin32Window owner, IEnumerable<MailClient.Mail.Attachment> attachments)
        {
            // Each attachment is wrapped in a PreviewWrapper for the preview panel, and the
            // panel's result is returned.
            return PreviewPanel.Preview(attachments.Select(attachment => new PreviewWrapper(attachment)), null);
        }

        /// <summary>
        /// Adapts one attachment to IContent for the preview panel. It gives a title and file name,
        /// and writes the content to a requested path, turning EML and MSG mail files into PDF.
        /// </summary>
        public class PreviewWrapper : IContent
    {
      private MailClient.Mail.Attachment attachment;

      /// <summary>
      /// Both the title and the file name fall back to 'Untitled' when the underlying name is null.
      /// </summary>
      public string Title => attachment.DisplayName ?? "Untitled";

      public string Filename => attachment.RawFileName ?? "Untitled";

      public PreviewWrapper(MailClient.Mail.Attachment attachment)
      {
        this.attachment = attachment;
      }

      /// <summary>
      /// Only .eml and .msg files parse as mail. Those are printed to path + '.pdf', and the
      /// original file is deleted in the print callback; any other file is reported back unchanged.
      /// </summary>
      public static void ConvertToPdfIfNecessary(string path, SaveCompletionHandler completionHandler)
      {
        // is msg file
        IMail mail = ReadMessage(path);
        if (mail != null)
        {
          // convert to pdf and preview pdf

          string pdfPath = path + ".pdf";

          MailClient.Common.UI.Marshalling.SafeBeginInvoke(MailClient.Common.UI.Marshalling.InvokeForm, () =>
                {
              // Printing needs a form: the active one, or else the first open form. With no form
              // at all, the handler receives an ApplicationException.
              Form f = Form.ActiveForm ?? ((Application.OpenForms.Count > 0) ? Application.OpenForms[0] : null);

              if (f == null)
              {
                completionHandler?.Invoke(null, new ApplicationException("No form found"));
                return;
              }

              // The callback deletes the saved mail file and then passes on the PDF path and any
              // error.
              MailPrinter.PrintToPdf(f, mail, pdfPath, (outPath, error) =>
              {
                File.Delete(path);
                completionHandler?.Invoke(outPath, error);
              });
            });

          return;
        }

        completionHandler?.Invoke(path, null);
      }

      private static IMail ReadMessage(string path)
      {
        // The extension match ignores case, so 'a.EML' is parsed, while a path without an
        // extension returns null.
        var ext = (Path.GetExtension(path) ?? string.Empty).ToLowerInvariant();
        switch(ext)
        {
          case ".eml":
            using (FileStream fs = System.IO.File.Open(path, FileMode.Open, FileAccess.Read))
              return new MailParser(fs);
          case ".msg":
            using (FileStream fs = System.IO.File.Open(path, FileMode.Open, FileAccess.Read))
              return new MsgParser(fs);
        }

        return null;
      }

      public void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken)
      {
        Stream outputStream = null;
        WebClient webClient = null;
        try
        {
          // Cloud attachments are downloaded through WebClient straight to the path; others are
          // copied through SaveAttachmentAsync without a progress reporter. Both finish
          // asynchronously through completionHandler.
          ReceivedCloudAttachment cloudAttachment = attachment as ReceivedCloudAttachment;
          if (cloudAttachment != null)
          {
            webClient = new WebClient();
            // Cancelling the token cancels the download, which then completes with Cancelled set,
            // so the handler gets a null path.
            cancellationToken.Register(() => webClient.CancelAsync());
            webClient.DownloadFileCompleted += (token, acea) =>
            {
              webClient?.Dispose();

              if (acea.Error != null || acea.Cancelled)
              {
                completionHandler(null, acea.Error);
              }
              else
              {
                ConvertToPdfIfNecessary(path, (outPath, error) => completionHandler(outPath, error));
              }
            };
            webClient.DownloadFileAsync(cloudAttachment.SharedLink.Link, path);
          }
          else
          {
            outputStream = System.IO.File.Open(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            // The continuation disposes the file stream before conversion, so the file can be
            // opened again for parsing. On failure or cancel the handler gets the base exception,
            // which is null when the task was cancelled.
            SaveAttachmentAsync(null, attachment, outputStream, cancellationToken).ContinueWith((t) => {
              outputStream?.Dispose();
              if (t.IsFaulted || t.IsCanceled)
              {
                completionHandler(null, t.Exception?.GetBaseException());
                return;
              }
              ConvertToPdfIfNecessary(path, (outPath, error) => completionHandler(outPath, error));
            });
          }
        }
        catch (Exception ex)
        {
          // A failure while starting is reported through the handler, and any WebClient or stream
          // already created is disposed.
          completionHandler(null, ex);
          webClient?.Dispose();
          outputStream?.Dispose();
        }
      }
    }

    /// <summary>
    /// No case in PerformMailActionAsync's switch handles Forward: it is first turned into
    /// ForwardWithCustomSetting or ForwardAsAttachment depending on how many messages are selected.
    /// </summary>
    public enum MailActionType
    {
    /// <summary>
    /// The action user chose is forward
    /// If more than one mail is selected it's ForwardAsAttachment
    /// </summary>
    Forward,
    /// <summary>
    /// The action user chose is forward while selected one mail
    /// </summary>
    ForwardWithCustomSetting,
    /// <summary>
    /// In case user selected more mails
    /// </summary>
    ForwardAsAttachment,
    /// <summary>
    /// The action user chose "Original Message" in submenu
    /// </summary>
    ForwardAsOriginal,
    /// <summary>
    /// Similiar to ForwardAsOriginal, but without adding forwarded by sender on top the message.
    /// </summary>
    Resend,
    /// <summary>
    /// The action user chose is reply
    /// </summary>
    Reply,
    /// <summary>
    /// The action user chose "All" in submenu
    /// </summary>
    ReplyAll,
    /// <summary>
    /// The action user used specific ai prompt in drop-down menu.
    /// </summary>
    ReplyWithAI,
    /// <summary>
    /// The action user used specific ai prompt in drop-down menu.
    /// </summary>
    ReplyAllWithAI,
    /// <summary>
    /// The action user used specific Quick text in ctrl-v.
    /// </summary>
    ReplyWithQuickText,

    /// <summary>
    /// The action user used specific Quick text in ctrl-v.
    /// </summary>
    ReplyAllWithQuickText,
  }

    }
}
