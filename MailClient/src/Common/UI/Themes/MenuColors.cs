using System.Drawing;

namespace MailClient.Common.UI.Themes
{
    /// <summary>The colours of menus and drop-downs.</summary>
    public class MenuColors
    {
        public MenuColors(Color menuBorder)
        {
            MenuBorder = menuBorder;
        }

        public Color MenuBorder { get; }
    }
}
