using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Collections;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage;
using MailClient.Storage.Query;
using MailClient.Storage.Views;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>
    /// The list of a folder's conversations, each expanding to its mails: the grid asks the
    /// behaviour for its cells and columns, hands it the selection and the rows opened. A plain
    /// (non-generic) class, so that controlConversations can be laid out by a designer.
    /// </summary>
    public class controlConversationsNonGenericParent : controlList, IUIDispatcher
    {
        private MessageItemBehaviour<ConversationItem, MailItem> behaviour;
        private ICollectionView<ConversationItem> view;
        private CancellationTokenSource viewCancellation;
        private QueryCondition filterQuery;

        /// <summary>Above 0 while the rows are being made anew: their selection changes are not the user's.</summary>
        private int reloading;

        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters) => Common.UI.Marshalling.SafeBeginInvoke(this, () => methodDelegate.DynamicInvoke(parameters));

        bool IUIDispatcher.CheckAccess() => !Common.UI.Marshalling.SafeInvokeRequired(this);

        /// <summary>The rows are to be made anew (the store changed the conversations).</summary>
        private bool reloadPending;

        public controlConversationsNonGenericParent()
        {
            DataGrid.MultiSelect = true;
            DataGrid.FullRowSelect = true;
            // The columns share the list's width (the glyph columns keep theirs).
            DataGrid.AutomaticallyResizeColumnsToFit = true;
            DataGrid.CellNeedText += DataGrid_CellNeedText;
            DataGrid.CellNeedImage += DataGrid_CellNeedImage;
            DataGrid.CellDoubleClicked += (sender, e) => behaviour?.OnOpen(sender, e);
            DataGrid.SelectionChanged += (sender, e) =>
            {
                if (reloading == 0)
                    behaviour?.OnSelect(sender, e);
            };
        }

        /// <summary>What the list shows of its items; set once by the derived list.</summary>
        protected MessageItemBehaviour<ConversationItem, MailItem> Behaviour
        {
            get => behaviour;
            set => behaviour = value;
        }

        /// <summary>The order the conversations are shown in.</summary>
        public SortField[] SortFields { get; private set; }

        /// <summary>The conversations shown, before the filter; null when no folder is shown.</summary>
        public ICollectionView<ConversationItem> View => view;

        /// <summary>
        /// The selected row: its conversation, and the mail when the row is one of the mails an
        /// expanded conversation shows (else null); (null, null) when nothing is selected.
        /// </summary>
        public Tuple<ConversationItem, MailItem> CurrentItem
        {
            get
            {
                var selected = DataGrid.SelectedItems.FirstOrDefault();
                switch (selected)
                {
                    case ConversationItem conversation:
                        return Tuple.Create(conversation, (MailItem)null);
                    case MailItem mail:
                        return Tuple.Create(DataGrid.SubItemsExpandedItem as ConversationItem, mail);
                    default:
                        return Tuple.Create((ConversationItem)null, (MailItem)null);
                }
            }
        }

        /// <summary>The conversations of the selected rows.</summary>
        public IEnumerable<ConversationItem> SelectedConversations => DataGrid.SelectedItems.OfType<ConversationItem>().ToList();

        /// <summary>Shows the folder's conversations (none for null), newest first.</summary>
        public void ShowFolder(Folder folder)
        {
            viewCancellation?.Cancel();
            view?.Dispose();
            view = null;
            Folder = folder;
            DataGrid.SubItemsExpandedItem = null;
            if (folder == null)
            {
                DataGrid.SetDataSource(new BindableList<ConversationItem>());
                return;
            }

            ColumnConfig = behaviour.GetColumnConfig(ColumnConfigKind.ConversationIncoming, DataGrid.MultiLine, false);
            RefreshColumns();
            viewCancellation = new CancellationTokenSource();
            var sortField = behaviour.GetSortField(ColumnConfig.SortOrder[0]);
            var sortFields = new[] { sortField.Sort == SortField.SortOrder.Descending ? sortField : sortField.ReverseDirection() };
            SortFields = sortFields;
            view = behaviour.CreateView(folder, this, viewCancellation.Token, sortFields);
            view.CollectionChanged += View_CollectionChanged;
            ApplyFilter();
            if (behaviour.ShouldSelectFirst(sortFields))
                DataGrid.SelectFirst();
        }

        /// <summary>
        /// The store changed the conversations: the rows are made anew once the work in hand (a
        /// click, a selection, the reading pane marking a mail read) is done, not inside it.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<ConversationItem> e)
        {
            if (reloadPending || IsDisposed)
                return;
            reloadPending = true;
            Common.UI.Marshalling.SafeBeginInvoke(this, () =>
            {
                reloadPending = false;
                ApplyFilter();
            });
        }

        /// <summary>Shows only the conversations with a mail the query matches; all for null.</summary>
        protected void SetFilterQuery(QueryCondition query)
        {
            filterQuery = query;
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            if (view == null)
                return;
            // The rows are made anew: the selection they had is kept, and the reading pane is
            // told only when what is selected is not the same.
            var selected = DataGrid.SelectedItems.ToList();
            var current = CurrentItem;
            reloading++;
            try
            {
                DataGrid.SetDataSource(new BindableList<ConversationItem>(filterQuery == null ? view : view.Where(c => c.MailItems.Any(filterQuery.Matches))));
                if (selected.Count > 0)
                    DataGrid.SelectedItems = selected;
            }
            finally
            {
                reloading--;
            }
            if (!Equals(current.Item1, CurrentItem.Item1) || !Equals(current.Item2, CurrentItem.Item2))
                behaviour.OnSelect(this, EventArgs.Empty);
        }

        private void RefreshColumns()
        {
            DataGrid.BeginUpdate();
            DataGrid.Columns.Clear();
            DataGrid.SubItemsColumns.Clear();
            foreach (var column in ColumnConfig.Columns)
            {
                var gridColumn = behaviour.CreateDataGridColumn(column.Name);
                gridColumn.Width = column.Width;
                DataGrid.Columns.Add(gridColumn);
                var subColumn = behaviour.CreateDataGridColumn(column.Name);
                subColumn.Width = column.Width;
                subColumn.IsSubItemColumn = true;
                DataGrid.SubItemsColumns.Add(subColumn);
            }
            behaviour.AfterColumnsRefreshed();
            DataGrid.EndUpdate();
        }

        private void DataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            int row = -1;
            switch (e.BoundObject)
            {
                case ConversationItem conversation:
                    e.Value = behaviour.GetCellText(row, e.Column, conversation);
                    break;
                case MailItem mail:
                    e.Value = behaviour.GetSubItemCellText(row, e.Column, mail);
                    break;
            }
        }

        private void DataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
        {
            int row = -1;
            switch (e.BoundObject)
            {
                case ConversationItem conversation:
                    e.Value = behaviour.GetCellImage(row, e.Column, conversation);
                    break;
                case MailItem mail:
                    e.Value = behaviour.GetSubItemCellImage(row, e.Column, mail);
                    break;
            }
        }

        /// <summary>Enter in the list opens the selected row as a double-click does (before the grid moves to the next row).</summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter && DataGrid.ContainsFocus && behaviour != null)
            {
                behaviour.OnOpen(DataGrid, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                viewCancellation?.Cancel();
                view?.Dispose();
                (behaviour as IDisposable)?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
