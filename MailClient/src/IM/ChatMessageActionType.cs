/*
 * Bits that combine; each Can name, and Save, is an alias: CanSave, Save and SaveMessage are one
 * value, 8.
 */
using System;

namespace MailClient.IM
{
    /// <summary>What the user may do to a message.</summary>
    [Flags]
    public enum ChatMessageActionType
    {
        None = 0,
        Edit = 1,
        Delete = 2,
        CanDelete = Delete,
        AddReaction = 4,
        CanReact = AddReaction,
        SaveMessage = 8,
        Save = SaveMessage,
        CanSave = SaveMessage,
        Remind = 16,
        CanSendReminder = Remind
    }
}
