using System;

namespace MailClient.IM
{
    /// <summary>What the user may do in a channel.</summary>
    [Flags]
    public enum ChatChannelActionType
    {
        None = 0,
        SendMessage = 1,
        SendReaction = 2,
        InviteToChannel = 4,
        Rename = 8,
        RemindMe = 16,
        DownloadFile = 32
    }
}
