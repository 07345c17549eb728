using System;
using System.Runtime.CompilerServices;
using MailClient.Storage.Data.KeyValueStore;

namespace MailClient.Settings.Client
{
    /// <summary>The settings of reading, listing and moving mail, and of events and tasks; each kept at once.</summary>
    public partial class Settings
    {
        /// <summary>Raised when a setting has been changed and kept, with its name.</summary>
        public event EventHandler<ValueStoredEventArgs> ValueStored;

        /// <summary>After a message is deleted, the previous one is shown instead of the next.</summary>
        public bool AfterDeletingMessageSelectPrevious { get; set => Store(ref field, value); } = false;

        /// <summary>A message's own window closes when it is replied to.</summary>
        public bool CloseOriginalMessageOnReply { get; set => Store(ref field, value); } = false;

        /// <summary>The online meeting kind new events get (an OnlineMeetingMode); -1 until one is chosen.</summary>
        public int DefaultMeetingType { get; set => Store(ref field, value); } = -1;

        /// <summary>The form the editor pastes in when not told otherwise (Text pastes the text only).</summary>
        public HtmlEditorControl.PasteFormat DefaultPasteFormat { get; set => Store(ref field, value); } = HtmlEditorControl.PasteFormat.Html;

        /// <summary>With a dark theme, messages are shown on the theme's background.</summary>
        public bool DefaultMessageBackgroudColorUseTheme { get; set => Store(ref field, value); } = true;

        /// <summary>The reading window's zoom, in percent.</summary>
        public int EmailViewZoomFactor { get; set => Store(ref field, value); } = 100;

        /// <summary>Whether the AI features (such as replying with AI) are offered.</summary>
        public bool EnableArtificialIntelligence { get; set => Store(ref field, value); } = false;

        /// <summary>Events open in the advanced form.</summary>
        public bool EventDetailShowInAdvancedMode { get; set => Store(ref field, value); } = false;

        /// <summary>Where a multiline list shows categories.</summary>
        public MailClient.Settings.ShowTagsOptionsCompact InlinedTagsInCompactOptions { get; set => Store(ref field, value); } = MailClient.Settings.ShowTagsOptionsCompact.DisplayInInlinedCompactForm;

        /// <summary>Where a single-line list shows categories.</summary>
        public MailClient.Settings.ShowTagsOptionsSingleline InlinedTagsInSinglelineOptions { get; set => Store(ref field, value); } = MailClient.Settings.ShowTagsOptionsSingleline.DisplayInInlinedCompactForm;

        /// <summary>Seconds a message is shown in the reading pane before it is marked read; 0 at once.</summary>
        public int MarkInterval { get; set => Store(ref field, value); } = 0;

        /// <summary>Messages shown in the reading pane are marked read.</summary>
        public bool MarkMessagesRead { get; set => Store(ref field, value); } = true;

        /// <summary>Messages moved to the archive are marked read.</summary>
        public bool MarkMessagesReadMovedToArchive { get; set => Store(ref field, value); } = false;

        /// <summary>Messages moved to Junk are marked read.</summary>
        public bool MarkMessagesReadMovedToSpam { get; set => Store(ref field, value); } = true;

        /// <summary>Messages moved to Trash are marked read.</summary>
        public bool MarkMessagesReadMovedToTrash { get; set => Store(ref field, value); } = true;

        /// <summary>Messages opened in their own window are marked read.</summary>
        public bool MarkMessagesReadSeparateWindow { get; set => Store(ref field, value); } = true;

        /// <summary>What moving to Junk does without asking.</summary>
        public MailClient.Settings.DefaultMoveToSpamAction MoveToSpamDefaultActionOptions { get; set => Store(ref field, value); } = MailClient.Settings.DefaultMoveToSpamAction.Ask;

        /// <summary>Lines of a message's text the multiline list shows under it.</summary>
        public int PreviewMaxNumberOfLines { get; set => Store(ref field, value); } = 1;

