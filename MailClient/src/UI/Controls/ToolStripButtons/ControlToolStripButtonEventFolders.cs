using MailClient.Storage.Application;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>The calendar an event is kept in, to choose another.</summary>
    public class ControlToolStripButtonEventFolders : ControlToolStripButtonFolders
    {
        protected override ItemType ItemType => ItemType.Event;
    }
}
