using System;

namespace MailClient.Common.UI
{
    /// <summary>
    /// The changes of the system that windows follow: its regional settings (LocaleChanged) and
    /// its clock (TimeChanged), as the system's own events tell them.
    /// </summary>
    public static class SystemEvents
    {
        private static EventHandler localeChanged;

        /// <summary>The system's regional settings (formats of dates, times, numbers) changed.</summary>
        public static event EventHandler LocaleChanged
        {
            add
            {
                if (localeChanged == null)
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
                localeChanged += value;
            }
            remove
            {
                localeChanged -= value;
                if (localeChanged == null)
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
            }
        }

        /// <summary>The system's clock or time zone changed.</summary>
        public static event EventHandler TimeChanged
        {
            add => Microsoft.Win32.SystemEvents.TimeChanged += value;
            remove => Microsoft.Win32.SystemEvents.TimeChanged -= value;
        }

        private static void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Locale)
                localeChanged?.Invoke(sender, EventArgs.Empty);
        }
    }
}
