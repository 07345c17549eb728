using System;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.DateTimePicker
{
    /// <summary>
    /// A date or time picker that can also be empty (NullableValue null): it then shows nothing
    /// and its Value is the smallest date a picker takes (MinimumDateTime).
    /// </summary>
    public class DateTimePicker : System.Windows.Forms.DateTimePicker
    {
        private bool empty;
        private bool filledOnDropDown;
        private string format;

        public DateTimePicker()
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Mono draws the drop-down's days in cells as tall as this font's Height and leaves out
            // a day whose line is taller, as the default 8.25-point font's is; an 8-point line fits.
            CalendarFont = new System.Drawing.Font(CalendarFont.FontFamily, 8f);
            // Mono's drop-down calendar takes the focus (so a day chosen there is not Focused's) and
            // a click on the day it opens on changes nothing: an empty picker is filled with that
            // day as the drop-down opens, the change told as it closes (Mono gives the picker the focus
            // back then, and raises no CloseUp) unless another day was chosen.
            DropDown += (sender, e) =>
            {
                if (!empty)
                    return;
                empty = false;
                CustomFormat = format;
                Invalidate();
                filledOnDropDown = true;
            };
            GotFocus += (sender, e) =>
            {
                if (filledOnDropDown)
                    OnValueChanged(EventArgs.Empty);
            };
        }

        /// <summary>Shows the time of day instead of the date.</summary>
        public bool ShowTime
        {
            get => format == System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            set
            {
                format = value ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern : System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                ShowUpDown = value;
                if (!empty)
                    CustomFormat = format;
            }
        }

        /// <summary>The value; MinimumDateTime while the picker is empty.</summary>
        public new DateTime Value
        {
            get => empty ? MinimumDateTime : base.Value;
            set => NullableValue = value <= MinimumDateTime ? (DateTime?)null : value;
        }

        /// <summary>The value; null while the picker is empty.</summary>
        public DateTime? NullableValue
        {
            get => empty ? (DateTime?)null : base.Value;
            set
            {
                bool wasEmpty = empty;
                empty = value == null;
                CustomFormat = empty ? " " : format;
                if (value != null)
                    base.Value = value.Value < MinimumDateTime ? MinimumDateTime : value.Value > MaximumDateTime ? MaximumDateTime : value.Value;
                else if (!wasEmpty)
                    OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>A choice made in the picker fills an empty one.</summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            filledOnDropDown = false;
            if (empty && Focused)
            {
                empty = false;
                CustomFormat = format;
            }
            base.OnValueChanged(eventargs);
        }
    }
}
