namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>What a tool strip button shows.</summary>
    public enum ButtonDisplayStyle
    {
        /// <summary>Its image only; its text is its tooltip.</summary>
        Image
    }
}
