/*
 * Carries the status a finished send ended with to the event's handlers.
 */
using System;

namespace MailClient.IM
{
    /// <summary>A sending ended.</summary>
    public class CompletionEventArgs : EventArgs
    {
        public CompletionEventArgs(CompletionStatus status)
        {
            Status = status;
        }

        public CompletionStatus Status { get; }
    }
}
