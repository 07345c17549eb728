namespace MailClient.UI
{
    /// <summary>Where the event window puts the caret when it opens.</summary>
    public enum InitialFocus
    {
        /// <summary>The title, else the description.</summary>
        General,
        /// <summary>The attendees.</summary>
        Scheduling
    }
}
