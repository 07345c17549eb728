/*
 * Builds and initializes the event editor form. The parameterless constructor does the shared
 * setup: toolbar images, settings-driven defaults, the description editor's toolbar and global
 * subscriptions. Every other constructor chains to it first, then prepares either a new event
 * (from a date range or from a set of contacts turned into attendees) or an existing event, and
 * picks a display mode. OnLoad and OnShown finish focus, spell checking, sizing and validity
 * checks once the window exists. The description HTML is loaded only when the embedded browser
 * reports it was created. Dispose removes the handlers attached by the constructor and OnLoad.
 */
using MailClient.Accounts;
using MailClient.Accounts.AutoDiscover;
using MailClient.Calendar;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CheckBoxListBox;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Contact;
using MailClient.Dictionaries;
using MailClient.Globalization;
using MailClient.HtmlOperations;
using MailClient.Interop;
using MailClient.Mail.Resources;
using MailClient.Protocols.IceWarp.UI;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.Gdata.Resources;
using MailClient.QuickActions;
using MailClient.Resources.UI;
using MailClient.RestoreState;
using MailClient.Security.Cryptography;
using MailClient.Settings;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Schedule;
using MailClient.Storage.Data;
using MailClient.Storage.Schedule.Data;
using MailClient.UI.Controls;
using MailClient.UI.Controls.ControlMessageEditor;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Controls.ToolStripMenuItems;
using MailClient.UI.Converters;
using MailClient.UI.DataObjects;
using MailClient.UI.Finders;
using MailClient.Utils;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.Filters;
using MailClient.Mail;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.Event;
using MailClient.Storage.Mail;
using Xilium.CefGlue.WindowsForms;
using UnsupportedFields = MailClient.Schedule.Event.UnsupportedFields;

namespace MailClient.UI.Forms
{
    public partial class formEvent : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Attendees shown by the form. The contacts constructor fills it before calling
        /// LoadAttendees, and the event constructor may add the current user here when acting as an
        /// attendee.
        /// </summary>
        private List<Attendee> attendees = new List<Attendee>();

        /// <summary>
        /// Starts as StandardEvent. The event constructor switches it to ReadOnly when the form is
        /// not in Full mode or the event already is an online meeting, and OnLoad applies it
        /// through SetOnlineMeetingFormMode.
        /// </summary>
        private OnlineMeetingMode formOnlineMeetingMode = OnlineMeetingMode.StandardEvent;

        int origMinWidth = -1;

        private formEvent()
        {
            // Layout is suspended until the ResumeLayout at the end, so the many property and
            // toolbar changes below do not each trigger a relayout.
            this.SuspendLayout();
            InitializeComponent();
            menuItem_PartStatus_Accepted.ImageList = MultiResImageResources.Tick;
            menuItem_PartStatus_Declined.ImageList = ImageResources.Cross;
            menuItem_PartStatus_Tentative.ImageList = MultiResImageResources.Tentative;
            menuItem_PartStatus_NeedsAction.ImageList = MultiResImageResources.Inprogress;
            stripButton_ActionButton.ImageList = MultiResImageResources.Save;

            // Reply and Forward start hidden; only the existing-event constructor makes them
            // visible, and only when it holds a stored event.
            stripButton_Reply.Visibility = stripButton_Forward.Visibility = ToolStripItemVisibility.Never;

            // Settings and application-wide managers are touched only at runtime. Dispose uses the
            // same guard when unsubscribing, so designer instances never subscribe or unsubscribe.
            if (!UIUtils.DesignMode)
            {
                // setFormMode shows or hides the rows tagged "advanced" and decides whether the
                // window size is saved.
                setFormMode(Program.Settings.EventDetailShowInAdvancedMode ? FormMode.Advanced : FormMode.Basic);
                combo_General_Reminder.SelectedIndex = 0;
                combo_General_ShowAs.SelectedIndex = 2;

                // Both settings must match "H:mm" in the invariant culture, otherwise ParseExact
                // throws. For example "8:30" gives a TimeOfDay of 08:30:00. initForm uses these
                // values to build all-day events.
                workDayStart = DateTime.ParseExact(Program.Settings.WorkDayStart, "H:mm", CultureInfo.InvariantCulture).TimeOfDay;
                workDayEnd = DateTime.ParseExact(Program.Settings.WorkDayEnd, "H:mm", CultureInfo.InvariantCulture).TimeOfDay;

                // Unsubscribed in Dispose under the same design-mode guard.
                Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged += OnlineMeetingProviders_CollectionChanged;

                stripButton_StandardEvent.ImageList = MultiResImageResources.Month;
                stripButton_OnlineMeeting.ImageList = MultiResImageResources.OnlineMeeting;
                stripButton_JoinOnlineMeeting.ImageList = MultiResImageResources.OnlineMeeting;
                stripButton_OnlineMeetingProperties.ImageList = MultiResImageResources.Customize;

                stripButton_Reply.ImageList = MultiResImageResources.Reply;
                stripButton_Forward.ImageList = MultiResImageResources.Forward;
                stripButton_Attachment.ImageList = toolStripButton_BrowseFiles.ImageList = MultiResImageResources.Attachment;
                stripButton_QuickTexts.ImageList = MultiResImageResources.Quicktext;
                stripButton_Signatures.ImageList = MultiResImageResources.Signature;

                // The same handler serves both menus; the boolean passed to MoveOrCopyToFolder is
                // true for move and false for copy.
                Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Event_MoveToFolder, FolderType.Event,
                    f => MoveOrCopyToFolder(f, true));
                Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Event_CopyToFolder, FolderType.Event,
                    f => MoveOrCopyToFolder(f, false));

                UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;

                // The list is rebuilt in a fixed order (default, public, private) and the default
                // entry is preselected, so index 0 always means the default visibility.
                combo_Google_Visibility.Items.Clear();
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityDefault);
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityPublic);
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityPrivate);
                combo_Google_Visibility.SelectedIndex = 0;
            }

            // Signatures, quick texts and their separator are inserted at positions 0 to 2 before
            // the loader runs, so they come ahead of the items it adds.
            text_General_Description.Toolbar.Items.Insert(0, stripButton_Signatures);
            text_General_Description.Toolbar.Items.Insert(1, stripButton_QuickTexts);
            text_General_Description.Toolbar.Items.Insert(2, stripSeparator_SignaturesQuickTexts);

            text_General_Description.Toolbar.ItemGroups.Insert(0,
                new ToolStripItemGroup { GroupName = stripButton_QuickTexts.GroupKey });

            // The loader must be bound to the description toolbar before Load adds the HTML editor
            // items to it.
            toolStripItemsLoader_HtmlEditor.ToolStrip = text_General_Description.Toolbar;

            toolStripItemsLoader_HtmlEditor.Load();

            // The attachment button is inserted at position 0 after Load, so it ends up as the
            // first toolbar item. Its group is then appended to the semicolon-separated
            // IgnoredGroups list.
            text_General_Description.Toolbar.Items.Insert(0, stripButton_Attachment);
            text_General_Description.Toolbar.ItemGroups.Insert(0,
                new ToolStripItemGroup { GroupName = stripButton_Attachment.GroupKey });
            toolStripItemsLoader_HtmlEditor.IgnoredGroups += ";" + stripButton_Attachment.GroupKey;

            // Groups are refreshed once, after every insertion above.
            text_General_Description.Toolbar.RefreshGroups();

            text_General_Description.WebBrowser.InsertImagesAsBase64Encoded = true;

            // Drag events from the embedded browser are forwarded to the form's own handlers, so
            // dropping onto the description is treated like dropping onto the form.
            text_General_Description.WebBrowser.DragEnter += (sender, e) => OnDragEnter(e);
            text_General_Description.WebBrowser.DragDrop += (sender, e) => OnDragDrop(e);

            // Captured before any event data can change the window title.
            defaultTitle = Text;

            menuItem_Menu_File_Print.ImageList = MultiResImageResources.Print;
            menuItem_Menu_File_Save.ImageList = MultiResImageResources.Save;
            menuItem_Menu_Event_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            menuItem_Menu_Event_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
            menuItem_Menu_Event_Tag.ImageList = MultiResImageResources.TagOutline;
            menuItem_Menu_Event_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Menu_Event_Reply.ImageList = MultiResImageResources.Reply;
            menuItem_Menu_Event_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
            menuItem_Menu_Event_Forward.ImageList = MultiResImageResources.Forward;
            menuItem_Menu_Tools_SpellCheckLanguage.ImageList = MultiResImageResources.SpellcheckLanguage;
            menuItem_Menu_Tools_CheckSpelling.ImageList = MultiResImageResources.Spellcheck;

            ReloadDropDownButtonQuickText();
            ReloadDropDownButtonSignature();
            this.ResumeLayout();
        }

        /// <summary>
        /// For an all-day event the end is the same date as the start, because initForm widens both
        /// to the work day. Otherwise the end is the start plus the folder's default meeting
        /// length, or 30 minutes when there is no folder. For example, 10:00 with no folder gives
        /// 10:00 to 10:30.
        /// </summary>
        private formEvent(Folder folder, DateTime eventDate, bool allday)
            : this()
        {
            initForm(folder, eventDate, allday ? eventDate : eventDate + (folder?.DefaultMeetingLength ?? TimeSpan.FromMinutes(30)), allday);
        }

        private formEvent(Folder folder, DateTime startEventDate, DateTime endEventDate, bool allday)
            : this()
        {
            initForm(folder, startEventDate, endEventDate, allday);
        }

        /// <summary>
        /// Creates a new event whose attendees come from contacts. The folder is replaced by its
        /// event substitute, and the form is editable with recurrence allowed.
        /// </summary>
        private formEvent(Folder folder, IEnumerable<IContact> attendees)
            : this()
        {
            if (folder != null)
                folder = folder.GetSubstituteFolder(FolderType.Event);
            
            this.folder = folder;
            comboRecurrence.Account = folder?.Account;
            displayMode = DisplayMode.Full;
            editRecurrence = true;

            // Keyed by email address, so each address becomes at most one attendee. The first
            // contact that supplies an address also supplies its display name.
            Dictionary<string, string> addressData = new Dictionary<string, string>();

            foreach (IContact contact in attendees)
            {
                switch (contact.Type)
                {
                    case ContactType.Group:
                        // A group contributes every member whose email is not blank and forms a
                        // valid mailto URI. When a member has no common name, the email itself is
                        // used as the name.
                        foreach (ContactMember groupMember in contact.Members.Where(m =>
                            !string.IsNullOrWhiteSpace(m.Email)))
                        {
                            if (groupMember.Email == null)
                                continue;

                            if (addressData.ContainsKey(groupMember.Email))
                                continue;

                            if (!Uri.TryCreate("mailto:" + groupMember.Email, UriKind.Absolute, out Uri _))
                                continue;

                            addressData[groupMember.Email] = groupMember.CommonName ?? groupMember.Email;
                        }
                        // The continue applies to the outer foreach, moving on to the next
                        // contact.
                        continue;

                    default:
                        // A non-group contact contributes only its first email address, and only
                        // if it has any.
                        if (contact.Emails.Any())
                        {
                            string contactEmail = contact.Emails.First().Email.Address;

                            if (!addressData.ContainsKey(contactEmail))
                                addressData[contactEmail] = contact.Name.DisplayName;
                        }
                        continue;
                }
            }

            // Each address becomes an individual, optional attendee that still needs to respond.
            // Addresses that do not form a valid mailto URI yield null and are filtered out, which
            // is the only such check for non-group contacts.
            this.attendees.AddRange(addressData.Select(a =>
            {
                if (!Uri.TryCreate("mailto:" + a.Key, UriKind.Absolute, out Uri uri))
                    return null;

                return new Attendee(a.Value, uri, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.OptionalParticipant),
                    new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue);
            }).Where(a => a != null));

            // Attendees are loaded before the organizer is set, so the list is in place first.
            LoadAttendees();

            SetNewOrganizer();

            // Times run from now. For example, at 14:07 with a 45-minute default length, the event
            // runs from 14:07 to 14:52.
            Start = DateTime.Now;
            End = DateTime.Now + (folder?.DefaultMeetingLength ?? TimeSpan.FromMinutes(30));

            if (folder != null)
                combo_General_Reminder.SelectedAdvance = folder.DefaultReminderAdvance;

            stripButtonEventFolders_Folder.SelectedFolder = folder;
            InitializeDisplayMode();
        }

        /// <summary>
        /// Opens an existing event. Only an EventItem is kept as this.evnt; any other IEvent leaves
        /// this.evnt null, and the form becomes read-only.
        /// </summary>
        private formEvent(IEvent evnt, Folder targetFolder = null)
            : this()
        {
            this.evnt = evnt as EventItem;

            if (this.evnt != null)
            {
                // For an event in a physical folder, passing targetFolder is rejected with
                // ArgumentException and the event's own substitute event folder is used. For any
                // other folder, targetFolder is used, and if it is null the form becomes
                // read-only.
                if (this.evnt.Folder.IsPhysical)
                {
                    if (targetFolder != null)
                        throw new ArgumentException("this.evnt.Folder.IsPhysical && targetFolder != null");

                    folder = this.evnt.Folder.IsPhysical ? this.evnt.Folder.GetSubstituteFolder(FolderType.Event) : UIUtils.GetDefaultFolderCalendar();
                }
                else
                {
                    folder = targetFolder;
                }
            }

            comboRecurrence.Account = folder?.Account;

            // ReadOnly when there is no event or no folder, or the folder is read-only. Attendee
            // when the event has attendees and the user is not their organizer. Full otherwise.
            if (this.evnt == null || folder == null)
                displayMode = DisplayMode.ReadOnly;
            else if (folder?.IsReadOnly ?? false)
                displayMode = DisplayMode.ReadOnly;
            else
            {
                if (this.evnt.Attendees.Any() &&
                    this.evnt.GetScheduleUserRole(out _, out attendee) != ScheduleUserRole.Organizer)
                {
                    displayMode = DisplayMode.Attendee;

                    // When the user is not found among the attendees, a scheduling account
                    // supplies the user's primary address, and an entry that needs action is
                    // created for it. If the account does not support scheduling, the form falls
                    // back to Full. If no address is returned, the mode stays Attendee with no
                    // attendee.
                    if (attendee == null && this.evnt != null)
                    {
                        if (this.evnt.Folder.Account is ISchedulingAccount schedAccount)
                        {
                            Uri userUri = schedAccount.GetPrimaryUserAddress(this.evnt);

                            if (userUri != null)
                            {
                                attendee = new Attendee(null, userUri,
                                    new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.OptionalParticipant),
                                    new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue);
                                attendees.Add(attendee);
                            }
                        }
                        else
                            displayMode = DisplayMode.Full;
                    }
                }
                else
                {
                    displayMode = DisplayMode.Full;
                }
            }

            // When this.evnt is null the mode is already ReadOnly, so the short-circuit never
            // reads IsOnlineMeeting on a null event.
            if (displayMode != DisplayMode.Full ||
                this.evnt.IsOnlineMeeting)
                formOnlineMeetingMode = OnlineMeetingMode.ReadOnly;

            // Recurrence is editable only for single events and recurrence masters.
            if (evnt != null)
                editRecurrence = evnt.Type == RecurringItemType.Single ||
                                 evnt.Type == RecurringItemType.Master;

            stripButtonEventFolders_Folder.SelectedFolder = folder;

            // Detached again in Dispose.
            AttachFolderCallbacks();

            // LoadDataFromEvent receives the parameter rather than this.evnt, so data is loaded
            // for any non-null IEvent, even one that leaves the form read-only.
            if (evnt != null)
                LoadDataFromEvent(evnt);

            InitializeDisplayMode();

            // Only a stored event (one in a calendar) is replied to or forwarded.
            if (this.evnt != null)
                stripButton_Reply.Visibility = stripButton_Forward.Visibility = ToolStripItemVisibility.Always;
            menuItem_Menu_Event_Reply.Visible = menuItem_Menu_Event_ReplyAll.Visible = menuItem_Menu_Event_Forward.Visible = menuItem_Menu_Event_ForwardAsICal.Visible = this.evnt != null;
            // Reset after loading, so the setup above does not count as an edit.
            Changed = false;
        }

        /// <summary>
        /// Prepares a new event for a date range. The folder is replaced by its event substitute,
        /// and the form is editable with recurrence allowed.
        /// </summary>
        private void initForm(Folder folder, DateTime start, DateTime end, bool allday)
        {
            if (folder != null)
                folder = folder.GetSubstituteFolder(FolderType.Event);

            this.folder = folder;
            comboRecurrence.Account = folder?.Account;
            displayMode = DisplayMode.Full;
            editRecurrence = true;

            // Both flags stay true while Start and End are assigned, and are cleared once the
            // duration is recorded.
            changingEndTime = changingStartTime = true;
            if (allday)
            {
                // All-day events keep only the dates and take the work-day hours. With a work day
                // of 8:00 to 17:00, a single-day event runs from 8:00 to 17:00 on that date.
                Start = start.Date + workDayStart;
                End = end.Date + workDayEnd;

                check_General_AllDay.Checked = true;
            }
            else
            {
                Start = start;
                End = end;
            }
            // Records the span of the assigned times; for example, 10:00 to 10:30 gives 30
            // minutes.
            lastSuccessfulTimeDuration = End - Start;

            changingEndTime = changingStartTime = false;

            if (folder != null)
                combo_General_Reminder.SelectedAdvance = folder.DefaultReminderAdvance;

            stripButtonEventFolders_Folder.SelectedFolder = folder;

            InitializeDisplayMode();
            Changed = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

                // An event whose folder is a ghost is treated as deleted, and the validity check
                // runs at once.
                if (evnt?.Folder != null && evnt.Folder.IsGhost)
                {
                    itemDeleted = true;
                    CheckItemValidity();
                }

            // Both handlers are removed in Dispose.
            CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
            SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;

            refreshLayout();

            menuItem_Menu_Event_Tag.ParentItemType = ItemType.Event;

            // Only an editable form takes focus and a spell checker. An empty summary gets focus
            // first. Otherwise the description browser is chosen, but it may not exist yet, so the
            // flag asks text_General_BrowserCreated to focus it after the page loads.
            if (displayMode == DisplayMode.Full)
            {
                if (text_General_Summary.Text == string.Empty)
                    ActiveControl = text_General_Summary;
                else
                {
                    ActiveControl = text_General_Description.WebBrowser;
                    shouldFocusWebBrowserWhenCreated = true;
                }

                // A single spell checker instance is shared by the summary and the description.
                SpellCheckerHandler spellChecker = new SpellCheckerHandler(SpellCheckerSettings.GeneralSettings, this);
                text_General_Summary.SpellCheckerHandler = text_General_Description.SpellCheckerHandler = spellChecker;
                text_General_Description.SpellCheckerActive = spellChecker.SpellCheckerSettings.UseSpellChecker;
            }

            setFormSize();
            SetOnlineMeetingFormMode();


            SetAttachmentsLabel(true);

            // Reset again, so the load-time changes above are not reported as edits.
            Changed = false;

            separator_Menu_Tools_Translate.Visible = menuItem_Menu_Tools_Translate.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport);

            // Records the start time zone in effect when the form loads.
            oldStartTimeZone = StartTimezone;

            text_General_Description.WebBrowser.ChangeColorsWhenDark = true;

            // The description itself is loaded by this handler once the browser exists.
            text_General_Description.WebBrowser.BrowserCreated += text_General_BrowserCreated;

            text_General_Description.PasteNeeded += Text_General_Description_PasteNeeded;

            if (!UIUtils.DesignMode)
                label_Attachments.AlignLabelRight();
        }

        /// <summary>
        /// Validity and unsupported fields are checked once the window is visible, and the size is
        /// applied again after showing.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            CheckItemValidity();
            CheckUnsupportedFields();
            setFormSize();
        }

        /// <summary>
        /// In advanced mode every control tagged "advanced" is shown, and the description row takes
        /// the remaining height. In basic mode those controls are hidden and the row sizes to its
        /// content. The link is hidden when advanced but is not shown again here, and the window's
        /// position and size are saved and restored only in advanced mode.
        /// </summary>
        private void setFormMode(FormMode mode)
        {
            formMode = mode;

            tableLayout_Main.SuspendLayout();

            bool advanced = mode == FormMode.Advanced;

            foreach (Control ctl in tableLayout_Main.Controls)
                if (ctl.Tag as string == "advanced")
                    ctl.Visible = advanced;

            int rowIndex = tableLayout_Main.GetRow(text_General_Description);

            tableLayout_Main.RowStyles[rowIndex] = advanced ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.AutoSize);

            if (advanced)
                linkLabel_AdvancedOptions.Visible = false;

            tableLayout_Main.ResumeLayout();           

            realPosition1.RestoreState = realPosition1.SaveSize = advanced;
        }

        /// <summary>
        /// Loads the pending description HTML once the browser exists. This happens only for an
        /// editable form or an event that has a description.
        /// </summary>
        private void text_General_BrowserCreated(object sender, EventArgs e)
        {
            if (shouldFocusWebBrowserWhenCreated)
                text_General_Description.WebBrowser.LoadEnd += new EventHandler<LoadEndEventArgs>(
                    (object a, LoadEndEventArgs b) => { text_General_Description.WebBrowser.Focus(); });

            if (displayMode == DisplayMode.Full || !string.IsNullOrEmpty(evnt?.Description))
            {
                if (descriptionToLoad != null)
                {
                    // Emoticons are replaced using the form's scale factor; a missing description
                    // loads as an empty document.
                    if (Program.Settings.ReplaceEmoticonsOnRead)
                        descriptionToLoad = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(descriptionToLoad, ScaleUtils.GetScaleFactor(this));
                }
                else
                {
                    descriptionToLoad = string.Empty;
                }

                // A case-insensitive "<style>" in the HTML makes the editor overwrite its CSS;
                // otherwise all editor CSS is appended.
                text_General_Description.LoadDocument(descriptionToLoad, descriptionToLoad.Contains(
                    "<style>", StringComparison.OrdinalIgnoreCase)
                    ? controlMessageEditor.CssAppendType.Overwrite
                    : controlMessageEditor.CssAppendType.AppendAll, true);

                // Cleared so the same content is not loaded again.
                descriptionToLoad = null;

                // The change handler is attached only after the document is loaded.
                text_General_Description.WebBrowser.Modified += text_General_Description_Modified;
            }
        }

        /// <summary>
        /// Reverses the subscriptions made in the constructor and OnLoad, using the same
        /// design-mode guard for those added only at runtime, and detaches the folder callbacks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

            if (!UIUtils.DesignMode)
            {
                UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
                Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged -= OnlineMeetingProviders_CollectionChanged;
            }

            SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

            DetachFolderCallbacks();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Clipboard access failures surface as ExternalException and are reported to the user
        /// instead of propagating.
        /// </summary>
        private void Text_General_Description_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
        {
            try
            {
                IDataObject dataObject = MailClient.UI.DataObjects.BaseDataObject.GetClipboardDataObject();

                // Attachments are pasted only when the account supports attachments; otherwise
                // the editor handles the paste itself.
                if (!UnsupportedFields.HasFlag(UnsupportedFields.Attachments) &&
                    controlAttachments.PasteFromDataObject(dataObject))
                {
                    // After attachments are pasted, the mode is set to Paste with
                    // DoNotPromptAgain.
                    e.Mode = HtmlEditorControl.PasteMode.Paste | HtmlEditorControl.PasteMode.DoNotPromptAgain;
                }
            }
            catch (ExternalException)
            {
                MailClient.Common.UI.MessageBox.Show(MailClient.Resources.UI.Forms.PasteOperationFailed, MailClient.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Text_General_Description_ToolBarEditContextMenuOpening(object sender, MailClient.UI.Controls.ControlHtmlEditor.ToolBarEditContextMenuOpeningEventArgs e)
        {
            // mandatory button for event
            e.RemoveButtonEnabled = !(e.ToolStripItem == stripButton_Attachment);
        }
    }
}
