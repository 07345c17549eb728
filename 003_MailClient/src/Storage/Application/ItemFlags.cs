using System;

namespace MailClient.Storage.Application
{
    [Flags]
    public enum ItemFlags
    {
        None = 0,
        /// <summary>An item shown in a list but not kept in the store (a placeholder).</summary>
        IsPseudoItem = 1
    }
}
