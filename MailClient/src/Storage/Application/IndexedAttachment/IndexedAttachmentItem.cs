using MailClient.Attachments;

namespace MailClient.Storage.Application.IndexedAttachment
{
    /// <summary>
    /// An attachment as the list of all attachments shows it: the kind of item it is attached to,
    /// its title, and its data (null while it has not been downloaded).
    /// </summary>
    public class IndexedAttachmentItem
    {
        public IndexedAttachmentItem(ItemType parentItemType, string itemTitle, IAttachment attachment)
        {
            ParentItemType = parentItemType;
            ItemTitle = itemTitle;
            Attachment = attachment;
        }

        public ItemType ParentItemType { get; }

        public string ItemTitle { get; }

        public IAttachment Attachment { get; }
    }
}
