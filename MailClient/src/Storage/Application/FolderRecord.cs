using System.Collections.Generic;

namespace MailClient.Storage.Application
{
    /// <summary>What the store keeps of a folder (store/folders.json): its place and its kind.</summary>
    internal sealed class FolderRecord
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public ItemType Type { get; set; }
        public SpecialFolderType SpecialType { get; set; }
        public Folder.FolderFlags Flags { get; set; }
        public string AssociatedCategoryName { get; set; }
        /// <summary>A search folder's text; null for other folders.</summary>
        public string QueryText { get; set; }
        /// <summary>The folders a search folder looks in; null for every account's.</summary>
        public List<string> QueryFolderIds { get; set; }
        public bool QueryIncludeArchive { get; set; }
        public bool QueryIncludeInternal { get; set; }
        public bool QueryIncludeTrashAndSpam { get; set; }
    }
}
