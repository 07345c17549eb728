namespace MailClient.IM
{
    /// <summary>
    /// The presence a chat user shows.
    /// </summary>
    public enum OnlineStatus
    {
        Offline,
        Online,
        Away,
        DoNotDisturb
    }
}
