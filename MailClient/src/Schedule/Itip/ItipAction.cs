namespace MailClient.Schedule.Itip
{
    /// <summary>
    /// The iTIP methods (RFC 5546) a scheduling message carries.
    /// </summary>
    public enum ItipAction
    {
        Publish,
        Request,
        Reply,
        Add,
        Cancel,
        Refresh,
        Counter,
        DeclineCounter
    }
}
