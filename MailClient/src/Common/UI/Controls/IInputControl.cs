using System.Drawing;

namespace MailClient.Common.UI.Controls
{
    /// <summary>A control the user types into, whose border shows whether it has the focus.</summary>
    public interface IInputControl
    {
        Color FocusedBorderColor { get; set; }

        Color UnfocusedBorderColor { get; set; }
    }
}
