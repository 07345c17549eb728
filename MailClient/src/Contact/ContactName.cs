namespace MailClient.Contact
{
    /// <summary>
    /// The parts of a person's name.
    /// </summary>
    public class ContactName
    {
        public string Title { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string Suffix { get; set; }

        /// <summary>The name shown for the contact.</summary>
        public string DisplayName { get; set; }
    }
}
