namespace MailClient.UI
{
    /// <summary>The kind of a new event (the meeting type choice): standard or online; ReadOnly where it can't be changed.</summary>
    public enum OnlineMeetingMode
    {
        StandardEvent = 0,
        Online = 1,
        ReadOnly = 2
    }
}
