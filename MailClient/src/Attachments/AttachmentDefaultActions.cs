using System;
using System.Collections.Generic;
using System.Linq;

namespace MailClient.Attachments
{
    /// <summary>
    /// What to do with an attachment of an extension without asking (open it or save it), as
    /// the user chose with "don't ask again"; kept in the settings.
    /// </summary>
    public static class AttachmentDefaultActions
    {
        public enum AttachmentActionType
        {
            None,
            Open,
            Save
        }

        /// <summary>An extension (without the dot) and its action.</summary>
        public class AttachmentAction
        {
            public AttachmentAction(string extension, AttachmentActionType action)
            {
                Extension = extension;
                Action = action;
            }

            public string Extension { get; }

            public AttachmentActionType Action { get; }
        }

        /// <summary>The actions chosen, read from the setting ("ext:Action" entries parted by ';').</summary>
        public static AttachmentAction[] GetAttachmentActions()
        {
            var actions = new List<AttachmentAction>();
            foreach (string entry in (Program.Settings.AttachmentDefaultActions ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = entry.LastIndexOf(':');
                if (colon > 0 && Enum.TryParse(entry.Substring(colon + 1), out AttachmentActionType action))
                    actions.Add(new AttachmentAction(entry.Substring(0, colon), action));
            }
            return actions.ToArray();
        }

        /// <summary>Keeps the action for the extension, in place of one chosen before.</summary>
        public static void AddAttachmentAction(string extension, AttachmentActionType action)
        {
            var actions = GetAttachmentActions().Where(a => !a.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase)).ToList();
            actions.Add(new AttachmentAction(extension, action));
            Program.Settings.AttachmentDefaultActions = string.Join(";", actions.Select(a => a.Extension + ":" + a.Action));
        }
    }
}
