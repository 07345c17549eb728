using System.Globalization;
using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    /// <summary>How much of a task is done: 0 to 100 per cent, picked from steps of 25 or typed.</summary>
    public class ComboBoxPercentage : ComboBox
    {
        public ComboBoxPercentage()
        {
            foreach (var value in new[] { 0, 25, 50, 75, 100 })
                Items.Add(value.ToString(CultureInfo.CurrentCulture) + " %");
            Text = Items[0].ToString();
        }

        /// <summary>The per cent shown, 0 to 100 (0 for text that is no number).</summary>
        public int Value
        {
            get => int.TryParse(Text.Replace("%", string.Empty).Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out int value) ? System.Math.Max(0, System.Math.Min(100, value)) : 0;
            set => Text = System.Math.Max(0, System.Math.Min(100, value)).ToString(CultureInfo.CurrentCulture) + " %";
        }
    }
}
