/*
 * Carries the new CultureInfo to handlers of a culture change, fixed at construction.
 */
using System;
using System.Globalization;

namespace MailClient.Accounts
{
    public class CultureChangedEventArgs : EventArgs
    {
        public CultureChangedEventArgs(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }
    }
}