        /// <summary>Messages are shown as plain text.</summary>
        public bool ReadInPlaintext { get; set => Store(ref field, value); } = false;

        /// <summary>The reminder window stays above the others.</summary>
        public bool ReminderReminderWindowOnTop { get; set => Store(ref field, value); } = true;

        /// <summary>Text emoticons in messages read are shown as pictures.</summary>
        public bool ReplaceEmoticonsOnRead { get; set => Store(ref field, value); } = false;

        /// <summary>How the reading pane's scrollbars look.</summary>
        public MailClient.Settings.ScrollbarsStyleOptions ScrollbarsStyleOptions { get; set => Store(ref field, value); } = MailClient.Settings.ScrollbarsStyleOptions.Default;

        /// <summary>Mail put in the Outbox is sent at once.</summary>
        public bool SendImmediately { get; set => Store(ref field, value); } = true;

        /// <summary>The message list shows the senders' pictures.</summary>
        public bool ShowAvatarsInMessageList { get; set => Store(ref field, value); } = true;

        /// <summary>The reading pane's header shows addresses beside names.</summary>
        public bool ShowEmailAddressInHeader { get; set => Store(ref field, value); } = false;

        /// <summary>People are named as their contacts call them.</summary>
        public bool ShowNameFromContact { get; set => Store(ref field, value); } = false;

        /// <summary>The message list has a trash glyph on each row.</summary>
        public bool ShowTrashInMessageList { get; set => Store(ref field, value); } = true;

        /// <summary>The prefix of a forwarded message's subject.</summary>
        public MailClient.Settings.SubjectForwardsStyleOptions SubjectForwardsStyleOptions { get; set => Store(ref field, value); } = MailClient.Settings.SubjectForwardsStyleOptions.Fwd;

        /// <summary>The prefix of a reply's subject.</summary>
        public MailClient.Settings.SubjectRepliesStyleOptions SubjectRepliesStyleOptions { get; set => Store(ref field, value); } = MailClient.Settings.SubjectRepliesStyleOptions.Re;

        /// <summary>Tasks open in the advanced form.</summary>
        public bool TaskDetailShowInAdvancedMode { get; set => Store(ref field, value); } = false;

        /// <summary>New tasks are due today.</summary>
        public bool TasksAutofillEnd { get; set => Store(ref field, value); } = false;

        /// <summary>New tasks start today.</summary>
        public bool TasksAutofillStart { get; set => Store(ref field, value); } = false;

        /// <summary>How unread rows stand out.</summary>
        public MailClient.Settings.TextAndBackgroundStyleForUnreadOptions TextAndBackgroundStyleForUnreadOptions { get; set => Store(ref field, value); } = MailClient.Settings.TextAndBackgroundStyleForUnreadOptions.TextAndBackgroundIfByDefault;

        /// <summary>Rows take the colour of their first category.</summary>
        public bool UseCategoryColorsForLists { get; set => Store(ref field, value); } = true;

        /// <summary>When the working day starts (H:mm).</summary>
        public string WorkDayStart { get; set => Store(ref field, value); } = "8:00";

        /// <summary>When the working day ends (H:mm).</summary>
        public string WorkDayEnd { get; set => Store(ref field, value); } = "17:00";

        /// <summary>The senders whose mail is junk: addresses, and domains as "@example.com" (lower case).</summary>
        public System.Collections.Generic.List<string> BlockedSenders { get; set => Store(ref field, value); } = new System.Collections.Generic.List<string>();

        /// <summary>Sets a setting; once the settings are read, keeps them and tells ValueStored.</summary>
        private void Store<T>(ref T field, T value, [CallerMemberName] string key = null)
        {
            field = value;
            if (filePath != null)
            {
                Save();
                ValueStored?.Invoke(this, new ValueStoredEventArgs(key));
            }
        }
    }
}
