using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Mail;
using MailClient.Schedule.Attendee;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>
    /// The box attendees are typed in ("Ann &lt;ann@example.com&gt;; bob@example.com"):
    /// ConvertTextIntoAttendees hands each address to AttendeeAdded and leaves the box with what
    /// was no address.
    /// </summary>
    public class ControlAttendeeTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>Raised for each attendee made from the text.</summary>
        public event EventHandler<AttendeeEventArgs> AttendeeAdded;

        public void ConvertTextIntoAttendees()
        {
            var rest = new List<string>();
            foreach (var part in Text.Split(new[] { ';', ',', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                if (MailAddress.TryCreate(part, out var address) && !string.IsNullOrEmpty(address.Address)
                    && Uri.TryCreate("mailto:" + address.Address, UriKind.Absolute, out var uri))
                {
                    AttendeeAdded?.Invoke(this, new AttendeeEventArgs(new Attendee(string.IsNullOrEmpty(address.Name) ? null : address.Name, uri,
                        new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Required),
                        new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue)));
                }
                else
                    rest.Add(part);
            }
            Text = string.Join("; ", rest);
        }
    }
}
