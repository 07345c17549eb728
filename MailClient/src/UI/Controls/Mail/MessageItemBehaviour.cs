using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Mail;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Query;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.Storage.Views;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>
    /// What a message list shows of its items (TItem, e.g. conversations) and of the items they
    /// expand to (TSubItem, e.g. their mails): the text and images of their cells, their columns,
    /// sorting, and what selecting and opening them does.
    /// </summary>
    public abstract class MessageItemBehaviour<TItem, TSubItem>
        where TItem : class
        where TSubItem : class
    {
        protected readonly controlList parentItemList;

        /// <summary>16 by 16 pixels at the list's scale: the size of its glyphs.</summary>
        protected Size scaled16;

        protected readonly TextMeasureCache measureCache = new TextMeasureCache();

        protected MessageItemBehaviour(controlList parentItemList)
        {
            this.parentItemList = parentItemList;
            scaled16 = ScaleUtils.Scale(parentItemList, new Size(16, 16));
        }

        /// <summary>The behaviour stands for its list where a control is asked for (its theme, its scale).</summary>
        public static implicit operator Control(MessageItemBehaviour<TItem, TSubItem> behaviour)
        {
            return behaviour.parentItemList;
        }

        /// <summary>Lines of preview text shown in multi-line rows.</summary>
        protected int PreviewMaxNumberOfLines => Program.Settings.PreviewMaxNumberOfLines;

        /// <summary>Avatars are shown in multi-line rows when the settings ask for them.</summary>
        protected bool ShowAvatar => Program.Settings.ShowAvatarsInMessageList;

        protected int CurrentAvatarColumnSize => ScaleUtils.Scale(parentItemList, 32);

        /// <summary>Whether the rows show a trash glyph that deletes them.</summary>
        protected bool ShowTrash()
        {
            return Program.Settings.ShowTrashInMessageList;
        }

        protected int GetPreferredWidthForTrash()
        {
            return scaled16.Width + ScaleUtils.Scale(parentItemList, 6);
        }

        protected bool HasAvatarColumn()
        {
            return parentItemList.DataGrid.Columns.Cast<DataGridViewColumn>().Any(c => c.Name == controlList.AvatarColumnName);
        }

        public virtual bool UseCompactCategories => false;

        public abstract ICollectionView<TItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields);

        public abstract ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all);

        public abstract SortField GetSortField(string columnName);

        /// <summary>Whether the list starts on its first row (else on its last) for the sort.</summary>
        public abstract bool ShouldSelectFirst(SortField[] sortFields);

        protected abstract void UpdateSelectedItem();

        protected abstract void GetItemFlaggedAndIcon(object item, out bool flagged, out bool unread);

        protected abstract bool IsItemUnread(object item);

        protected virtual bool IsTimeColumn(DataGridColumn column)
        {
            return column.Name == controlList.ReceivedColumnName || column.Name == controlList.SentColumnName || column.Name == controlList.DeliveredColumnName;
        }

        /// <summary>The text of the cells the derived behaviour doesn't fill: subject, received date, preview.</summary>
        public virtual string GetCellText(int rowIndex, DataGridColumn column, TItem item)
        {
            var message = item as IMailMessageItem;
            if (message == null)
                return string.Empty;
            switch (column.Name)
            {
                case controlList.SubjectColumnName:
                    return message.Subject ?? string.Empty;
                case controlList.ReceivedColumnName:
                case controlList.DeliveredColumnName:
                    return parentItemList.DataGrid.GetDateTimeCellText(column, message.ReceivedDate);
                case controlList.PreviewColumnName:
                    return message.Preview ?? string.Empty;
                default:
                    return string.Empty;
            }
        }

        public virtual string GetSubItemCellText(int rowIndex, DataGridColumn column, TSubItem item)
        {
            return GetCellText(rowIndex, column, item as TItem);
        }

        public virtual Image GetCellImage(int rowIndex, DataGridColumn column, TItem item)
        {
            return GetCellImage(rowIndex, column, (object)item);
        }

        public virtual Image GetSubItemCellImage(int rowIndex, DataGridColumn column, TSubItem item)
        {
            return GetCellImage(rowIndex, column, (object)item);
        }

        /// <summary>The glyph of a flag, read-state, attachment or trash cell; null for none.</summary>
        protected Image GetCellImage(int rowIndex, DataGridColumn column, object item)
        {
            GetItemFlaggedAndIcon(item, out bool flagged, out bool unread);
            switch (column.Name)
            {
                case controlList.FlagColumnName:
                    return flagged ? MailListImages.Flag : null;
                case controlList.IconColumnName:
                    return unread ? MailListImages.Unread : MailListImages.Read;
                case controlList.AttachmentColumnName:
                    return (item as IMailMessageItem)?.HasAttachments == true ? MailListImages.Attachment : null;
                case controlList.TrashColumnName:
                    return MailListImages.Trash;
                default:
                    return null;
            }
        }

        /// <summary>The unread glyph of an unread mail; null for a read one.</summary>
        protected Image GetUnreadIcon(object item, Size size)
        {
            return IsItemUnread(item) ? MailListImages.Unread : null;
        }

        public virtual void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
        {
        }

        /// <summary>A row opened (double-click or Enter).</summary>
        public virtual void OnOpen(object sender, EventArgs e)
        {
        }

        /// <summary>The selection changed: what is selected is shown.</summary>
        public virtual void OnSelect(object sender, EventArgs e)
        {
            UpdateSelectedItem();
        }

        public virtual DataGridColumn CreateDataGridColumn(string name)
        {
            DataGridColumn column;
            switch (name)
            {
                case controlList.FlagColumnName:
                case controlList.IconColumnName:
                case controlList.AttachmentColumnName:
                case controlList.TrashColumnName:
                case controlList.EncryptedColumnName:
                case controlList.SignedColumnName:
                case controlList.SnoozedColumnName:
                case controlList.TrackingPixelColumnName:
                case controlList.NoteColumnName:
                case controlList.SyncStateColumnName:
                case controlList.AccountColumnName:
                case controlList.AvatarColumnName:
                    column = new DataGridColumn(name, string.Empty, 24) { UseBindingImages = true, UseFixedWidth = true, AllowSelection = false };
                    break;
                default:
                    column = new DataGridColumn(name, name, 120);
                    break;
            }
            column.UseCustomBinding = true;
            return column;
        }

        /// <summary>Column images are drawn for the glyph columns.</summary>
        protected void SetColumnImages(DataGridColumn column)
        {
            column.UseCustomBinding = true;
        }

        public virtual void AfterColumnsRefreshed()
        {
        }

        public virtual void LayoutFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
        }

        /// <summary>The font property sub-item rows are drawn bold by: their unread state.</summary>
        protected string GetSubItemFontSelectionBindingProperty()
        {
            return nameof(IMailMessageItem.IsUnread);
        }

        /// <summary>Where the trash glyph of a row is drawn, in the grid's coordinates.</summary>
        protected Rectangle GetTrashBoundsForRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= parentItemList.DataGrid.RowCount)
                return Rectangle.Empty;
            var row = parentItemList.DataGrid.GetRowDisplayRectangle(rowIndex, false);
            int width = GetPreferredWidthForTrash();
            return new Rectangle(row.Right - width, row.Y + (row.Height - scaled16.Height) / 2, scaled16.Width, scaled16.Height);
        }

        protected void RefreshHoveredRowTrash(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < parentItemList.DataGrid.RowCount)
                parentItemList.DataGrid.InvalidateRow(rowIndex);
        }

        /// <summary>Where the flag and read glyphs of a multi-line row with an avatar are drawn: stacked left of the avatar.</summary>
        protected void GetUnreadFlagIconBoundsWithAvatar(Rectangle cellBounds, Rectangle rowBounds, int rowIndex, bool isSubItem, bool includeHidden, bool flagged, bool unread, Graphics graphics, out Rectangle flagBounds, out Rectangle iconBounds)
        {
            int x = cellBounds.X;
            flagBounds = flagged || includeHidden ? new Rectangle(x, cellBounds.Y, scaled16.Width, scaled16.Height) : Rectangle.Empty;
            iconBounds = unread || includeHidden ? new Rectangle(x, cellBounds.Y + scaled16.Height + 2, scaled16.Width, scaled16.Height) : Rectangle.Empty;
        }

        /// <summary>Where the flag and read glyphs of a multi-line row without an avatar are drawn: in the column's cell, one above the other.</summary>
        protected void GetUnreadFlagIconBoundsWithoutAvatar(DataGridColumn column, Rectangle rowBounds, int rowIndex, bool includeHidden, bool flagged, bool unread, out Rectangle flagBounds, out Rectangle iconBounds)
        {
            var cell = parentItemList.DataGrid.GetMultilineCellBoundaries(column, rowIndex, rowBounds, false, null);
            flagBounds = flagged || includeHidden ? new Rectangle(cell.X, cell.Y, scaled16.Width, scaled16.Height) : Rectangle.Empty;
            iconBounds = unread || includeHidden ? new Rectangle(cell.X, cell.Y + scaled16.Height + 2, scaled16.Width, scaled16.Height) : Rectangle.Empty;
        }

        /// <summary>The contact of an address, for its name; null when none.</summary>
        protected ContactItem GetContact(MailAddress address)
        {
            return Program.AccountManager.FindContactByEmailAndDisplayName(address.Address, address.Name, true).FirstOrDefault();
        }
    }
}
