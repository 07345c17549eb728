using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    public static class ComboBoxExtensions
    {
        /// <summary>Adds the items of any sequence (the standard AddRange takes an array of objects only).</summary>
        public static void AddRange(this ComboBox.ObjectCollection items, IEnumerable values)
        {
            items.AddRange(values.Cast<object>().ToArray());
        }
    }
}
