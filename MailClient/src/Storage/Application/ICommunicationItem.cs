using System;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// A line of a conversation as the reading pane shows it: when, from which side, what.
    /// </summary>
    public interface ICommunicationItem
    {
        DateTime Date { get; }

        bool IsIncoming { get; }

        /// <summary>Its text.</summary>
        string Summary { get; }
    }
}
