using System;
using System.Windows.Forms;

namespace MailClient.UI.FileFolderBrowserDialogEx
{
    /// <summary>
    /// Asks the user for a folder: the standard folder dialog, which tells what the folder is for
    /// (Description, else the Prompt, the word for the action), starts at SelectedPath and can
    /// offer to make a new folder.
    /// </summary>
    public class FolderBrowserDialogEx : CommonDialog
    {
        public string Description { get; set; } = string.Empty;

        /// <summary>The action the chosen folder is for (such as "Save").</summary>
        public string Prompt { get; set; } = string.Empty;

        public string SelectedPath { get; set; } = string.Empty;

        public bool ShowNewFolderButton { get; set; } = true;

        public override void Reset()
        {
            Description = Prompt = SelectedPath = string.Empty;
            ShowNewFolderButton = true;
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = string.IsNullOrEmpty(Description) ? Prompt : Description;
                dialog.SelectedPath = SelectedPath ?? string.Empty;
                dialog.ShowNewFolderButton = ShowNewFolderButton;
                var owner = Control.FromHandle(hwndOwner);
                if ((owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner)) != DialogResult.OK)
                    return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
