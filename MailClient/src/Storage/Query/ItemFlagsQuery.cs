/*
 * A query condition that requires every bit of the given ItemFlags to be set on the item.
 */
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Messages with every one of the flags.</summary>
    public class ItemFlagsQuery : QueryCondition
    {
        private readonly ItemFlags flags;

        public ItemFlagsQuery(ItemFlags flags)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Extra bits on the item do not matter. A zero mask matches every item.
        /// </summary>
        public override bool Matches(MailItem item) => (item.ItemFlags & flags) == flags;
    }
}
