using System;

namespace MailClient.Storage.Application
{
    [Flags]
    public enum ItemFlags : long
    {
        None = 0,
        /// <summary>An item shown in a list but not kept in the store (a placeholder).</summary>
        IsPseudoItem = 1,
        /// <summary>A message carrying a meeting invitation (a text/calendar part).</summary>
        HasInvitation = 0x8000000,
        /// <summary>A message whose HTML loads a tracking pixel.</summary>
        HasTrackingPixel = 0x40000000,
        /// <summary>A message the user wrote a note on.</summary>
        HasNote = 0x80000000
    }
}
