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

        /// <summary>The key without its modifiers.</summary>
        public static Keys Code(this Keys keys) => keys & Keys.KeyCode;

        /// <summary>The modifiers only (Shift, Control, Alt).</summary>
        public static Keys Modifiers(this Keys keys) => keys & Keys.Modifiers;

        /// <summary>Whether a modifier that makes the key a shortcut (Control or Alt) is held, not only Shift.</summary>
        public static bool HasDisjointModifier(this Keys keys) => (keys & (Keys.Control | Keys.Alt)) != 0;

        /// <summary>Whether the key (its code with its modifiers) is a paste shortcut: Ctrl+V or Shift+Insert.</summary>
        public static bool IsPaste(this Keys keys)
        {
            var key = keys.Compat();
            return key == (Keys.Control | Keys.V) || key == (Keys.Shift | Keys.Insert);
        }
    }
}
