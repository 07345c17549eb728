namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>Which button a ControlToolStrip shows at its end for the items that are not on it.</summary>
    public enum MoreButtonVisibility
    {
        /// <summary>No button: items that do not fit are not reachable from the strip.</summary>
        None,

        /// <summary>A "more" button whose drop-down lists the items that are not on the strip.</summary>
        MoreButton,

        /// <summary>A button that puts all items on the strip, wrapped over rows, and a second click takes them back.</summary>
        MoreAndLessButton
    }
}
