namespace MailClient.Mail
{
    public class MailAddress
    {
        public MailAddress()
        {
        }

        public MailAddress(string address, string name = "")
        {
            Address = address;
            Name = name;
        }

        public string Address { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        /// <summary>"Name &lt;address&gt;", or the address alone without a name.</summary>
        public override string ToString() => string.IsNullOrEmpty(Name) ? Address : Name + " <" + Address + ">";
    }
}
