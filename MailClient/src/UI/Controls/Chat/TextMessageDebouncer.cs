/*
 * Delays applying a requested editor height. Setting PendingHeight to a new value starts a 50 ms
 * WinForms timer, and on the tick the timer stops and the editor takes the latest pending height
 * if it still differs. Several changes within one interval thus cause one resize.
 */
using MailClient.Common.UI.Controls;
using System;
using Timer = System.Windows.Forms.Timer;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// Debounces resizing of the message editor to prevent excessive layout operations during typing.
    /// </summary>
    internal class TextMessageDebouncer : IDisposable
    {
        private readonly controlMessageEditor textMessage;
        private Timer debounceTimer = new Timer();
        private int pendingHeight;

        public TextMessageDebouncer(controlMessageEditor textMessage)
        {
            this.debounceTimer.Interval = 50;
            this.debounceTimer.Tick += DebounceTimer_Tick;
            this.textMessage = textMessage;
        }

        public int PendingHeight
        {
            get => this.pendingHeight;
            set
            {
                if (this.pendingHeight != value)
                {
                    this.pendingHeight = value;
                    // Starting a timer that is already running does not restart its countdown, so
                    // the tick comes 50 ms after the first change of a burst and applies the
                    // latest value.
                    this.debounceTimer.Start();
                }
            }
        }

        public void Dispose()
        {
            this.debounceTimer.Dispose();
        }

        private void DebounceTimer_Tick(object? sender, EventArgs e)
        {
            this.debounceTimer.Stop();
            // The assignment is skipped when the editor already has that height, which avoids a
            // needless layout.
            if (this.textMessage.Height != this.PendingHeight)
            {
                this.textMessage.Height = this.PendingHeight;
            }
        }
    }
}
