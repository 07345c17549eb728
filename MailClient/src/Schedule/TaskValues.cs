using System;
using System.Globalization;
using MailClient.VObject;

namespace MailClient.Schedule
{
    /// <summary>The values only a task (VTODO) has, read and written the same way by every task.</summary>
    public static class TaskValues
    {
        /// <summary>PERCENT-COMPLETE, 0 when missing.</summary>
        public static int GetPercent(VComponent component)
        {
            return int.TryParse(component.GetValue("PERCENT-COMPLETE"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }

        public static void SetPercent(VComponent component, int value)
        {
            component.SetValue("PERCENT-COMPLETE", value <= 0 ? null : Math.Min(100, value).ToString(CultureInfo.InvariantCulture));
        }
    }
}
