/*
 * Draws, colours and handles clicks for rows of the conversation list, where each conversation row
 * can expand into rows for its individual messages. CreateView records the current account's first
 * mail address in myAddress, and PersonToShortString later uses it to show the user as "me" in
 * participant lists. DataGrid_CellClicked handles conversation rows and passes clicks on expanded
 * message rows to DataGrid_CellClicked_MailItem. Both handlers turn a click position into an
 * action: delete, expand or collapse, toggle flag, or toggle read state. GetColumnConfig and
 * CreateDataGridColumn build the default column layouts for the four conversation folder kinds,
 * and AfterColumnsRefreshed then adds trash columns to the main and sub-item columns.
 */
namespace MailClient.UI.Controls.Mail
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using MailClient.Accounts;
    using MailClient.Accounts.Mail;
    using MailClient.Categories;
    using MailClient.Common.UI;
    using MailClient.Common.UI.Controls.ControlDataGrid;
    using MailClient.Common.UI.Themes;
    using MailClient.Contact;
    using MailClient.Resources;
    using MailClient.Settings;
    using MailClient.Storage.Application;
    using MailClient.Storage.Application.Conversation;
    using MailClient.Storage.Application.Mail;
    using MailClient.Storage.Mail;
    using MailClient.Storage.Mail.Data;
    using MailClient.Storage.Query;
    using MailClient.Storage.Views;
    using MailClient.UI.Categories;
    using MailClient.Utils;
    using static MailClient.UI.Controls.Mail.controlList;

    public partial class controlConversations
    {
        protected partial class ConversationItemBehaviour : MessageItemBehaviour<ConversationItem, MailItem>
        {
            /// <summary>
            /// Paints the rounded message-count badge for a conversation cell. The badge holds an
            /// arrow bitmap, down for the expanded row and right otherwise, with the count text to
            /// the left of the arrow. The graphics smoothing mode is changed only while the badge
            /// is painted and is restored before returning.
            /// </summary>
            private void DrawMessageCount(DataGridColumn column, Graphics graphics, Rectangle clientBounds, int rowIndex, long messageCount)
            {
                // Saved here so the caller's smoothing mode can be put back after the anti-aliased
                // badge is filled.
                var smoothingMode = graphics.SmoothingMode;
                SizeF scaleFactor = parentItemList.GetScaleFactor();
                // The count font is created once, at 90% of the grid font size, and reused on
                // later paints.
                if (messageCountFont == null)
                {
                    messageCountFont = FontCache.CreateFont(parentItemList.DataGrid.Font.Name, parentItemList.DataGrid.Font.SizeInPoints * 0.9f);
                }
                int textHeight = messageCountFont.Height;
                // The badge is at least 16 scaled pixels tall or one text line tall, whichever is
                // larger, but never taller than the cell. Example at scale 1 with a 40-pixel cell
                // and a 15-pixel font: height is 16, heightDiff is 24, and the badge top sits 12
                // pixels below the cell top.
                int height = Math.Min(Math.Max(textHeight, ScaleUtils.Scale(scaleFactor, 16)), clientBounds.Height);
                int heightDiff = clientBounds.Height - height;
                int halfHeight = clientBounds.Y + heightDiff / 2;
                // In multi-line layout the column's text flags override the centring: Bottom
                // aligns the badge to the cell bottom, and no VerticalCenter flag aligns it to the
                // cell top.
                if (column.MultiLineContentPosition != null)
                {
                    if ((column.MultiLineContentPosition.TextFlags & TextFormatFlags.Bottom) != 0)
                        halfHeight = clientBounds.Bottom - height;
                    else if ((column.MultiLineContentPosition.TextFlags & TextFormatFlags.VerticalCenter) == 0)
                        halfHeight = clientBounds.Y;
                }
                int scaled1 = ScaleUtils.Scale(scaleFactor, 1);
                // Starts one scaled pixel in from the left edge and is four scaled pixels narrower
                // than the cell, offset by half a pixel on both axes.
                var messageCountInitialRect = new RectangleF(clientBounds.X + scaled1 - 0.5f, halfHeight - 0.5f, clientBounds.Width - ScaleUtils.Scale(scaleFactor, 4), height);
                // An odd height is made even by growing the badge one scaled pixel upward. At
                // scale 1 a 17-pixel badge moves up 1 and becomes 18 tall.
                if (messageCountInitialRect.Height % 2 > 0)
                {
                    messageCountInitialRect.Y -= scaled1;
                    messageCountInitialRect.Height += scaled1;
                }

                // A cell narrower than four scaled pixels gives a non-positive width, and then
                // nothing is drawn and the smoothing mode is never touched.
                if (messageCountInitialRect.Width > 0 && messageCountInitialRect.Height > 0)
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    var colorTheme = ThemeManager.Instance.GetActiveTheme(parentItemList);
                    var rect = messageCountInitialRect;
                    // Only the filled outline is half a pixel taller; the arrow and text are still
                    // placed against messageCountInitialRect.
                    rect.Height = rect.Height + 0.5f;
                    using (var outlineRect = rect.GetRoundedRect(3))
                    using (var messageCountBrush = new SolidBrush(colorTheme.MainFormGridConversationCountBackground))
                    {
                        graphics.FillPath(messageCountBrush, outlineRect);
                        // The arrow bitmaps are created on first use, and on macOS they are
                        // rebuilt on every paint.
                        if (bitmapArrowDown == null || OperatingSystem.IsMacOS())
                            RefreshBitmaps(graphics);
                        // Matching this row against the grid's expanded-row index decides whether
                        // the arrow points down or right.
                        var colorBitmap = parentItemList.DataGrid.SubItemsExpandedItemRow == rowIndex ? bitmapArrowDown : bitmapArrowRight;
                        // The arrow's left edge is three quarters of the icon width plus three
                        // scaled pixels in from the badge's right edge. With scale 1 and a
                        // 16-pixel icon it starts 15 pixels left of that edge, after rounding the
                        // badge X up. The arrow is centred vertically in the badge.
                        var colorRect = new Rectangle((int)(Math.Ceiling(messageCountInitialRect.X) + messageCountInitialRect.Width - scaled16.Width * 3 / 4 - ScaleUtils.Scale(scaleFactor, 3)), // horizontally bound to the right
                            (int)(Math.Ceiling(messageCountInitialRect.Y) + (messageCountInitialRect.Height - scaled16.Height) / 2.0f),
                            scaled16.Width,
                            scaled16.Height);

                        graphics.DrawImage(colorBitmap, colorRect);

                        // Still draw message count
                        int messageCountWidth = TextRendererEx.MeasureText(messageCount.ToString(), messageCountFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding).Width;
                        // The text box ends one scaled pixel before the arrow, is as wide as the
                        // measured count, and is centred vertically using the font height.
                        var countRect = new RectangleF(colorRect.X - messageCountWidth - scaled1,
                            messageCountInitialRect.Y + (messageCountInitialRect.Height - textHeight) / 2,
                            messageCountWidth + ScaleUtils.Scale(scaleFactor, 8), textHeight);
                        using (var messageCountTextBrush = new SolidBrush(colorTheme.MainFormGridConversationCountForeground))
                        {
                            // The text is drawn 4 unscaled pixels right of the computed box's left
                            // edge.
                            graphics.DrawString(messageCount.ToString(), messageCountFont, messageCountTextBrush, countRect.X + 4, countRect.Y);
                        }

                        graphics.SmoothingMode = smoothingMode;
                    }
                }
            }

            /// <summary>
            /// Before returning the provider's conversation view, sets myAddress to the first
            /// address of the mail account bound to the folder. myAddress is cleared when the
            /// provider is not a Folder or has no bound mail account, so an earlier folder's
            /// address does not carry over.
            /// </summary>
            public override ICollectionView<ConversationItem> CreateView(
                IViewProvider viewProvider,
                IUIDispatcher dispatcher,
                System.Threading.CancellationToken cancellationToken,
                params SortField[] sortFields)
            {
                var folder = viewProvider as Folder;
                if (folder != null && folder.Account.GetBindingAccount<MailAccount>().IsSet())
                {
                    myAddress = folder.Account.GetBindingAccount<MailAccount>()?.MailAddresses.FirstOrDefault();
                }
                else
                {
                    myAddress = null;
                }

                // The parent list's view modifiers and the requested sort fields are passed
                // through unchanged.
                return viewProvider.CreateConversationView(dispatcher, cancellationToken, parentItemList.ViewModifiers, sortFields);
            }

            /// <summary>
            /// Chooses the text colour of a cell, trying rules in priority order: unread colour,
            /// category colour (conversations only), snooze colour on the received column,
            /// multi-line line colours, and finally the grid's default font colour.
            /// </summary>
            private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
            {
                var colorTheme = ThemeManager.Instance.GetActiveTheme(parentItemList);

                var mailMessageItem = e.BoundObject as IMailMessageItem;
                bool isUnread = mailMessageItem is not null && mailMessageItem.IsUnread;
                // The unread colour applies when settings say "Text", or when they say
                // "TextAndBackgroundIfByDefault" and the active theme uses unread colours by
                // default.
                bool overridesUnread = Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.Text ||
                    (Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.TextAndBackgroundIfByDefault && colorTheme.UseMessagesUnreadColorsByDefault);
                // A transparent unread colour in the theme disables this rule, and the normal
                // colouring below applies instead.
                if (isUnread && !colorTheme.MessagesUnreadForeground.IsTransparent() && overridesUnread)
                {
                    e.Color = colorTheme.MessagesUnreadForeground;
                    return;
                }

                if (e.BoundObject is ConversationItem conversation)
                {
                    if (Program.Settings.UseCategoryColorsForLists)
                    {
                        // Only the first displayed category whose name does not start with a
                        // backslash sets the colour. The colour is then adjusted for contrast
                        // against the grid background.
                        var items = conversation.GetDisplayCategories(null);
                        var category = items.FirstOrDefault(c => !c.Name.StartsWith("\\"));
                        if (category != null)
                        {
                            e.Color = PaintUtils.ChangeColorForLowContrast(category.GetDrawingColor(), parentItemList.DataGrid.BackColor);
                            return;
                        }
                    }

                    // The snooze colour marks the received column when the conversation is set to
                    // show after its received date.
                    if (e.Column.Name == ReceivedColumnName && conversation.ShowAfterDate > conversation.ReceivedDate)
                    {
                        e.Color = colorTheme.MainFormGridSnoozeFontColor;
                    }
                    else if (parentItemList.DataGrid.MultiLine)
                    {
                        // In multi-line mode, an unread conversation also uses the first-line
                        // colour on its other lines.
                        if (e.Column == firstTextColumn)
                            e.Color = colorTheme.MessagesMultilineFirstLineColor;
                        else if (e.Column == timeColumn)
                            e.Color = colorTheme.MessagesMultilineTimeColor;
                        else if (e.Column.Name == PreviewColumnName)
                            e.Color = colorTheme.MessagesMultilineThirdLineColor;
                        else
                            e.Color = isUnread ? colorTheme.MessagesMultilineFirstLineColor : colorTheme.MessagesMultilineSecondLineColor;
                    }
                    else
                    {
                        e.Color = colorTheme.MainFormDataGridColors.FontColor;
                    }
                }
                else if (e.BoundObject is MailItem mailItem)
                {
                    // Message sub-rows follow the same rules but use the sub-item columns and
                    // never get category colours. Their non-special lines always use the
                    // second-line colour, even when unread.
                    if (e.Column.Name == ReceivedColumnName && mailItem.ShowAfterDate > mailItem.ReceivedDate)
                    {
                        e.Color = colorTheme.MainFormGridSnoozeFontColor;
                    }
                    else if (parentItemList.DataGrid.MultiLine)
                    {
                        if (e.Column == subItemsFirstTextColumn)
                            e.Color = colorTheme.MessagesMultilineFirstLineColor;
                        else if (e.Column == subItemsTimeColumn)
                            e.Color = colorTheme.MessagesMultilineTimeColor;
                        else if (e.Column.Name == PreviewColumnName)
                            e.Color = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineThirdLineColor;
                        else
                            e.Color = colorTheme.MessagesMultilineSecondLineColor;
                    }
                    else
                    {
                        e.Color = colorTheme.MainFormDataGridColors.FontColor;
                    }
                }
            }

            /// <summary>
            /// Handles left-clicks on a conversation row: deleting via the trash area, expanding or
            /// collapsing via the count badge, and toggling flag or read state via the flag and
            /// icon columns. Clicks on message sub-rows are forwarded to
            /// DataGrid_CellClicked_MailItem first.
            /// </summary>
            private void DataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
            {
                // Toggles the conversation flag. Flagging marks only the most recently received
                // message among those found by conversation id from the conversation's folder.
                // Unflagging clears every flagged message found that way, and an empty result
                // changes nothing.
                void flag(ConversationItem conversation)
                {
                    bool newState = !conversation.IsFlagged;
                    var mailItems = conversation.Folder.CreateFilteredFolder(new MailClient.Storage.Mail.Query.ConversationIdQuery(conversation.ConversationId), false).MailItems;
                    var first = mailItems.OrderByDescending(m => m.ReceivedDate).FirstOrDefault();

                    if (newState)
                    {
                        // Now flag one message in the conversation
                        if (first is not null)
                        {
                            first.Flagged = true;
                        }
                    }
                    else
                    {
                        // Each group is unflagged through the MailItems collection of its own
                        // folder, with that folder's messages only.
                        mailItems.GroupBy(m => m.Folder).ToList().ForEach(o => o.Key.MailItems.UnFlag(o)); // Must unflag per folder, because messages might be in different folders
                    }
                }
                // Marks every message of the conversation read if the conversation counts as
                // unread, otherwise marks them all unread.
                void markUnread(ConversationItem conversation)
                {
                    var mailItems = conversation.Folder.CreateFilteredFolder(new MailClient.Storage.Mail.Query.ConversationIdQuery(conversation.ConversationId), false).MailItems;
                    if (conversationsControl.BoundMessageDetail != null)
                    {
                        conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = false; // Do not allow automatic marking as read
                    }
                    if (conversation.IsUnread)
                    {
                        conversationsControl.MarkAsRead(mailItems);
                    }
                    else
                    {
                        conversationsControl.MarkAsUnread(mailItems);
                    }
                }

                // After forwarding, a MailItem is not a ConversationItem, so the check below
                // returns for it.
                if (e.BoundObject is MailItem)
                    DataGrid_CellClicked_MailItem(sender, e);
                var conversationItem = e.BoundObject as ConversationItem;

                if (conversationItem == null || e.MouseButtons != MouseButtons.Left)
                    return;

                // Because && binds tighter than ||, this reads as two cases. Single-line mode uses
                // the trash column's name. Multi-line mode tests the current mouse position,
                // converted to grid coordinates, against the row's trash bounds.
                if (e.Column != null && !parentItemList.DataGrid.MultiLine && e.Column.Name == TrashColumnName ||
                    parentItemList.DataGrid.MultiLine && GetTrashBoundsForRow(e.RowIndex).Contains(parentItemList.DataGrid.PointToClient(Control.MousePosition)))
                {
                    conversationsControl.Delete(Enumerable.Repeat(conversationItem, 1), false, false);
                }
                else
                {
                    // The click point relative to the grid, made from the cell's origin plus the
                    // offset inside the cell. It is compared with messageCountRect below.
                    var location = (Point)e.Bounds.Location.Add(e.Location); // For non-multiline-mode, This is the location of the whole cell

                    // Expansion needs more than one message. It is triggered either by the count
                    // column or by a click on the subject column that falls horizontally within
                    // messageCountRect.
                    if (e.Column != null && e.Column.Name == MessageCountColumnName && conversationItem.MessageCount > 1 ||
                        conversationItem.MessageCount > 1 && e.Column != null && e.Column.Name == SubjectColumnName && location.X >= messageCountRect.Left && location.X <= messageCountRect.Right)
                    {
                        // Clicking the already expanded row collapses it. Any other row becomes
                        // the single expanded conversation and gets the sub-item font binding.
                        if (parentItemList.DataGrid.SubItemsExpandedItemRow == e.RowIndex)
                        {
                            parentItemList.DataGrid.SubItemsExpandedItem = null;
                        }
                        else
                        {
                            parentItemList.DataGrid.SubItemsExpandedItem = conversationItem;
                            parentItemList.DataGrid.SubItemsBindingFontSelectionProperty = GetSubItemFontSelectionBindingProperty();
                        }

                        // Selection and focus move to the clicked conversation only, replacing any
                        // multi-selection.
                        parentItemList.DataGrid.SelectedItems = new List<object> { conversationItem };
                        parentItemList.DataGrid.FocusedItem = conversationItem;
                        RefreshHoveredRowTrash(e.RowIndex);
                    }
                    else
                    {
                        // In multi-line mode the flag and icon columns share one cell holding the
                        // unread and flag glyphs. The exact glyph bounds are computed so only a
                        // hit on a glyph acts.
                        if (parentItemList.DataGrid.MultiLine && e.Column != null && (e.Column.Name == FlagColumnName || e.Column.Name == IconColumnName))
                        {
                            // Check if something special on icon/flag column was clicked
                            GetItemFlaggedAndIcon(e.BoundObject, out var flagged, out var unread);
                            Rectangle flagBounds;
                            Rectangle iconBounds;

                            // The glyph layout depends on whether an avatar column is shown and
                            // enabled, so the matching bounds helper is used.
                            if (HasAvatarColumn() && Program.Settings.ShowAvatarsInMessageList)
                            {
                                var iconCellBounds = parentItemList.DataGrid.GetMultilineCellBoundaries(e.Column, e.RowIndex, e.RowBounds, false, null);
                                GetUnreadFlagIconBoundsWithAvatar(iconCellBounds, e.RowBounds, e.RowIndex, e.Column?.IsSubItemColumn ?? false, true, flagged, unread, null, out flagBounds, out iconBounds);
                            }
                            else
                            {
                                GetUnreadFlagIconBoundsWithoutAvatar(e.Column, e.RowBounds, e.RowIndex, true, flagged, unread, out flagBounds, out iconBounds);
                            }

                            // Each non-empty hit area grows by 2 pixels on every side, so a 16x16
                            // glyph becomes a 20x20 target.
                            if (!flagBounds.IsEmpty)
                                flagBounds.Inflate(2, 2);
                            if (!iconBounds.IsEmpty)
                                iconBounds.Inflate(2, 2);

                            location = (Point)e.Bounds.Location.Add(e.Location);
                            if (flagBounds.Contains(location))
                            {
                                markUnread(conversationItem);
                                return;
                            }
                            else if (iconBounds.Contains(location))
                            {
                                flag(conversationItem);
                                return;
                            }
                            // A click in these columns that misses both glyphs does nothing and
                            // skips the single-line handling below.
                            return;
                        }

                        // In single-line mode the flag column toggles the flag and the icon column
                        // toggles read state.
                        if (e.Column != null && conversationItem != null)
                        {
                            if (e.Column.Name == FlagColumnName)
                            {
                                flag(conversationItem);
                            }
                            else if (e.Column.Name == IconColumnName)
                            {
                                markUnread(conversationItem);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Handles left-clicks on a message sub-row of an expanded conversation, for deleting
            /// one message, toggling its flag or toggling its read state.
            /// </summary>
            private void DataGrid_CellClicked_MailItem(object sender, DataGridCellClickedEventArgs e)
            {
                var mailItem = e.BoundObject as MailItem;

                if (mailItem == null || e.MouseButtons != MouseButtons.Left)
                    return;

                // The trash test is the same as for conversation rows but deletes only this
                // message.
                if (e.Column != null && !parentItemList.DataGrid.MultiLine && e.Column.Name == TrashColumnName ||
                    parentItemList.DataGrid.MultiLine && GetTrashBoundsForRow(e.RowIndex).Contains(parentItemList.DataGrid.PointToClient(Control.MousePosition)))
                {
                    conversationsControl.Delete(Enumerable.Repeat(mailItem, 1), false, false);
                    return;
                }

                if (e.Column == null)
                    return;


                // Multi-line sub-rows locate the glyphs from subItemsIconColumn, whichever
                // sub-column was actually clicked.
                if (e.Column.IsSubItemColumn && parentItemList.DataGrid.MultiLine && subItemsIconColumn != null) // Sub column, check if something special was clicked
                {
                    GetItemFlaggedAndIcon(e.BoundObject, out var flagged, out var unread);
                    Rectangle flagBounds;
                    Rectangle iconBounds;

                    if (HasAvatarColumn() && Program.Settings.ShowAvatarsInMessageList)
                    {
                        var iconCellBounds = parentItemList.DataGrid.GetMultilineCellBoundaries(subItemsIconColumn, e.RowIndex, e.RowBounds, false, null);
                        GetUnreadFlagIconBoundsWithAvatar(iconCellBounds, e.RowBounds, e.RowIndex, true, true, flagged, unread, null, out flagBounds, out iconBounds);
                    }
                    else
                    {
                        GetUnreadFlagIconBoundsWithoutAvatar(subItemsIconColumn, e.RowBounds, e.RowIndex, true, flagged, unread, out flagBounds, out iconBounds);
                    }

                    if (!flagBounds.IsEmpty)
                        flagBounds.Inflate(2, 2);
                    if (!iconBounds.IsEmpty)
                        iconBounds.Inflate(2, 2);

                    // The same cell-origin-plus-offset point used for conversation rows, tested
                    // against the inflated glyph bounds.
                    var location = (Point)e.Bounds.Location.Add(e.Location);
                    if (flagBounds.Contains(location))
                    {
                        // What the first glyph does depends on the layout. With no preview lines
                        // it toggles the flag; otherwise it toggles read state.
                        if (PreviewMaxNumberOfLines == 0)
                        {
                            mailItem.Flagged = !mailItem.Flagged;
                        }
                        else
                        {
                            if (mailItem.IsUnread)
                                conversationsControl.MarkAsRead(new[] { mailItem });
                            else
                                conversationsControl.MarkAsUnread(new[] { mailItem });
                        }
                    }
                    else if (iconBounds.Contains(location))
                    {
                        mailItem.Flagged = !mailItem.Flagged;
                    }
                }
                else if (mailItem != null)
                {
                    // In single-line rows, or when no sub-item icon column exists, the clicked
                    // column's name decides the action.
                    if (e.Column.Name == IconColumnName)
                    {
                        if (conversationsControl.BoundMessageDetail != null)
                        {
                            conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = false; // Do not allow automatic marking as read
                        }
                        if (mailItem.IsUnread)
                        {
                            conversationsControl.MarkAsRead(new[] { mailItem });
                        }
                        else
                        {
                            conversationsControl.MarkAsUnread(new[] { mailItem });
                        }
                    }
                    else if (e.Column.Name == FlagColumnName)
                    {
                        mailItem.Flagged = !mailItem.Flagged;
                    }
                }
            }

            /// <summary>
            /// Builds the default column layout for the four conversation kinds and returns null
            /// for any other kind. The all parameter adds every optional column, and multiline adds
            /// the extra indicator, count and preview columns. Example: ConversationIncoming, not
            /// multi-line, not all gives Flag, Icon, Avatar, Senders, Subject, Received and
            /// Attachment (plus Classification when that feature is present), sorted by Received.
            /// </summary>
            public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
            {
                if (kind == ColumnConfigKind.ConversationIncoming ||
                    kind == ColumnConfigKind.ConversationOutgoing ||
                    kind == ColumnConfigKind.ConversationIncomingOutgoing ||
                    kind == ColumnConfigKind.ConversationOutgoingIncoming)
                {
                    // True for the two kinds that begin with Outgoing. These show recipients
                    // instead of senders and the sent date instead of the received date.
                    bool isIncomingFirst = kind == ColumnConfigKind.ConversationOutgoing || kind == ColumnConfigKind.ConversationOutgoingIncoming;
                    // Kinds listing both directions also get the account indicator column.
                    bool isBothFolders = kind == ColumnConfigKind.ConversationIncomingOutgoing || kind == ColumnConfigKind.ConversationOutgoingIncoming;

                    var columns = new List<ColumnItem>();
                    ColumnItem receivedColumn = null;
                    ColumnItem sentColumn = null;

                    columns.Add(new ColumnItem(FlagColumnName, 24));
                    columns.Add(new ColumnItem(IconColumnName, 24));
                    columns.Add(new ColumnItem(AvatarColumnName, 30));
                    if (!isIncomingFirst)
                    {
                        columns.Add(new ColumnItem(SendersColumnName, 150));
                    }
                    else
                    {
                        columns.Add(new ColumnItem(RecipientsColumnName, 150));
                    }

                    columns.Add(new ColumnItem(SubjectColumnName, 260));
                    // With all set, both the received and sent columns are added, along with the
                    // delivered column.
                    if (!isIncomingFirst || all)
                    {
                        columns.Add(receivedColumn = new ColumnItem(ReceivedColumnName, 120));
                        if (all)
                        {
                            columns.Add(new ColumnItem(DeliveredColumnName, 120));
                        }
                    }

                    if (isIncomingFirst || all)
                    {
                        columns.Add(sentColumn = new ColumnItem(SentColumnName, 120));
                    }

                    if (all || multiline)
                    {
                        columns.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 90));
                        columns.Add(new ColumnItem(EncryptedColumnName, 24));
                        columns.Add(new ColumnItem(SignedColumnName, 24));
                        columns.Add(new ColumnItem(SnoozedColumnName, 24));
                        columns.Add(new ColumnItem(TrackingPixelColumnName, 24));
                        columns.Add(new ColumnItem(NoteColumnName, 24));
                        if (this.ShowSyncStateColumn)
                        {
                            columns.Add(new ColumnItem(SyncStateColumnName, 24));
                        }
                    }
                    columns.Add(new ColumnItem(AttachmentColumnName, 24));

                    if (all || multiline)
                    {
                        columns.Add(new ColumnItem(MessageCountColumnName, 40));
                    }

                    if (isBothFolders)
                    {
                        // The account name column appears only in the full single-line layout; the
                        // account icon is added for any both-folders kind.
                        if (all && !multiline)
                        {
                            columns.Add(new ColumnItem(AccountNameColumnName, 120));
                        }
                        columns.Add(new ColumnItem(AccountColumnName, 24));
                    }

                    if (all || multiline)
                    {
                        columns.Add(new ColumnItem(PreviewColumnName, 150));
                    }

                    // Classification is added only in single-line layouts and only when branding
                    // enables that feature.
                    if (!multiline && BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
                    {
                        columns.Add(new ColumnItem(ClassificationColumnName, 60));
                    }

                    // The default sort is on the sent column for Outgoing-first kinds and the
                    // received column otherwise. The same name fills both sort slots.
                    var sortOrder = (isIncomingFirst ? sentColumn?.Name : receivedColumn?.Name) ?? string.Empty;
                    var defaultSortOrder = new string[] { sortOrder, sortOrder };
                    var result = new ColumnConfig(kind, columns.ToArray(), defaultSortOrder, new ColumnSortOrder[2], multiline);
                    return result;
                }
                return null;
            }

            /// <summary>
            /// Creates the columns that differ for conversations: participant columns with From or
            /// To captions and letter lookup, and a fixed-width, centred, bitmap message-count
            /// column. Every other name is delegated to the base, which returns without
            /// SetColumnImages being applied here.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                DataGridColumn column;
                switch (name)
                {
                    case PeopleColumnName:
                    case SendersColumnName:
                        column = new DataGridColumn(name, UI_base.From, 150) { UseLetterLookup = true };
                        break;
                    case PeopleOutgoingColumnName:
                    case RecipientsColumnName:
                        column = new DataGridColumn(name, UI_base.To, 150) { UseLetterLookup = true };
                        break;
                    case MessageCountColumnName:
                        column = new DataGridColumn(name, UI_base.MessageCount, 45) { DisplayMode = DataGridColumn.DisplayModeType.Bitmap, HorizontalAlign = HorizontalAlignment.Center, AllowSelection = false, UseFixedWidth = true, ShowSortArrow = false, UseLetterLookup = false };
                        break;
                    default:
                        return base.CreateDataGridColumn(name);
                }
                this.SetColumnImages(column);
                return column;
            }

            /// <summary>
            /// When trash is shown, adds a trash column to both the main columns and the sub-item
            /// columns. Images bound to the data are used only in single-line mode; multi-line
            /// clicks are hit-tested with GetTrashBoundsForRow instead.
            /// </summary>
            public override void AfterColumnsRefreshed()
            {
                if (ShowTrash())
                {
                    var trashColumn = CreateDataGridColumn(TrashColumnName);
                    trashColumn.UseBindingImages = !parentItemList.DataGrid.MultiLine;
                    parentItemList.DataGrid.Columns.Add(trashColumn);
                    var subTrashColumn = CreateDataGridColumn(TrashColumnName);
                    subTrashColumn.UseBindingImages = !parentItemList.DataGrid.MultiLine;
                    subTrashColumn.IsSubItemColumn = true;
                    parentItemList.DataGrid.SubItemsColumns.Add(subTrashColumn);
                }
            }

            /// <summary>
            /// Returns the localized "me" text for the user's own address, then the contact caption
            /// when contact names are enabled and a caption exists, and otherwise the address's
            /// short form.
            /// </summary>
            private string PersonToShortString(ConversationPerson person)
            {
                if (person.Address.EqualAddress(myAddress))
                    return MailClient.Resources.UI.Controls_base.MeAsParticipantInConversationList;

                if (Program.Settings.ShowNameFromContact)
                {
                    var contact = GetContact(person.Address);
                    if (contact?.BaseCaption is { } baseCaption)
                    {
                        return baseCaption;
                    }
                }

                return person.Address.ToShortString();
            }

            /// <summary>
            /// Joins participant names after the prefix, shortening the list to fit the column
            /// width. Lists of two or fewer names are never shortened.
            /// </summary>
            private string FitPeopleToColumn(string prefix, IList<ConversationPerson> people, int columnWidth, Graphics g, Font font)
            {
                var fullNames = new List<string>(people.Select(PersonToShortString));
                // Despite its name, this holds the width left for names after the prefix.
                var prefixWidth = columnWidth - measureCache.GetSize(g, font, prefix).Width;

                var commaWidth = measureCache.GetSize(g, font, ", ").Width;
                var nameWidths = new List<int>(fullNames.Select(p => measureCache.GetSize(g, font, p).Width));
                // An empty list gives a negative total here, so nothing is shortened.
                var totalWidth = nameWidths.Sum() + (nameWidths.Count - 1) * commaWidth;
                if (totalWidth > prefixWidth)
                {
                    if (fullNames.Count >= 3)
                    {
                        // The second name is replaced by an ellipsis, and the running width is
                        // adjusted by the width difference.
                        fullNames[1] = "…";

                        totalWidth += measureCache.GetSize(g, font, "…").Width - nameWidths[1];
                        // Names at index 2 are dropped until the list fits or only three entries
                        // remain (first name, ellipsis, last name). Example: widths 50, 40, 30,
                        // 60, comma 5, space 120, ellipsis 10: total 195 becomes 165, dropping the
                        // 30-wide name gives 130, and the loop stops at three entries although 130
                        // still exceeds 120.
                        while (totalWidth > prefixWidth && fullNames.Count > 3)
                        {
                            totalWidth -= commaWidth + nameWidths[2];

                            fullNames.RemoveAt(2);
                            nameWidths.RemoveAt(2);
                        }
                    }
                }

                return prefix + fullNames.JoinFast(", ");
            }

            /// <summary>
            /// The account column shows the conversation's account avatar at the scaled 16-pixel
            /// size. Other columns use the general object overload.
            /// </summary>
            public override Image GetCellImage(int rowIndex, DataGridColumn column, ConversationItem conversation)
            {
                if (column.Name == AccountColumnName)
                {
                    return conversation.GetAccountAvatar(scaled16);
                }

                return GetCellImage(rowIndex, column, (object)conversation);
            }

            /// <summary>
            /// Message sub-rows use the base class images unchanged.
            /// </summary>
            public override Image GetSubItemCellImage(int rowIndex, DataGridColumn column, MailItem mailItem)
            {
                return base.GetSubItemCellImage(rowIndex, column, mailItem);
            }
        }
    }
}
