using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Utils
{
    public static class PathUtils
    {
        /// <summary>What to do when a file to be written is there already.</summary>
        public enum ExistingFileAction
        {
            Overwrite,
            Rename,
            Skip
        }

        /// <summary>
        /// Expands environment variables and a leading "~" before making the path absolute.
        /// </summary>
        public static string GetFullPath(string path)
        {
            path = Environment.ExpandEnvironmentVariables(path);
            if (path == "~" || path.StartsWith("~/"))
                path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + path.Substring(1);

            return Path.GetFullPath(path);
        }

        /// <summary>The name with the characters no file name may hold replaced by "_" ("_" for an empty name).</summary>
        public static string CreateValidFilename(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            string result = new string((name ?? string.Empty).Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray()).Trim();
            return result.Length == 0 ? "_" : result;
        }

        /// <summary>The path itself when no file is there, else the first free "name (n).ext" beside it.</summary>
        public static string GetSubstituteFileNameIfExists(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
                return path;
            string directory = Path.GetDirectoryName(path) ?? string.Empty;
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(directory, name + " (" + i + ")" + extension);
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                    return candidate;
            }
        }

        /// <summary>
        /// When the file is there already, asks whether to overwrite it, save under another name
        /// (fileName is changed to it) or skip it. With several files the answer can be kept for
        /// the rest: it is then stored in defaultAction and used without asking again.
        /// </summary>
        public static ExistingFileAction AskIfFileExists(IWin32Window owner, ref string fileName, bool multipleFiles, ref ExistingFileAction? defaultAction)
        {
            if (!File.Exists(fileName))
                return ExistingFileAction.Overwrite;
            ExistingFileAction action;
            if (defaultAction.HasValue)
                action = defaultAction.Value;
            else
            {
                string name = Path.GetFileName(fileName);
                int result = 3;
                bool forAll = false;
                // The savers ask from their worker threads: the dialog is shown on the UI thread.
                Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, () =>
                {
                    var dialog = new Common.UI.TaskDialog.TaskDialog
                    {
                        WindowTitle = Resources.Utils_base.FileExistsTitle,
                        MainInstruction = string.Format(Resources.Utils_base.FileExists0, name),
                        Content = Resources.Utils_base.FileExistsQuestion,
                        VerificationText = multipleFiles ? Resources.Utils_base.DoThisForAllFiles : null
                    };
                    var overwrite = new Common.UI.TaskDialog.TaskDialogButton(1, Resources.Utils_base.Overwrite);
                    var rename = new Common.UI.TaskDialog.TaskDialogButton(2, Resources.Utils_base.KeepBoth);
                    var skip = new Common.UI.TaskDialog.TaskDialogButton(3, Resources.Utils_base.Skip);
                    dialog.Buttons = new[] { overwrite, rename, skip };
                    result = dialog.Show(owner);
                    forAll = dialog.VerificationFlagChecked;
                });
                action = result == 1 ? ExistingFileAction.Overwrite : result == 2 ? ExistingFileAction.Rename : ExistingFileAction.Skip;
                if (multipleFiles && forAll)
                    defaultAction = action;
            }
            if (action == ExistingFileAction.Rename)
                fileName = GetSubstituteFileNameIfExists(fileName);
            return action;
        }
    }
}
