namespace MailClient.UI.Commands
{
    /// <summary>
    /// An operation on messages of the store that may be undone: the last one done that can be
    /// is kept (LastUndoable) for the program's Undo.
    /// </summary>
    public abstract class MailCommand
    {
        /// <summary>The last command done that can be undone; null when there is none.</summary>
        public static MailCommand LastUndoable { get; private set; }

        /// <summary>Whether Undo can reverse what Execute did.</summary>
        public abstract bool CanUndo { get; }

        public abstract void Execute();

        public abstract void Undo();

        /// <summary>Does the command and keeps it as the one to undo when it can be undone.</summary>
        public void SetUndoIfPossibleAndExecute()
        {
            Execute();
            LastUndoable = CanUndo ? this : null;
        }
    }
}
