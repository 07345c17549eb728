/*
 * Opens, saves, downloads and previews mail attachments for the desktop UI, with each public entry
 * point wrapping a shared shared-logic base instance. The entry points resolve credentials for the
 * item that holds the attachment, show any dialog needed (open/save prompt, file picker, folder
 * picker), and run the work inside a progress form whose cancellation token flows down to the copy
 * routine. Every byte path ends in SaveAttachmentStreamCopyAsync, which either copies a file
 * attachment's content stream or downloads a link attachment, and returns running totals.
 * Multi-attachment saves and downloads keep one total size and a never-decreasing percentage
 * across all items.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Attachments;
using MailClient.Common.UI;
using MailClient.Common.UI.Preview;
using MailClient.Mail;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Streams;
using MailClient.UI;
using MailClient.UI.FileFolderBrowserDialogEx;
using MailClient.UI.Forms;
using MailClient.UI.Mail;
using MailClient.Utils;
using MailClient.Utils.Buffers;
using MessageBox = MailClient.Common.UI.MessageBox;
using TaskDialog = MailClient.Common.UI.TaskDialog;

namespace MailClient.UI.Attachments;

public class CommonOperations
{
	/// <summary>
	/// One shared instance, built from the Program-level services, serves every static method here
	/// for credentials and conversion.
	/// </summary>
	private static readonly DesktopBaseCommonOperations baseInstance = new DesktopBaseCommonOperations();

    /// <summary>
    /// Resolves the host and credentials that belong to the item's account; callers pass both on so
    /// link downloads can authenticate.
    /// </summary>
    public static void GetCredentials(IAttachmentsItem attachmentsItem, out string credentialsHost, out Credentials credentials)
    {
		baseInstance.GetCredentials(attachmentsItem, out credentialsHost, out credentials);
    }

	public static void OpenOrSaveAttachment(IWin32Window owner, IAttachmentsItem attachmentsItem, IAttachment attachment, string fromAddress)
    {
		GetCredentials(attachmentsItem, out var credentialsHost, out var credentials);
		OpenOrSaveAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
	}

	public static void OpenAttachment(IWin32Window owner, IAttachmentsItem attachmentsItem, IAttachment attachment, string fromAddress)
	{
		GetCredentials(attachmentsItem, out var credentialsHost, out var credentials);
		OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
	}

	public static void SaveAttachment(IWin32Window owner, IAttachmentsItem attachmentsItem, IAttachment attachment)
	{
		GetCredentials(attachmentsItem, out var credentialsHost, out var credentials);
		SaveAttachment(owner, attachment, credentialsHost, credentials);
	}

	public static void SaveAttachment(IWin32Window owner, IAttachmentsItem attachmentsItem, IAttachment attachment, string fileName)
	{
		GetCredentials(attachmentsItem, out var credentialsHost, out var credentials);
		SaveAttachment(owner, attachment, credentialsHost, credentials, fileName);
	}    

	/// <summary>
	/// Saves with no dialog and no progress: a null reporter is passed, and the copy routine skips
	/// every report call when the reporter is null.
	/// </summary>
	public static async Task SaveAttachmentWithoutProgress(IAttachmentsItem attachmentsItem, IAttachment attachment, string fileName, CancellationToken cancellationToken)
	{
		baseInstance.GetCredentials(attachmentsItem, out var credentialsHost, out var credentials);
		await SaveAttachmentStreamCopyAsync(null, attachment, credentialsHost, credentials, fileName, cancellationToken);
	}

    /// <summary>
    /// Chooses between open, save and prompt for one attachment, in this order: email items always
    /// open, link attachments go to the browser, then a saved per-extension action is used, or the
    /// user is asked.
    /// </summary>
    private static void OpenOrSaveAttachment(IWin32Window owner, IAttachment attachment, string credentialsHost, Credentials credentials, string fromAddress)
	{
		// A null filename falls back to a generic name so the type lookup and extension logic
		// still have input.
		string fileName = attachment.Filename ?? "attachment.bin";
		UIUtils.FileItemType itemType = UIUtils.GetItemType(fileName);
		if (itemType == UIUtils.FileItemType.Email)
		{
			OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
			return;
		}
		if (attachment.AttachmentType == AttachmentType.Link && attachment.ReferenceUri != null)
		{
			UIUtils.OpenUrl(attachment.ReferenceUri);
			return;
		}
		// Path.GetExtension gives ".pdf" for "report.pdf", so the dot is stripped to match stored
		// actions as "pdf"; a name with no extension leaves an empty string.
		string extension = Path.GetExtension(fileName.AsSpan()).ToString();
		if (extension.StartsWith("."))
		{
			extension = extension.Substring(1);
		}
		// alwaysAsk starts true, so a file without an extension also skips the saved actions and
		// never shows the "don't ask again" checkbox.
		bool noSavedAction = true;
		bool alwaysAsk = true;
		AttachmentDefaultActions.AttachmentActionType attachmentActionType = AttachmentDefaultActions.AttachmentActionType.None;
		if (extension.Length > 0)
		{
			// Executable-like extensions (exe, com, dll) never use a saved action and always reach
			// the dialog without the option to remember a choice.
			alwaysAsk = extension.Equals("exe", StringComparison.OrdinalIgnoreCase) || extension.Equals("com", StringComparison.OrdinalIgnoreCase) || extension.Equals("dll", StringComparison.OrdinalIgnoreCase);
			if (!alwaysAsk)
			{
				AttachmentDefaultActions.AttachmentAction[] attachmentActions = AttachmentDefaultActions.GetAttachmentActions();
				foreach (AttachmentDefaultActions.AttachmentAction attachmentAction in attachmentActions)
				{
					// The first stored action whose extension matches, ignoring case, wins; later
					// duplicates are never read.
					if (attachmentAction.Extension.Equals(extension, StringComparison.CurrentCultureIgnoreCase))
					{
						attachmentActionType = attachmentAction.Action;
						noSavedAction = false;
						break;
					}
				}
			}
		}
		// A stored action of None is treated like no stored action, so the user is prompted.
		if (noSavedAction || attachmentActionType == AttachmentDefaultActions.AttachmentActionType.None)
		{
			TaskDialog.TaskDialog taskDialog = new TaskDialog.TaskDialog();
			string itemDescription = UIUtils.GetItemDescription(itemType, fileName);
			taskDialog.WindowTitle = Resources.UI.Controls_base.OpeningMailAttachment;
			taskDialog.MainInstruction = Resources.UI.Controls_base.WouldYouLikeToOpenThe;
			taskDialog.Content = string.Format(Resources.UI.Controls_base.Name0NType1, fileName, itemDescription);
			// Button ids 100 and 101 are matched by the switch below; id 2 and a closed dialog
			// fall through it, so nothing happens.
			taskDialog.Buttons = new TaskDialog.TaskDialogButton[3]
			{
				new TaskDialog.TaskDialogButton(100, Resources.UI.Controls_base.Open),
				new TaskDialog.TaskDialogButton(101, Resources.UI.Controls_base.Save),
				new TaskDialog.TaskDialogButton(2, Resources.UI.Controls_base.Cancel)
			};
			taskDialog.VerificationFlagChecked = false;
			// A null verification text hides the checkbox, which is why the checked flag is also
			// tested against alwaysAsk before saving a choice.
			taskDialog.VerificationText = (alwaysAsk ? null : Resources.UI.Controls_base.DontAskMeAgainForThisExtension);
			taskDialog.DefaultButton = 101;
			taskDialog.CustomMainIcon = UIUtils.GetItemIcon(itemType, fileName, IconReader.IconSize.Large);
			switch (taskDialog.Show(owner))
			{
			case 100:
				OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
				// The choice is remembered only after the open or save has been started, and only
				// when the checkbox was ticked.
				if (taskDialog.VerificationFlagChecked && !alwaysAsk)
				{
					AttachmentDefaultActions.AddAttachmentAction(extension, AttachmentDefaultActions.AttachmentActionType.Open);
				}
				break;
			case 101:
				SaveAttachment(owner, attachment, credentialsHost, credentials);
				if (taskDialog.VerificationFlagChecked && !alwaysAsk)
				{
					AttachmentDefaultActions.AddAttachmentAction(extension, AttachmentDefaultActions.AttachmentActionType.Save);
				}
				break;
			}
		}
		else if (attachmentActionType == AttachmentDefaultActions.AttachmentActionType.Open)
		{
			OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
		}
		else if (attachmentActionType == AttachmentDefaultActions.AttachmentActionType.Save)
		{
			SaveAttachment(owner, attachment, credentialsHost, credentials);
		}
	}

    /// <summary>
    /// Copies the attachment into a new temporary subfolder under a cleaned filename, shows
    /// progress while copying, then marks the copy read-only and opens it.
    /// </summary>
    private static void OpenAttachment(IWin32Window owner, IAttachment attachment, string credentialsHost, Credentials credentials, string fromAddress)
	{
        if (attachment.AttachmentType == AttachmentType.Link && attachment.ReferenceUri != null)
        {
            UIUtils.OpenUrl(attachment.ReferenceUri);
            return;
        }

		StreamReader inputStreamReader = StreamReader.Null;
		string temporarySubfolder = Utils.TemporaryFilesManager.CreateTemporarySubfolder();
		string tempFilePath = Path.Combine(temporarySubfolder, Utils.PathUtils.CreateValidFilename(attachment.Filename));
		using formProgress formProgress = new formProgress(Resources.UI.Mail.OpeningAttachment, async delegate(IWin32Window progressForm, IProgressReporter progressReporter, CancellationToken cancellationToken)
		{
			try
			{
				// Calls the running-totals overload directly with the attachment's own size as the
				// total and zero position and percent, so progress is computed for this file
				// alone.
				_ = await SaveAttachmentStreamCopyAsync(progressReporter, attachment, credentialsHost, credentials, tempFilePath, attachment.Size, 0L, 0, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				progressReporter.ReportProgress(100);
				progressReporter.ReportCompleted();
			}
			catch (OperationException ex)
			{
				MessageBox.Show(progressForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message), Resources.UI.Controls_base.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
			{
				MessageBox.Show(progressForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message), Resources.UI.Controls_base.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}, true);
			formProgress.ShowDialog(owner);
			// The file is only opened when the progress form was not cancelled; a cancelled copy
			// has already had its partial file deleted by the copy routine.
			if (!formProgress.Cancelled)
			{
				inputStreamReader.Close();
				try
				{
					// Failure to set the read-only attribute is ignored; opening still goes ahead.
					File.SetAttributes(tempFilePath, FileAttributes.ReadOnly);
				}
				catch (SystemException)
				{
				}
				try
				{
					UIUtils.OpenTempFile(owner, tempFilePath, fromAddress);
				}
				catch (SystemException ex)
				{
					MessageBox.Show(owner, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message), Resources.UI.Controls_base.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
	}

	/// <summary>
	/// Asks for a target path with a save dialog seeded from the last save directory, then hands
	/// off to the path-taking overload; link attachments open in the browser instead.
	/// </summary>
	private static void SaveAttachment(IWin32Window owner, IAttachment attachment, string credentialsHost, Credentials credentials)
    {
        if (attachment.AttachmentType == AttachmentType.Link && attachment.ReferenceUri != null)
        {
            UIUtils.OpenUrl(attachment.ReferenceUri);
            return;
        }

		using SaveFileDialog saveFileDialog = new SaveFileDialog();
		string lastSaveDirectory = CommonSettings.LastSaveDirectory;
		string defaultFileName = Utils.PathUtils.CreateValidFilename(attachment.Filename);
		string extension = Path.GetExtension(attachment.Filename)?.TrimStart('.');
		saveFileDialog.InitialDirectory = lastSaveDirectory;
		saveFileDialog.FileName = defaultFileName;
		// For "report.pdf" this builds the filter "*.pdf|*.pdf|*.*|*.*", offering the attachment's
		// own type first and all files second.
		saveFileDialog.Filter = $"*.{extension}|*.{extension}|*.*|*.*";
		saveFileDialog.DefaultExt = extension;
		if (saveFileDialog.ShowDialog(owner) == DialogResult.OK)
		{
			// The chosen folder becomes the starting folder for the next save or multi-save
			// dialog.
			CommonSettings.LastSaveDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
			SaveAttachment(owner, attachment, credentialsHost, credentials, saveFileDialog.FileName);
		}
	}

    /// <summary>
    /// Runs the copy to the given path inside a progress form; errors not caused by cancellation
    /// are shown on that form.
    /// </summary>
    private static void SaveAttachment(IWin32Window owner, IAttachment attachment, string credentialsHost, Credentials credentials, string fileName)
	{
		using formProgress formProgress = new formProgress(Resources.UI.Mail.SavingAttachment, async delegate(IWin32Window progressForm, IProgressReporter progressReporter, CancellationToken cancellationToken)
		{
			try
			{
				await SaveAttachmentStreamCopyAsync(progressReporter, attachment, credentialsHost, credentials, fileName, cancellationToken);
			}
			catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
			{
				MessageBox.Show(progressForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message), Resources.UI.Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}, true);
		formProgress.ShowDialog(owner);
	}

	/// <summary>
	/// Reports 0 percent with the filename first, copies with the attachment's size as the total,
	/// then reports 100 and completion; the reporter may be null.
	/// </summary>
	internal static async Task SaveAttachmentStreamCopyAsync(IProgressReporter progressReporter, IAttachment attachment, string credentialsHost, Credentials credentials, string filename, CancellationToken cancellationToken)
	{
		progressReporter?.ReportProgress(0, attachment.Filename);
		await SaveAttachmentStreamCopyAsync(progressReporter, attachment, credentialsHost, credentials, filename, attachment.Size, 0L, 0, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		progressReporter?.ReportProgress(100);
		progressReporter?.ReportCompleted();
	}

	/// <summary>
	/// Copies one attachment and returns updated running totals, so a caller saving several
	/// attachments can pass them back in and keep one overall percentage. On any failure the target
	/// file is deleted and the exception rethrown.
	/// </summary>
	internal static async Task<(long TotalSize, long Position, int Percent)> SaveAttachmentStreamCopyAsync(IProgressReporter progressReporter, IAttachment attachment, string credentialsHost, Credentials credentials, string filename, long totalSize, long position, int percent, CancellationToken cancellationToken)
	{
		int currentPercent = percent;
		try
		{
			long attachmentSize = attachment.Size;
			long localPosition = position;
			long localTotalSize = totalSize;
			if (attachment.AttachmentType == AttachmentType.File)
			{
				// FileMode.Create replaces any existing file at the path with the new content.
				FileStream fileStream = System.IO.File.Open(filename, FileMode.Create, FileAccess.ReadWrite);
				try
				{
					using (Stream contentStream = attachment.ContentStream)
					{
						// When the size is unknown (zero or less), each chunk's byte count is
						// added to the total used for the percentage and to attachmentSize, so
						// progress still moves.
						bool useAttachment = attachmentSize <= 0;
						// A 4096-byte buffer is rented from the shared pool and returned when the
						// using block ends.
						using (ArrayPoolExtensions.Rent(ArrayPool<byte>.Shared, 4096, out var buffer))
						{
							int count;
							while ((count = await contentStream.ReadAsync(buffer, 0, 4096, cancellationToken).ConfigureAwait(false)) > 0)
							{
								fileStream.Write(buffer, 0, count);
								long progressTotal = localTotalSize;
								if (useAttachment)
								{
									progressTotal += count;
									attachmentSize += count;
								}
								if (progressTotal > 0)
								{
									// Percent is (bytes so far including this chunk) times 100
									// over the total, capped at 100 and never below the previous
									// value. Example: total 1000, position 200, chunk 300 gives
									// 500*100/1000 = 50.
									currentPercent = Math.Max(currentPercent, Math.Min(100, (int)((localPosition + count) * 100 / progressTotal)));
									progressReporter?.ReportProgress(currentPercent);
								}
								localPosition += count;
							}
							await fileStream.FlushAsync(cancellationToken);
							position += contentStream.Position;
							// For an unknown-size file the counted bytes are added to the caller's
							// total only if any bytes were read.
							if (useAttachment && attachmentSize > 0)
							{
								totalSize += attachmentSize;
							}
						}
					}
				}
				finally
				{
					((IDisposable)fileStream)?.Dispose();
				}
			}
			else
			{
				long bytesReceived = 0L;
				// Link attachments are downloaded from ReferenceUri; the Uri constructor throws on
				// an unparsable reference, which the outer catch handles like any other failure.
				Uri uri = new Uri(attachment.ReferenceUri);
				var client = new WebClient();
				try
				{
					WebClient webClient = client;
					// Credentials are attached only when the link's host matches the account's
					// host, ignoring case, so they are not sent to other hosts.
					if (credentials != null && uri.Host.Equals(credentialsHost, StringComparison.InvariantCultureIgnoreCase))
					{
						webClient.Credentials = credentials.GetCredentials(uri, true);
					}
					webClient.Headers.Add("user-agent", BrandingUtils.UserAgent);
					webClient.DownloadProgressChanged += delegate(object s, DownloadProgressChangedEventArgs e)
					{
						if (!cancellationToken.IsCancellationRequested)
						{
							bytesReceived = e.BytesReceived;
							// Same percent rule as the file branch, using the bytes received so
							// far; for an unknown size the received count is added to the total.
							long progressTotal = localTotalSize + ((attachmentSize <= 0) ? e.BytesReceived : 0);
							if (progressTotal > 0)
							{
								currentPercent = Math.Max(currentPercent, Math.Min(100, (int)((localPosition + bytesReceived) * 100 / progressTotal)));
								progressReporter?.ReportProgress(currentPercent);
							}
						}
					};
					// Cancelling the token cancels the WebClient download; the registration is
					// disposed once the download task ends, whether it succeeds or throws.
					CancellationTokenRegistration registration = cancellationToken.Register(delegate
					{
						webClient.CancelAsync();
					});
					try
					{
						await webClient.DownloadFileTaskAsync(uri, filename).ConfigureAwait(continueOnCapturedContext: false);
					}
					finally
					{
						((IDisposable)registration).Dispose();
					}
					// This check turns a cancellation that happened during the download into an
					// exception, so the outer catch deletes the partial file.
					cancellationToken.ThrowIfCancellationRequested();
					position += bytesReceived;
					if (attachmentSize <= 0 && bytesReceived > 0)
					{
						totalSize += bytesReceived;
					}
				}
				finally
				{
					((IDisposable)client)?.Dispose();
				}
			}
		}
		catch
		{
			try
			{
				System.IO.File.Delete(filename);
			}
			catch (SystemException)
			{
			}
			throw;
		}
		return (TotalSize: totalSize, Position: position, Percent: currentPercent);
	}

	/// <summary>
	/// Asks for a destination folder, remembers it as the last save directory, then saves every
	/// attachment of every item into it.
	/// </summary>
	public static void SaveAttachments(IWin32Window owner, IEnumerable<IAttachmentsItem> items)
	{
		using FolderBrowserDialogEx folderBrowserDialogEx = new FolderBrowserDialogEx();
		folderBrowserDialogEx.SelectedPath = CommonSettings.LastSaveDirectory;
		folderBrowserDialogEx.Prompt = Resources.UI.Forms.Save;
		if (folderBrowserDialogEx.ShowDialog(owner) == DialogResult.OK)
		{
			CommonSettings.LastSaveDirectory = folderBrowserDialogEx.SelectedPath;
			SaveAttachments(owner, items, folderBrowserDialogEx.SelectedPath);
		}
	}

	/// <summary>
	/// Runs the multi-attachment save in a progress form; the save list argument is null, so
	/// nothing records the saved paths here.
	/// </summary>
	public static void SaveAttachments(IWin32Window owner, IEnumerable<IAttachmentsItem> items, string directory)
	{
		using formProgress formProgress = new formProgress(Resources.UI.Mail.SavingAttachment, async delegate(IWin32Window progressForm, IProgressReporter progressReporter, CancellationToken cancellationToken)
		{
			try
			{
				await SaveAttachmentsAsync(progressForm, progressReporter, items, null, directory, dontAsk: false, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
			{
				MessageBox.Show(progressForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message), Resources.UI.Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}, true);
		formProgress.ShowDialog(owner);
	}

	/// <summary>
	/// First pass sums sizes for one overall percentage; second pass resolves credentials per item,
	/// settles each target path, and copies, passing the running totals through each copy.
	/// </summary>
	private static async Task SaveAttachmentsAsync(IWin32Window owner, IProgressReporter progressReporter, IEnumerable<IAttachmentsItem> items, List<(IAttachmentsItem AttachmentsItem, IAttachment Attachment, string Filename)> saved, string directory, bool dontAsk, CancellationToken cancellationToken)
	{
		long totalSize = 0L;
		int attachmentCount = 0;
		foreach (IAttachmentsItem item in items)
		{
			foreach (IAttachment attachment in item.Attachments)
			{
				// Unknown sizes count as 1 byte so the item still adds to the total. Example:
				// sizes 500 and -1 give a total of 501.
				totalSize += ((attachment.Size >= 0) ? attachment.Size : 1);
				attachmentCount++;
			}
		}
		long position = 0L;
		int percent = 0;
		int unnamed = 0;
		PathUtils.ExistingFileAction? defaultAction = null;
		foreach (IAttachmentsItem item in items)
		{
			GetCredentials(item, out string credentialsHost, out Credentials credentials);
			foreach (IAttachment attachment in item.Attachments)
			{
				cancellationToken.ThrowIfCancellationRequested();
				// Missing names fall back to "attachment", which is then cleaned and placed in the
				// chosen directory.
				string filePath = Path.Combine(directory, PathUtils.CreateValidFilename(attachment.Filename ?? "attachment"));
				if (dontAsk)
				{
					// With dontAsk set, an existing file is never overwritten or asked about; a
					// substitute name is taken instead.
					filePath = PathUtils.GetSubstituteFileNameIfExists(filePath);
				}
				else
				{
					// The first unnamed attachment keeps the plain fallback name; the second and
					// later ones get a substitute name because unnamed was already above zero.
					// Example: three unnamed give one plain name and two substitutes.
					if (string.IsNullOrEmpty(attachment.Filename) && unnamed++ > 0)
					{
						filePath = PathUtils.GetSubstituteFileNameIfExists(filePath);
					}
					// The call may change filePath and defaultAction; defaultAction lives outside
					// the loops, so a value it sets is seen for every later attachment. Whether
					// more than one attachment is being saved is passed along as well.
					if (PathUtils.ExistingFileAction.Skip == PathUtils.AskIfFileExists(owner, ref filePath, attachmentCount > 1, ref defaultAction))
					{
						continue;
					}
				}
				// Guarding with position < totalSize keeps the division off a zero total and stops the
				// percentage going past 100 before the file name is shown.
				if (position < totalSize)
				{
					progressReporter.ReportProgress((int)(position * 100 / totalSize), attachment.Filename);
				}
				(totalSize, position, percent) = await SaveAttachmentStreamCopyAsync(progressReporter, attachment, credentialsHost, credentials, filePath, totalSize, position, percent, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				saved?.Add((item, attachment, filePath));
			}
			credentialsHost = null;
			credentials = null;
		}
		// 100 percent and completion are reported once after all items, even when every attachment
		// was skipped.
		progressReporter.ReportProgress(100);
		progressReporter.ReportCompleted();
	}

	/// <summary>
	/// Fetches the content of the given MIME attachments with progress; a NotDownloadedException
	/// gets its own message instead of the generic error.
	/// </summary>
	public static void DownloadAttachments(IWin32Window owner, IEnumerable<MimePartAttachment> items)
	{
		using formProgress formProgress = new formProgress(Resources.UI.Mail.Downloading, async delegate(IWin32Window progressForm, IProgressReporter progressReporter, CancellationToken cancellationToken)
		{
			try
			{
				await DownloadAttachmentsAsync(progressForm, progressReporter, items, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (NotDownloadedException)
			{
				MessageBox.Show(progressForm, Resources.UI.Mail.TheAttachmentCannotBeDownloaded, Resources.UI.Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
			{
				MessageBox.Show(progressForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message), Resources.UI.Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}, true);
		formProgress.ShowDialog(owner);
	}

	private static async Task DownloadAttachmentsAsync(IWin32Window owner, IProgressReporter progressReporter, IEnumerable<MimePartAttachment> items, CancellationToken cancellationToken)
	{
		// Only items whose content is not known to be downloaded count toward the total; unknown
		// sizes count as 1.
		long total = 0L;
		int notDownloadedCount = 0;
		foreach (MimePartAttachment item in items)
		{
			bool? isContentDownloaded = item.IsContentDownloaded;
			if (!isContentDownloaded.HasValue || !isContentDownloaded.GetValueOrDefault())
			{
				total += ((item.Size >= 0) ? item.Size : 1);
				notDownloadedCount++;
			}
		}
		long written = 0L;
		int percent = 0;
		foreach (MimePartAttachment attachment in items)
		{
			cancellationToken.ThrowIfCancellationRequested();
			if (written < total)
			{
				progressReporter.ReportProgress((int)(written * 100 / total), attachment.FileName);
			}
			using Stream inputStream = attachment.ContentStream;
			using ProgressReportReadStream progressStream = new ProgressReportReadStream(inputStream, delegate(int cnt)
			{
				written += cnt;
				// written can pass total, because already downloaded items are read too. The clamp
				// and the newPercent > percent test keep the percentage in 0 to 100 and never decreasing.
				int newPercent = total > 0 ? (int)Math.Clamp(written * 100 / total, 0L, 100L) : 0;
				if (newPercent > percent)
				{
					percent = newPercent;
					progressReporter.ReportProgress(percent, attachment.FileName);
				}
			});
			// The content is read through the counting stream into Stream.Null, so the bytes are
			// discarded; only the read and its progress count matter here.
			await progressStream.CopyToAsync(Stream.Null, 65536, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
		progressReporter.ReportProgress(100);
		progressReporter.ReportCompleted();
	}

	public static bool PreviewAttachments(IWin32Window owner, IEnumerable<IAttachment> attachments)
	{
		// Each attachment is wrapped without a parent, so each wrapper's save falls back to the
		// attachment's own ParentItem for credentials.
		return PreviewPanel.Preview(attachments.Select((IAttachment attachment) => new PreviewWrapper(attachment)), null);
	}

	public static List<Attachment> ConvertToMailAttachments(IAttachmentsItem attachmentItem)
	{
		// Runs the conversion as a cancellable long operation; when it yields null, an empty list
		// is returned instead.
		return Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Mail.SavingAttachment, (CancellationToken ct) => baseInstance.ConvertToMailAttachments(attachmentItem, ct)) ?? new List<Attachment>();
	}

    #region PreviewWrapper

    /// <summary>
    /// Adapts an attachment to the preview panel's content interface; saving writes the attachment
    /// to the requested path and then converts it for preview where the conversion routine requires
    /// it.
    /// </summary>
    public class PreviewWrapper : IContent
    {
        private IAttachment attachment;

        private IAttachmentsItem parent;

        public string Title => attachment.Filename ?? "Untitled";

        public string Filename => attachment.Filename ?? "Untitled";

        public PreviewWrapper(IAttachment attachment, IAttachmentsItem parent = null)
        {
            this.attachment = attachment;
            this.parent = parent;
        }

        public void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken)
        {
            try
            {
                // The conversion starts after the save task finishes and its result or error goes
                // to the handler; the catch below only sees exceptions thrown before the task is
                // returned.
                SaveAttachmentWithoutProgress(parent ?? attachment.ParentItem, attachment, path, cancellationToken).ContinueWith(delegate {
                    UI.Mail.CommonOperations.PreviewWrapper.ConvertToPdfIfNecessary(path, delegate (string outPath, Exception error)
                    {
                        completionHandler(outPath, error);
                    });
                });
            }
            catch (Exception error)
            {
                completionHandler(null, error);
            }
        }
    }

    #endregion

    #region DummyPreview

    /// <summary>
    /// Preview content that holds a fixed title, filename and exception; saving writes nothing and
    /// just reports the stored exception.
    /// </summary>
    public class DummyPreview : IContent
    {
        private string title;

        private string filename;

        private string path;

        private Exception exception;

        public DummyPreview(string title, string filename, string path, Exception exception)
        {
            this.title = title;
            this.filename = filename;
            this.path = path;
            this.exception = exception;
        }

        public string Title => title;

        public string Filename => filename;

        public void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken)
        {
            // The handler is called on a thread-pool thread with the path argument, not the stored
            // path field, together with the stored exception.
            Task.Run(delegate
            {
                completionHandler(path, exception);
            });
        }
    }

    #endregion

    private class DesktopBaseCommonOperations : BaseCommonOperations
    {
        /// <summary>
        /// Supplies the base operations with the application's long-operation service, interaction
        /// controller and account manager.
        /// </summary>
        public DesktopBaseCommonOperations() : base(Program.LongOperationService, Program.InteractionController, Program.AccountManager)
        { }
    }
}
