using System;

namespace MailClient.Storage
{
    /// <summary>What a view shows besides a folder's plain items.</summary>
    [Flags]
    public enum ViewModifiers
    {
        Default = 0,
        /// <summary>Messages marked deleted are shown too.</summary>
        ShowDeleted = 1
    }
}
