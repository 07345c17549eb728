using MailClient.Accounts;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// A folder of the local store: its name, the account it belongs to and the kinds of item it
    /// holds.
    /// </summary>
    public class Folder
    {
        public Folder(IAccount account, string name, ItemType type)
        {
            Account = account;
            Name = name;
            Type = type;
        }

        public IAccount Account { get; }

        public string Name { get; set; }

        public ItemType Type { get; }

        public override string ToString() => Name;
    }
}
