/*
 * Holds the event window's state and actions: it fills the controls from an event, tracks unsaved
 * edits through the Changed flags that put a star in the title, keeps start, end and time zones
 * consistent, shows or hides rows by display mode, account and online-meeting mode, and saves,
 * exports, moves, copies or deletes the event. While loading, changingStartTime and
 * changingEndTime are set so the pickers' value-changed handlers neither move the end nor count as
 * edits. A subscription to the event's folder marks the event deleted and, through BeginInvoke,
 * turns the window read-only. Saving hands a callback to SaveDataToEventWithDescription, which
 * registers a newly saved event and follows its folder. Closing with unsaved edits asks whether to
 * save them first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Protocols.Gdata;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Schedule.TimeZone;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.UI.Controls.TextBox;
using MailClient.UI.Schedule;
using MailClient.VObject;
using MessageBox = MailClient.Common.UI.MessageBox;
using SwfDateTimePicker = System.Windows.Forms.DateTimePicker;
using UnsupportedFields = MailClient.Schedule.Event.UnsupportedFields;

namespace MailClient.UI.Forms
{
    /// <summary>The event window's members its first part calls: fields, loading, layout, saving.</summary>
    public partial class formEvent
    {
        /// <summary>The windows open on stored events, one per event.</summary>
        private static readonly List<KeyValuePair<EventItem, Form>> openedEventForms = new List<KeyValuePair<EventItem, Form>>();

        /// <summary>The description was edited since it was loaded.</summary>
        private bool DescriptionChanged { get; set; }

        /// <summary>Something was changed since the event was loaded or saved (the repeat choice included).</summary>
        private bool Changed
        {
            // The recurrence combo keeps its own flag, so a changed repeat choice counts as a
            // change without any handler here. DescriptionChanged is not part of the getter;
            // text_General_Description_Modified sets Changed as well.
            get => anythingChanged || schedulingChanged || comboRecurrence.Changed;
            set
            {
                anythingChanged = value;
                // Only clearing reaches the other flags: setting false also drops
                // schedulingChanged, the recurrence flag and DescriptionChanged, while setting
                // true leaves them as they are.
                if (!value)
                {
                    schedulingChanged = false;
                    comboRecurrence.Changed = false;
                    DescriptionChanged = false;
                }
                // Every assignment refreshes the title, so the star always follows the flag.
                RefreshTitle();
            }
        }

        /// <summary>The people or the organizer changed: invitations are due.</summary>
        private bool SchedulingChanged
        {
            get => schedulingChanged;
            set
            {
                schedulingChanged = value;
                // The title is refreshed because Changed includes schedulingChanged.
                RefreshTitle();
            }
        }

        /// <summary>The start shown (date and time); DateTimePicker.MinimumDateTime while the date is empty.</summary>
        private DateTime Start
        {
            get => GetDateTime(date_General_StartDate, date_General_StartTime);
            set
            {
                SetDateTime(date_General_StartDate, date_General_StartTime, value);
                // The recurrence combo is given the same start so it stays in step with the
                // pickers; the End setter has no such step.
                comboRecurrence.Start = value;
            }
        }

        /// <summary>The end shown (date and time); DateTimePicker.MinimumDateTime while the date is empty.</summary>
        private DateTime End
        {
            get => GetDateTime(date_General_EndDate, date_General_EndTime);
            set => SetDateTime(date_General_EndDate, date_General_EndTime, value);
        }

        /// <summary>The start's time zone: none (Floating) for an all-day event.</summary>
        private TimeZoneInfo StartTimezone => check_General_AllDay.Checked ? TimeZoneConvert.Floating : comboBoxTimeZone_StartTimezone.SelectedTimeZone;

        /// <summary>The end's time zone: the start's unless another was added; none (Floating) for an all-day event.</summary>
        private TimeZoneInfo EndTimezone => check_General_AllDay.Checked ? TimeZoneConvert.Floating
            : comboBoxTimeZone_EndTimezone.Visible ? comboBoxTimeZone_EndTimezone.SelectedTimeZone : comboBoxTimeZone_StartTimezone.SelectedTimeZone;

        /// <summary>
        /// A date with an empty time gives that date at 00:00. An empty date gives
        /// SwfDateTimePicker.MinimumDateTime, which the callers compare against as the marker for
        /// no date.
        /// </summary>
        private static DateTime GetDateTime(MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date, MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker time)
        {
            if (date.NullableValue == null)
                return SwfDateTimePicker.MinimumDateTime;
            return date.NullableValue.Value.Date + (time.NullableValue?.TimeOfDay ?? TimeSpan.Zero);
        }

        private static void SetDateTime(MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date, MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker time, DateTime value)
        {
            // Values at or below the picker minimum, or DateTime.MaxValue, empty both pickers, so
            // the marker round-trips: Start = MinimumDateTime, then reading Start gives
            // MinimumDateTime again.
            if (value <= SwfDateTimePicker.MinimumDateTime || value == DateTime.MaxValue)
            {
                date.NullableValue = time.NullableValue = null;
                return;
            }
            date.NullableValue = value.Date;
            // The time picker gets the whole value; GetDateTime reads only its TimeOfDay.
            time.NullableValue = value;
        }

        /// <summary>Fills the window from the event.</summary>
        private void LoadDataFromEvent(IEvent evnt)
        {
            // These flags make date_General_Start_ValueChanged, date_General_End_ValueChanged and
            // the all-day handler skip their work, so loading neither moves the end nor marks the
            // window changed.
            changingStartTime = changingEndTime = true;
            text_General_Summary.Text = evnt.Summary;
            selectableLabel_ReadOnly_Summary.Text = evnt.Summary;
            text_General_Location.Text = evnt.Location;
            selectableLabel_ReadOnly_Location.Text = evnt.Location;
            // The all-day box is set before the time zones and times, because StartTimezone and
            // EndTimezone read it.
            check_General_AllDay.Checked = evnt.IsAllDay();
            if (!evnt.IsAllDay())
            {
                comboBoxTimeZone_StartTimezone.SelectedTimeZone = evnt.StartTimeZone;
                comboBoxTimeZone_EndTimezone.SelectedTimeZone = evnt.EndTimeZone;
                // The end zone combo is shown only when it differs from the start's; while hidden,
                // EndTimezone falls back to the start's zone.
                if (evnt.EndTimeZone.Id != evnt.StartTimeZone.Id)
                    comboBoxTimeZone_EndTimezone.Visible = true;
            }
            // DateTime.MinValue stands for no start and becomes the picker minimum, which
            // SetDateTime turns into empty pickers.
            Start = evnt.Start == DateTime.MinValue ? SwfDateTimePicker.MinimumDateTime : evnt.Start;
            End = evnt.End == DateTime.MinValue ? SwfDateTimePicker.MinimumDateTime : evnt.End;
            // Kept so that moving the start keeps this length; for example 09:00 to 10:30 gives
            // 1:30. When a date is empty the value is not meaningful, and the start handler uses
            // it only when it is not negative.
            lastSuccessfulTimeDuration = End - Start;
            // The "f" format is the current culture's long date with short time; a missing date
            // shows as empty text.
            selectableLabel_ReadOnly_Start.Text = evnt.Start == DateTime.MinValue ? string.Empty : evnt.Start.ToString("f");
            selectableLabel_ReadOnly_End.Text = evnt.End == DateTime.MinValue ? string.Empty : evnt.End.ToString("f");
            changingStartTime = changingEndTime = false;

            combo_General_Reminder.SelectedAdvance = evnt.ReminderAdvance;
            // The recurrence combo gets the event's raw start before its rule is loaded.
            comboRecurrence.Start = evnt.Start;
            comboRecurrence.LoadRecurrenceRule(evnt.Recurrence);
            // The Show as index is the transparency's numeric value; ShowAsIndexToTransparency
            // does the reverse cast.
            combo_General_ShowAs.SelectedIndex = (int)evnt.Transparency;
            // The Private box stands for the Confidential class, not for Private.
            check_General_Private.Checked = evnt.Class.Value == StandardScheduleClass.Confidential;
            // Google visibility index: Public 0, Private 1, Confidential 2; any other class also
            // gives 0.
            combo_Google_Visibility.SelectedIndex = evnt.Class.Value == StandardScheduleClass.Public ? 0 : evnt.Class.Value == StandardScheduleClass.Private ? 1 : evnt.Class.Value == StandardScheduleClass.Confidential ? 2 : 0;
            combo_General_Category.SetSelectedItems(evnt.CategoryNames);
            menuItem_Menu_Event_Tag.SetSource(evnt, ItemType.Event, null);

            // ToList gives the window its own list, so adding or removing participants here leaves
            // the event's collection alone until saved.
            attendees = evnt.Attendees.ToList();
            // The window's attendee, when set and not in the event's list, is added so it shows
            // among the participants.
            if (attendee != null && !attendees.Contains(attendee))
                attendees.Add(attendee);
            // The organizer is rebuilt as an accepted individual in the Chair role; with no
            // organizer address it is null, and adding an attendee later calls SetNewOrganizer.
            organizer = evnt.OrganizerAddress == null ? null
                : new Attendee(evnt.OrganizerDisplayName, evnt.OrganizerAddress, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Chair),
                    new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false, Array.Empty<Uri>(), Array.Empty<Uri>(), evnt.OrganizerSentBy, 0, DateTime.MinValue);
            // The participation combo shows the window attendee's own status.
            if (attendee != null)
                combo_ReadOnly_ParticipationStatus.Status = attendee.PartStatus.PartStatus;
            LoadAttendees();

            LinkLabelOnlineMeeting.Text = evnt.OnlineMeetingUrl ?? string.Empty;
            controlAttachments.LoadAttachments(evnt);
            // Kept for the editor's browser, which loads it again once it is made.
            descriptionToLoad = evnt.Description;
            // A description that has its own <style> block is loaded with CssAppendType.Overwrite,
            // any other with AppendAll.
            text_General_Description.LoadDocument(descriptionToLoad, descriptionToLoad.Contains("<style>")
                ? MailClient.UI.Controls.controlMessageEditor.CssAppendType.Overwrite
                : MailClient.UI.Controls.controlMessageEditor.CssAppendType.AppendAll, true);
            RefreshTitle();
        }

        /// <summary>Shows the attendees, each with a button taking it out (when the user may change them).</summary>
        private void LoadAttendees()
        {
            // All labels are rebuilt on each call, so the click handlers of earlier labels go away
            // with them.
            controlDisplayContactContainer.SuspendLayout();
            controlDisplayContactContainer.Controls.Clear();
            foreach (var item in attendees)
            {
                // The text reads as the attendee followed by its status in brackets, such as "name
                // (Accepted)"; Tag holds the attendee so the handler removes exactly that one.
                var label = new LinkLabel { AutoSize = true, Text = item.ToString() + " (" + item.PartStatus.PartStatus + ")", Tag = item };
                if (displayMode == DisplayMode.Full)
                {
                    // Only Full mode gets a click handler; in the other modes the labels do
                    // nothing when clicked.
                    label.LinkClicked += (sender, e) =>
                    {
                        attendees.Remove((Attendee)((Control)sender).Tag);
                        SchedulingChanged = true;
                        // Rebuilding from inside the handler also replaces the clicked label.
                        LoadAttendees();
                    };
                }
                controlDisplayContactContainer.Controls.Add(label);
            }
            controlDisplayContactContainer.ResumeLayout();
        }

        private void controlAttendeeTextBox_AttendeeAdded(object sender, AttendeeEventArgs e)
        {
            // Duplicates are ignored; Contains uses the attendee's equality.
            if (attendees.Contains(e.Attendee))
                return;
            attendees.Add(e.Attendee);
            // The first attendee added to an event without an organizer makes the user the
            // organizer; this can still leave it null when no address is found.
            if (organizer == null)
                SetNewOrganizer();
            SchedulingChanged = true;
            LoadAttendees();
        }

        /// <summary>Makes the user (as the account of the chosen folder knows the user) the organizer.</summary>
        private void SetNewOrganizer()
        {
            // The account comes from the selected folder, else the window's folder; when that is
            // missing or not an ISchedulingAccount, the default local account is tried.
            var account = (stripButtonEventFolders_Folder.SelectedFolder ?? folder)?.Account as ISchedulingAccount
                ?? Program.AccountManager.DefaultLocalAccount as ISchedulingAccount;
            Uri address = account?.GetPrimaryUserAddress(stripButtonEventFolders_Folder.SelectedFolder ?? folder);
            // Without an address no organizer is set, so the next attendee added tries again.
            organizer = address == null ? null
                : new Attendee(account.UserDisplayName, address, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Chair),
                    new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false, Array.Empty<Uri>(), Array.Empty<Uri>(), account.SentByAddress, 0, DateTime.MinValue);
        }

        /// <summary>Lets the user change what the display mode allows.</summary>
        private void InitializeDisplayMode()
        {
            // Modes other than Full and Attendee, such as ReadOnly, get both flags false.
            bool full = displayMode == DisplayMode.Full;
            bool attendeeMode = displayMode == DisplayMode.Attendee;
            text_General_Summary.Visible = full;
            selectableLabel_ReadOnly_Summary.Visible = !full;
            text_General_Location.Visible = full;
            // The read-only location label is hidden when the location is empty.
            selectableLabel_ReadOnly_Location.Visible = !full && text_General_Location.Text.Length > 0;
            foreach (Control control in new Control[] { date_General_StartDate, date_General_StartTime, date_General_EndDate, date_General_EndTime, check_General_AllDay, comboBoxTimeZone_StartTimezone, comboBoxTimeZone_EndTimezone, comboRecurrence })
                control.Enabled = full || attendeeMode && evnt?.Type != RecurringItemType.Occurrence && control != comboRecurrence;
            // This overrides the loop for the recurrence combo: it needs Full mode and
            // editRecurrence.
            comboRecurrence.Enabled = full && editRecurrence;
            // The add-time-zone link is offered only while the start zone combo is hidden.
            linkLabel_AddTimeZone.Visible = full && !comboBoxTimeZone_StartTimezone.Visible;
            controlAttendeeTextBox.Visible = stripButton_Schedule.Visible = full;
            label_ReadOnly_PartStat.Visible = combo_ReadOnly_ParticipationStatus.Visible = attendeeMode;
            foreach (Control control in new Control[] { combo_General_Reminder, combo_General_ShowAs, check_General_Private, combo_General_Category, combo_Google_Visibility })
                control.Enabled = full || attendeeMode;
            toolStripButton_BrowseFiles.Visible = stripButton_Attachment.Visible = full;
            text_General_Description.Enabled = full;
            text_General_Description.ToolbarVisible = full;
            // Saving is hidden only in ReadOnly mode; Attendee mode can still save its own
            // choices.
            stripButton_ActionButton.Visible = menuItem_Menu_File_Save.Visible = displayMode != DisplayMode.ReadOnly;
            // Delete needs a stored event and a folder that is not read-only; a null folder counts
            // as writable.
            menuItem_Menu_Event_Delete.Visible = evnt?.Folder != null && !(folder?.IsReadOnly ?? false);
            menuItem_Menu_Event_MoveToFolder.Visible = menuItem_Menu_Event_CopyToFolder.Visible = evnt?.Folder != null;
            stripButtonEventFolders_Folder.Enabled = displayMode != DisplayMode.ReadOnly;
            // Attendees are rebuilt because whether their labels can be clicked depends on the
            // mode.
            LoadAttendees();
        }

        /// <summary>Shows the rows the event needs: its participants, time zones, online meeting, the Google visibility.</summary>
        private void refreshLayout()
        {
            tableLayout_Main.SuspendLayout();
            // The participants row shows when there are attendees or when the user can add them.
            bool hasPeople = attendees.Any() || displayMode == DisplayMode.Full;
            label_Participants.Visible = tableLayout_Participants.Visible = hasPeople;
            // A Google account is recognized by the selected folder's account type.
            bool google = stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount;
            label_Google_Visibility.Visible = combo_Google_Visibility.Visible = google && formMode == FormMode.Advanced;
            check_General_Private.Visible = !google;
            // Once shown, the start zone combo stays shown; otherwise it appears only when the
            // zone differs from the local one, and never for an all-day event. An event in a
            // foreign zone thus shows it on load.
            comboBoxTimeZone_StartTimezone.Visible = !check_General_AllDay.Checked && (comboBoxTimeZone_StartTimezone.Visible || comboBoxTimeZone_StartTimezone.SelectedTimeZone.Id != TimeZoneInfo.Local.Id);
            // The end zone combo is never shown without the start zone combo.
            comboBoxTimeZone_EndTimezone.Visible = comboBoxTimeZone_EndTimezone.Visible && comboBoxTimeZone_StartTimezone.Visible;
            date_General_StartTime.Visible = date_General_EndTime.Visible = !check_General_AllDay.Checked;
            linkLabel_AddTimeZone.Visible = displayMode == DisplayMode.Full && !check_General_AllDay.Checked && !comboBoxTimeZone_StartTimezone.Visible;
            // The online row shows in Online mode or when the event already is an online meeting.
            bool online = formOnlineMeetingMode == OnlineMeetingMode.Online || (evnt?.IsOnlineMeeting ?? false);
            label_OnlineMeeting.Visible = tableLayoutOnlineMeeting.Visible = online;
            LinkLabelOnlineMeeting.Visible = LinkLabelOnlineMeeting.Text.Length > 0;
            stripButton_JoinOnlineMeeting.Visibility = LinkLabelOnlineMeeting.Text.Length > 0 ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Always : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Never;
            tableLayout_Main.ResumeLayout();
        }

        /// <summary>Makes the window at least as wide as its fields.</summary>
        private void setFormSize()
        {
            // The first call records the designer's minimum width; a negative origMinWidth means
            // it is not recorded yet.
            if (origMinWidth < 0)
                origMinWidth = MinimumSize.Width;
            // Width - ClientSize.Width is the window frame. For example, a preferred table width
            // of 600 and a frame of 16 give 616, and the result is never below the original
            // minimum.
            int width = Math.Max(origMinWidth, tableLayout_Main.GetPreferredSize(Size.Empty).Width + (Width - ClientSize.Width));
            // The minimum width never exceeds the screen's working area, so the window still fits.
            MinimumSize = new Size(Math.Min(width, Screen.FromControl(this).WorkingArea.Width), MinimumSize.Height);
        }

        /// <summary>Shows the meeting kind buttons and the services that can make an online meeting.</summary>
        private void SetOnlineMeetingFormMode()
        {
            // In ReadOnly online mode both kind buttons are hidden.
            bool canChoose = formOnlineMeetingMode != OnlineMeetingMode.ReadOnly;
            var visibility = canChoose ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Always : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Never;
            stripButton_StandardEvent.Visibility = stripButton_OnlineMeeting.Visibility = visibility;
            stripButton_StandardEvent.Checked = formOnlineMeetingMode == OnlineMeetingMode.StandardEvent;
            stripButton_OnlineMeeting.Checked = formOnlineMeetingMode == OnlineMeetingMode.Online;
            stripButton_OnlineMeetingProperties.Visibility = formOnlineMeetingMode == OnlineMeetingMode.Online ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Always : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Never;
            // The provider list is rebuilt on every call with the first entry selected; a change
            // to the providers collection calls this again through BeginInvoke.
            comboBox_OnlineMeetingProviders.Items.Clear();
            foreach (var provider in CommonOperations.GetOnlineMeetingProvidersForFolder(stripButtonEventFolders_Folder.SelectedFolder ?? folder))
                comboBox_OnlineMeetingProviders.Items.Add(provider.OnlineMeetingProviderNameWithUsername);
            if (comboBox_OnlineMeetingProviders.Items.Count > 0)
                comboBox_OnlineMeetingProviders.SelectedIndex = 0;
            comboBox_OnlineMeetingProviders.Visible = formOnlineMeetingMode == OnlineMeetingMode.Online;
            // The online row's visibility depends on the mode just set.
            refreshLayout();
        }

        private void stripButton_StandardEvent_Click(object sender, EventArgs e)
        {
            formOnlineMeetingMode = OnlineMeetingMode.StandardEvent;
            SetOnlineMeetingFormMode();
        }

        private void stripButton_OnlineMeeting_Click(object sender, EventArgs e)
        {
            // Without a service that can make the meeting, the online meetings page opens instead.
            if (!CommonOperations.GetOnlineMeetingProvidersForFolder(stripButtonEventFolders_Folder.SelectedFolder ?? folder).Any())
            {
                UIUtils.OpenOnlineMeetingProvidersSettings(true);
                // Checked again after the settings call returns; when no service was added, the
                // mode stays as it was.
                if (!CommonOperations.GetOnlineMeetingProvidersForFolder(stripButtonEventFolders_Folder.SelectedFolder ?? folder).Any())
                    return;
            }
            formOnlineMeetingMode = OnlineMeetingMode.Online;
            SetOnlineMeetingFormMode();
        }

        private void stripButton_JoinOnlineMeeting_Click(object sender, EventArgs e)
        {
            // Without a link the button does nothing.
            if (LinkLabelOnlineMeeting.Text.Length > 0)
                UIUtils.OpenUrl(LinkLabelOnlineMeeting.Text);
        }

        /// <summary>
        /// Gives a new online meeting's event its meeting. The program signs in to no meeting
        /// service (they are outside services), so a meeting asked for can't be made: the user is
        /// told, and the event is not saved.
        /// </summary>
        private bool ScheduleOnlineMeeting(EventItem item, Folder targetFolder)
        {
            // True lets the save go on; only Online mode with an event that is not yet an online
            // meeting stops it.
            if (formOnlineMeetingMode != OnlineMeetingMode.Online || item.IsOnlineMeeting)
                return true;
            MessageBox.Show(this, Resources.UI.ScheduleForms.OnlineMeetingCannotBeCreated, Resources.UI.ScheduleForms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>The busy state of the Show as choice: free, tentative, busy, out of office.</summary>
        private static ScheduleTransparency ShowAsIndexToTransparency(int index)
        {
            // A negative index (nothing chosen) gives Opaque; other indexes are cast directly, the
            // reverse of the loading cast.
            return index < 0 ? ScheduleTransparency.Opaque : (ScheduleTransparency)index;
        }

        /// <summary>Names the attachments row with their count.</summary>
        private void SetAttachmentsLabel(bool refreshLayoutToo)
        {
            int count = controlAttachments.Attachments.Count();
            // With three attachments the label reads the resource text followed by " (3)"; with
            // none, the plain text.
            label_Attachments.Text = count == 0 ? Resources.UI.ScheduleForms.Attachments : Resources.UI.ScheduleForms.Attachments + " (" + count + ")";
            if (refreshLayoutToo)
                refreshLayout();
        }

        private void controlAttachments_ItemsChanged(object sender, EventArgs e)
        {
            // False: the layout is not refreshed on each change to the attachments.
            SetAttachmentsLabel(false);
            Changed = true;
        }

        private void toolStripButton_BrowseFiles_Click(object sender, EventArgs e)
        {
            controlAttachments.ShowAddDialog();
        }

        /// <summary>An event deleted meanwhile (or whose folder is) can no longer be saved: the window shows it read-only.</summary>
        private void CheckItemValidity()
        {
            // Runs at most once per deletion: after the switch to ReadOnly, later calls return
            // early, so the message shows once.
            if (!itemDeleted || displayMode == DisplayMode.ReadOnly)
                return;
            displayMode = DisplayMode.ReadOnly;
            // Control states are applied again for ReadOnly.
            InitializeDisplayMode();
            MessageBox.Show(this, Resources.UI.ScheduleForms.ItemWasDeleted, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Hides what the folder's account can't keep.</summary>
        private void CheckUnsupportedFields()
        {
            bool categories = !UnsupportedFields.HasFlag(UnsupportedFields.Categories);
            label_Category.Visible = combo_General_Category.Visible = categories && formMode == FormMode.Advanced;
            bool files = !UnsupportedFields.HasFlag(UnsupportedFields.Attachments);
            label_Attachments.Visible = controlAttachments.Visible = files;
            // The browse and attach buttons also need Full mode; InitializeDisplayMode sets them
            // from the mode alone, so whichever runs last decides.
            toolStripButton_BrowseFiles.Visible = stripButton_Attachment.Visible = files && displayMode == DisplayMode.Full;
        }

        /// <summary>Follows the folder: an event taken out of it meanwhile marks the window's event deleted.</summary>
        private void AttachFolderCallbacks()
        {
            // Detaching first means repeated calls never subscribe twice.
            DetachFolderCallbacks();
            // Follows the event's own folder, not the folder chosen in the button.
            callbackFolder = evnt?.Folder;
            if (callbackFolder != null)
                callbackFolder.EventItems.CollectionChanged += EventItems_CollectionChanged;
        }

        private void DetachFolderCallbacks()
        {
            if (callbackFolder != null)
                callbackFolder.EventItems.CollectionChanged -= EventItems_CollectionChanged;
            // Cleared so a second detach does nothing.
            callbackFolder = null;
        }

        private void EventItems_CollectionChanged(object sender, MailClient.Collections.NotifyCollectionChangedEventArgs<EventItem> e)
        {
            // Only a removal of this event counts, and only when the folder no longer contains it;
            // a change that leaves it in place is ignored.
            if (evnt == null || e.OldItems == null || !e.OldItems.Contains(evnt) || callbackFolder.EventItems.Contains(evnt))
                return;
            itemDeleted = true;
            // BeginInvoke needs a window handle and runs the check later on the window's thread;
            // without a handle only the flag is set, and OnFormClosing then skips its save prompt.
            if (IsHandleCreated)
                BeginInvoke(new Action(CheckItemValidity));
        }

        /// <summary>Moves (or copies) the saved event to the folder; a new one is saved there.</summary>
        private void MoveOrCopyToFolder(Folder target, bool move)
        {
            if (target == null)
                return;
            // An event not yet stored is simply saved into the target, whether moving or copying.
            if (evnt?.Folder == null)
            {
                stripButtonEventFolders_Folder.SelectedFolder = target;
                SaveEvent(false);
                return;
            }
            if (move)
            {
                // Detaching before the move keeps the removal from the old folder from being taken
                // as a deletion.
                DetachFolderCallbacks();
                evnt.Folder.EventItems.Move(evnt, target);
                folder = target;
                stripButtonEventFolders_Folder.SelectedFolder = target;
                // The window now follows the target folder.
                AttachFolderCallbacks();
                Program.MoveToFolderHistory.AddOrMoveToTop(FolderType.Event, target);
            }
            else
            {
                // The copy gets a new UID so it becomes a separate event and not a second entry
                // for the same one.
                var copy = ScheduleComponent.CopyComponent(evnt.Component);
                copy.SetValue("UID", Guid.NewGuid().ToString());
                target.EventItems.Add(new EventItem(copy));
                Program.CopyToFolderHistory.AddOrMoveToTop(FolderType.Event, target);
            }
        }

        private void stripButtonEventFolders_Folder_SelectedFolderChanged(object sender, EventArgs e)
        {
            // The recurrence combo is told the account of the chosen folder.
            comboRecurrence.Account = stripButtonEventFolders_Folder.SelectedFolder?.Account;
            // Layout and hidden fields are updated only once the window has a handle.
            if (IsHandleCreated)
            {
                refreshLayout();
                CheckUnsupportedFields();
            }
        }

        private void text_General_Summary_TextChanged(object sender, EventArgs e)
        {
            Changed = true;
        }

        /// <summary>Categories chosen with the tag button show in the categories field (and are saved with the event).</summary>
        private void menuItem_Menu_Event_Tag_CategoriesChanged(object sender, EventArgs e)
        {
            // The categories are read back from the event, which the tag menu has changed.
            if (evnt != null)
                combo_General_Category.SetSelectedItems(evnt.CategoryNames);
            Changed = true;
        }

        private void field_Changed(object sender, EventArgs e)
        {
            // Sets the backing field directly; the effect is the same as Changed = true.
            anythingChanged = true;
            RefreshTitle();
        }

        private void text_General_Description_Modified(object sender, EventArgs e)
        {
            // DescriptionChanged is set first; setting Changed true does not clear it.
            DescriptionChanged = true;
            Changed = true;
        }

        /// <summary>The window's title: the event's, with a star while it has unsaved changes.</summary>
        private void RefreshTitle()
        {
            // Not before the window has kept the title its designer gives it.
            if (defaultTitle == null)
                return;
            // With an empty summary, the designer's title is used.
            string title = text_General_Summary.Text.Length > 0 ? text_General_Summary.Text : defaultTitle;
            // The star shows only when the window can save.
            Text = Changed && displayMode != DisplayMode.ReadOnly ? title + " *" : title;
        }

        private void date_General_Start_ValueChanged(object sender, EventArgs e)
        {
            // Changes made by code are skipped.
            if (changingStartTime)
                return;
            // The end follows the start, keeping the length the event had.
            changingEndTime = true;
            // For example, with 09:00 to 10:30 and the start moved to 11:00, the end becomes
            // 12:30. Nothing moves while the start is empty or the length is negative.
            if (Start != SwfDateTimePicker.MinimumDateTime && lastSuccessfulTimeDuration >= TimeSpan.Zero)
                End = Start + lastSuccessfulTimeDuration;
            // Cleared so the user's own end edits are handled again.
            changingEndTime = false;
            comboRecurrence.Start = Start;
            Changed = true;
        }

        private void date_General_End_ValueChanged(object sender, EventArgs e)
        {
            if (changingEndTime)
                return;
            // The length is updated only when the end is not before the start, so an end set
            // earlier than the start keeps the last valid length for later start changes.
            if (End >= Start)
                lastSuccessfulTimeDuration = End - Start;
            Changed = true;
        }

        /// <summary>An all-day event runs from the work day's start to its end.</summary>
        private void check_General_AllDay_CheckedChanged(object sender, EventArgs e)
        {
            // Only a user's tick with a start set resets the times.
            if (!changingStartTime && check_General_AllDay.Checked && Start != SwfDateTimePicker.MinimumDateTime)
            {
                changingStartTime = changingEndTime = true;
                // The end keeps its own day, or takes the start's when empty. For example, a start
                // on one day at 14:00 and an end the next day at 10:00 become the first day at
                // workDayStart and the next day at workDayEnd.
                DateTime endDay = End != SwfDateTimePicker.MinimumDateTime ? End.Date : Start.Date;
                Start = Start.Date + workDayStart;
                End = endDay + workDayEnd;
                lastSuccessfulTimeDuration = End - Start;
                changingStartTime = changingEndTime = false;
            }
            // While loading, ticking the box does not count as a change.
            if (!changingStartTime)
                Changed = true;
            if (IsHandleCreated)
                refreshLayout();
        }

        private void linkLabel_AddTimeZone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The end zone starts equal to the start zone, so the times mean the same until the
            // user picks another zone.
            comboBoxTimeZone_StartTimezone.Visible = true;
            comboBoxTimeZone_EndTimezone.SelectedTimeZone = comboBoxTimeZone_StartTimezone.SelectedTimeZone;
            comboBoxTimeZone_EndTimezone.Visible = true;
            refreshLayout();
        }

        private void linkLabel_AdvancedOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The setting is stored so later event windows open in advanced mode.
            setFormMode(FormMode.Advanced);
            Program.Settings.EventDetailShowInAdvancedMode = true;
            refreshLayout();
            CheckUnsupportedFields();
            setFormSize();
        }

        private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
        {
            // Both snippet menus are rebuilt when the settings change.
            ReloadDropDownButtonQuickText();
            ReloadDropDownButtonSignature();
        }

        private void OnlineMeetingProviders_CollectionChanged(object sender, MailClient.Collections.NotifyCollectionChangedEventArgs<MailClient.Accounts.OnlineMeeting.IOnlineMeetingAccountConfiguration> e)
        {
            // BeginInvoke runs the rebuild on the window's thread, and only once it has a handle.
            if (IsHandleCreated)
                BeginInvoke(new Action(SetOnlineMeetingFormMode));
        }

        private void Instance_CultureChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(refreshLayout));
        }

        private void SystemEvents_LocaleChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(refreshLayout));
        }

        /// <summary>Lists the quick texts on their button; one chosen goes into the description.</summary>
        private void ReloadDropDownButtonQuickText()
        {
            // Program.Snippets may be null; ReloadSnippets treats that as no snippets.
            ReloadSnippets(stripButton_QuickTexts, Program.Snippets?.SortedQuickTexts, text_General_Description);
        }

        /// <summary>Lists the signatures on their button; one chosen goes into the description.</summary>
        private void ReloadDropDownButtonSignature()
        {
            ReloadSnippets(stripButton_Signatures, Program.Snippets?.SortedSignatures, text_General_Description);
        }

        /// <summary>Lists the snippets on the button; one chosen goes into the description (of the event or task window).</summary>
        internal static void ReloadSnippets(Common.UI.Controls.ControlToolStrip.ControlToolStripButton button, IEnumerable<MailClient.Storage.Application.Snippet.Snippet> snippets, MailClient.UI.Controls.controlMessageEditor description)
        {
            // Clearing first keeps repeated reloads from doubling the items.
            button.DropDownItems.Clear();
            foreach (var snippet in snippets ?? Enumerable.Empty<MailClient.Storage.Application.Snippet.Snippet>())
            {
                var item = new Common.UI.Controls.ToolStripMenuItemEx { Text = snippet.Name, Tag = snippet };
                // The snippet is read back from Tag at click time and its body is inserted as HTML
                // at the editor's selection.
                item.Click += (sender, e) => description.WebBrowser.SetSelectedHtml(((MailClient.Storage.Application.Snippet.Snippet)((ToolStripItem)sender).Tag).Body);
                button.DropDownItems.Add(item);
            }
        }

        /// <summary>The content of the document's body; the whole text when it has none.</summary>
        internal static string GetBodyHtml(string documentHtml)
        {
            // Singleline lets . match line breaks and the greedy .* runs to the last </body>,
            // case-insensitively. For example, "<html><body class=x>Hi</body></html>" gives "Hi";
            // null gives an empty string.
            var match = Regex.Match(documentHtml ?? string.Empty, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value : documentHtml ?? string.Empty;
        }

        /// <summary>Saves the event (Save); then, with close, closes the window (Save and close).</summary>
        private void SaveEvent(bool close)
        {
            // In ReadOnly mode nothing is saved; Save and close only closes.
            if (displayMode == DisplayMode.ReadOnly)
            {
                if (close)
                    Close();
                return;
            }
            // Two forms of the description: the cleaned whole document and the body's HTML.
            string documentHtml = text_General_Description.WebBrowser.GetCleanedDocumentHtml();
            string bodyHtml = text_General_Description.WebBrowser.Document.Html;
            // The editor's text differs from the event's: the description was changed.
            DescriptionChanged |= evnt == null || bodyHtml != GetBodyHtml(evnt.Description);
            // A local copy is passed because ref needs a variable.
            EventItem item = evnt;
            SaveDataToEventWithDescription(bodyHtml, documentHtml, saved =>
            {
                // True only on the first save of an event the window created.
                bool wasNew = evnt == null;
                evnt = saved;
                if (wasNew && saved != null)
                {
                    folder = saved.Folder;
                    // The window is registered under the saved event in openedEventForms, with
                    // form_FormClosed hooked at the same point.
                    openedEventForms.Add(new KeyValuePair<EventItem, Form>(saved, this));
                    FormClosed += form_FormClosed;
                    AttachFolderCallbacks();
                    // Display mode is applied again, so delete, move and copy appear now that the
                    // event has a folder.
                    InitializeDisplayMode();
                }
                RefreshTitle();
                // Closing happens inside the callback, so the window stays open unless the
                // callback runs.
                if (close)
                    Close();
            }, true, ref item);
        }

        private void stripButton_ActionButton_Click(object sender, EventArgs e)
        {
            SaveEvent(true);
        }

        private void menuItem_Menu_File_Save_Click(object sender, EventArgs e)
        {
            SaveEvent(false);
        }

        private void menuItem_Menu_File_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>Saves the event as an iCalendar file.</summary>
        private void menuItem_Menu_File_SaveAs_Click(object sender, EventArgs e)
        {
            string documentHtml = text_General_Description.WebBrowser.GetCleanedDocumentHtml();
            // A null item, so the event is built only for the export.
            EventItem item = null;
            SaveDataToEventWithDescription(GetBodyHtml(documentHtml), documentHtml, saved =>
            {
                // The file name comes from the summary or the default title, with characters not
                // allowed in file names replaced by '_'; "Plan: Q1?" gives "Plan_ Q1_.ics".
                using (var dialog = new SaveFileDialog { Filter = "iCalendar (*.ics)|*.ics", FileName = string.Concat((saved.Summary.Length > 0 ? saved.Summary : defaultTitle).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".ics" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        File.WriteAllText(dialog.FileName, saved.ToCalendarText());
                }
            }, false, ref item);
        }

        /// <summary>Opens the event as iCalendar text in the program the system has for it.</summary>
        private void menuItem_Menu_Event_ShowAsIcal_Click(object sender, EventArgs e)
        {
            if (evnt == null)
                return;
            // The temp file is named after the UID, so exporting the same event again writes the
            // same file.
            string fileName = Path.Combine(Path.GetTempPath(), evnt.Uid + ".ics");
            File.WriteAllText(fileName, evnt.ToCalendarText());
            UIUtils.OpenFileInDefaultApp(fileName);
        }

        /// <summary>The composer on a mail about the event to its organizer (to all: and its other attendees, less the user), as a mail's reply.</summary>
        private void replyToEvent(bool toAll)
        {
            // The subject is escaped into a "?subject=" query, and the mail uses the event's mail
            // account.
            var form = formSendMail.CreateNew("?subject=" + Uri.EscapeDataString(MailClient.Utils.BaseTextHelpers.GenerateReplySubject(evnt.Summary, Program.Settings.SubjectRepliesStyleOptions)), evnt.GetMailAccount());
            // The organizer comes first; with toAll, the other attendees follow, less the
            // organizer and the window's attendee. Nulls are dropped, so with no organizer only
            // the others remain.
            foreach (Attendee recipient in new[] { organizer }.Concat(toAll ? attendees.Where(a => !a.Equals(organizer) && !a.Equals(attendee)) : Enumerable.Empty<Attendee>()).Where(a => a != null))
                form.AddMailAddressAsRecipient(new MailClient.Mail.MailAddress(recipient.EmailAddress, recipient.DisplayName));
            form.Restore();
        }

        /// <summary>The composer forwarding the event (as iCal: with the event attached as an .ics file).</summary>
        private void forwardEvent(bool asICal)
        {
            // The form may be null; both later calls allow for that.
            var form = formSendMail.CreateForwardFromEvent(this, evnt);
            // The calendar text goes in as UTF-8 bytes, in a file named after the UID.
            if (asICal)
                form?.AddAttachment(new MailClient.Mail.Attachment(evnt.Uid + ".ics", System.Text.Encoding.UTF8.GetBytes(evnt.ToCalendarText())));
            form?.Restore();
        }

        /// <summary>Deletes the saved event and closes the window.</summary>
        private void menuItem_Menu_Event_Delete_Click(object sender, EventArgs e)
        {
            if (evnt?.Folder == null)
                return;
            // Detaching first keeps the window's own deletion from showing the deleted message.
            DetachFolderCallbacks();
            evnt.Folder.EventItems.Remove(evnt);
            // Cleared so closing does not ask to save.
            Changed = false;
            Close();
        }

        /// <summary>Files dropped on the window become attachments.</summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Files are accepted, as a copy, only in Full mode.
            if (displayMode == DisplayMode.Full && drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                drgevent.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // Dropped data is pasted only in Full mode, matching OnDragEnter.
            if (displayMode == DisplayMode.Full)
                controlAttachments.PasteFromDataObject(drgevent.Data);
        }

        /// <summary>Unsaved changes are offered to be saved before the window closes.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user asks; closes by the program, by a deleted event or in
            // ReadOnly mode don't.
            if (e.CloseReason == CloseReason.UserClosing && Changed && displayMode != DisplayMode.ReadOnly && !itemDeleted)
            {
                switch (MessageBox.Show(this, Resources.UI.ScheduleForms.DoYouWantToSaveChanges, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        SaveEvent(false);
                        // The window stays open while changes remain unsaved after the save.
                        e.Cancel = Changed;
                        break;
                    // No falls through, so the window closes and drops the changes.
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            // The base handler always runs, after e.Cancel is set.
            base.OnFormClosing(e);
        }
    }
}
