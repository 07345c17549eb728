namespace MailClient.Schedule
{
    /// <summary>
    /// An event or a task.
    /// </summary>
    public interface IScheduleObject
    {
        string Summary { get; }
    }
}
