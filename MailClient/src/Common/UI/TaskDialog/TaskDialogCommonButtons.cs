using System;

namespace MailClient.Common.UI.TaskDialog
{
    /// <summary>The system's buttons a task dialog shows after its own; Show gives the DialogResult of the one clicked.</summary>
    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Yes = 1,
        No = 2,
        Cancel = 4
    }
}
