using System;

namespace MailClient.Schedule
{
    /// <summary>A task: a thing to do by its due time (End).</summary>
    public interface ITask : IScheduleObject
    {
        /// <summary>The due time; the same as End.</summary>
        DateTime Due { get; set; }

        /// <summary>How much is done, 0 to 100.</summary>
        int ProgressPercentage { get; set; }

        /// <summary>When it was done (UTC); MinValue while it is not.</summary>
        DateTime Complete { get; set; }
    }
}
