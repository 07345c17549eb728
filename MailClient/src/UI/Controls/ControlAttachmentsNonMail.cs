using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Attachments;
using MailClient.Schedule;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// The attachments of an event or a task being edited: one link per file (its name),
    /// opened by a click, with a menu to open, save or remove it. Files are added by the add
    /// dialog, by dropping or pasting them; SaveAttachments writes the list back to the item.
    /// </summary>
    public class ControlAttachmentsNonMail : FlowLayoutPanel
    {
        private readonly List<IAttachment> attachments = new List<IAttachment>();
        private readonly List<Control> links = new List<Control>();
        private IAttachmentsItem parentItem;

        public ControlAttachmentsNonMail()
        {
            AutoScroll = true;
            WrapContents = true;
            AllowDrop = true;
        }

        /// <summary>Raised when files are added or removed.</summary>
        public event EventHandler ItemsChanged;

        public IEnumerable<IAttachment> Attachments => attachments;

        public bool HasItems => attachments.Count > 0;

        /// <summary>Whether a file is being dragged out of the strip (so a drop of it back on its own window is ignored).</summary>
        public bool Dragging { get; private set; }

        /// <summary>Shows the attachments the item has (it reads them when one is opened or saved).</summary>
        public void LoadAttachments(IAttachmentsItem item)
        {
            parentItem = item;
            attachments.Clear();
            if (item?.Attachments != null)
                attachments.AddRange(item.Attachments);
            RefreshItems();
        }

        /// <summary>Adds the files (their content is read now); a file that can't be read is reported.</summary>
        public void AddAttachments(params string[] fileNames)
        {
            foreach (string fileName in fileNames ?? Array.Empty<string>())
            {
                try
                {
                    using (var stream = File.OpenRead(fileName))
                        attachments.Add(new AttachmentComposer(AttachmentType.File, Path.GetFileName(fileName), MimeKit.MimeTypes.GetMimeType(fileName), stream));
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Common.UI.MessageBox.Show(FindForm(), ex.Message, Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            RefreshItems();
        }

        public void ClearAttachments()
        {
            attachments.Clear();
            RefreshItems();
        }

        /// <summary>Asks for files to attach.</summary>
        public void ShowAddDialog()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true, CheckFileExists = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    AddAttachments(dialog.FileNames);
            }
        }

        /// <summary>Attaches the files the data holds; false when it holds none.</summary>
        public bool PasteFromDataObject(IDataObject dataObject)
        {
            if (dataObject == null || !dataObject.GetDataPresent(DataFormats.FileDrop))
                return false;
            var files = dataObject.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0)
                return false;
            AddAttachments(files.Where(File.Exists).ToArray());
            return true;
        }

        /// <summary>Makes the item's attachments the ones listed here: removed ones are taken out, added ones put in.</summary>
        public void SaveAttachments(IScheduleObject item)
        {
            foreach (var attachment in item.Attachments.ToList())
                if (!attachments.Contains(attachment))
                    item.Attachments.Remove(attachment);
            foreach (var attachment in attachments)
                if (!item.Attachments.Contains(attachment))
                    item.Attachments.Add(attachment);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            OnDragEnterFromControl(drgevent);
        }

        /// <summary>A drag over this strip or over a control that hands its drags to it: files are taken as a copy.</summary>
        public void OnDragEnterFromControl(DragEventArgs e)
        {
            if (!Dragging && e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            PasteFromDataObject(drgevent.Data);
        }

        private void RefreshItems()
        {
            SuspendLayout();
            // Only the links are made anew; controls the window put in the strip (an add button) stay.
            foreach (var link in links)
            {
                Controls.Remove(link);
                link.ContextMenuStrip?.Dispose();
                link.Dispose();
            }
            links.Clear();
            foreach (var attachment in attachments)
            {
                var link = CreateLink(attachment);
                links.Add(link);
                Controls.Add(link);
            }
            ResumeLayout();
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        private Control CreateLink(IAttachment attachment)
        {
            var link = new Common.UI.Controls.LinkLabelEx
            {
                AutoSize = true,
                Text = attachment.Filename,
                Tag = attachment
            };
            link.LinkClicked += (sender, e) => Open(attachment);
            Point pressedAt = Point.Empty;
            link.MouseDown += (sender, e) => pressedAt = e.Button == MouseButtons.Left ? e.Location : Point.Empty;
            link.MouseMove += (sender, e) =>
            {
                if (pressedAt == Point.Empty || e.Button != MouseButtons.Left)
                    return;
                var drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - pressedAt.X) < drag.Width && Math.Abs(e.Y - pressedAt.Y) < drag.Height)
                    return;
                pressedAt = Point.Empty;
                DragOut(link, attachment);
            };
            var menu = new Common.UI.Controls.ContextMenuStripEx();
            menu.Items.Add(Resources.UI.Controls_base.Open, null, (sender, e) => Open(attachment));
            menu.Items.Add(Resources.UI.Controls_base.SaveAs, null, (sender, e) => MailClient.UI.Attachments.CommonOperations.SaveAttachment(FindForm(), parentItem, attachment));
            menu.Items.Add(Resources.UI.Controls_base.Remove, null, (sender, e) =>
            {
                attachments.Remove(attachment);
                RefreshItems();
            });
            link.ContextMenuStrip = menu;
            return link;
        }

        /// <summary>Drags the attachment out as a file: its content is written to a temporary file first.</summary>
        private void DragOut(Control link, IAttachment attachment)
        {
            string path = Utils.TemporaryFilesManager.GetTemporaryFileName(attachment.Filename ?? "attachment");
            using (var content = attachment.ContentStream)
            using (var file = File.Create(path))
                content.CopyTo(file);
            Dragging = true;
            try
            {
                link.DoDragDrop(new DataObject(DataFormats.FileDrop, new[] { path }), DragDropEffects.Copy);
            }
            finally
            {
                Dragging = false;
            }
        }

        private void Open(IAttachment attachment)
        {
            MailClient.UI.Attachments.CommonOperations.OpenAttachment(FindForm(), parentItem, attachment, null);
        }
    }
}
