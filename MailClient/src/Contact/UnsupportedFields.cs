using System.Collections.Generic;

namespace MailClient.Contact
{
    /// <summary>
    /// The fields of a contact that the program keeps as they came but doesn't understand, by name.
    /// </summary>
    public class UnsupportedFields : Dictionary<string, string>
    {
    }
}
