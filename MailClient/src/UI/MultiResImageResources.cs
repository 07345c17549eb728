/*
 * Builds each named image list lazily on first request and keeps it in a process-wide cache, so
 * every later request for the same name returns the same instance. Get is the single entry point,
 * and the properties below are shorthands that each pass a fixed key string. Each list holds one
 * bitmap, registered at the 32 size.
 */
using MailClient.Common.UI.ImageList;

namespace MailClient.UI
{
    /// <summary>
    /// The program's pictures as image lists. Each is embedded as a file (UI/Images/, named
    /// MailClient.UI.Images.&lt;name&gt;.png) at 32 pixels and made once on first use.
    /// </summary>
    internal static class MultiResImageResources
    {
        /// <summary>
        /// The cache is keyed by the exact string passed to Get, using the dictionary's default
        /// ordinal, case-sensitive comparer. "Inprogress" and "InProgress" would therefore be
        /// cached as two separate lists. Entries are never removed, so the cache grows by one list
        /// per distinct name requested.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, ImageList> lists = new();

        internal static ImageList Get(string name)
        {
            // GetOrAdd may run the factory more than once when two threads ask for the same new
            // name at once. Only one result is stored and returned to both, and the other list is
            // dropped, so GetBitmap can be called twice for one key.
            return lists.GetOrAdd(name, key =>
            {
                var list = new ImageList();
                // The key reaches GetBitmap unchanged. If GetBitmap throws, the exception leaves
                // Get and nothing is cached for that key, so the next request tries again.
                list.AddImage(Resources_MultiResImages.GetBitmap(key), ImageListSize.Size32);
                return list;
            });
        }

        /// <summary>
        /// Every property from here to the end of the class calls Get with a string identical to
        /// its own name. Reading Chat twice returns the same list object, and the first read is
        /// when its bitmap is loaded.
        /// </summary>
        internal static ImageList Chat => Get("Chat");

        internal static ImageList Mail => Get("Mail");

        internal static ImageList Month => Get("Month");

        internal static ImageList Tick => Get("Tick");

        internal static ImageList Tentative => Get("Tentative");

        internal static ImageList Inprogress => Get("Inprogress");

        internal static ImageList Completed => Get("Completed");

        internal static ImageList OnlineMeeting => Get("OnlineMeeting");

        internal static ImageList Attachment => Get("Attachment");

        internal static ImageList Signature => Get("Signature");

        internal static ImageList QuickAction => Get("QuickAction");

        internal static ImageList Quicktext => Get("Quicktext");

        internal static ImageList Tag => Get("Tag");

        internal static ImageList TagOutline => Get("TagOutline");

        internal static ImageList UserOutline => Get("UserOutline");
        /// <summary>
        /// Keys keep their exact capitalisation, including forms such as "MSTeamsIcon", "Meetn" and
        /// "ZoomOnlineMeetingProviderIcon". Renaming a property without changing its string leaves
        /// the cached key, and so the bitmap looked up, as it was.
        /// </summary>
        internal static ImageList GoogleMeet => Get("GoogleMeet");

        internal static ImageList GoToMeeting => Get("GoToMeeting");

        internal static ImageList IceWarpOnlineMeeting => Get("IceWarpOnlineMeeting");

        internal static ImageList Meetn => Get("Meetn");

        internal static ImageList MSTeamsIcon => Get("MSTeamsIcon");

        internal static ImageList NextcloudTalk => Get("NextcloudTalk");

        internal static ImageList Skype => Get("Skype");

        internal static ImageList SmarterMail => Get("SmarterMail");

        internal static ImageList Suitconference => Get("Suitconference");

        internal static ImageList Vivomeetings => Get("Vivomeetings");

        internal static ImageList Webex => Get("Webex");

        internal static ImageList ZoomOnlineMeetingProviderIcon => Get("ZoomOnlineMeetingProviderIcon");

        /// <summary>
        /// Because lists are shared, a change made through any caller, such as adding another
        /// image, is seen by every other caller that reads the same property.
        /// </summary>
        internal static ImageList Archive => Get("Archive");

        internal static ImageList Contacts => Get("Contacts");

        internal static ImageList Drafts => Get("Drafts");

        internal static ImageList Folder => Get("Folder");

        internal static ImageList Inbox => Get("Inbox");

        internal static ImageList Notes => Get("Notes");

        internal static ImageList Sent => Get("Sent");

        internal static ImageList Trash => Get("Trash");

        internal static ImageList OpenFile => Get("OpenFile");

        internal static ImageList Send => Get("Send");

        internal static ImageList Customize => Get("Customize");

        internal static ImageList Spellcheck => Get("Spellcheck");

        internal static ImageList SpellcheckLanguage => Get("SpellcheckLanguage");

        internal static ImageList Copy => Get("Copy");

        internal static ImageList Cut => Get("Cut");

        internal static ImageList Paste => Get("Paste");

        /// <summary>
        /// Nothing is loaded when the class is first touched. Only properties that are actually
        /// read cost a bitmap load; entries that are never read cost nothing at run time.
        /// </summary>
        internal static ImageList Bold => Get("Bold");

        internal static ImageList Italic => Get("Italic");

        internal static ImageList Underline => Get("Underline");

        internal static ImageList Strikeout => Get("Strikeout");

        internal static ImageList CopyFormat => Get("CopyFormat");

        internal static ImageList Clear => Get("Clear");

        internal static ImageList Font => Get("Font");

        internal static ImageList Undo => Get("Undo");

        internal static ImageList Redo => Get("Redo");

        internal static ImageList List => Get("List");

        internal static ImageList Variable => Get("Variable");

        internal static ImageList Placeholder => Get("Placeholder");

