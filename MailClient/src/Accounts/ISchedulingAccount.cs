using System;
using MailClient.Schedule;
using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    /// <summary>An account keeping events and tasks for a user, who organizes and attends them.</summary>
    public interface ISchedulingAccount : IAccount
    {
        /// <summary>The parts of an event the account cannot keep.</summary>
        MailClient.Schedule.Event.UnsupportedFields UnsupportedEventFields { get; }

        /// <summary>The parts of a task the account cannot keep.</summary>
        MailClient.Schedule.Task.UnsupportedFields UnsupportedTaskFields { get; }

        /// <summary>The user's name, as organizer.</summary>
        string UserDisplayName { get; }

        /// <summary>Who the account acts for the user as (SENT-BY); null when it acts as the user.</summary>
        Uri SentByAddress { get; }

        /// <summary>The user's calendar address (mailto:...) for items of the folder; null when unknown.</summary>
        Uri GetPrimaryUserAddress(Folder folder);

        /// <summary>The user's calendar address for the item; null when unknown.</summary>
        Uri GetPrimaryUserAddress(IScheduleObject item);

        /// <summary>True when the address is one of the user's.</summary>
        bool IsUserAddress(Uri address);
    }
}
