#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Mail.Classification;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Filter;
using MailClient.UI.Commands;
using MailClient.UI.Mail;

namespace MailClient.UI.Controls.Mail;

/// <summary>
/// The conversation list of the main window: a folder's conversations, the one selected shown in
/// the bound reading pane, opened in a window on a double-click or Enter; its quick filters and
/// the operations on its rows.
/// </summary>
public partial class controlConversations
{
    private ControlMessageDetail.ControlMessageDetail? messageDetail;

    /// <summary>Set when a further count of items must stop (the list is closing).</summary>
    private int abortItemCount;

    private Filter? currentFilter;

    public controlConversations()
    {
        InitializeComponent();
        Behaviour = new ConversationItemBehaviour(this);
        DataGrid.ContextMenuStrip = menuStripRow;
        MailClient.Program.Settings.ValueStored += Settings_ValueStored;
        classificationsMenuItem.DropDownOpening += ClassificationsMenuItem_DropDownOpening;
        MailClient.Common.UI.SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;
    }

    /// <summary>Raised before the selected row is shown in the reading pane.</summary>
    public event EventHandler? SelectedMessageChanging;

    /// <summary>Raised after the selected row is shown in the reading pane.</summary>
    public event EventHandler? SelectedMessageChanged;

    /// <summary>Rows can't be opened.</summary>
    public bool ReadOnly { get; set; }

    /// <summary>The reading pane the selected row is shown in; null for none.</summary>
    public ControlMessageDetail.ControlMessageDetail? BoundMessageDetail
    {
        get => messageDetail;
        set => messageDetail = value;
    }

    /// <summary>The quick-filter menu (invitations, with a note, with a tracking pixel, by tag).</summary>
    public ContextMenuStrip FilterMenu => menuStripFilterContext;

    /// <summary>The filter in force; null for none.</summary>
    public Filter? CurrentFilter => currentFilter;

    /// <summary>The mails of a conversation, in every folder it has mails in.</summary>
    internal static IEnumerable<MailItem> GetMails(ConversationItem conversation)
    {
        return conversation.Folder.CreateFilteredFolder(new MailClient.Storage.Mail.Query.ConversationIdQuery(conversation.ConversationId), false).MailItems;
    }

    /// <summary>The mails of the selected rows: a selected mail, or the mails of a selected conversation.</summary>
    public List<MailItem> GetSelectedMails()
    {
        var mails = new List<MailItem>();
        foreach (var item in DataGrid.SelectedItems)
        {
            if (item is MailItem mail)
                mails.Add(mail);
            else if (item is ConversationItem conversation)
                mails.AddRange(GetMails(conversation));
        }
        return mails.Distinct().ToList();
    }

    /// <summary>The mails replies and forwards are made of: the selected mail, or the newest mail of each selected conversation.</summary>
    private List<MailItem> GetSelectedNewestMails()
    {
        var mails = new List<MailItem>();
        foreach (var item in DataGrid.SelectedItems)
        {
            if (item is MailItem mail)
                mails.Add(mail);
            else if (item is ConversationItem conversation)
            {
                var newest = GetMails(conversation).OrderByDescending(m => m.ReceivedDate).FirstOrDefault();
                if (newest != null)
                    mails.Add(newest);
            }
        }
        return mails;
    }

    private void ChangeFilter(Filter filter)
    {
        currentFilter = filter;
        SetFilterQuery(filter.Query);
    }

    /// <summary>Clears the quick filter: every conversation shows again.</summary>
    public void DismissFilter()
    {
        ResetFilterContextChecked();
        currentFilter = null;
        SetFilterQuery(null);
    }

    private void ResetFilterContextChecked()
    {
        foreach (var item in menuStripFilterContext.Items.OfType<ToolStripMenuItem>())
            item.Checked = false;
    }

    /// <summary>The categories chosen for the tag filter changed: the list shows the conversations with one of them.</summary>
    private void OnMenuItem_Filter_Tag_CategoriesChanged(ToolStripMenuItemEx menuItem, EventArgs e)
    {
        var categories = (menuItem.Tag as IEnumerable<string>)?.ToList() ?? new List<string>();
        if (categories.Count == 0)
        {
            DismissFilter();
            return;
        }
        ResetFilterContextChecked();
        menuItem.Checked = true;
        ChangeFilter(new Filter(new MailClient.Storage.Query.CategoryQuery(categories), menuItem.Text ?? string.Empty));
    }

