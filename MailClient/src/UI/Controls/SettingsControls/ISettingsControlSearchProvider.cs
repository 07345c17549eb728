using System.Collections.Generic;

namespace MailClient.UI.Controls.SettingsControls
{
    /// <summary>The words a settings page is found by.</summary>
    public interface ISettingsControlSearchProvider
    {
        IEnumerable<string> GetKeywords();
    }
}
