using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.BalloonDetail
{
    /// <summary>
    /// Shows one balloon at a time beside a part of a control: a borderless window that holds a
    /// detail control (made with the arguments given, then given the value it tells of) and
    /// doesn't take the focus.
    /// </summary>
    public class BalloonManager
    {
        private sealed class BalloonForm : Form
        {
            public BalloonForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }

            protected override bool ShowWithoutActivation => true;
        }

        private readonly Control owner;
        private BalloonForm balloon;

        public BalloonManager(Control owner)
        {
            this.owner = owner;
        }

        /// <summary>The detail control of the balloon shown; null when none is shown.</summary>
        public Control CurrentBalloon { get; private set; }

        /// <summary>The value the balloon shown tells of; null when none is shown.</summary>
        public object CurrentValue { get; private set; }

        /// <summary>Where the balloon shown is, on the screen; empty when none is shown.</summary>
        public Rectangle CurrentBalloonBounds => balloon != null && balloon.Visible ? balloon.Bounds : Rectangle.Empty;

        /// <summary>
        /// Shows a balloon of T for the value beside the rectangle of the control (in its client
        /// coordinates); T is made with the arguments given when it has a constructor taking them.
        /// </summary>
        public T ShowBalloon<T>(object value, Control control, Rectangle rect, BalloonAlignment alignment, params object[] args) where T : Control
        {
            HideBalloon();
            var ctor = typeof(T).GetConstructors().FirstOrDefault(c => c.GetParameters().Length == args.Length);
            var detail = (T)(ctor != null ? ctor.Invoke(args) : Activator.CreateInstance(typeof(T)));
            (detail as MailClient.UI.Controls.DetailControls.ControlBalloonTextDetail)?.SetValue(value);

            balloon = new BalloonForm();
            detail.Dock = DockStyle.Fill;
            balloon.Controls.Add(detail);
            var target = new Rectangle(control.PointToScreen(rect.Location), rect.Size);
            var size = balloon.PreferredSize;
            Point location;
            switch (alignment)
            {
                case BalloonAlignment.Top:
                    location = new Point(target.X, target.Y - size.Height);
                    break;
                case BalloonAlignment.MiddleRight:
                    location = new Point(target.Right, target.Y + (target.Height - size.Height) / 2);
                    break;
                default:
                    location = new Point(target.X, target.Bottom);
                    break;
            }
            balloon.Location = location;
            CurrentBalloon = detail;
            CurrentValue = value;
            balloon.Show(owner.FindForm());
            return detail;
        }

        public void HideBalloon()
        {
            if (balloon == null)
                return;
            balloon.Close();
            balloon.Dispose();
            balloon = null;
            CurrentBalloon = null;
            CurrentValue = null;
        }
    }
}