        /// <summary>
        /// Similar names such as "ListDisc", "ListDecimal" and "NumberedList" are separate keys
        /// with separate lists; nothing here links them.
        /// </summary>
        internal static ImageList ListDisc => Get("ListDisc");

        internal static ImageList ListCircle => Get("ListCircle");

        internal static ImageList ListSquare => Get("ListSquare");

        internal static ImageList NumberedList => Get("NumberedList");

        internal static ImageList ListDecimal => Get("ListDecimal");

        internal static ImageList ListLowerlatin => Get("ListLowerlatin");

        internal static ImageList ListUpperlatin => Get("ListUpperlatin");

        internal static ImageList ListLowerroman => Get("ListLowerroman");

        internal static ImageList ListUpperroman => Get("ListUpperroman");

        internal static ImageList Outdent => Get("Outdent");

        internal static ImageList Indent => Get("Indent");

        internal static ImageList LeftAlign => Get("LeftAlign");

        internal static ImageList CenterAlign => Get("CenterAlign");

        internal static ImageList RightAlign => Get("RightAlign");

        internal static ImageList Justify => Get("Justify");

        internal static ImageList LeftToRight => Get("LeftToRight");

        internal static ImageList RightToLeft => Get("RightToLeft");

        internal static ImageList Link => Get("Link");

        internal static ImageList Picture => Get("Picture");

        internal static ImageList Table => Get("Table");

        internal static ImageList Symbol => Get("Symbol");

        internal static ImageList Mention => Get("Mention");

        /// <summary>
        /// Adding an entry needs only a property with a fresh key string and a bitmap stored under
        /// that name; Get itself does not change.
        /// </summary>
        internal static ImageList BorderLeft => Get("BorderLeft");

        internal static ImageList BorderRight => Get("BorderRight");

        internal static ImageList BorderTop => Get("BorderTop");

        internal static ImageList BorderBottom => Get("BorderBottom");

        internal static ImageList BorderNone => Get("BorderNone");

        internal static ImageList BorderAll => Get("BorderAll");

        internal static ImageList BorderInside => Get("BorderInside");

        internal static ImageList BorderOutside => Get("BorderOutside");

        internal static ImageList AlignBottomCenter => Get("AlignBottomCenter");

        internal static ImageList AlignBottomLeft => Get("AlignBottomLeft");

        internal static ImageList AlignBottomRight => Get("AlignBottomRight");

        internal static ImageList AlignMidCenter => Get("AlignMidCenter");

        internal static ImageList AlignMidLeft => Get("AlignMidLeft");

        internal static ImageList AlignMidRight => Get("AlignMidRight");

        internal static ImageList AlignTopCenter => Get("AlignTopCenter");

        internal static ImageList AlignTopLeft => Get("AlignTopLeft");

        internal static ImageList AlignTopRight => Get("AlignTopRight");

        internal static ImageList Smile => Get("Smile");

        /// <summary>
        /// The key strings are compared as written, so a typo yields a different key rather than a
        /// compile-time error. Any failure surfaces from GetBitmap on the first read.
        /// </summary>
        internal static ImageList AIReply => Get("AIReply");

        internal static ImageList ArrowsBothSmall => Get("ArrowsBothSmall");

        internal static ImageList Categories => Get("Categories");

        internal static ImageList CopyToFolder => Get("CopyToFolder");

        internal static ImageList CreateEvent => Get("CreateEvent");

        internal static ImageList CreateTask => Get("CreateTask");

        internal static ImageList Down => Get("Down");

        internal static ImageList FlagOutline => Get("FlagOutline");

        internal static ImageList Forward => Get("Forward");

        internal static ImageList ForwardAsAttachment => Get("ForwardAsAttachment");

        internal static ImageList ForwardAsOriginal => Get("ForwardAsOriginal");

        internal static ImageList ForwardSmall => Get("ForwardSmall");

        internal static ImageList Junk => Get("Junk");

        internal static ImageList Mark => Get("Mark");

        internal static ImageList Marked => Get("Marked");

        internal static ImageList MoveToFolder => Get("MoveToFolder");

        internal static ImageList MoveToInbox => Get("MoveToInbox");

        internal static ImageList Note => Get("Note");

        internal static ImageList Print => Get("Print");

        internal static ImageList Read => Get("Read");

        internal static ImageList Repeat => Get("Repeat");

        internal static ImageList Reply => Get("Reply");

        internal static ImageList ReplyAll => Get("ReplyAll");

        internal static ImageList ReplySmall => Get("ReplySmall");

        internal static ImageList Resend => Get("Resend");

        internal static ImageList Save => Get("Save");

        internal static ImageList Snooze => Get("Snooze");

        internal static ImageList Unread => Get("Unread");

        internal static ImageList Up => Get("Up");

        internal static ImageList WatchOutline => Get("WatchOutline");

        /// <summary>
        /// These properties may be read from any thread, since the cache is a concurrent
        /// dictionary. A list is built on whichever thread reads it first.
        /// </summary>
        internal static ImageList Threads => Get("Threads");

        internal static ImageList Reminder => Get("Reminder");

        internal static ImageList NewContact => Get("NewContact");

        internal static ImageList Share => Get("Share");

        internal static ImageList Star => Get("Star");

        internal static ImageList Edit => Get("Edit");

        internal static ImageList Encrypt => Get("Encrypt");

        internal static ImageList Open => Get("Open");

        internal static ImageList EncryptSmall => Get("EncryptSmall");

        internal static ImageList Topic => Get("Topic");

        /// <summary>
        /// The property list and the stored bitmaps must be kept in step by hand, since nothing
        /// here enumerates or checks them.
        /// </summary>
        internal static ImageList Refresh => Get("Refresh");
    }
}
