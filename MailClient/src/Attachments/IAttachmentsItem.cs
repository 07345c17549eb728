using System.Collections.Generic;
using MailClient.Storage.Application;

namespace MailClient.Attachments
{
    /// <summary>An item of the store that holds attachments (an event, a task): the files and the folder it is in.</summary>
    public interface IAttachmentsItem
    {
        /// <summary>The folder the item is kept in (its account reads the attachments); null for an item not kept yet.</summary>
        Folder Folder { get; }

        IList<IAttachment> Attachments { get; }
    }
}
