using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    /// <summary>The editor a message is written in (the chat's, an event's description); its height is set by its window.</summary>
    public class controlMessageEditor : UserControl
    {
    }
}
