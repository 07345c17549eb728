/*
 * Opens the event editor window through several static entry points. One builds a new event from a
 * received mail, carrying over its body, participants and attachments. Others start a new event
 * from a date or date range, after settling whether it is a standard or online meeting. Another
 * starts one from a list of contacts, and the last shows an existing event. What the selected
 * folder's account supports (HTML bodies and a set of unsupported event fields) decides how mail
 * content is carried into the event. The static openedEventForms list pairs each existing
 * EventItem with its open window, so asking to open the same item again brings that window back
 * instead of making a second one; entries are removed when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Abstractions;
using MailClient.Abstractions.Account;
using MailClient.Abstractions.Address;
using MailClient.Abstractions.Content;
using MailClient.Abstractions.Export;
using MailClient.Abstractions.Folder;
using MailClient.Abstractions.HtmlOperations;
using MailClient.Abstractions.Implementation.ScheduledMeetings;
using MailClient.Abstractions.Operations;
using MailClient.Abstractions.Schedule;
using MailClient.Abstractions.Schedule.Attendee;
using MailClient.Abstractions.UI;
using MailClient.Abstractions.UI.Mail;
using MailClient.Accounts;
using MailClient.Accounts.AutoDiscover;
using MailClient.Accounts.Opened;
using MailClient.Accounts.OperationContexts;
using MailClient.Accounts.Settings;
using MailClient.AddressBook;
using MailClient.Attachments;
using MailClient.Autoreply.Settings;
using MailClient.Commands;
using MailClient.Commands.Extensions.Params;
using MailClient.Common.Domain;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlButtons;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Extensions;
using MailClient.Common.UI.UIUtils.Base;
using MailClient.Contact;
using MailClient.Context;
using MailClient.Export;
using MailClient.HtmlConversion;
using MailClient.HtmlConversion.Settings;
using MailClient.HtmlOperations;
using MailClient.Import;
using MailClient.Infrastructure;
using MailClient.Interop.Outlook;
using MailClient.Mail;
using MailClient.Mail.Abstractions.Common;
using MailClient.Mail.Content.MailContentAccessors;
using MailClient.Mail.Content.MailContentWebpageRewriters;
using MailClient.Mail.Content.Markup;
using MailClient.Mail.Content.QuickView;
using MailClient.Mail.Contents;
using MailClient.Mail.Exporters;
using MailClient.Mail.Operations;
using MailClient.Mail.UI.Mail.Exporters;
using MailClient.Performance;
using MailClient.Presence;
using MailClient.QuickActions;
using MailClient.RestoreState;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Schedule.DateTimeInfo;
using MailClient.Schedule.DateTimeInfo.Extraction;
using MailClient.Schedule.DateTimeInfo.Parsing;
using MailClient.Schedule.Event;
using MailClient.Schedule.Operations;
using MailClient.Schedule.Recurrence;
using MailClient.Spellcheck;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Stores;
using MailClient.Storage.Utils;
using MailClient.Translation.Controls;
using MailClient.UI.Abstractions;
using MailClient.UI.Accounts;
using MailClient.UI.Contact;
using MailClient.UI.Controls;
using MailClient.UI.Controls.ComboBoxPopup;
using MailClient.UI.Controls.ContactControls;
using MailClient.UI.Controls.HtmlEditor;
using MailClient.UI.Controls.MailControls.Search;
using MailClient.UI.Controls.TextBox;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Controls.ToolStripMenuItems;
using MailClient.UI.Dialogs;
using MailClient.UI.Forms.MailForms.Bulk;
using MailClient.UI.Forms.MailForms.ReceivedOrSent;
using MailClient.UI.Forms.MailForms.ReceivedOrSent.Bulk;
using MailClient.UI.Mail;
using MailClient.UI.Schedule;
using MailClient.UI.SchedulingUtils;
using MailClient.UI.Settings;
using MailClient.UI.TaskbarNonWin7;
using MailClient.UI.TaskbarWin7;
using MailClient.UTF7;
using MailClient.Utils;
using MailClient.VObject;
using MailClient.VObject.Components;
using MailClient.VObject.Extensions;
using MailClient.VObject.Helpers;
using MailClient.VObject.Properties;
using MailClient.VObject.Types;
using MailClient.WebView;
using MailClient.Contact.UI;
using MailClient.Contact.UI.Dialogs;
using MessageBox = MailClient.Common.UI.MessageBox;

using String = System.String;
using Task = System.Threading.Tasks.Task;
using UnsupportedFields = MailClient.Schedule.Event.UnsupportedFields;
using CommonOperations = MailClient.UI.Schedule.CommonOperations;

namespace MailClient.UI.Forms {
    [AppContextForm]
    public partial class formEvent : BorderlessBaseFormWithToolbar {
        private EventItem evnt;
        private Folder folder;
        private Attendee organizer;
        private string descriptionToLoad;
        private bool wasEnlargedForOnlineMeetingProperties;
        private readonly string defaultTitle;
        private bool itemDeleted;
        private bool itemModified;
        private bool changingEndTime;
        private bool changingStartTime;
        private bool shouldFocusWebBrowserWhenCreated;
        private readonly TimeSpan workDayStart;
        private readonly TimeSpan workDayEnd;
        private TimeZoneInfo oldStartTimeZone;
        private FormMode formMode;
        private Action saveAction;
        private DisplayMode displayMode;
        private bool editRecurrence;
        private Folder callbackFolder;
        private TimeSpan lastSuccessfulTimeDuration;
        private readonly Attendee attendee;
        private Attendee locationAttendee;
        private bool anythingChanged;
        private bool schedulingChanged;

        private System.ComponentModel.IContainer components;
        private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartTime;
        private ControlToggle check_General_AllDay;
        private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartDate;
        private RightAlignedLabel label_ShowAs;
        private ControlCheckBox check_General_Private;
        private ComboBoxCategory combo_General_Category;
        private SelectableLabel selectableLabel_ReadOnly_Summary;
        private SelectableLabel selectableLabel_ReadOnly_Location;
        private LinkLabelEx linkLabel_ReadOnly_Location;
        private SelectableLabel selectableLabel_ReadOnly_Start;
        private RealPosition realPosition1;
        private ControlSpellCheckTextBox text_General_Summary;
        private ControlLocationTextBox text_General_Location;
        private RightAlignedLabel label_Description;
        private RightAlignedLabel label_Location;
        private RightAlignedLabel label_Title;
        private RightAlignedLabel label_Start;
        private RightAlignedLabel label_Category;
        private RightAlignedLabel label_Attachments;
        private ControlButton toolStripButton_BrowseFiles;
        private ControlAttachmentsNonMail controlAttachments;
        private TableLayoutPanelEx tableLayout_Main;
        private TableLayoutPanelEx tableLayout_Start;
        private RightAlignedLabel label_Participants;
        private TableLayoutPanelEx tableLayout_Participants;
        private ControlButton stripButton_Schedule;
        private ControlAttendeeTextBox controlAttendeeTextBox;
        private ComboBoxTimeZone comboBoxTimeZone_StartTimezone;
        private ComboBoxWithDataGrid combo_General_ShowAs;
        private ContextMenuStripEx contextMenuPartStatus;
        private ToolStripMenuItemEx menuItem_PartStatus_Accepted;
        private ToolStripMenuItemEx menuItem_PartStatus_Declined;
        private ToolStripMenuItemEx menuItem_PartStatus_Tentative;
        private ToolStripMenuItemEx menuItem_PartStatus_NeedsAction;
        private ControlDisplayContactContainer controlDisplayContactContainer;
        private controlMessageEditor text_General_Description;
        private LinkLabelEx linkLabel_AddTimeZone;
        private LinkLabelEx linkLabel_AdvancedOptions;
        private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private ComboBoxTimeZone comboBoxTimeZone_EndTimezone;
        private RightAlignedLabel label_End;
        private TableLayoutPanelEx tableLayout_End;
        private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_EndDate;
        private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_EndTime;
        private SelectableLabel selectableLabel_ReadOnly_End;
        private RightAlignedLabel label_Reminder;
        private ComboBoxReminderAdvance combo_General_Reminder;
        private RightAlignedLabel label_Recurrence;
        private ComboRecurrence comboRecurrence;
        private RightAlignedLabel label_ReadOnly_PartStat;
        private ComboBoxParticipationStatus combo_ReadOnly_ParticipationStatus;
        private ControlToolStripButton stripButton_Attachment;
        private ControlToolStripButtonEventFolders stripButtonEventFolders_Folder;
        private RightAlignedLabel label_OnlineMeeting;
        private ComboBoxWithDataGrid comboBox_OnlineMeetingProviders;
        private ControlToolStripButton stripButton_Reply;
        private ToolStripMenuItemEx menuItem_Reply_ReplyAll;
        private ControlToolStripButton stripButton_Forward;
        private ToolStripMenuItemEx menuItem_Forward_ForwardAsICal;
        private ControlToolStripUnderlinedButton stripButton_OnlineMeeting;
        private ControlToolStripUnderlinedButton stripButton_StandardEvent;
        private ControlToolStripButton stripButton_OnlineMeetingProperties;
        private TableLayoutPanel tableLayoutOnlineMeeting;
        private ControlToolStripButton stripButton_JoinOnlineMeeting;
        private ControlToolStrip controlToolStrip_Caption;
        private ControlToolStripButtonMenu toolStripButton_Menu;
        private ToolStripMenuItemEx menuItem_Menu_File;
        private ToolStripMenuItemEx menuItem_Menu_File_Save;
        private ToolStripMenuItemEx menuItem_Menu_File_SaveAs;
        private ToolStripMenuItemEx menuItem_Menu_File_Print;
        private ToolStripMenuItemEx menuItem_Menu_File_Close;
        private ToolStripMenuItemEx menuItem_Menu_Event;
        private ToolStripMenuItemEx menuItem_Menu_Tools;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator separator_Menu_Tools_Translate;
        private ToolStripSelectCategory menuItem_Menu_Event_Tag;
        private ToolStripMenuItemEx menuItem_Menu_Event_Reply;
        private ToolStripMenuItemEx menuItem_Menu_Event_ReplyAll;
        private ToolStripMenuItemEx menuItem_Menu_Event_Forward;
        private ToolStripMenuItemEx menuItem_Menu_Event_SendEmail;
        private ToolStripMenuItemEx menuItem_Menu_Event_CopyToFolder;
        private ToolStripMenuItemEx menuItem_Menu_Event_MoveToFolder;
        private ToolStripMenuItemEx menuItem_Menu_Event_ShowAsIcal;
        private ToolStripMenuItemEx menuItem_Menu_Event_Delete;
        private ToolStripMenuItemEx menuItem_Menu_Tools_SpellCheckLanguage;
        private ToolStripMenuItemEx menuItem_Menu_Tools_UseAutomaticSpellCheck;
        private ToolStripMenuItemEx menuItem_Menu_Tools_CheckSpelling;
        private ToolStripMenuItemEx menuItem_Menu_Tools_NextMisspelled;
        private ToolStripMenuItemEx menuItem_Menu_Tools_MarkAllMisspelled;
        private ToolStripMenuItemEx menuItem_Menu_Tools_Translate;
        private ToolStripMenuItemEx menuItem_Menu_Event_ForwardAsICal;
        private SingleLineLinkLabel LinkLabelOnlineMeeting;
        private ContextMenuStripEx contextMenuLinkLabelOnlineMeeting;
        private ToolStripMenuItemEx menuItem_LinkLabelOnlineMeeting_CopyLink;
        private ControlToolStripButton stripButton_Signatures;
        private ControlToolStripButton stripButton_QuickTexts;
        private ControlToolStripSeparator stripSeparator_SignaturesQuickTexts;
        private ComboBoxWithDataGrid combo_Google_Visibility;
        private RightAlignedLabel label_Google_Visibility;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_Recording;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_LobbyMode;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_SetCustomPassword;

        /// <summary>
        /// Reads the account of the folder currently chosen in the folder button, so the answer can
        /// change when the user picks another folder; a null folder passes a null account on.
        /// </summary>
        private bool SupportsHtml => AccountSupportsHtml(stripButtonEventFolders_Folder.SelectedFolder?.Account);

        /// <summary>
        /// Static so the mail-based factory can check an account before any form exists. The
        /// program-wide account manager is cast to AccountManager, which throws
        /// InvalidCastException if it is some other implementation.
        /// </summary>
        private static bool AccountSupportsHtml(IAccount account)
        {
            return BaseAccountUtils.AccountSupportsHtml(account, (AccountManager)Program.AccountManager, ItemType.Event);
        }

        /// <summary>
        /// Like SupportsHtml, this follows whichever folder is currently selected in the folder
        /// button.
        /// </summary>
        private UnsupportedFields UnsupportedFields => UnsupportedFieldsForAccount(stripButtonEventFolders_Folder.SelectedFolder?.Account);

        /// <summary>
        /// Only scheduling accounts report unsupported fields; a null account or one that is not an
        /// ISchedulingAccount yields None, so every field counts as supported.
        /// </summary>
        private static UnsupportedFields UnsupportedFieldsForAccount(IAccount account)
        {
            if (account != null && account is ISchedulingAccount schedulingAccount) {
                return schedulingAccount.UnsupportedEventFields;
            }

            return UnsupportedFields.None;
        }

        /// <summary>
        /// Private and subscribed only by ShowEventForm for existing events, where it runs the
        /// caller's saveAction.
        /// </summary>
        private event EventHandler ItemSaved;

        /// <summary>
        /// Turns a mail into a new, unsaved event: the subject becomes the summary, the body
        /// becomes the description, the sender and recipients become attendees and the files become
        /// attachments, timed from now for the folder's default meeting length.
        /// </summary>
        public static void ShowEventForm(Folder folder, IMail mail)
        {
            try {
                // Local wall-clock time; it is used both as an Unspecified-kind local start and,
                // through ToUniversalTime, as the UTC start.
                DateTime today = DateTime.Now;

                List<Attendee> attendees = new List<Attendee>();

                MailView mailView = new MailView(mail, null);

                // Inline parts are left out of the chosen display part; they are handled
                // separately through LinkedResources below.
                IDisplayInformation displayInformation =
                    mailView.GetBestDisplayInformation(includeInlines: false);

                string content = string.Empty;

                // Only text/html and text/plain bodies are read; any other media type leaves the
                // description as the empty string set above.
                ContentType contentType = new ContentType(displayInformation.ContentType);

                if (contentType.MediaType == "text/html" || 
                    contentType.MediaType == "text/plain")
                {
                    // The stream is decoded with the charset named in the content type.
                    string converted = new StreamReader(displayInformation.ContentStream,
                            CharsetEncoding.GetEncoding(contentType.CharSet))
                        .ReadToEnd();

                    if (contentType.MediaType == "text/html")
                    {
                        // Accounts that take HTML keep the markup and pass it through the schedule
                        // rewrite handler together with the mail's linked resources.
                        if (AccountSupportsHtml(folder.Account))
                        {
                            HtmlScheduleRewriteHandler.HtmlScheduleRewriteHandlerMode
                                inlineMessagesResults =
                                    HtmlScheduleRewriteHandler
                                        .HtmlScheduleRewriteHandlerMode.Discard;

                            // Inline resources are discarded by default and switched to
                            // ConvertToBase64 only when the account accepts linked resources;
                            // otherwise they are carried as ordinary attachments further down.
                            if (!UnsupportedFieldsForAccount(folder.Account).HasFlag(
                                    UnsupportedFields
                                        .LinkedResources))
                            {
                                inlineMessagesResults =
                                    HtmlScheduleRewriteHandler
                                        .HtmlScheduleRewriteHandlerMode.ConvertToBase64;
                            }

                            // The rewritten HTML is read inside the using block, before the
                            // rewriter is disposed.
                            using (HtmlRewriter htmlRewriter = new HtmlRewriter(converted))
                            {
                                htmlRewriter.Rewrite(new IHtmlRewriterHandler[] {
                                    new HtmlScheduleRewriteHandler(
                                        mailView.LinkedResources, inlineMessagesResults) });
                                content = htmlRewriter.GetRewrittenHtml();
                            }
                        }
                        else
                        {
                            // discard inline and convert to plain text
                            content = MailClient.HtmlConversion.HtmlConversion
                                .MakePlainTextFromHtml(converted)
                                .Replace(Environment.NewLine, "<br />");
                        }
                    }
                    else if (contentType.MediaType == "text/plain")
                    {
                        // Plain text is kept as it is, with no line-break conversion; only the
                        // HTML-to-text branch turns newlines into <br /> tags.
                        content = converted;
                    }
                }

                foreach (MailAddress participant in AllMailAddresses(mail.Envelope))
                {
                    Uri calendarAddress;
                    if (Uri.TryCreate("mailto:" + participant.Address, UriKind.Absolute,
                            out calendarAddress))
                    {
                        attendees.Add(new Attendee(participant.Name, calendarAddress,
                            new AttendeeType(StandardAttendeeType.Individual),
                            new AttendeeRole(StandardAttendeeRole.Required),
                            new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                            true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, int.MinValue, DateTime.MinValue));
                    }
                }

                // Attachments are copied only when the account supports both attachments and
                // attachment changes; otherwise the event starts with an empty list.
                List<IAttachment> attachments = new List<IAttachment>();

                if (!UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.Attachments) &&
                    !UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.ModificationAttachments))
                {
                    // The copying runs under a long-operation helper with a saving-attachments
                    // caption, and the lambda fills the attachments list that the composer below
                    // takes.
                    FormLongOperation.InitOperation(MailClient.Resources.UI.Mail.SavingAttachment, _ =>
                    {
                        IEnumerable<Attachment> resources = mailView.Attachments;
                        // When linked resources are unsupported, the HTML branch above discarded
                        // them, so here they are added as regular attachments and inline content
                        // still travels with the event.
                        if (UnsupportedFieldsForAccount(folder.Account).HasFlag(
                                UnsupportedFields.LinkedResources))
                        {
                            resources = resources.Concat(mailView.LinkedResources);
                        }

                        foreach (Attachment attachment in resources)
                        {
                            // Each content stream is disposed at the end of its iteration. A null
                            // stream becomes Stream.Null and a null file name becomes an empty
                            // string.
                            using (Stream contentWithReadAccess = attachment.ContentStream)
                            {
                                attachments.Add(new AttachmentComposer(AttachmentType.File,
                                    attachment.FileName ?? string.Empty, string.Empty,
                                    contentWithReadAccess ?? Stream.Null, null,
                                    null));
                            }
                        }
                    });
                }

                // Start and end both use the local time zone, and the end is start plus
                // folder.DefaultMeetingLength. For example, at 10:00 local time with a 1-hour
                // default, the event runs 10:00 to 11:00, with the same span in the UTC values.
                EventComposer eventComposer = new EventComposer(null, null, DateTime.UtcNow,
                    DateTime.SpecifyKind(today, DateTimeKind.Unspecified),
                    today.ToUniversalTime(),
                    TimeZoneInfo.Local,
                    DateTime.SpecifyKind(today + folder.DefaultMeetingLength, DateTimeKind.Unspecified),
                    today.ToUniversalTime() + folder.DefaultMeetingLength,
                    TimeZoneInfo.Local,
                    ScheduleStatus.Confirmed, mail.Envelope.Subject, content, string.Empty,
                    null, null, attendees, string.Empty,
                    null, ScheduleClass.None, ScheduleTransparency.Opaque, new TimeSpan(-1),
                    DateTime.MaxValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, attachments);

                // The form is created with the not-all-day flag before the composed data is loaded
                // into it.
                formEvent form = new formEvent(folder, today, false);

                // When the current user has a scheduling role and an account is found, that
                // account becomes the organizer, using its display name, its primary address for
                // this folder and its sent-by address.
                if (ScheduleRole.GetScheduleUserRole(eventComposer, out ISchedulingAccount account, out Attendee attendee) != 0 &&
                    account != null)
                {
                    eventComposer.OrganizerDisplayName = account.UserDisplayName;
                    eventComposer.OrganizerAddress = account.GetPrimaryUserAddress(folder);
                    eventComposer.OrganizerSentBy = account.SentByAddress;
                }

                form.LoadDataFromEvent(eventComposer);

                form.Show();

                // Both flags are set after the form has loaded and been shown, so the prefilled
                // event counts as modified even though the user has not edited it yet.
                form.Changed = true;
                form.SchedulingChanged = true;
            }
            catch (NotDownloadedException)
            {
                // Raised when the mail's content is not available locally; the user gets an error
                // and no form opens.
                MessageBox.Show(MailClient.Resources.UI.Forms.ItemWasnTDownloaded, MailClient.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (TargetInvocationException exception)
            {
                // Only a NotDownloadedException wrapped by reflection gets a message; any other
                // TargetInvocationException is caught and the method ends with no message.
                if (exception.InnerException is NotDownloadedException)
                {
                    MessageBox.Show(MailClient.Resources.UI.Forms.ItemWasnTDownloaded, MailClient.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The end date passes through as given; ShowEventFormInternal may still pull an end at
        /// midnight back by one minute.
        /// </summary>
        public static void ShowEventForm(Folder folder, DateTime startEventDate, DateTime endEventDate, bool allday)
        {
            ShowEventFormInternal(folder, startEventDate, endEventDate, allday);
        }

        /// <summary>
        /// A null end is passed, which makes ShowEventFormInternal use the constructor that takes
        /// only a start.
        /// </summary>
        public static void ShowEventForm(Folder folder, DateTime eventDate, bool allday)
        {
            ShowEventFormInternal(folder, eventDate, null, allday);
        }

        /// <summary>
        /// Settles the meeting mode before building the form. It returns without opening anything
        /// when the folder is read-only, when the user cancels the choice, or when an online
        /// meeting is wanted but the folder has no online meeting providers.
        /// </summary>
        private static void ShowEventFormInternal(Folder folder, DateTime startEventDate, DateTime? endEventDate, bool allday)
        {
            if (folder.IsReadOnly)
            {
                MessageBox.Show(
                    MailClient.Resources.UI.Controls_base.ReadOnlyEventFolderDescription,
                    MailClient.Resources.UI.Controls_base.ReadOnlyEventFolderTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // A stored value of -1 means no default, so the user is asked each time; any other
            // value is cast directly to OnlineMeetingMode.
            OnlineMeetingMode? onlineMeetingMode = Program.Settings.DefaultMeetingType == -1
                ? null
                : (OnlineMeetingMode?) Program.Settings.DefaultMeetingType;

            OnlineMeetingMode formOnlineMeetingMode = OnlineMeetingMode.StandardEvent;
            if (onlineMeetingMode != null)
            {
                // With no providers available, the provider settings are opened instead of an
                // event form that could not create the meeting.
                if (onlineMeetingMode.Value == OnlineMeetingMode.Online &&
                    !CommonOperations.GetOnlineMeetingProvidersForFolder(folder).Any())
                {
                    UIUtils.OpenOnlineMeetingProvidersSettings(true);
                    return;
                }

                formOnlineMeetingMode = onlineMeetingMode.Value;
            }
            else
            {
                using (FormOptionSelect option = FormOptionSelect.Create(MailClient.Resources.UI.Forms.FormMeetingTypeTitle,
                    MailClient.Resources.UI.Forms.FormMeetingTypeCaption, MailClient.Resources.UI.Forms.FormMeetingTypeOptionTitle1,
                    MailClient.Resources.UI.Forms.FormMeetingTypeOptionDescription1, MultiResImageResources.Month,
                    MailClient.Resources.UI.Forms.FormMeetingTypeOptionTitle2, MailClient.Resources.UI.Forms.FormMeetingTypeOptionDescription2,
                    MultiResImageResources.OnlineMeeting, true, true))
                {
                    // Anything other than OK cancels opening the form.
                    if (option.ShowDialog() != DialogResult.OK)
                        return;

                    // The first option (index 0) is the standard event, and any other choice means
                    // an online meeting.
                    formOnlineMeetingMode = option.SelectedOption == 0
                        ? OnlineMeetingMode.StandardEvent
                        : OnlineMeetingMode.Online;

                    // The choice is stored as the default before the provider check, so it is kept
                    // even if that check then stops the form from opening, and the next call skips
                    // this dialog.
                    if (option.AlwaysUse)
                    {
                        Program.Settings.DefaultMeetingType = (int) formOnlineMeetingMode;
                    }

                    if (formOnlineMeetingMode == OnlineMeetingMode.Online &&
                        !CommonOperations.GetOnlineMeetingProvidersForFolder(folder).Any())
                    {
                        UIUtils.OpenOnlineMeetingProvidersSettings(true);
                        return;
                    }
                }
            }

            formEvent form;

            if (endEventDate == null)
            {
                form = new formEvent(folder, startEventDate, allday);
            }
            else
            {
                // An end exactly at midnight is moved back one minute so it stays on the previous
                // day. For example, a selection from 09:00 to the next day's 00:00 becomes 09:00
                // to 23:59 on the first day.
                if (endEventDate.Value.TimeOfDay.TotalMinutes == 0)
                {
                    endEventDate = endEventDate.Value.AddMinutes(-1);
                }

                form = new formEvent(folder, startEventDate, endEventDate.Value, allday);
            }

            // The mode is set after construction and before Show, so the form has it from the
            // moment it is displayed.
            form.formOnlineMeetingMode = formOnlineMeetingMode;

            form.Show();
        }

        /// <summary>
        /// Starts a new event with the given contacts as attendees and marks scheduling as changed
        /// only when the form ends up with at least one attendee.
        /// </summary>
        public static void ShowEventForm(Folder folder, IEnumerable<IContact> attendees)
        {
            formEvent form = new formEvent(folder, attendees);
            form.Show();

            if (form.attendees.Any())
                form.SchedulingChanged = true;
        }

        /// <summary>
        /// Displays an existing event form.
        /// </summary>
        public static void ShowEventForm(IEvent evnt, InitialFocus initialFocus = InitialFocus.General, Folder targetFolder = null, Action saveAction = null)
        {
            // Search for the item from ourselves if modifying an existing one
            // Creating a new event (with evnt param null) does not need this
            EventItem item = evnt as EventItem;
            // Only EventItem instances are looked up and tracked. A null event or any other IEvent
            // implementation always gets a new, untracked window.
            if (item != null)
            {
                int index = openedEventForms.FindIndex(x => x.Key == item);
                if (index >= 0)
                {
                    var current = openedEventForms[index];
                    // A live window for the same item is brought back to the front, and no new
                    // form is created.
                    if (current.Value.IsDisposed == false)
                    {
                        MailClient.Common.UI.CommonUIUtils.Restore(current.Value);
                        return;
                    }

                    // A stale entry whose window was disposed without its close handler removing
                    // it is dropped before a new window is opened.
                    openedEventForms.RemoveAt(index);
                }
            }

            // saveAction is assigned by the initializer after the constructor has run, and it is
            // invoked each time ItemSaved is raised.
            formEvent form = new formEvent(evnt, targetFolder) { saveAction = saveAction };
            if (form.saveAction != null)
            {
                form.ItemSaved += delegate { form.saveAction(); };
            }

            if (item != null)
            {
                // The window is tracked from now on, and form_FormClosed removes it when it
                // closes.
                openedEventForms.Add(new KeyValuePair<EventItem, Form>(item, form));
                form.FormClosed += form_FormClosed;
            }

            MailClient.Common.UI.CommonUIUtils.Restore(form);

            // Scheduling focus clears the browser-focus flag so that the attendee box keeps the
            // focus set right after it.
            if (initialFocus == InitialFocus.Scheduling)
            {
                form.shouldFocusWebBrowserWhenCreated = false;
                form.controlAttendeeTextBox.Focus();
            }
        }

        /// <summary>
        /// A lazy iterator that yields From, then every To address, then every CC address, in that
        /// order and without removing duplicates.
        /// </summary>
        private static IEnumerable<MailAddress> AllMailAddresses(IMailEnvelope envelope)
        {
            yield return envelope.From;

            foreach (MailAddress mailAddress in envelope.To)
            {
                yield return mailAddress;
            }

            foreach (MailAddress mailAddress in envelope.CC)
            {
                yield return mailAddress;
            }
        }

        /// <summary>
        /// Finds the tracked entry whose window is the closing sender, compared by reference, and
        /// removes it so the same item can later be opened in a fresh window.
        /// </summary>
        private static void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            int index = openedEventForms.FindIndex(x => x.Value == (sender as Form));
            if (index >= 0)
            {
                openedEventForms.RemoveAt(index);
            }
        }
    }
}
