using MailClient.Common.UI.ImageList;

namespace MailClient.UI
{
    /// <summary>
    /// The program's pictures as image lists. Each is embedded as a file (UI/Images/, named
    /// MailClient.UI.Images.&lt;name&gt;.png) at 32 pixels and made once on first use.
    /// </summary>
    internal static class MultiResImageResources
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, ImageList> lists = new();

        internal static ImageList Get(string name)
        {
            return lists.GetOrAdd(name, key =>
            {
                var list = new ImageList();
                list.AddImage(Resources_MultiResImages.GetBitmap(key), ImageListSize.Size32);
                return list;
            });
        }

        internal static ImageList Chat => Get("Chat");

        internal static ImageList Mail => Get("Mail");

        internal static ImageList Month => Get("Month");

        internal static ImageList QuickAction => Get("QuickAction");

        internal static ImageList Quicktext => Get("Quicktext");

        internal static ImageList Tag => Get("Tag");

        internal static ImageList TagOutline => Get("TagOutline");

        internal static ImageList UserOutline => Get("UserOutline");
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
    }
}
