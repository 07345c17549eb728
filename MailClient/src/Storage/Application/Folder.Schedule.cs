using System;

namespace MailClient.Storage.Application
{
    /// <summary>What a folder gives the events and tasks made in it.</summary>
    public partial class Folder
    {
        /// <summary>How long a new event of the folder lasts.</summary>
        public TimeSpan DefaultMeetingLength => TimeSpan.FromMinutes(30);

        /// <summary>How long before its start a new event's reminder comes.</summary>
        public TimeSpan DefaultReminderAdvance => TimeSpan.FromMinutes(15);

        /// <summary>How long before a new task's due day ends its reminder comes; negative for no reminder.</summary>
        public TimeSpan DefaultTaskReminderAdvance => new TimeSpan(-1);

        /// <summary>A folder kept in the store that holds its own items.</summary>
        public bool IsPhysical => HasPhysicalDataObject;

        /// <summary>
        /// A folder of an account whose store no longer holds it (deleted meanwhile): items can't
        /// be saved in it. Root and search folders, which the store never holds, are not.
        /// </summary>
        public bool IsGhost => Store == null && (Type & FolderType.Root) == 0 && QueryTextAndFolders == null && Account?.FolderCache.Store != null;
    }
}
