/*
 * Supplies the conversation list grid with the text for each cell, for conversation rows and for
 * the single-mail sub-rows beneath them. It also maps columns to conversation sort fields, fills
 * group titles, decides whether the first item is selected for a given sort, and keeps the message
 * detail pane in step with the selection. LayoutFields picks which grid columns fill the first
 * text, time, second text, preview, avatar and trash slots and gives each column a multi-line
 * position. UseCompactCategories and IsTimeColumn read those slot fields, so their results depend
 * on the most recent LayoutFields pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Mail;
using MailClient.Mail.Classification;
using MailClient.Resources;
using MailClient.Settings;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Core;
using MailClient.Storage.Mail;
using MailClient.Storage.Mail.Data;
using MailClient.Storage.Mail.Query;
using MailClient.Storage.NoSQL;
using MailClient.Storage.Query;
using MailClient.UI.Categories;
using MailClient.UI.Controls.ControlMessageDetail;
using MailClient.UI.Controls.Settings;
using MailClient.UI.ViewerWindows.MailViewer;
using MailClient.UI.Windows;
using Message = MailClient.UI.Windows.Message;
using Point = System.Drawing.Point;

namespace MailClient.UI.Controls.Mail;

public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
{
    protected partial class ConversationItemBehaviour :
        MessageItemBehaviour<ConversationItem, Storage.Application.Mail.MailItem>, IDisposable
    {
        /// <summary>
        /// Chooses the cell text by column name. Columns not listed here fall back to the base
        /// behaviour, unlike GetSubItemCellText, which returns an empty string for them.
        /// </summary>
        public override string GetCellText(int rowIndex, DataGridColumn column, ConversationItem conversation)
        {
            switch (column.Name)
            {
                case IconColumnName: // Icon
                    // The icon cell stores the read state as text, so "True" means the
                    // conversation is read and "False" means it is unread.
                    return (!conversation.IsUnread).ToString();

                case PeopleColumnName: // With
                case SendersColumnName: // From
                    // Each sender is shortened with PersonToShortString and the results are joined
                    // with a comma and a space.
                    return conversation.Senders
                        .Select(PersonToShortString)
                        .JoinElements(", ");

                case PeopleOutgoingColumnName: // To
                case RecipientsColumnName: // To
                    return conversation.Recipients
                        .Select(PersonToShortString)
                        .JoinElements(", ");

                case MessageCountColumnName:
                    // A conversation with one message shows an empty cell, so a count only appears
                    // from 2 up: 3 messages shows "3" and 1 message shows "".
                    return conversation.MessageCount == 1 ? "" : conversation.MessageCount.ToString();

                case AccountNameColumnName:
                    return conversation.GetAccountName();

                case SentColumnName:
                    // Starts from the formatted date, then adds up to two decorations: a
                    // delayed-send wrapper and a replied suffix.
                    string t = parentItemList.DataGrid.GetDateTimeCellText(column, conversation.Date);
                    // The date is converted to UTC before it is compared with UtcNow, so local and
                    // UTC values compare alike. A date at or after the current instant is shown
                    // through the SendingDelayedTo format.
                    if (conversation.Date.ToUniversalTime() >= DateTime.UtcNow)
                        t = string.Format(UI_base.SendingDelayedTo, t);
                    // The replied suffix is added only when the value is present and later than
                    // DateTime.MinValue, so a stored minimum value shows no suffix. The result
                    // reads "<date>, <Replied> <reply date>".
                    if (conversation.LastReplyNotificationMessage.HasValue)
                        if (conversation.LastReplyNotificationMessage.Value > DateTime.MinValue)
                            t += ", " + UI_base.Replied + " " +
                                 parentItemList.DataGrid.GetDateTimeCellText(column,
                                     conversation.LastReplyNotificationMessage.Value);
                    return t;

                case ClassificationColumnName:
                    return conversation.DataObject.Classification.GetDisplayName();

                default:
                    return base.GetCellText(rowIndex, column, conversation);
            }
        }

        /// <summary>
        /// Text for one mail inside an expanded conversation. People and recipient columns come
        /// straight from the envelope instead of from the conversation's aggregated lists.
        /// </summary>
        public override string GetSubItemCellText(int rowIndex, DataGridColumn column, Storage.Application.Mail.MailItem mail)
        {
            switch (column.Name)
            {
                case PeopleColumnName: // From
                case SendersColumnName: // From
                    return mail.Envelope.From.ToShortString();

                case PeopleOutgoingColumnName: // To
                case RecipientsColumnName: // To
                    return mail.Envelope.To.ToShortString();

                case SentColumnName: // Sent
                    var flags = mail.Flags;
                    // Only drafts get the origination date with the delayed-send and replied
                    // decorations. Any other mail shows its ShowAfterDate.
                    if (flags.HasFlag(MailFlags.Draft))
                    {
                        var s = parentItemList.DataGrid.GetDateTimeCellText(column, mail.Envelope.OriginationDate);
                        if (mail.Envelope.OriginationDate.ToUniversalTime() >= DateTime.UtcNow)
                            s = string.Format(UI_base.SendingDelayedTo, s);
                        if (mail.NotifyWhenReplied.HasValue)
                            if (mail.NotifyWhenReplied.Value > DateTime.MinValue)
                                s += ", " + UI_base.Replied + " " +
                                     parentItemList.DataGrid.GetDateTimeCellText(column, mail.NotifyWhenReplied.Value);
                        return s;
                    }
                    return parentItemList.DataGrid.GetDateTimeCellText(column, mail.ShowAfterDate);

                case CATEGORY_COLUMN_NAME: // Category
                    // Category names are resolved against the folder of the parent list as well as
                    // the mail.
                    var categoryNames = CommonOperations.GetCategoryDisplayNames(mail, parentItemList.Folder);
                    return categoryNames;

                case ClassificationColumnName:
                    return mail.Classification.GetDisplayName();

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a column name to the ConversationSort field used when that column is sorted. Any
        /// column not listed sorts by ShowAfterDate.
        /// </summary>
        public override SortField GetSortField(string columnName)
        {
            // The avatar column sorts by recipients when the current column configuration contains
            // a Recipients column, and by senders otherwise.
            if (columnName == AvatarColumnName)
            {
                if (parentItemList.ColumnConfig.Columns.Any(c => c.Name == RecipientsColumnName))
                    return ConversationSort.Recipients;
                return ConversationSort.Senders;
            }

            switch (columnName)
            {
                case FlagColumnName: // Flagged
                    return ConversationSort.IsFlagged;
                case IconColumnName: // Read State
                    return ConversationSort.IsUnread;
                case PeopleColumnName:
                case SendersColumnName: // From
                    return ConversationSort.Senders;
                case PeopleOutgoingColumnName:
                case RecipientsColumnName: // To
                    return ConversationSort.Recipients;
                case SubjectColumnName: // Subject
                    return ConversationSort.Subject;
                case SentColumnName: // Send Date
                    return ConversationSort.OriginationDate;
                case CATEGORY_COLUMN_NAME: // Category
                    return ConversationSort.GetCategorySort(CommonOperations.LocalizeCategoryName);
                case AttachmentColumnName: // Attachment
                    return ConversationSort.HasAttachments;
                case EncryptedColumnName: // Encryption
                    return ConversationSort.HasEncryptedMessages;
                case SignedColumnName: // Signature
                    return ConversationSort.HasSignedMessages;
                case SnoozedColumnName: // Snoozed
                    return ConversationSort.EverSnoozed;
                case AccountColumnName: // Account
                case AccountNameColumnName:
                    // The account sort key is the localized account name. If no account matches
                    // the id, the raw id is used, and if the id is null an empty string is used.
                    return ConversationSort.GetAccountSort(a => Program.AccountManager.GetAccountById(a)?.Configuration
                        .GetLocalizedAccountName() ?? a ?? string.Empty);
                case MessageCountColumnName:
                    return ConversationSort.MessageCount;
                case DeliveredColumnName:
                    return ConversationSort.ReceivedDate;
                case TrackingPixelColumnName:
                    return ConversationSort.HasTrackingPixelMessages;
                case NoteColumnName:
                    return ConversationSort.Notes;
                case SyncStateColumnName:
                    return ConversationSort.SyncState;
                case PreviewColumnName:
                    return ConversationSort.Preview;
                case ClassificationColumnName:
                    return ConversationSort.Classification;
                default:
                    return ConversationSort.ShowAfterDate;
            }
        }

        /// <summary>
        /// Only category and account groupings get a title here. For any other column, e.Text is
        /// left as it is. The title comes from the group's first item.
        /// </summary>
        public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
        {
            switch (e.Column.Name)
            {
                case CATEGORY_COLUMN_NAME: // Category
                    e.Text = CommonOperations.GetCategoryDisplayNames((ConversationItem)e.Group[0].EnsureNotNull());
                    break;
                case AccountColumnName: // Account
                case AccountNameColumnName:
                    e.Text = ((ConversationItem)e.Group[0].EnsureNotNull()).GetAccountName();
                    break;
            }
        }

        /// <summary>
        /// Decides from the sort fields whether the first row should be selected. sortFields must
        /// have at least one element, because element 0 is read unconditionally.
        /// </summary>
        public override bool ShouldSelectFirst(SortField[] sortFields)
        {
            // A primary sort on ShowAfterDate, OriginationDate or ReceivedDate, matched by
            // Expression against the MailSort fields, selects first only when descending.
            if (sortFields[0].Expression.Equals(MailSort.ShowAfterDate.Expression) ||
                sortFields[0].Expression.Equals(MailSort.OriginationDate.Expression) ||
                sortFields[0].Expression.Equals(MailSort.ReceivedDate.Expression))
                return sortFields[0].Sort == SortField.SortOrder.Descending;

            // If the primary field is not a date, the secondary field is checked the same way. For
            // example, [Subject ascending, ReceivedDate descending] returns true.
            if (sortFields.Length > 1)
                if (sortFields[1].Expression.Equals(MailSort.ShowAfterDate.Expression) ||
                    sortFields[1].Expression.Equals(MailSort.OriginationDate.Expression) ||
                    sortFields[1].Expression.Equals(MailSort.ReceivedDate.Expression))
                    return sortFields[1].Sort == SortField.SortOrder.Descending;

            // With no date field in the first two positions, the first row is selected only when
            // the primary sort is ascending. For example, [Subject descending] returns false.
            return sortFields[0].Sort == SortField.SortOrder.Ascending;
        }

        public override void OnOpen(object sender, EventArgs e)
        {
            // Opening does nothing while the control is read-only.
            if (!conversationsControl.ReadOnly)
                conversationsControl.PerformOpenAction(false);
        }

        public override void OnSelect(object sender, EventArgs e)
        {
            // Turns auto mark-as-read back on for the bound detail pane before the base selection
            // handling runs.
            if (conversationsControl.BoundMessageDetail != null)
                conversationsControl.BoundMessageDetail.AllowAutoMarkAsRead = true;

            base.OnSelect(sender, e);
        }

        public override bool UseCompactCategories
        {
            get
            {
                // In multi-line mode, categories are compact when no preview lines are configured,
                // when the last layout placed no preview column, or when the compact inlined
                // option is set. In single-line mode, only the single-line option decides.
                if (parentItemList.DataGrid.MultiLine)
                    return PreviewMaxNumberOfLines == 0 || thirdTextColumn == null ||
                           Program.Settings.InlinedTagsInCompactOptions ==
                           ShowTagsOptionsCompact.DisplayInInlinedCompactForm;
                return Program.Settings.InlinedTagsInSinglelineOptions ==
                       ShowTagsOptionsSingleline.DisplayInInlinedCompactForm;
            }
        }

        protected override void UpdateSelectedItem()
        {
            // Raises SelectedMessageChanging before the detail pane is refreshed and
            // SelectedMessageChanged after it, so handlers see the selection before and after the
            // change.
            if (conversationsControl.SelectedMessageChanging != null)
                conversationsControl.SelectedMessageChanging(this, EventArgs.Empty);

            // CurrentItem pairs the conversation (Item1) with an optional mail (Item2). A non-null
            // Item2 means a mail sub-row is selected.
            if (conversationsControl.CurrentItem.Item2 != null && conversationsControl.messageDetail != null)
            {
                // UseConversations is set before Refresh so that the refresh runs in the matching
                // mode: a single mail, or the whole conversation.
                conversationsControl.messageDetail.UseConversations = false;
                conversationsControl.messageDetail.Refresh((IMail)conversationsControl.CurrentItem.Item2);
            }
            else if (conversationsControl.messageDetail != null)
            {
                conversationsControl.messageDetail.UseConversations = true;
                conversationsControl.messageDetail.Refresh(conversationsControl.CurrentItem.Item1);
            }

            if (conversationsControl.SelectedMessageChanged != null)
                conversationsControl.SelectedMessageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gives the flag and read-state icon for either row kind. Any other item reports both as
        /// false.
        /// </summary>
        protected override void GetItemFlaggedAndIcon(object item, out bool flagged, out bool unread)
        {
            switch (item)
            {
                case ConversationItem conversation:
                    flagged = conversation.IsFlagged;
                    unread = conversation.IsUnread;
                    break;
                case Storage.Application.Mail.MailItem mail:
                    flagged = mail.Flagged;
                    // For a mail, the unread state here comes from whether GetUnreadIcon returns
                    // an icon at scaled16 size, not from IsUnread as in IsItemUnread.
                    unread = GetUnreadIcon(mail, scaled16) != null;
                    break;
                default:
                    flagged = unread = false;
                    break;
            }
        }

        protected override bool IsItemUnread(object item)
        {
            switch (item)
            {
                case ConversationItem conversation:
                    return conversation.IsUnread;

                case Storage.Application.Mail.MailItem mail:
                    return mail.IsUnread;

                default:
                    return false;
            }
        }

        protected override bool IsTimeColumn(DataGridColumn column)
        {
            // Matches either the sub-item time column or the time slot chosen by the last
            // LayoutFields call. timeColumn is null until a layout has picked one.
            return column == subItemsTimeColumn || column == timeColumn;
        }

        /// <summary>
        /// Positions columns for multi-line rows in two phases. First it sorts the grid columns
        /// into slots, then it computes paddings from the row height, line height, preview line
        /// count, avatar size and trash width, and gives each slot a MultiLineContentPosition.
        /// </summary>
        public override void LayoutFields(MailClient.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid,
            DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            // Clears the positions of the columns held by the previous pass and resets those slot
            // fields, so a column that no longer qualifies does not keep an old position.
            foreach (var column in new[]
             {
                 firstTextColumn,
                 timeColumn,
                 secondTextColumn,
                 thirdTextColumn,
                 avatarColumn,
                 trashColumn,
             }.OfType<DataGridColumn>())
            {
                column.MultiLineContentPosition = null;
            }

            firstTextColumn = null;
            timeColumn = null;
            secondTextColumn = null;
            thirdTextColumn = null;
            avatarColumn = null;
            trashColumn = null;

            var unpositionedColumns = new List<DataGridColumn>();

            // Slots are filled in grid column order, and the first match wins. With columns
            // [Senders, Subject, Sent], Senders becomes the first text, Sent the time and Subject
            // the second text.
            foreach (var column in controlDataGrid.Columns)
            {
                if (firstTextColumn == null &&
                    (column.Name == PeopleColumnName
                     || column.Name == PeopleOutgoingColumnName
                     || column.Name == SendersColumnName
                     || column.Name == RecipientsColumnName
                     || column.Name == SubjectColumnName))
                {
                    firstTextColumn = column;
                }
                else if (timeColumn == null &&
                         (column.Name == ReceivedColumnName
                          || column.Name == SentColumnName
                          || column.Name == DeliveredColumnName))
                {
                    timeColumn = column;
                }
                else if (secondTextColumn == null &&
                         (column.Name == PeopleColumnName
                          || column.Name == PeopleOutgoingColumnName
                          || column.Name == SendersColumnName
                          || column.Name == RecipientsColumnName
                          || column.Name == SubjectColumnName))
                {
                    secondTextColumn = column;
                }
                else if (column.Name == PreviewColumnName
                         && PreviewMaxNumberOfLines > 0)
                {
                    thirdTextColumn = column;
                }
                else if (column.Name == CATEGORY_COLUMN_NAME)
                {
                    categoryColumn = column;
                }
                else if (column.Name == MessageCountColumnName)
                {
                    messageCountColumn = column;
                }
                else if (column.Name == AccountColumnName)
                {
                    accountColumn = column;
                }
                else if (column.Name == AvatarColumnName && ShowAvatar)
                {
                    avatarColumn = column;
                }
                else if (column.Name == TrashColumnName && ShowTrash())
                {
                    trashColumn = column;
                }
                else if (column.UseFixedWidth)
                {
                    if (column.Name == IconColumnName)
                    {
                        iconColumn = column;
                    }
                    unpositionedColumns.Add(column);
                }
            }

            // The scale factor turns the font height back into unscaled units for the extra
            // preview lines.
            var scale = ScaleUtils.GetScaleFactor(parentItemList);

            var trashWidth = trashColumn != null ? GetPreferredWidthForTrash() : 0;

            var avatarSize = avatarColumn != null ? CurrentAvatarColumnSize : 0;

            // Secondary text mixes ControlText and ControlDark with a weight of 0.3.
            var secondaryTextColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, .3f);

            var previewPadTop = thirdTextColumn != null ? 0 : 2;
            // Vertically centres the text block. From the unscaled row height it subtracts two
            // lines, then the preview block (one LineHeight plus an unscaled font height for each
            // extra preview line), then previewPadTop when no preview column was chosen. The
            // result is halved with integer division and floored at 0. For example, a row of 80,
            // LineHeight 16, two preview lines and a font height of 16 at scale 1 give (80 - 32 -
            // 32) / 2 = 8.
            var firstTextTopPad = Math.Max(0,
                (parentItemList.DataGrid.CurrentRowHeightUnscaled - e.LineHeight * 2 -
                 (PreviewMaxNumberOfLines > 0
                     ? e.LineHeight + ((PreviewMaxNumberOfLines - 1) *
                                       (int)Math.Round(parentItemList.DataGrid.Font.Height / scale.Height))
                     : 0) -
                 (thirdTextColumn == null ? previewPadTop : 0)) / 2);
            // Centres a 16-pixel icon within one line only when a preview column is shown. For
            // example, LineHeight 20 gives 2.
            var iconVPad = thirdTextColumn != null ? Math.Max(0, e.LineHeight - 16) / 2 : 0;

            var textColumnsPadding = 6;
            var iconSize = 16 + textColumnsPadding;
            var offsetFlag = false;
            var offsetIcon = false;

            // y starts at the number of fixed-width columns and drops by one for each ordinary
            // column, so those columns get descending values in list order. With [Icon,
            // Attachment, Encrypted], Attachment gets 3 and Encrypted gets 2. Icon and flag do not
            // use a value.
            var y = unpositionedColumns.Count;

            foreach (var column in unpositionedColumns)
            {
                if (column.Name == IconColumnName)
                {
                    // The icon is only recorded here. It is positioned after this loop, where
                    // offsetIcon also shifts the avatar and text columns.
                    offsetIcon = true;
                }
                else if (column.Name == FlagColumnName)
                {
                    column.MultiLineContentPosition = new(
                        1, 0, 16,
                        new(6 + e.HorizontalMargin, avatarColumn != null ? 0 : 4, 6, 0),
                        false, SystemColors.ControlText, TextFormatFlags.Default);
                    offsetFlag = true;
                }
                else
                {
                    // Ordinary fixed-width columns are right-aligned and share the same top
                    // padding as the account column.
                    column.MultiLineContentPosition = new(1, y, 16,
                        new(3, firstTextTopPad + previewPadTop + iconVPad, 10, 0),
                        true, SystemColors.ControlText, TextFormatFlags.Right);
                    --y;
                }
            }

            var textFlags = TextFormatFlags.NoPadding;

            // The icon's top padding is 2 with an avatar and 8 without. One MultilineLineHeight is
            // added when no flag column was found.
            if (iconColumn != null)
                iconColumn.MultiLineContentPosition = new(0, 0, 16,
                    new(6 + e.HorizontalMargin, (avatarColumn != null ? 2 : 8)
                                                + (offsetFlag
                                                    ? 0
                                                    : parentItemList.DataGrid.MultilineLineHeight),
                        6, 0), false, SystemColors.ControlText,
                    TextFormatFlags.Default);

            // The right padding of the time column reserves the trash width. Its top padding sits
            // 2 above the first text's padding, floored at 0.
            if (timeColumn != null)
                timeColumn.MultiLineContentPosition = new(0, 1, 0,
                    new(22, Math.Max(0, firstTextTopPad - 2), 6 + trashWidth, 0),
                    true, SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.Bottom);

            if (avatarColumn != null)
                avatarColumn.MultiLineContentPosition = new(0, 2, CurrentAvatarColumnSize,
                    new(((offsetFlag || offsetIcon) ? 0 : 6) + e.HorizontalMargin +
                        ((offsetFlag && !offsetIcon) ? iconSize : 0), 6, 0,
                        0),
                    false, controlDataGrid.ForeColor, textFlags);

            if (firstTextColumn != null)
                firstTextColumn.MultiLineContentPosition = new(0, 3, 0,
                    new(6 + e.HorizontalMargin +
                        (offsetFlag && !offsetIcon ? iconSize :
                            !offsetFlag && !offsetIcon ? textColumnsPadding : 0), firstTextTopPad, trashWidth - 6, 0),
                    false, SystemColors.ControlText, textFlags | TextFormatFlags.Bottom);

            if (secondTextColumn != null)
                secondTextColumn.MultiLineContentPosition = new(1, unpositionedColumns.Count + 2, 0,
                    new(6 + e.HorizontalMargin + avatarSize +
                        (offsetIcon && !offsetFlag ? iconSize :
                            !offsetFlag && !offsetIcon ? textColumnsPadding : 0),
                        firstTextTopPad + previewPadTop, 15, 0),
                    false, secondaryTextColor, (thirdTextColumn != null ? TextFormatFlags.VerticalCenter : 0) | textFlags);

            if (accountColumn != null)
                accountColumn.MultiLineContentPosition = new(1, 1, 0,
                    new(3, firstTextTopPad + previewPadTop + iconVPad,
                        8, 0),
                    true, secondaryTextColor, TextFormatFlags.Right);

            if (messageCountColumn != null)
                messageCountColumn.MultiLineContentPosition = new(1, 2, 0,
                    new(3, firstTextTopPad + previewPadTop, 8, 0),
                    true, secondaryTextColor,
                    (thirdTextColumn != null ? TextFormatFlags.VerticalCenter : TextFormatFlags.Default)
                    | TextFormatFlags.Right);

            if (trashColumn != null)
                trashColumn.MultiLineContentPosition = new(1, 0, 0,
                    new(0, firstTextTopPad + previewPadTop + ((e.LineHeight - 16) / 2) + 2, 2, 0),
                    true, secondaryTextColor, TextFormatFlags.Right);

            // The shared left edge for the category and preview text. For example, a margin of 4,
            // an avatar of 32 and an icon give 6 + 4 + 32 + 22 = 64.
            var textColumnsPaddingLeft = 6 + e.HorizontalMargin + avatarSize
                                           + ((offsetIcon || offsetFlag)
                ? iconSize
                : textColumnsPadding);

            if (categoryColumn != null)
            {
                // With a preview column, categories are left-aligned at the shared text edge with
                // first argument 2. Without one, they are right-aligned with first argument 1.
                if (thirdTextColumn != null && PreviewMaxNumberOfLines > 0)
                {
                    categoryColumn.MultiLineContentPosition = new(2, 0, 0,
                        new(textColumnsPaddingLeft, firstTextTopPad + previewPadTop, 7, 0),
                        true, secondaryTextColor, TextFormatFlags.Default);
                }
                else
                {
                    categoryColumn.MultiLineContentPosition = new(1, 3, 0,
                        new(3, firstTextTopPad + previewPadTop, 10, 0),
                        true, secondaryTextColor, TextFormatFlags.Right);
                }
            }

            // previewPadTop is 0 whenever a preview column exists, so adding it twice still leaves
            // the preview at firstTextTopPad. Its right padding leaves room for the trash column.
            if (thirdTextColumn != null)
                thirdTextColumn.MultiLineContentPosition = new(2, 1, 0,
                    new(textColumnsPaddingLeft, firstTextTopPad + previewPadTop + previewPadTop,
                        8 + trashWidth, 0),
                    false, secondaryTextColor, textFlags);
        }
    }
}
