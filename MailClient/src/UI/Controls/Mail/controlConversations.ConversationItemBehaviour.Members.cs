using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Mail;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI.Controls.Mail
{
    public partial class controlConversations
    {
        protected partial class ConversationItemBehaviour
        {
            private readonly controlConversations conversationsControl;

            /// <summary>The first address of the shown folder's account: shown as "me".</summary>
            private MailAddress myAddress;

            /// <summary>The count badge's font (FontCache's: shared, not disposed here).</summary>
            private Font messageCountFont;
            private Bitmap bitmapArrowDown;
            private Bitmap bitmapArrowRight;

            /// <summary>Where the count badge of the last row drawn is: clicks on it expand the thread.</summary>
            private Rectangle messageCountRect;

            // The columns the multi-line layout places (LayoutFields).
            private DataGridColumn firstTextColumn;
            private DataGridColumn timeColumn;
            private DataGridColumn secondTextColumn;
            private DataGridColumn thirdTextColumn;
            private DataGridColumn avatarColumn;
            private DataGridColumn trashColumn;
            private DataGridColumn categoryColumn;
            private DataGridColumn messageCountColumn;
            private DataGridColumn accountColumn;
            private DataGridColumn iconColumn;
            private DataGridColumn subItemsFirstTextColumn;
            private DataGridColumn subItemsTimeColumn;
            private DataGridColumn subItemsIconColumn;

            public ConversationItemBehaviour(controlConversations conversationsControl)
                : base(conversationsControl)
            {
                this.conversationsControl = conversationsControl;
                // The row glyphs (flag, read state, trash, thread count) act on a click; the
                // count badge is drawn here; text colours follow the rows' state.
                conversationsControl.DataGrid.CellClicked += DataGrid_CellClicked;
                conversationsControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
                conversationsControl.DataGrid.DrawCell += DataGrid_DrawCell;
                conversationsControl.DataGrid.NeedGroupTitle += NeedGroupTitle;
                conversationsControl.DataGrid.RefreshMultilineContentPositions += (sender, e) => LayoutFields(conversationsControl.DataGrid, e);
            }

            /// <summary>A column of the mails' sync state is offered for accounts that keep mail on a server.</summary>
            private bool ShowSyncStateColumn => conversationsControl.Folder?.Account is MailClient.Accounts.Mail.MailAccount;

            /// <summary>
            /// Draws a thread's message count: in its own column, or, in a single-line list, as a
            /// badge at the right of the subject (clicking either expands the thread).
            /// </summary>
            private void DataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
            {
                if (e.BoundObject is not ConversationItem conversation || conversation.MessageCount <= 1)
                    return;
                var grid = parentItemList.DataGrid;
                if (e.Column.Name == MessageCountColumnName)
                {
                    e.Graphics.FillRectangle(e.BackBrush, e.Bounds);
                    DrawMessageCount(e.Column, e.Graphics, e.ClientBounds, RowIndexOf(conversation), conversation.MessageCount);
                    messageCountRect = e.ClientBounds;
                    e.Handled = true;
                }
                else if (e.Column.Name == SubjectColumnName && !grid.MultiLine && !e.Column.IsSubItemColumn)
                {
                    string count = conversation.MessageCount.ToString();
                    int badgeWidth = TextRenderer.MeasureText(count, grid.Font).Width + scaled16.Width + ScaleUtils.Scale(parentItemList, 14);
                    var badge = new Rectangle(Math.Max(e.ClientBounds.X, e.ClientBounds.Right - badgeWidth), e.ClientBounds.Y, Math.Min(badgeWidth, e.ClientBounds.Width), e.ClientBounds.Height);
                    var text = new Rectangle(e.ClientBounds.X, e.ClientBounds.Y, Math.Max(0, badge.X - e.ClientBounds.X), e.ClientBounds.Height);
                    e.Graphics.FillRectangle(e.BackBrush, e.Bounds);
                    TextRenderer.DrawText(e.Graphics, GetCellText(-1, e.Column, conversation), grid.Font, text, grid.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                    DrawMessageCount(e.Column, e.Graphics, badge, RowIndexOf(conversation), conversation.MessageCount);
                    messageCountRect = badge;
                    e.Handled = true;
                }
            }

            private int RowIndexOf(object item)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in conversationsControl.DataGrid.Rows)
                {
                    if (row.Tag == item)
                        return row.Index;
                }
                return -1;
            }

            /// <summary>Draws the badge's arrows (down: expanded, right: collapsed) in the grid's text colour.</summary>
            private void RefreshBitmaps(Graphics graphics)
            {
                bitmapArrowDown?.Dispose();
                bitmapArrowRight?.Dispose();
                bitmapArrowDown = DrawArrow(new[] { new PointF(3, 6), new PointF(13, 6), new PointF(8, 11) });
                bitmapArrowRight = DrawArrow(new[] { new PointF(6, 3), new PointF(11, 8), new PointF(6, 13) });
            }

            private Bitmap DrawArrow(PointF[] points)
            {
                var bitmap = new Bitmap(16, 16);
                using (var g = Graphics.FromImage(bitmap))
                using (var brush = new SolidBrush(parentItemList.DataGrid.ForeColor))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.FillPolygon(brush, points);
                }
                return bitmap;
            }

            public void Dispose()
            {
                conversationsControl.DataGrid.CellClicked -= DataGrid_CellClicked;
                conversationsControl.DataGrid.CellNeedForegroundColor -= DataGrid_CellNeedForegroundColor;
                conversationsControl.DataGrid.DrawCell -= DataGrid_DrawCell;
                conversationsControl.DataGrid.NeedGroupTitle -= NeedGroupTitle;
                bitmapArrowDown?.Dispose();
                bitmapArrowRight?.Dispose();
            }
        }
    }
}
