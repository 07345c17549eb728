namespace MailClient.Schedule
{
    /// <summary>The access classes of RFC 5545 (CLASS).</summary>
    public enum StandardScheduleClass
    {
        None,
        Public,
        Private,
        Confidential
    }
}
