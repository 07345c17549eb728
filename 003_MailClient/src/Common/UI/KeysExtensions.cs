using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class KeysExtensions
    {
        /// <summary>The key as shortcuts compare it: its key code with Control, Shift and Alt; other bits left out.</summary>
        public static Keys Compat(this Keys keys)
        {
            return keys & (Keys.KeyCode | Keys.Control | Keys.Shift | Keys.Alt);
        }
    }
}
