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

        /// <summary>A person's contact, or a group.</summary>
        ContactType Type { get; }

        /// <summary>Its mail addresses.</summary>
        System.Collections.Generic.IEnumerable<ContactEmail> Emails { get; }

        /// <summary>A group's members.</summary>
        System.Collections.Generic.IEnumerable<ContactMember> Members { get; }

        ContactName Name { get; }
    }
}
