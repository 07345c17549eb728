using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Storage.Application;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// A button showing the folder an item is kept in; its menu lists the store's folders of the
    /// kind (ItemType) to choose another.
    /// </summary>
    public abstract class ControlToolStripButtonFolders : ControlToolStripButton
    {
        private Folder selectedFolder;

        protected ControlToolStripButtonFolders()
        {
            DropDownOpening += OnFolderDropDownOpening;
            Click += (sender, e) => ShowDropDown();
        }

        /// <summary>The kind of items the folders listed hold.</summary>
        protected abstract ItemType ItemType { get; }

        public event EventHandler SelectedFolderChanged;

        /// <summary>The folder chosen; null for none.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Folder SelectedFolder
        {
            get => selectedFolder;
            set
            {
                if (selectedFolder == value)
                    return;
                selectedFolder = value;
                Text = value?.DisplayPath ?? string.Empty;
                SelectedFolderChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnFolderDropDownOpening(object sender, CancelEventArgs e)
        {
            DropDownItems.Clear();
            foreach (var folder in (Program.DataStore?.Folders ?? Enumerable.Empty<Folder>()).Where(f => (f.Type & ItemType) != 0 && f.IsPhysical && !f.IsReadOnly))
            {
                var item = new ToolStripMenuItemEx { Text = folder.DisplayPath, Checked = folder == selectedFolder, Tag = folder };
                item.Click += (s, args) => SelectedFolder = (Folder)((System.Windows.Forms.ToolStripItem)s).Tag;
                DropDownItems.Add(item);
            }
        }
    }
}
