using System;
using System.Collections.Generic;

namespace MailClient.IM
{
    /// <summary>
    /// The replies of the thread a message started.
    /// </summary>
    public class IMThreadInfo
    {
        public int ReplyCount { get; set; }

        /// <summary>The uins of those who replied.</summary>
        public List<string> ReplyUsers { get; set; } = new List<string>();

        /// <summary>When the last reply came (UTC).</summary>
        public DateTime LastReply { get; set; }

        /// <summary>Which of its replies the user is told of.</summary>
        public ChatNotificationsType Subscription { get; set; }
    }
}
