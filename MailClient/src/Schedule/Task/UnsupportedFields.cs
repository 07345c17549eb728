using System;

namespace MailClient.Schedule.Task
{
    /// <summary>
    /// The parts of a task an account cannot keep; None for an account that keeps them all.
    /// </summary>
    [Flags]
    public enum UnsupportedFields
    {
        None = 0,
        Files = 1,
        /// <summary>Pictures of the description kept inside it.</summary>
        InlineLinks = 2
    }
}
