using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI;

namespace MailClient.UI.Controls.DetailControls
{
    /// <summary>
    /// The content of a balloon: a caption in the left column and a text in the right one, for a
    /// value given with SetValue.
    /// </summary>
    public class ControlBalloonTextDetail : UserControl
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, AutoSize = true, Dock = DockStyle.Fill };
        private readonly Label caption = new Label { AutoSize = true, Margin = new Padding(3, 3, 9, 3) };
        private readonly Label text = new Label { AutoSize = true };
        private bool limitLeftColumnWidth = true;

        public ControlBalloonTextDetail()
        {
            caption.Font = FontCache.CreateFont(Font, FontStyle.Bold);
            layout.Controls.Add(caption, 0, 0);
            layout.Controls.Add(text, 1, 0);
            Controls.Add(layout);
            AutoSize = true;
            LimitLeftColumnWidth = true;
        }

        /// <summary>Whether the caption is kept to a third of the balloon's width, its words wrapped.</summary>
        public bool LimitLeftColumnWidth
        {
            get => limitLeftColumnWidth;
            set
            {
                limitLeftColumnWidth = value;
                caption.MaximumSize = new Size(value ? Width / 3 : 0, 0);
            }
        }

        /// <summary>What the balloon tells of: the value last given.</summary>
        public object Value { get; private set; }

        public string Caption
        {
            get => caption.Text;
            set => caption.Text = value;
        }

        /// <summary>The text beside the caption.</summary>
        public override string Text
        {
            get => text.Text;
            set => text.Text = value;
        }

        public virtual void SetValue(object value)
        {
            Value = value;
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            LimitLeftColumnWidth = limitLeftColumnWidth;
            text.MaximumSize = new Size(System.Math.Max(0, Width - caption.Width - 12), 0);
        }
    }
}
