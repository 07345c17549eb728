using System.Collections.Generic;

namespace MailClient.Schedule.Event
{
    /// <summary>
    /// The fields of a event that the program keeps as they came but doesn't understand, by name.
    /// </summary>
    public class UnsupportedFields : Dictionary<string, string>
    {
    }
}
