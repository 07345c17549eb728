/*
 * Presents the four invitation answers as a fixed-choice drop-down and exposes the chosen one as a
 * typed Status. The constructor fills the list from Statuses and selects the first, so Status
 * reads NeedsAction until it is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MailClient.Schedule.Attendee;

namespace MailClient.UI.Controls
{
    /// <summary>The user's answer to an invitation: not yet, accepted, tentative or declined.</summary>
    public class ComboBoxParticipationStatus : ComboBox
    {
        private static readonly StandardAttendeePartStatus[] Statuses =
        {
            StandardAttendeePartStatus.NeedsAction, StandardAttendeePartStatus.Accepted, StandardAttendeePartStatus.Tentative, StandardAttendeePartStatus.Declined
        };

        public ComboBoxParticipationStatus()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.AddRange(Statuses.Select(s => (object)s).ToArray());
            SelectedIndex = 0;
        }

        public StandardAttendeePartStatus Status
        {
            // With no selection (SelectedIndex -1) this falls back to NeedsAction rather than
            // failing.
            get => SelectedItem is StandardAttendeePartStatus status ? status : StandardAttendeePartStatus.NeedsAction;
            set
            {
                // A status outside Statuses is appended so that it can still be selected.
                if (!Items.Contains(value))
                    Items.Add(value);
                SelectedItem = value;
            }
        }
    }
}
