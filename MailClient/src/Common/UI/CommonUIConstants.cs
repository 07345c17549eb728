using System.Windows.Forms;

namespace MailClient.Common.UI
{
    /// <summary>Sizes the program's controls share.</summary>
    public static class CommonUIConstants
    {
        /// <summary>The space around a control, as Windows Forms gives its own controls.</summary>
        public static Padding DefaultControlMargin { get; } = new Padding(3);
    }
}
