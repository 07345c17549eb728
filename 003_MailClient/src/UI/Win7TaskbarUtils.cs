namespace MailClient.UI
{
    /// <summary>
    /// Command-line switches of the taskbar's jump-list tasks.
    /// </summary>
    public static class Win7TaskbarUtils
    {
        public const string NewMailParameter = "/newmail";
        public const string NewContactParameter = "/newcontact";
        public const string NewEventParameter = "/newevent";
        public const string NewTaskParameter = "/newtask";
        public const string NewNoteParameter = "/newnote";
        public const string NewChatMessageParameter = "/newchatmessage";

        public const string NewMainFormMailParameter = "/mainmail";
        public const string NewMainFormCalendarParameter = "/maincalendar";
        public const string NewMainFormContactParameter = "/maincontact";
        public const string NewMainFormTaskParameter = "/maintask";
        public const string NewMainFormAttachmentParameter = "/mainattachment";
        public const string NewMainFormNoteParameter = "/mainnote";
        public const string NewMainFormChatParameter = "/mainchat";
    }
}
