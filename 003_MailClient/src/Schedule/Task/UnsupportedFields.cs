using System.Collections.Generic;

namespace MailClient.Schedule.Task
{
    /// <summary>
    /// The fields of a task that the program keeps as they came but doesn't understand, by name.
    /// </summary>
    public class UnsupportedFields : Dictionary<string, string>
    {
    }
}
