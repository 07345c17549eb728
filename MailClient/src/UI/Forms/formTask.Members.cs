/*
 * Edits one task in a window. The constructor picks the folder and fills the controls from the
 * task, and change handlers then set edit flags, keep the due date following the start, and
 * refresh the title. SaveTask reads the controls back. It either composes a new TaskItem into the
 * chosen folder or updates the stored one between BeginUpdate and EndUpdate, moving it if another
 * folder was picked. A subscription on the task's folder notices when the task disappears from it,
 * and after that saving is blocked. Saving, moving and deleting detach and reattach that
 * subscription so it always follows the task's current folder, and closing offers to save unsaved
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.HtmlConversion;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Task;
using MailClient.UI.Controls.TextBox;
using MailClient.VObject;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.UI.Forms
{
    /// <summary>The task window's members its first part calls: the window on a task, loading, layout, saving.</summary>
    public partial class formTask
    {
        /// <summary>The window on a stored task (null for a new one in targetFolder), the caret where focused says.</summary>
        private formTask(TaskItem task, Folder targetFolder, FocusedUIItem focused)
            : this()
        {
            this.task = task;
            // An existing task's own folder wins over targetFolder. GetSubstituteFolder may then
            // swap in another task folder, and the original is kept when it returns null.
            Folder taskFolder = task?.Folder ?? targetFolder;
            if (taskFolder != null)
                taskFolder = AccountUtils.GetSubstituteFolder(taskFolder, FolderType.Task) ?? taskFolder;
            folder = taskFolder;
            focusedItem = focused;
            // A new task or a non-occurrence can have its recurrence rule saved. For an
            // occurrence, editRecurrence is false and SaveTask leaves the rule untouched.
            editRecurrence = task == null || task.Type != RecurringItemType.Occurrence;
            comboRecurrence.Account = folder?.Account;
            stripButtonTaskFolders_Folder.SelectedFolder = folder;
            if (task != null)
                LoadDataFromTask(task);
            AttachFolderCallbacks();
            InitializeReadOnly();
            // Loading the fields fires the controls' change handlers, which mark the window
            // edited. Resetting Changed here makes a freshly opened task count as unchanged.
            Changed = false;
        }

        /// <summary>The start shown; MinValue while it is empty.</summary>
        private DateTime Start
        {
            // The time of day is dropped. Callers test for an empty field by comparing with
            // MinValue rather than null.
            get => date_General_StartDate.NullableValue?.Date ?? DateTime.MinValue;
            set
            {
                // While this flag is set, date_General_StartDate_ValueChanged returns at once.
                // Without it, a start written from code would re-run the due-date-follows-start
                // logic.
                changingStartTime = true;
                // Both MinValue and MaxValue leave the picker empty.
                date_General_StartDate.NullableValue = value == DateTime.MinValue || value == DateTime.MaxValue ? (DateTime?)null : value;
                comboRecurrence.Start = value;
                changingStartTime = false;
            }
        }

        /// <summary>The due date shown; MinValue while it is empty.</summary>
        private DateTime Due
        {
            get => date_General_DueDate.NullableValue?.Date ?? DateTime.MinValue;
            set
            {
                // While this flag is set, date_General_DueDate_ValueChanged ignores the write.
                // That lets the start handler move the due date without recomputing the remembered
                // duration.
                changingDueTime = true;
                date_General_DueDate.NullableValue = value == DateTime.MinValue || value == DateTime.MaxValue ? (DateTime?)null : value;
                changingDueTime = false;
            }
        }

        /// <summary>Shows the value on a date picker and a time picker (within what they take).</summary>
        private void safeSetDateTimePickerValue(MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date, MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker time, DateTime value)
        {
            // The value is clamped to the WinForms DateTimePicker range before being shown. The
            // date picker gets only the date part, and the time picker gets the full value.
            if (value < System.Windows.Forms.DateTimePicker.MinimumDateTime)
                value = System.Windows.Forms.DateTimePicker.MinimumDateTime;
            if (value > System.Windows.Forms.DateTimePicker.MaximumDateTime)
                value = System.Windows.Forms.DateTimePicker.MaximumDateTime;
            date.NullableValue = value.Date;
            time.NullableValue = value;
        }

        /// <summary>The reminder chosen (UTC); MaxValue for none.</summary>
        private DateTime ReminderDateTimeUTC => date_General_ReminderDate.NullableValue == null ? DateTime.MaxValue
            : (date_General_ReminderDate.NullableValue.Value.Date + (date_General_ReminderTime.NullableValue?.TimeOfDay ?? TimeSpan.Zero)).ToUniversalTime();

        /// <summary>Fills the window from the task.</summary>
        private void LoadDataFromTask(ITask item)
        {
            text_General_Subject.Text = item.Summary;
            text_General_Location.Text = item.Location;
            StartTimezone = item.StartTimeZone;
            DueTimezone = item.EndTimeZone;
            Start = item.Start;
            Due = item.Due;
            oldStart = item.Start;
            oldEnd = item.Due;
            // Example: a start on day 3 and a due date on day 5 give a two-day duration. If either
            // date is missing, TimeSpan.MinValue marks the duration as unknown for the start
            // handler.
            lastSuccessfulTimeDuration = Start != DateTime.MinValue && Due != DateTime.MinValue ? Due - Start : TimeSpan.MinValue;
            // A status not in Statuses gives IndexOf −1, which Math.Max turns into index 0
            // (NeedsAction).
            combo_General_Status.SelectedIndex = Math.Max(0, Array.IndexOf(Statuses, item.Status));
            numeric_General_Percent.Value = item.ProgressPercentage;
            // The Private box is ticked only for the Confidential class.
            check_Private.Checked = item.Class.Value == StandardScheduleClass.Confidential;
            // The stored UTC reminder is shown in local time. With no reminder, both pickers are
            // cleared.
            if (item.ReminderDueUTC is DateTime reminder)
                safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, reminder.ToLocalTime());
            else
                date_General_ReminderDate.NullableValue = date_General_ReminderTime.NullableValue = null;
            comboRecurrence.Start = item.Start;
            comboRecurrence.LoadRecurrenceRule(item.Recurrence);
            combo_General_Category.SetSelectedItems(item.CategoryNames);
            menuItem_Menu_Task_Tag.SetSource(item, ItemType.Task, null);
            attendees = item.Attendees.ToList();
            // The organizer is rebuilt as an accepted individual in the Chair role from the task's
            // organizer fields. It stays null when the task has no organizer address.
            organizer = item.OrganizerAddress == null ? null
                : new Attendee(item.OrganizerDisplayName, item.OrganizerAddress, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Chair),
                    new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false, Array.Empty<Uri>(), Array.Empty<Uri>(), item.OrganizerSentBy, 0, DateTime.MinValue);
            LoadAttendees();
            controlAttachments.LoadAttachments(item);
            descriptionToLoad = item.Description;
            // A description containing "<style>" is loaded with the Overwrite CSS mode, and any
            // other description with AppendAll.
            text_General_Description.LoadDocument(descriptionToLoad, descriptionToLoad.Contains("<style>")
                ? MailClient.UI.Controls.controlMessageEditor.CssAppendType.Overwrite
                : MailClient.UI.Controls.controlMessageEditor.CssAppendType.AppendAll, true);
            RefreshTitle();
        }

        /// <summary>The statuses of the Status choice, in its order.</summary>
        private static readonly ScheduleStatus[] Statuses = { ScheduleStatus.NeedsAction, ScheduleStatus.InProgress, ScheduleStatus.Completed, ScheduleStatus.Cancelled };

        /// <summary>
        /// Rebuilds one link label per attendee, with the Attendee kept in Tag. Clicking a label
        /// removes that attendee, marks scheduling changed and rebuilds the list again. Suspending
        /// layout lets the container lay out once after all the labels are added.
        /// </summary>
        private void LoadAttendees()
        {
            controlDisplayContactContainer.SuspendLayout();
            controlDisplayContactContainer.Controls.Clear();
            foreach (var item in attendees)
            {
                var label = new LinkLabel { AutoSize = true, Text = item.ToString(), Tag = item };
                label.LinkClicked += (sender, e) =>
                {
                    attendees.Remove((Attendee)((Control)sender).Tag);
                    schedulingChanged = true;
                    LoadAttendees();
                    RefreshTitle();
                };
                controlDisplayContactContainer.Controls.Add(label);
            }
            controlDisplayContactContainer.ResumeLayout();
        }

        private void controlAttendeeTextBox_AttendeeAdded(object sender, AttendeeEventArgs e)
        {
            // Duplicates are found with List.Contains, so an attendee already in the list (by
            // Attendee equality) is ignored.
            if (attendees.Contains(e.Attendee))
                return;
            attendees.Add(e.Attendee);
            // The first attendee added to a task without an organizer makes the current user the
            // organizer. The user comes from the folder's account, or else the default local
            // account, if that is an ISchedulingAccount. If no primary address is found, organizer
            // stays null.
            if (organizer == null)
            {
                var account = folder?.Account as ISchedulingAccount ?? Program.AccountManager.DefaultLocalAccount as ISchedulingAccount;
                Uri address = account?.GetPrimaryUserAddress(folder);
                if (address != null)
                    organizer = new Attendee(account.UserDisplayName, address, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Chair),
                        new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false, Array.Empty<Uri>(), Array.Empty<Uri>(), account.SentByAddress, 0, DateTime.MinValue);
            }
            schedulingChanged = true;
            LoadAttendees();
            RefreshTitle();
        }

        /// <summary>A task of a read-only folder can only be read.</summary>
        private bool IsReadOnly => folder?.IsReadOnly ?? false;

        private void InitializeReadOnly()
        {
            bool editable = !IsReadOnly;
            // Every control in the main table except labels, the advanced link and the description
            // follows editability. The description is switched separately just after.
            foreach (Control control in tableLayoutPanel_Main.Controls)
                if (control != text_General_Description && control != linkLabel_AdvancedOptions && !(control is Label))
                    control.Enabled = editable;
            text_General_Description.Enabled = editable;
            stripButton_ActionButton.Visible = menuItem_Menu_File_Save.Visible = editable;
            // Delete appears only for a stored, editable task. Move and copy appear for any stored
            // task, even a read-only one.
            menuItem_Menu_Task_Delete.Visible = task?.Folder != null && editable;
            menuItem_Menu_Task_MoveToFolder.Visible = menuItem_Menu_Task_CopyToFolder.Visible = task?.Folder != null;
        }

        /// <summary>Shows the basic fields, or every field (Advanced).</summary>
        private void setFormMode(FormMode mode)
        {
            formMode = mode;
            bool advanced = mode == FormMode.Advanced;
            tableLayoutPanel_Main.SuspendLayout();
            // Only controls whose Tag is the string "advanced" are shown or hidden. In advanced
            // mode the description row takes 100% of the spare height, and in basic mode it
            // auto-sizes.
            foreach (Control control in tableLayoutPanel_Main.Controls)
                if (control.Tag as string == "advanced")
                    control.Visible = advanced;
            int row = tableLayoutPanel_Main.GetRow(text_General_Description);
            if (row >= 0 && row < tableLayoutPanel_Main.RowStyles.Count)
                tableLayoutPanel_Main.RowStyles[row] = advanced ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.AutoSize);
            linkLabel_AdvancedOptions.Visible = !advanced;
            tableLayoutPanel_Main.ResumeLayout();
            // The window's saved position and size are restored and saved only in advanced mode.
            realPosition1.RestoreState = realPosition1.SaveSize = advanced;
        }

        private void linkLabel_AdvancedOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            setFormMode(FormMode.Advanced);
            // The choice is stored in the settings.
            Program.Settings.TaskDetailShowInAdvancedMode = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The time zone in effect when the window opens is remembered as oldStartTimeZone.
            oldStartTimeZone = StartTimezone;
            MailClient.Utils.CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
            MailClient.Common.UI.SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;
            // Attendees, assignment, recurrence and the reminder switch to advanced mode before
            // taking focus. Location, description and notes focus in the current mode, and
            // anything else focuses the subject.
            switch (focusedItem)
            {
                case FocusedUIItem.Attendees:
                case FocusedUIItem.Assign:
                    setFormMode(FormMode.Advanced);
                    ActiveControl = controlAttendeeTextBox;
                    break;
                case FocusedUIItem.Location:
                    ActiveControl = text_General_Location;
                    break;
                case FocusedUIItem.Recurrence:
                    setFormMode(FormMode.Advanced);
                    ActiveControl = comboRecurrence;
                    break;
                case FocusedUIItem.Reminder:
                    setFormMode(FormMode.Advanced);
                    ActiveControl = date_General_ReminderDate;
                    break;
                case FocusedUIItem.Description:
                case FocusedUIItem.Notes:
                    ActiveControl = text_General_Description;
                    break;
                default:
                    ActiveControl = text_General_Subject;
                    break;
            }
            // A negative origMinWidth means not yet recorded, so the minimum width is captured
            // only on the first load.
            if (origMinWidth < 0)
                origMinWidth = MinimumSize.Width;
            Changed = false;
            RefreshTitle();
        }

        /// <summary>Categories chosen with the tag button show in the categories field (and are saved with the task).</summary>
        private void menuItem_Menu_Task_Tag_CategoriesChanged(object sender, EventArgs e)
        {
            // The tag menu changes the task's own categories, so the category field is re-read
            // from the task. A new task has no stored categories to read.
            if (task != null)
                combo_General_Category.SetSelectedItems(task.CategoryNames);
            anythingChanged = true;
            RefreshTitle();
        }

        private void field_Changed(object sender, EventArgs e)
        {
            anythingChanged = true;
            RefreshTitle();
        }

        private void date_General_StartDate_ValueChanged(object sender, EventArgs e)
        {
            if (changingStartTime)
                return;
            // The due date follows the start, keeping the time between them; a start set where there was none (the time
            // between them unknown, MinValue) keeps the due date, and the time between them is kept from then on.
            if (Start == DateTime.MinValue || Due == DateTime.MinValue || lastSuccessfulTimeDuration < TimeSpan.Zero)
                lastSuccessfulTimeDuration = Start != DateTime.MinValue && Due >= Start ? Due - Start : TimeSpan.MinValue;
            else
                Due = Start + lastSuccessfulTimeDuration;
            // The recurrence control always gets the new start, whether or not the due date moved.
            comboRecurrence.Start = Start;
            startEndChanged = true;
            RefreshTitle();
        }

        private void date_General_DueDate_ValueChanged(object sender, EventArgs e)
        {
            if (changingDueTime)
                return;
            // With no start, the gap becomes unknown. A due date before the start leaves the last
            // valid gap in place, so a later change of start still uses it.
            if (Start == DateTime.MinValue)
                lastSuccessfulTimeDuration = TimeSpan.MinValue;
            else if (Due >= Start)
                lastSuccessfulTimeDuration = Due - Start;
            startEndChanged = true;
            RefreshTitle();
        }

        /// <summary>A task set completed is done in full.</summary>
        private void combo_General_Status_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of −1 (nothing chosen) is skipped before Statuses is indexed. Choosing
            // Completed forces 100%, then the change is recorded as for any field.
            if (combo_General_Status.SelectedIndex >= 0 && Statuses[combo_General_Status.SelectedIndex] == ScheduleStatus.Completed)
                numeric_General_Percent.Value = 100;
            field_Changed(sender, e);
        }

        private void toolStripButton_BrowseFiles_Click(object sender, EventArgs e)
        {
            controlAttachments.ShowAddDialog();
        }

        private void RefreshTitle()
        {
            // Not before the window has kept the title its designer gives it.
            if (defaultTitle == null)
                return;
            // An empty subject shows the designer's default title. " *" marks unsaved edits only
            // when the task can be edited.
            string title = text_General_Subject.Text.Length > 0 ? text_General_Subject.Text : defaultTitle;
            Text = Changed && !IsReadOnly ? title + " *" : title;
        }

        /// <summary>Follows the folder: a task taken out of it meanwhile can no longer be saved.</summary>
        private void AttachFolderCallbacks()
        {
            // Detaching first keeps the handler from being attached twice or left on a previous
            // folder. Only a stored task's folder is watched.
            DetachFolderCallbacks();
            callbacksFolder = task?.Folder;
            if (callbacksFolder != null)
                callbacksFolder.EventItems.CollectionChanged += EventItems_CollectionChanged;
        }

        private void DetachFolderCallbacks()
        {
            if (callbacksFolder != null)
                callbacksFolder.EventItems.CollectionChanged -= EventItems_CollectionChanged;
            callbacksFolder = null;
        }

        private void EventItems_CollectionChanged(object sender, MailClient.Collections.NotifyCollectionChangedEventArgs<EventItem> e)
        {
            // This reacts only when the task is among the removed items and is no longer in the
            // folder, so a change that keeps it there does nothing. itemDeleted makes SaveTask and
            // the closing prompt skip saving. The notice is posted with BeginInvoke onto the
            // window's thread, which needs a created handle.
            if (task == null || e.OldItems == null || !e.OldItems.Contains(task) || callbacksFolder.EventItems.Contains(task))
                return;
            itemDeleted = true;
            if (IsHandleCreated)
                BeginInvoke(new Action(() =>
                {
                    stripButton_ActionButton.Visible = menuItem_Menu_File_Save.Visible = false;
                    MessageBox.Show(this, Resources.UI.ScheduleForms.ItemWasDeleted, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
        }

        /// <summary>Moves (or copies) the saved task to the folder; a new one is saved there.</summary>
        private void MoveOrCopyToFolder(Folder target, bool move)
        {
            if (target == null)
                return;
            // A task not yet stored is saved into the target by selecting it and calling SaveTask,
            // and the move or copy choice plays no part. The window stays open.
            if (task?.Folder == null)
            {
                stripButtonTaskFolders_Folder.SelectedFolder = target;
                SaveTask(false);
                return;
            }
            if (move)
            {
                // The subscription is dropped before the move, because removing the task from its
                // old folder would otherwise look like a deletion. It is attached again to the
                // target afterwards.
                DetachFolderCallbacks();
                task.Folder.EventItems.Move(task, target);
                folder = target;
                stripButtonTaskFolders_Folder.SelectedFolder = target;
                AttachFolderCallbacks();
                Program.MoveToFolderHistory.AddOrMoveToTop(FolderType.Task, target);
            }
            else
            {
                // The copy gets a fresh UID so it is a separate item. The window keeps editing the
                // original task.
                var copy = ScheduleComponent.CopyComponent(task.Component);
                copy.SetValue("UID", Guid.NewGuid().ToString());
                target.EventItems.Add(new TaskItem(copy));
                Program.CopyToFolderHistory.AddOrMoveToTop(FolderType.Task, target);
            }
        }

        private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
        {
            // Both snippet menus are rebuilt from the current snippet lists into the description
            // editor.
            ReloadDropDownButtonQuickText();
            ReloadDropDownButtonSignature();
        }

        private void Instance_CultureChanged(object sender, EventArgs e)
        {
            // The title is refreshed later on the window's own thread, and only once a handle
            // exists to post to.
            if (IsHandleCreated)
                BeginInvoke(new Action(RefreshTitle));
        }

        private void SystemEvents_LocaleChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(RefreshTitle));
        }

        private void ReloadDropDownButtonQuickText()
        {
            formEvent.ReloadSnippets(stripButton_QuickTexts, Program.Snippets?.SortedQuickTexts, text_General_Description);
        }

        private void ReloadDropDownButtonSignature()
        {
            formEvent.ReloadSnippets(stripButton_Signatures, Program.Snippets?.SortedSignatures, text_General_Description);
        }

        /// <summary>
        /// Saves the task: a new one is composed (TaskComposer) from the fields and put in the
        /// chosen folder; a stored one takes the fields. Then, with close, closes the window.
        /// </summary>
        private void SaveTask(bool close)
        {
            // A read-only or deleted task is never written, though a request to close is still
            // honoured.
            if (IsReadOnly || itemDeleted)
            {
                if (close)
                    Close();
                return;
            }
            // Attendee text still being typed is turned into attendees first, so it is saved too.
            if (controlAttendeeTextBox.Text.Length > 0)
                controlAttendeeTextBox.ConvertTextIntoAttendees();
            DateTime start = Start;
            DateTime due = Due;
            // The check applies only when both dates are set. On failure the window stays open and
            // nothing is saved.
            if (start != DateTime.MinValue && due != DateTime.MinValue && start > due)
            {
                MessageBox.Show(this, Resources.UI_base.TheEndDateYouEnteredOccurs, System.Windows.Forms.Application.ProductName ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Without a chosen folder, the default task folder is used. If there is none, the save
            // silently does nothing.
            Folder target = stripButtonTaskFolders_Folder.SelectedFolder ?? UIUtils.GetDefaultFolderTask();
            if (target == null)
                return;
            if (target.IsGhost)
            {
                MessageBox.Show(this, Resources.UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.ScheduleForms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The folder choice is reset to the window's folder if that is physical, or else
                // to the default task folder.
                stripButtonTaskFolders_Folder.SelectedFolder = folder != null && folder.IsPhysical ? folder : UIUtils.GetDefaultFolderTask();
                return;
            }
            // The recurrence fields are checked only when they were changed, and a failed check
            // cancels the save.
            if (comboRecurrence.Changed && !comboRecurrence.CheckRecurrenceFields(true))
                return;

            string innerHtml = text_General_Description.WebBrowser.Document.Html;
            string plain = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(innerHtml);
            // If the HTML equals its own plain text, it is kept as it is. Otherwise the editor's
            // cleaned HTML is saved. A folder without HTML support gets the plain text,
            // HTML-escaped.
            string description = innerHtml == plain ? innerHtml : text_General_Description.WebBrowser.GetCleanedDocumentHtml();
            if (!SupportsHtml)
                description = HtmlConversion.HtmlConversion.HtmlEscape(plain);
            // With nothing chosen (index −1), the status falls back to NeedsAction.
            ScheduleStatus status = Statuses[Math.Max(0, combo_General_Status.SelectedIndex)];
            var classification = check_Private.Checked ? new ScheduleClass(StandardScheduleClass.Confidential) : new ScheduleClass(StandardScheduleClass.Private);
            // Null entries among the chosen categories are dropped.
            var categories = combo_General_Category.AllSelectedItems.Where(c => c != null).ToList();

            try
            {
                if (task == null)
                {
                    // Empty dates stay MinValue in both the local and the UTC argument. A task
                    // saved as Completed gets the current UTC time as its completion time.
                    var composer = new TaskComposer(null, null, DateTime.UtcNow, start, start == DateTime.MinValue ? DateTime.MinValue : start.ToUniversalTime(), StartTimezone,
                        due, due == DateTime.MinValue ? DateTime.MinValue : due.ToUniversalTime(), DueTimezone, numeric_General_Percent.Value,
                        status == ScheduleStatus.Completed ? DateTime.UtcNow : DateTime.MinValue, status, text_General_Subject.Text, description,
                        text_General_Location.Text, null, Array.Empty<string>(), attendees, organizer?.DisplayName ?? string.Empty, null, classification,
                        ScheduleTransparency.Opaque, default, ReminderDateTimeUTC, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, controlAttachments.Attachments);
                    // Organizer fields are written only when the task has attendees.
                    if (organizer != null && attendees.Any())
                    {
                        composer.OrganizerAddress = organizer.AttendeeAddress;
                        composer.OrganizerDisplayName = organizer.DisplayName;
                        composer.OrganizerSentBy = organizer.SentBy;
                    }
                    foreach (var category in categories)
                        composer.CategoryNames.Add(category);
                    if (editRecurrence && comboRecurrence.Changed)
                        comboRecurrence.SaveRecurrenceRule(composer.Recurrence, StartTimezone);
                    var item = new TaskItem(composer);
                    target.EventItems.Add(item);
                    // From here on the window edits the stored item. It is registered in
                    // openedTaskForms and unregisters through form_FormClosed.
                    task = item;
                    folder = target;
                    openedTaskForms.Add(new KeyValuePair<TaskItem, formTask>(item, this));
                    FormClosed += form_FormClosed;
                }
                else
                {
                    // All field writes are bracketed by BeginUpdate and EndUpdate.
                    task.BeginUpdate();
                    task.Summary = text_General_Subject.Text;
                    task.Location = text_General_Location.Text;
                    task.StartTimeZone = StartTimezone;
                    task.EndTimeZone = DueTimezone;
                    task.Start = start;
                    task.Due = due;
                    task.Status = status;
                    task.ProgressPercentage = numeric_General_Percent.Value;
                    // An existing completion time is kept when the task stays completed. It is set
                    // to now on completing and cleared for any other status.
                    if (status == ScheduleStatus.Completed && task.Complete == DateTime.MinValue)
                        task.Complete = DateTime.UtcNow;
                    else if (status != ScheduleStatus.Completed)
                        task.Complete = DateTime.MinValue;
                    task.Class = classification;
                    // The description is written only when it differs.
                    if (task.Description != description)
                        task.Description = description;
                    // A reminder not changed keeps its state (dismissed, snoozed).
                    if (task.ReminderDueUTC == null ? ReminderDateTimeUTC != DateTime.MaxValue : ReminderDateTimeUTC.ToString("g") != task.ReminderDueUTC.Value.ToString("g"))
                        task.ReminderDateTimeUTC = ReminderDateTimeUTC;
                    // Attendees are rewritten only after the list was edited here. The organizer
                    // is cleared when no attendees remain.
                    if (schedulingChanged)
                    {
                        task.Attendees.Clear();
                        foreach (var attendee in attendees)
                            task.Attendees.Add(attendee);
                        task.OrganizerAddress = attendees.Any() ? organizer?.AttendeeAddress : null;
                        task.OrganizerDisplayName = attendees.Any() ? organizer?.DisplayName : null;
                    }
                    task.CategoryNames.Clear();
                    foreach (var category in categories)
                        task.CategoryNames.Add(category);
                    controlAttachments.SaveAttachments(task);
                    if (editRecurrence && comboRecurrence.Changed)
                        comboRecurrence.SaveRecurrenceRule(task.Recurrence, StartTimezone);
                    task.EndUpdate();
                    if (task.Folder != target)
                    {
                        DetachFolderCallbacks();
                        task.Folder.EventItems.Move(task, target);
                        folder = target;
                    }
                }
            }
            catch (Exception ex) when (ex is OperationException || ex is IOException)
            {
                // Only OperationException and IOException are caught. The window stays open with
                // its edits still marked unsaved and the callbacks as they were.
                MessageBox.Show(this, ex.Message, Resources.UI.Controls_base.ItemSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // After a successful save the window follows the task's folder, reapplies read-only
            // state, clears its edit state and raises ItemSaved before any close.
            AttachFolderCallbacks();
            InitializeReadOnly();
            Changed = false;
            RefreshTitle();
            ItemSaved?.Invoke(this, EventArgs.Empty);
            if (close)
                Close();
        }

        private void stripButton_ActionButton_Click(object sender, EventArgs e)
        {
            SaveTask(true);
        }

        private void menuItem_Menu_File_Save_Click(object sender, EventArgs e)
        {
            SaveTask(false);
        }

        /// <summary>Saves the stored task as an iCalendar file.</summary>
        private void menuItem_Menu_File_SaveAs_Click(object sender, EventArgs e)
        {
            // A new task is saved first. If that save fails or is refused, task is still null and
            // nothing is exported.
            if (task == null)
                SaveTask(false);
            if (task == null)
                return;
            // The file name comes from the summary, or the default title when the summary is
            // empty. Every character invalid in a file name becomes '_'.
            using (var dialog = new SaveFileDialog { Filter = "iCalendar (*.ics)|*.ics", FileName = string.Concat((task.Summary.Length > 0 ? task.Summary : defaultTitle).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".ics" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, task.ToCalendarText());
            }
        }

        private void menuItem_Menu_Task_ShowAsIcal_Click(object sender, EventArgs e)
        {
            if (task == null)
                return;
            // The temporary file is named after the task's UID, so showing the same task again
            // overwrites it.
            string fileName = Path.Combine(Path.GetTempPath(), task.Uid + ".ics");
            File.WriteAllText(fileName, task.ToCalendarText());
            UIUtils.OpenFileInDefaultApp(fileName);
        }

        private void menuItem_Menu_Task_Delete_Click(object sender, EventArgs e)
        {
            if (task?.Folder == null)
                return;
            // The subscription is dropped before removal so the window's own delete does not
            // trigger the deleted notice. Clearing Changed stops the close from asking to save.
            DetachFolderCallbacks();
            task.Folder.EventItems.Remove(task);
            Changed = false;
            Close();
        }

        /// <summary>Files dropped on the window become attachments.</summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Only file drops get the Copy effect, and a read-only task accepts none. Dropped data
            // goes to the attachment control.
            if (!IsReadOnly && drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                drgevent.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (!IsReadOnly)
                controlAttachments.PasteFromDataObject(drgevent.Data);
        }

        /// <summary>Unsaved changes are offered to be saved before the window closes.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close started by the user, on an editable task with unsaved edits that still
            // exists, asks first. Yes saves and cancels the close if the window is still changed,
            // for example after a validation error. No closes without saving, and Cancel keeps the
            // window open.
            if (e.CloseReason == CloseReason.UserClosing && Changed && !IsReadOnly && !itemDeleted)
            {
                switch (MessageBox.Show(this, Resources.UI.ScheduleForms.DoYouWantToSaveChanges, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        SaveTask(false);
                        e.Cancel = Changed;
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            base.OnFormClosing(e);
        }
    }
}
