using System;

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

        /// <summary>
        /// Whether the window's taskbar button can show progress (Windows 7 and later); not
        /// under Mono, where the program runs here.
        /// </summary>
        public static bool IsSupported => Type.GetType("Mono.Runtime") == null && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1);

        /// <summary>Whether the taskbar's progress is paused (shown as waiting) while the user is asked something.</summary>
        public static bool ProgressPaused { get; private set; }

        public static void PauseProgress()
        {
            ProgressPaused = true;
        }

        public static void ResumeProgress()
        {
            ProgressPaused = false;
        }
    }
}
