using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The caption of a field in a form's column of captions: its text set against the right
    /// edge, next to the field it names.
    /// </summary>
    public class RightAlignedLabel : LabelEx
    {
        public RightAlignedLabel()
        {
            TextAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>Puts the label against the right edge of the cell or space it sits in.</summary>
        public void AlignLabelRight()
        {
            AutoSize = true;
            TextAlign = ContentAlignment.MiddleRight;
            Anchor = (Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) | AnchorStyles.Right;
        }
    }
}
