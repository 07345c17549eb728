namespace MailClient.Schedule
{
    /// <summary>The access class (CLASS) of an event or a task.</summary>
    public struct ScheduleClass
    {
        public static readonly ScheduleClass None = new ScheduleClass(StandardScheduleClass.None);

        public ScheduleClass(StandardScheduleClass value)
        {
            Value = value;
        }

        public StandardScheduleClass Value { get; }
    }
}
