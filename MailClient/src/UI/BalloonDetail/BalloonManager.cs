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
    public class BalloonManager : IDisposable
    {
        private sealed class BalloonForm : Form
        {
            /// <summary>The balloon takes the focus when shown.</summary>
            public bool Activate { get; set; }

            public BalloonForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }

            protected override bool ShowWithoutActivation => !Activate;
        }

        private readonly Control owner;
        private BalloonForm balloon;

        public BalloonManager(Control owner)
        {
            this.owner = owner;
        }

        /// <summary>A balloon was shown.</summary>
        public event EventHandler BalloonShown;

        /// <summary>The balloon shown was hidden.</summary>
        public event EventHandler BalloonHidden;

        /// <summary>The room around the detail control inside the balloon.</summary>
        public Padding DetailPadding { get; set; }

        /// <summary>The balloon takes the focus when shown (so keys go to it).</summary>
        public bool FocusBalloon { get; set; }

        /// <summary>The balloon hides once the mouse leaves it.</summary>
        public bool HideBalloonOnMouseLeave { get; set; }

        /// <summary>The balloon keeps the system's colours rather than the theme's form background.</summary>
        public bool IgnoreThemeBackground { get; set; }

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
            ForceHideBalloon();
            var ctor = typeof(T).GetConstructors().FirstOrDefault(c => c.GetParameters().Length == args.Length);
            var detail = (T)(ctor != null ? ctor.Invoke(args) : Activator.CreateInstance(typeof(T)));
            (detail as MailClient.UI.Controls.DetailControls.ControlBalloonTextDetail)?.SetValue(value);

            balloon = new BalloonForm { Activate = FocusBalloon, Padding = DetailPadding };
            if (!IgnoreThemeBackground)
                balloon.BackColor = MailClient.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(owner).FormBackground;
            if (HideBalloonOnMouseLeave)
                detail.MouseLeave += (sender, e) => { if (balloon != null && !balloon.Bounds.Contains(Cursor.Position)) HideBalloon(); };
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
            // On the control's screen, beside the rectangle as near as it can be.
            var screen = Screen.FromControl(control).WorkingArea;
            balloon.Location = new Point(Math.Max(screen.Left, Math.Min(location.X, screen.Right - size.Width)), Math.Max(screen.Top, Math.Min(location.Y, screen.Bottom - size.Height)));
            CurrentBalloon = detail;
            CurrentValue = value;
            balloon.Show(owner.FindForm());
            BalloonShown?.Invoke(this, EventArgs.Empty);
            return detail;
        }

        /// <summary>Hides the balloon shown, unless the mouse is over it or it has the focus.</summary>
        public void HideBalloon()
        {
            if (balloon == null || balloon.Bounds.Contains(Cursor.Position) || balloon.ContainsFocus)
                return;
            ForceHideBalloon();
        }

        /// <summary>Hides the balloon shown, whatever the mouse and the focus are doing.</summary>
        public void ForceHideBalloon()
        {
            if (balloon == null)
                return;
            balloon.Close();
            balloon.Dispose();
            balloon = null;
            CurrentBalloon = null;
            CurrentValue = null;
            BalloonHidden?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => ForceHideBalloon();
    }
}
