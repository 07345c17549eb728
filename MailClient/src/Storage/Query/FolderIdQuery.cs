/*
 * Selects mail by the id of the folder that holds it.
 */
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Items in the folder of that id (Folder.Oid).</summary>
    public class FolderIdQuery : QueryCondition
    {
        private readonly string folderId;

        public FolderIdQuery(string folderId)
        {
            this.folderId = folderId;
        }

        /// <summary>
        /// A mail without a folder gives null here, so it matches only when folderId is null.
        /// </summary>
        public override bool Matches(MailItem item) => item.Folder?.Oid == folderId;
    }
}
