using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's menu item: the standard one, whose picture can be given as an ImageList of
    /// sizes (the one for the menu's image size is shown).
    /// </summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        private MailClient.Common.UI.ImageList.ImageList imageList;

        public ToolStripMenuItemEx()
        {
        }

        public ToolStripMenuItemEx(string text)
            : base(text)
        {
        }

        public ToolStripMenuItemEx(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
        }

        public MailClient.Common.UI.ImageList.ImageList ImageList
        {
            get => imageList;
            set
            {
                imageList = value;
                Image = value?.GetSuitableImageForSize(new Size(16, 16), false);
            }
        }
    }
}
