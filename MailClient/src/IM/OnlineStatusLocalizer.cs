/*
 * Maps a presence value to a fixed lowercase English word for display, through one shared
 * instance; any value other than online, away and do not disturb is shown as offline.
 */
namespace MailClient.IM
{
    /// <summary>The presence of a chat user as the user is told it.</summary>
    public class OnlineStatusLocalizer
    {
        public static OnlineStatusLocalizer Instance { get; } = new OnlineStatusLocalizer();

        public string GetText(OnlineStatus status)
        {
            switch (status)
            {
                case OnlineStatus.Online:
                    return "online";
                case OnlineStatus.Away:
                    return "away";
                case OnlineStatus.DoNotDisturb:
                    return "do not disturb";
                default:
                    return "offline";
            }
        }
    }
}
