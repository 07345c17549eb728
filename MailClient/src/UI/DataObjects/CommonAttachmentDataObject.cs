/*
 * Builds one drag-and-drop or clipboard payload from indexed attachment items whose parents may be
 * mail messages or other items. The items are split by parent type: mail attachments and other
 * attachments each add file descriptors, a text part and a typed list under their own format.
 * Items with no attachment data only add a title line marked as not downloaded. The combined
 * descriptors and text are set once at the end, along with the attachment drag image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MailClient.Attachments;
using MailClient.Mail;
using MailClient.Resources;
using MailClient.Storage.Application;
using MailClient.Storage.Application.IndexedAttachment;
using MailClient.Streams;
using Attachment = MailClient.Mail.Attachment;

namespace MailClient.UI.DataObjects
{
    public class CommonAttachmentDataObject : BaseDataObject
    {
        private CommonAttachmentDataObject(IndexedAttachmentItem item) : this(new List<IndexedAttachmentItem>{item}) { }
        
        private CommonAttachmentDataObject(IEnumerable<IndexedAttachmentItem> items)
        {
            List<IFileDescriptor> descriptors = new List<IFileDescriptor>();
            StringBuilder sb = new StringBuilder();
            // GroupBy gives at most two groups, keyed true for items whose parent is a mail
            // message; their order follows the first item of each kind in the input.
            foreach (var group in items.GroupBy(i => i.ParentItemType == ItemType.MailMessage))
            {
                if (group.Key)
                {
                    // Items with a null Attachment fall through here and are listed as not
                    // downloaded below; a non-null attachment of another type is left out of every
                    // part.
                    var mailAttachmentItems = group.Where(i => i.Attachment is Attachment).Select(i => i.Attachment as Attachment).Where(a => a != null);
                    if (mailAttachmentItems.Any())
                    {
                        descriptors.AddRange(MailAttachmentDataObject.GetFileDescriptors(mailAttachmentItems));
                        sb.Append(MailAttachmentDataObject.GetTextRepresentation(mailAttachmentItems));
                        // The lazy query is copied into a list, so the stored value is fixed when
                        // the payload is built.
                        SetData("MailAttachmentItems", new List<Attachment>(mailAttachmentItems));
                    }
                }
                else
                {
                    var attachmentItems = group.Where(i => i.Attachment is IAttachment).Select(i => i.Attachment as IAttachment).Where(a => a != null);
                    if (attachmentItems.Count() > 0)
                    {
                        descriptors.AddRange(AttachmentDataObject.GetFileDescriptors(attachmentItems));
                        if (sb.Length > 0)
                            sb.AppendLine();
                        sb.Append(AttachmentDataObject.GetTextRepresentation(attachmentItems));
                        SetData("AttachmentItems", new List<IAttachment>(attachmentItems));
                    }
                }
                var noDataItems = group.Where(i => i.Attachment == null);
                if (noDataItems.Any())
                {
                    // A newline separates this block from any text already written by either
                    // group.
                    if (sb.Length > 0)
                        sb.AppendLine();
                    string notDownloadedString = " (" + Resources.UI.Forms.NotDownloaded + ")";
                    foreach (var item in noDataItems)
                        sb.AppendLine(item.ItemTitle + notDownloadedString);
                }
            }

            SetText(sb.ToString());
            SetData(descriptors.ToArray());
            
            SetDragAndDropImage(Resources_MultiResImages.Attachment_32);
        }
        
        public static CommonAttachmentDataObject Create(IndexedAttachmentItem item)
        {
            return new CommonAttachmentDataObject(item);
        }
        
        public static CommonAttachmentDataObject Create(IEnumerable<IndexedAttachmentItem> items)
        {
            return new CommonAttachmentDataObject(items);
        }
    }
}
