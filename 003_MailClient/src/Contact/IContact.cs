using MailClient.VObject;

namespace MailClient.Contact
{
    /// <summary>A person or organization, its data as a vCard.</summary>
    public interface IContact
    {
        VCard Card { get; }

        /// <summary>The name shown for it.</summary>
        string Caption { get; }

        /// <summary>The name it is filed under.</summary>
        string FileAs { get; }
    }
}
