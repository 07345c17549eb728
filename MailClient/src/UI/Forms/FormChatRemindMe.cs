/*
 * Asks for a delay in minutes, from 1 to 10080 (a week) with 20 as the default. After OK it starts
 * a WinForms timer that, when it fires, shows the message's text as plain text in a message box.
 * Nothing is saved, so the reminder is lost if the program exits first.
 */
using System;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.IM;

namespace MailClient.UI.Forms
{
    /// <summary>Asks in how many minutes to be reminded of a chat message, and reminds of it then (while the program runs).</summary>
    public class FormChatRemindMe : Form
    {
        private readonly NumericUpDown minutes = new NumericUpDown { Minimum = 1, Maximum = 7 * 24 * 60, Value = 20, Dock = DockStyle.Top };

        public FormChatRemindMe()
        {
            Text = MailClient.Resources.UI.Chat.RemindMeTooltip;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            var label = new Label { Text = MailClient.Resources.UI.Chat.RemindMeMinutes, Dock = DockStyle.Top, AutoSize = true };
            var ok = new Button { Text = MailClient.Resources.UI.HtmlEditorDialogs.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = MailClient.Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Controls added later are docked first, so OK sits at the very bottom with Cancel
            // above it, and the label sits above the number box.
            Controls.Add(minutes);
            Controls.Add(label);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(240, 110);
        }

        /// <summary>How long until the reminder.</summary>
        public TimeSpan Delay => TimeSpan.FromMinutes((double)minutes.Value);

        /// <summary>Asks when, then shows the message's text at that time.</summary>
        public static void ShowRemindMe(IIMMessage message, IIMAccount account)
        {
            TimeSpan delay;
            using (var form = new FormChatRemindMe())
            {
                if (form.ShowDialog(UIUtils.FindTopLevelForm()) != DialogResult.OK)
                {
                    return;
                }

                // Delay is read before the using block disposes the form.
                delay = form.Delay;
            }

            // Interval is an int of milliseconds. The Math.Min clamp keeps the value in range, and
            // the one-week maximum of 604,800,000 ms fits anyway.
            var timer = new System.Windows.Forms.Timer { Interval = (int)Math.Min(int.MaxValue, delay.TotalMilliseconds) };
            timer.Tick += (sender, e) =>
            {
                // Stopping first makes the reminder fire only once, and the timer disposes itself
                // because nothing else holds it.
                timer.Stop();
                timer.Dispose();
                MailClient.Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), MailClient.HtmlConversion.HtmlConversion.MakePlainTextFromHtml(message.Message), MailClient.Resources.UI.Forms.Reminder, MessageBoxButtons.OK, MessageBoxIcon.Information);
            };
            timer.Start();
        }
    }
}