    /// <summary>Replies to, forwards... the selected rows' mails in the composer.</summary>
    private async Task PerformMailAction(bool canContinue, UI.Mail.CommonOperations.MailActionType action, MailClient.Storage.Application.Template.Template? template, Snippet? signature, bool showSmartReplyForm, params object[] additionalParameters)
    {
        if (!canContinue)
            return;
        var mails = GetSelectedNewestMails();
        if (mails.Count == 0)
            return;
        await UI.Mail.CommonOperations.PerformMailActionAsync(mails, action, ParentForm, template, signature, true, additionalParameters);
    }

    /// <summary>Opens each selected conversation (or mail) in its window, asking first when there are many.</summary>
    public void PerformOpenAction(bool newWindow)
    {
        var sortFields = SortFields;
        UI.Mail.CommonOperations.OpenMultiple(DataGrid.SelectedItems.OfType<ConversationItem>().ToList(), ParentForm, Folder, ViewModifiers, sortFields);
        UI.Mail.CommonOperations.OpenMultiple(DataGrid.SelectedItems.OfType<MailItem>().ToList(), ParentForm, Folder, ViewModifiers, sortFields);
    }

    /// <summary>Ctrl+C and Ctrl+X in the list put the selected rows' mails on the clipboard, to copy or to move.</summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if ((keyData == (Keys.Control | Keys.C) || keyData == (Keys.Control | Keys.X)) && DataGrid.ContainsFocus && GetSelectedMails() is { Count: > 0 } mails)
        {
            UI.Mail.CommonOperations.CopyToClipboard(mails, keyData == (Keys.Control | Keys.X));
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    public void MarkAsRead(IEnumerable<MailItem> mails)
    {
        foreach (var mail in mails.ToList())
            mail.Flags |= MailClient.Storage.Mail.MailFlags.Read;
        DataGrid.Invalidate();
    }

    public void MarkAsUnread(IEnumerable<MailItem> mails)
    {
        foreach (var mail in mails.ToList())
            mail.Flags &= ~MailClient.Storage.Mail.MailFlags.Read;
        DataGrid.Invalidate();
    }

    /// <summary>Moves the rows' mails (a conversation's all) to the Trash, with undo; deletes them for good when asked.</summary>
    public void Delete(IEnumerable<object> items, bool permanently, bool askForConfirmation)
    {
        var mails = new List<MailItem>();
        foreach (var item in items)
        {
            if (item is MailItem mail)
                mails.Add(mail);
            else if (item is ConversationItem conversation)
                mails.AddRange(GetMails(conversation));
        }
        if (mails.Count == 0 || !UIUtils.AllowDeleteMails(mails, askForConfirmation))
            return;
        BaseMoveToTrashCommandFactory.Create(mails, !permanently, false, MailClient.Program.Settings.MarkMessagesReadMovedToTrash, MailClient.Program.LongOperationService, true, null).SetUndoIfPossibleAndExecute();
    }

    private void Settings_ValueStored(object? sender, EventArgs e)
    {
        DataGrid.Invalidate();
    }

    private void SystemEvents_LocaleChanged(object? sender, EventArgs e)
    {
        // Dates are shown in the locale's form.
        DataGrid.Invalidate();
    }

    /// <summary>Stops following the folder's conversations.</summary>
    private void CleanUnreadFolder()
    {
        ShowFolder(null);
    }

    /// <summary>Lists the classifications a selected mail can be given, the current one checked.</summary>
    private void ClassificationsMenuItem_DropDownOpening(object? sender, EventArgs e)
    {
        classificationsMenuItem.DropDownItems.Clear();
        var mails = GetSelectedMails();
        foreach (MailClient.Mail.Classification.MailClassification classification in Enum.GetValues(typeof(MailClient.Mail.Classification.MailClassification)))
        {
            // None, which the lists show as nothing, has its name here.
            var item = new ToolStripMenuItemEx(classification == MailClassification.None ? Resources.UI.Forms.None : classification.GetDisplayName())
            {
                Checked = mails.Count > 0 && mails.All(m => m.Classification == classification),
            };
            item.Click += (s, a) =>
            {
                foreach (var mail in mails)
                    mail.Classification = classification;
            };
            classificationsMenuItem.DropDownItems.Add(item);
        }
    }
}
