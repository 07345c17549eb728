/*
 * Keeps the reading window's state, which is either one mail (kept in the store or not) or a
 * conversation, and runs its toolbar and menu actions. On load it asks the view provider for a
 * live list of the viewed folder's mails or conversations. Changes to that list, and the end of
 * the message body's loading, re-run refreshToolStripButtons. Next and Previous take the shown
 * item's index in that list and step by one, trying mails before conversations. Actions read
 * ActiveItems (stored mails only) or ActiveMails (any mail). Delete and move first load the next
 * item, and close the window when there is none.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Categories;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Mail;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;
using MailClient.Storage.Views;
using MailClient.UI.Mail;
using MailClient.UI.Shortcuts;
using MailClient.Utils;
using ControlToolStrip = MailClient.Common.UI.Controls.ControlToolStrip;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The reading window's state and the actions of its toolbar and menus.
    /// </summary>
    public partial class formMail
    {
        #region Fields

        /// <summary>
        /// Static, so every reading window shares these lists; each entry pairs an item with the
        /// window showing it.
        /// </summary>
        private static List<Tuple<IMail, formMail>>? openedMailForms;
        private static List<Tuple<ConversationItem, formMail>>? openedConversationForms;

        private readonly MarkButtonCategoriesHelper markButtonCategoryMenu;
        /// <summary>
        /// Its token is handed to whichever view formMail_Load creates.
        /// </summary>
        private readonly CancellationTokenSource viewCancellation = new CancellationTokenSource();

        /// <summary>
        /// When no provider is set, no view is built, so every neighbour lookup returns null and
        /// Next and Previous stay disabled.
        /// </summary>
        private IViewProvider? viewProvider;
        private ViewModifiers viewModifiers;
        private SortField[] sortFields = Array.Empty<SortField>();

        /// <summary>The mail shown, when the window shows one mail.</summary>
        private IMail? mail;

        /// <summary>The shown mail when it is kept in the store.</summary>
        private MailItem? storedMail;

        /// <summary>The conversation shown, when the window shows a conversation.</summary>
        private ConversationItem? conversation;

        /// <summary>What the actions work on: the stored mail or the conversation.</summary>
        private object? messageItem;

        /// <summary>
        /// At most one of these two is created, chosen by whether a conversation is shown. The
        /// other stays null, so lookups for that kind always return null.
        /// </summary>
        private ICollectionView<MailItem>? mailItemsView;
        private ICollectionView<ConversationItem>? conversationItemsView;

        private bool loaded;

        #endregion

        #region Properties

        /// <summary>The stored mails the actions work on: the mail, or the messages of the conversation.</summary>
        private IEnumerable<MailItem> ActiveItems
        {
            // The conversation wins when both it and a mail are set. A mail opened from a file
            // sets mail but not storedMail, so this is empty and refreshToolStripButtons disables
            // the store actions.
            get
            {
                if (conversation != null)
                    return conversation.MailItems;
                if (storedMail != null)
                    return new[] { storedMail };
                return Enumerable.Empty<MailItem>();
            }
        }

        /// <summary>The mails the reply and forward actions work on; an opened file is not in the store.</summary>
        private IEnumerable<IMail> ActiveMails
        {
            // Unlike ActiveItems, this falls back to mail rather than storedMail, so reply and
            // forward still work on a mail opened from a file.
            get
            {
                if (conversation != null)
                    return conversation.MailItems;
                if (mail != null)
                    return new[] { mail };
                return Enumerable.Empty<IMail>();
            }
        }

        #endregion

        #region Opening

        /// <summary>
        /// Shows what the window was opened with once it loads, and lists the viewed folder's items
        /// for Next and Previous.
        /// </summary>
        private void formMail_Load(object? sender, EventArgs e)
        {
            // Views are built before the item is loaded, and their kind follows what the window
            // was opened with: a conversation window steps through conversations, any other
            // through mails.
            if (viewProvider != null)
            {
                if (conversation != null)
                {
                    conversationItemsView = viewProvider.CreateConversationView(this, viewCancellation.Token, viewModifiers, sortFields);
                    // A change in the list can add or remove a neighbour, so the toolbar must be
                    // recomputed.
                    conversationItemsView.CollectionChanged += conversationItemsView_CollectionChanged;
                }
                else
                {
                    mailItemsView = viewProvider.CreateMailView(this, viewCancellation.Token, viewModifiers, sortFields);
                    mailItemsView.CollectionChanged += mailItemsView_CollectionChanged;
                }
            }

            // Checked first, so a conversation is shown even when mail is also set.
            if (conversation != null)
                loadConversation(conversation);
            else if (mail != null)
                loadMail(mail);
        }

        private void mailItemsView_CollectionChanged(object? sender, MailClient.Collections.NotifyCollectionChangedEventArgs<MailItem> e)
        {
            refreshToolStripButtons();
        }

        private void conversationItemsView_CollectionChanged(object? sender, MailClient.Collections.NotifyCollectionChangedEventArgs<ConversationItem> e)
        {
            refreshToolStripButtons();
        }

        /// <summary>
        /// The toolbar is recomputed once the message body finishes loading.
        /// </summary>
        private void WebBrowser_LoadEnd(object? sender, EventArgs e)
        {
            refreshToolStripButtons();
        }

        private void ShortcutManager_ShortcutsChanged(object? sender, EventArgs e)
        {
            // Reapplies the user's custom shortcuts to the form. The Flag menu item is set on its
            // own, from the shortcut stored as "FollowUp" under this form's type.
            ShortcutManager.ChangeShortcutsForForm(this);
            menuItem_Actions_Flag.ShortcutKeys = ShortcutManager.GetCustomShortcut(GetType(), "FollowUp");
        }

        #endregion

        #region Navigation

        private IMail? getNextMessage(bool load)
        {
            // A negative index from getMailIndex makes getMessageAt return null.
            return getMessageAt(getMailIndex(), 1, load);
        }

        private IMail? getPreviousMessage(bool load)
        {
            return getMessageAt(getMailIndex(), -1, load);
        }

        /// <summary>The item of the view beside the shown one (step 1 or -1); load shows it.</summary>
        private IMail? getMessageAt(int index, int step, bool load)
        {
            // A missing view, or a negative index for a shown item not in the list, gives null.
            if (mailItemsView == null || index < 0)
                return null;

            // For example, index 3 in a 5-item view with step 1 gives target 4, which is valid.
            // Index 4 gives 5, which is not below Count, so the result is null. Index 0 with step
            // -1 gives -1, also null.
            int target = index + step;
            if (target < 0 || target >= mailItemsView.Count)
                return null;

            MailItem item = mailItemsView[target];
            // With load false, refreshToolStripButtons can probe for a neighbour without changing
            // what is shown.
            if (load)
                loadMail(item);
            return item;
        }

        private ConversationItem? getNextConversation(bool load)
        {
            return getConversationAt(getConversationIndex(), 1, load);
        }

        private ConversationItem? getPreviousConversation(bool load)
        {
            return getConversationAt(getConversationIndex(), -1, load);
        }

        /// <summary>
        /// Works like getMessageAt, but over the conversation view.
        /// </summary>
        private ConversationItem? getConversationAt(int index, int step, bool load)
        {
            if (conversationItemsView == null || index < 0)
                return null;

            int target = index + step;
            if (target < 0 || target >= conversationItemsView.Count)
                return null;

            ConversationItem item = conversationItemsView[target];
            if (load)
                loadConversation(item);
            return item;
        }

        private void showNext()
        {
            // The mail view is tried first. Only one view exists, so the conversation step only
            // acts in a conversation window, where the mail lookup returns null.
            if (getNextMessage(true) == null)
                getNextConversation(true);
        }

        private void showPrevious()
        {
            if (getPreviousMessage(true) == null)
                getPreviousConversation(true);
        }

        private void stripButton_Next_Click(object? sender, EventArgs e) => showNext();

        private void stripButton_Previous_Click(object? sender, EventArgs e) => showPrevious();

        #endregion

        #region Toolbar state

        /// <summary>
        /// Enables Next and Previous where there is an item to step to, shows Mark as read or
        /// unread by the items' state and Junk or back to Inbox by their folder, and keeps each
        /// menu item like its toolbar button.
        /// </summary>
        private void refreshToolStripButtons()
        {
            // Probes with load false, so the shown item stays as it is.
            bool hasPrevious = getPreviousMessage(false) != null || getPreviousConversation(false) != null;
            bool hasNext = getNextMessage(false) != null || getNextConversation(false) != null;
            stripButton_Previous.Enabled = menuItem_View_Previous.Enabled = hasPrevious;
            stripButton_Next.Enabled = menuItem_View_Next.Enabled = hasNext;

            // Materialised once, because several Any calls and a Count read follow.
            List<MailItem> items = ActiveItems.ToList();
            bool stored = items.Count > 0;
            // If any item is unread, Mark as read shows; Mark as unread shows only when every item
            // is read. For a conversation of three mails with one unread, Mark as read is visible
            // and Mark as unread is collapsed.
            bool anyUnread = items.Any(m => m.IsUnread);
            // One item in the spam folder is enough to count the whole set as junk. An item with a
            // null folder does not count.
            bool inJunk = items.Any(m => m.Folder?.SpecialType == SpecialFolderType.SpamFolder);

            // With no stored items, all four of these buttons collapse.
            stripButton_MarkAsRead.Visibility = stored && anyUnread ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;
            stripButton_MarkAsUnread.Visibility = stored && !anyUnread ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;
            stripButton_MoveToJunk.Visibility = stored && !inJunk ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;
            stripButton_MoveToInbox.Visibility = stored && inJunk ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;

            foreach (ToolStripEx button in new[] { stripButton_Delete, stripButton_MoveToFolder, stripButton_CopyToFolder, stripButton_FollowUp })
                button.Enabled = stored;
            menuItem_Actions_Delete.Enabled = menuItem_Actions_MoveToFolder.Enabled = menuItem_Actions_CopyToFolder.Enabled = menuItem_Actions_Flag.Enabled = stored;
            // The menu items copy the visibility just computed, so these lines must come after the
            // Visibility assignments above.
            menuItem_Actions_MarkAsRead.Visible = stripButton_MarkAsRead.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;
            menuItem_Actions_MarkAsUnread.Visible = stripButton_MarkAsUnread.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;
            menuItem_Actions_MoveToJunk.Visible = stripButton_MoveToJunk.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;
            menuItem_Actions_MoveToInbox.Visible = stripButton_MoveToInbox.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;
            // The archive button's visibility is not set here; the menu item only copies whatever
            // it already is.
            menuItem_Actions_MoveToArchive.Visible = stripButton_MoveToArchive.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;

            foreach (ToolStripPair pair in mailToolStripPairs)
            {
                // Pairs with a missing side are skipped.
                if (pair.ToolStripItem == null || pair.MenuItem == null)
                    continue;
                pair.MenuItem.Enabled = pair.ToolStripItem.Enabled;
                pair.MenuItem.Visible = pair.ToolStripItem.Visibility == ControlToolStrip.ToolStripItemVisibility.Visible;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Deletes the shown items (for good with permanently, else into the deleted items
        /// folder) and moves on to the next item, or closes when there is none.
        /// </summary>
        private void delete(bool permanently)
        {
            // The items are copied before loadNextItem runs, so the mails deleted are the ones
            // shown when Delete was chosen, whatever is loaded next.
            var items = new List<MailItem>(ActiveItems);
            if (items.Count == 0)
                return;

            // The next item is loaded before deleting, and the result decides below whether the
            // window closes.
            bool hasNextItem = loadNextItem();
            try
            {
                // Only a TargetInvocationException wrapping an OperationException is caught and
                // shown as a warning. Any other exception passes on.
                FormLongOperation.InitOperation(Resources.UI.Mail.DeletingMessages, cancellationToken =>
                {
                    foreach (MailItem item in items)
                        item.Folder.MailItems.Delete(item, permanently, cancellationToken);
                });
            }
            catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationError)
            {
                MailClient.Common.UI.MessageBox.Show(this, operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // This runs after a shown error too, so the window still closes when no next item was
            // found.
            if (!hasNextItem)
                Close();
        }

        /// <summary>
        /// Moves or copies the shown items into targetFolder, or into a folder the user picks
        /// when there is none. A moved item leaves the window, which shows the next one or closes.
        /// </summary>
        private void MoveOrCopyToFolder(bool move, Folder? targetFolder = null)
        {
            var items = new List<MailItem>(ActiveItems);
            if (items.Count == 0)
                return;

            // The picker starts at the last mail folder chosen. Cancelling, or closing it with
            // nothing selected, leaves targetFolder null and returns below.
            if (targetFolder == null)
            {
                using (var frm = new formSelectFolder(formSelectFolder.LastSelectedMailFolder, FolderType.Mail, false, false))
                {
                    if (frm.ShowDialog(this) == DialogResult.OK && frm.SelectedFolder != null)
                        targetFolder = frm.SelectedFolder;
                }
            }

            if (targetFolder == null)
                return;

            try
            {
                if (move)
                {
                    // The folder is put at the top of the history before the move runs, so it is
                    // recorded even if the move fails.
                    Program.MoveToFolderHistory.AddOrMoveToTop(FolderType.Mail, targetFolder);
                    // As in delete, the next item is loaded before the items are moved away.
                    bool hasNextItem = loadNextItem();
                    FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken =>
                    {
                        BaseCommonOperations.MarkAsReadIfNecessary(Program.AccountManager, items, targetFolder, Program.Settings);
                        foreach (MailItem item in items)
                            item.Folder.MailItems.Move(item, targetFolder, cancellationToken);
                    });
                    // Skipped when the operation throws, so after a failed move the window stays
                    // open.
                    if (!hasNextItem)
                        Close();
                }
                else
                {
                    // A copy leaves the items where they are, so the window keeps showing them and
                    // never closes.
                    Program.CopyToFolderHistory.AddOrMoveToTop(FolderType.Mail, targetFolder);
                    FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken =>
                    {
                        foreach (MailItem item in items)
                            item.Folder.MailItems.Copy(item, targetFolder, cancellationToken);
                    });
                }
            }
            catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationError)
            {
                MailClient.Common.UI.MessageBox.Show(this, operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private async void performMailAction(CommonOperations.MailActionType action, params object[] additionalParameters)
        {
            // Hands over a snapshot of ActiveMails, taken when the action is chosen.
            await CommonOperations.PerformMailActionAsync(ActiveMails.ToList(), action, this, null, null, true, additionalParameters);
        }

        /// <summary>Marks the shown items read or unread.</summary>
        private void markAsRead(bool read)
        {
            foreach (MailItem item in ActiveItems)
            {
                // Only the Read bit changes; OR sets it and AND NOT clears it, leaving the other
                // flags as they are.
                if (read)
                    item.Flags |= Storage.Mail.MailFlags.Read;
                else
                    item.Flags &= ~Storage.Mail.MailFlags.Read;
            }
            // Recomputed so that Mark as read and Mark as unread swap places.
            refreshToolStripButtons();
        }

        /// <summary>Flags the shown items for follow-up, or clears the flag.</summary>
        private void toggleFollowUp()
        {
            // Flags all items only when none is flagged; if any is flagged, all are cleared. With
            // two of three flagged, all three end up unflagged.
            bool flagged = !ActiveItems.Any(m => m.Flagged);
            foreach (MailItem item in ActiveItems)
            {
                if (flagged)
                    item.Flags |= Storage.Mail.MailFlags.Flag;
                else
                    item.Flags &= ~Storage.Mail.MailFlags.Flag;
            }
            // The button and both menu items are set to the new state together.
            menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = menuItem_Actions_Flag.Checked = flagged;
        }

        /// <summary>Puts the category chosen in the Mark drop-down on the shown items, or takes it off.</summary>
        private void StripButton_Category_CategoriesChanged(object? sender, CategoryItem category)
        {
            stripButton_Tag.ToggleCategory(category);
        }

        private void menuItem_Edit_Find_Click(object? sender, EventArgs e)
        {
            controlMessageDetail1.Find();
        }

        private void stripButton_Reply_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.Reply);

        private void stripButton_ReplyAll_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.ReplyAll);

        private void stripButton_Forward_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.Forward);

        private void stripButton_ForwardAsAttachment_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.ForwardAsAttachment);

        private void stripButton_ForwardAsOriginal_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.ForwardAsOriginal);

        private void stripButton_Resend_Click(object? sender, EventArgs e) => performMailAction(CommonOperations.MailActionType.Resend);

        /// <summary>
        /// Deletes for good only when Shift alone is held; Ctrl+Shift does not equal Keys.Shift, so
        /// that case uses the deleted items folder.
        /// </summary>
        private void stripButton_Delete_Click(object? sender, EventArgs e) => delete(ModifierKeys == Keys.Shift);

        private void stripButton_MoveToArchive_Click(object? sender, EventArgs e) => MoveToArchive();

        private void stripButton_MoveToJunk_Click(object? sender, EventArgs e) => moveToSpam();

        private void stripButton_MoveToInbox_Click(object? sender, EventArgs e) => moveToInbox();

        private void stripButton_MoveToFolder_Click(object? sender, EventArgs e) => MoveOrCopyToFolder(true);

        private void stripButton_CopyToFolder_Click(object? sender, EventArgs e) => MoveOrCopyToFolder(false);

        private void stripButton_MarkAsRead_Click(object? sender, EventArgs e) => markAsRead(true);

        private void stripButton_MarkAsUnread_Click(object? sender, EventArgs e) => markAsRead(false);

        private void stripButton_FollowUp_Click(object? sender, EventArgs e) => toggleFollowUp();

        private void stripButton_Print_Click(object? sender, EventArgs e) => controlMessageDetail1.Print(true, false);

        private void menuItem_Main_File_SaveAs_Click(object? sender, EventArgs e)
        {
            // A single mail is saved in preference to a conversation.
            if (mail != null)
                CommonOperations.SaveAs(this, mail, false);
            else if (conversation != null)
                CommonOperations.SaveAs(this, conversation.MailItems);
        }

        /// <summary>Opens a new event made from the shown mail, in the default calendar of its account.</summary>
        private void stripButton_CreateEventFromMessage_Click(object? sender, EventArgs e)
        {
            // Prefers the stored mail, then a mail from a file, then the last mail of the
            // conversation.
            IMail? source = storedMail ?? mail ?? conversation?.MailItems.LastOrDefault();
            if (source == null)
                return;
            // Nothing opens when there is no default calendar folder.
            Folder? folder = UIUtils.GetDefaultFolderCalendar();
            if (folder != null)
                formEvent.ShowEventForm(folder, source);
        }

        /// <summary>Opens a new task made from the shown mail, in the default task folder of its account.</summary>
        private void stripButton_CreateTaskFromMessage_Click(object? sender, EventArgs e)
        {
            IMail? source = storedMail ?? mail ?? conversation?.MailItems.LastOrDefault();
            if (source == null)
                return;
            Folder? folder = UIUtils.GetDefaultFolderTask();
            if (folder != null)
                formTask.ShowTaskForm(folder, source);
        }

        /// <summary>Lets the user write the shown mail's note (the store keeps it with the mail).</summary>
        private void stripButton_EditNote_Click(object? sender, EventArgs e)
        {
            // Only a stored mail has a note. The dialog starts with the current note or empty
            // text, and cancelling keeps the old note.
            if (storedMail == null)
                return;
            using (var dialog = new FormInputBox(Resources.UI.Forms.Note, Resources.UI.Forms.Note, storedMail.Notes ?? string.Empty))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    storedMail.Notes = dialog.Result;
            }
        }

        /// <summary>Lists the quick texts under a "reply with quick text" item; choosing one replies with it.</summary>
        private void menuItem_ReplyWithQuickText_DropDownOpening(object? sender, EventArgs e)
        {
            // The same handler serves both quick text menu items, and which item sent the event
            // decides between reply and reply all.
            var item = (ToolStripMenuItem)sender!;
            bool toAll = item == menuItem_ReplyAll_ReplyWithQuickText;
            // Cleared first, because the list is rebuilt each time it opens and would otherwise
            // fill up with copies.
            item.DropDownItems.Clear();
            // The chosen quick text goes to the action as its additional parameter.
            item.DropDownItems.AddRange(Program.Snippets.QuickTextMenuItems(quickText =>
                performMailAction(toAll ? CommonOperations.MailActionType.ReplyAllWithQuickText : CommonOperations.MailActionType.ReplyWithQuickText, quickText)));
        }

        private void menuItem_Main_File_Close_Click(object? sender, EventArgs e) => Close();

        #endregion
    }
}
