using System;

namespace MailClient.Schedule.Event
{
    /// <summary>
    /// The parts of an event an account cannot keep; None for an account that keeps them all.
    /// </summary>
    [Flags]
    public enum UnsupportedFields
    {
        None = 0,
        Attachments = 1,
        /// <summary>Attachments added to an event already kept.</summary>
        ModificationAttachments = 2,
        /// <summary>Pictures of the description kept inside it.</summary>
        LinkedResources = 4,
        Categories = 8
    }
}
