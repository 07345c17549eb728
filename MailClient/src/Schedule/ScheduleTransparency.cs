namespace MailClient.Schedule
{
    /// <summary>How an event shows in free/busy time: TRANSP, with the busy status beside it.</summary>
    public enum ScheduleTransparency
    {
        /// <summary>Free.</summary>
        Transparent,
        Tentative,
        /// <summary>Busy.</summary>
        Opaque,
        OutOfOffice
    }
}
