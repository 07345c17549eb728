using System;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    /// <summary>The choice of a time zone among the system's.</summary>
    public class ComboBoxTimeZone : ComboBox
    {
        public ComboBoxTimeZone()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayMember = nameof(TimeZoneInfo.DisplayName);
            foreach (var zone in TimeZoneInfo.GetSystemTimeZones())
                Items.Add(zone);
            SelectedTimeZone = TimeZoneInfo.Local;
        }

        /// <summary>The zone chosen; a zone not in the list is added when set.</summary>
        public TimeZoneInfo SelectedTimeZone
        {
            get => SelectedItem as TimeZoneInfo ?? TimeZoneInfo.Local;
            set
            {
                var zone = Items.Cast<TimeZoneInfo>().FirstOrDefault(z => z.Id == value?.Id);
                if (zone == null && value != null)
                    Items.Add(zone = value);
                SelectedItem = zone;
            }
        }
    }
}
