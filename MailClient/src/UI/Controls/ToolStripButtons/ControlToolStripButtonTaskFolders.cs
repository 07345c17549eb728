using MailClient.Storage.Application;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>The folder a task is kept in, to choose another.</summary>
    public class ControlToolStripButtonTaskFolders : ControlToolStripButtonFolders
    {
        protected override ItemType ItemType => ItemType.Task;
    }
}
