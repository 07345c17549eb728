namespace MailClient.UI
{
    /// <summary>What the event window lets the user change.</summary>
    public enum DisplayMode
    {
        /// <summary>Everything: the user's own event.</summary>
        Full,
        /// <summary>The editable mode; the same as Full.</summary>
        Default = Full,
        /// <summary>Nothing: an event of a read-only folder, or one that can't be kept.</summary>
        ReadOnly,
        /// <summary>The user's answer and own fields: an event the user attends.</summary>
        Attendee
    }
}
