/*
 * Carries the Attendee that an event is about, set once in the constructor.
 */
using System;
using MailClient.Schedule.Attendee;

namespace MailClient.UI.Controls.TextBox
{
    public class AttendeeEventArgs : EventArgs
    {
        public AttendeeEventArgs(Attendee attendee)
        {
            Attendee = attendee;
        }

        public Attendee Attendee { get; }
    }
}
