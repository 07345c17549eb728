using System;

namespace MailClient.Categories
{
    /// <summary>
    /// The categories (tags) items are marked with.
    /// </summary>
    public class CategoryManager
    {
        /// <summary>Raised when the categories may have changed, such as tags found on a server; views reload them.</summary>
        public event EventHandler Refresh;

        public void TriggerRefresh()
        {
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
