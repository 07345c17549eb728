/*
 * A command that sets the Deleted flag, and Read when asked, on each message that has a folder.
 * Before changing anything, it records each message's whole previous flag set. Undo writes those
 * saved flags back and then forgets them, so the command can be undone only once per Execute.
 */
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;

namespace MailClient.UI.Commands
{
    /// <summary>Marks messages deleted where they are (and read when asked); Undo clears the marks.</summary>
    public class MarkDeletedCommand : MailCommand
    {
        private readonly List<MailItem> mails;
        private readonly bool markRead;
        private readonly bool allowUndo;
        private readonly List<(MailItem Mail, MailFlags Flags)> done = new List<(MailItem, MailFlags)>();

        public MarkDeletedCommand(IEnumerable<MailItem> mails, bool markRead, bool allowUndo)
        {
            this.mails = mails.ToList();
            this.markRead = markRead;
            this.allowUndo = allowUndo;
        }

        /// <summary>
        /// Undo is offered only when it was allowed at construction and the last Execute changed at
        /// least one message.
        /// </summary>
        public override bool CanUndo => allowUndo && done.Count > 0;

        public override void Execute()
        {
            done.Clear();
            foreach (var mail in mails.Where(m => m.Folder != null))
            {
                // The flags are saved before being changed. For example, a message with None that
                // is marked with markRead becomes Deleted|Read, and Undo restores None. A message
                // that was already read stays read.
                done.Add((mail, mail.Flags));
                mail.Flags |= MailFlags.Deleted | (markRead ? MailFlags.Read : MailFlags.None);
            }
        }

        public override void Undo()
        {
            foreach (var (mail, flags) in done)
                mail.Flags = flags;
            done.Clear();
        }
    }
}
