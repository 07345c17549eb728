namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>What a tool strip button shows.</summary>
    public enum ButtonDisplayStyle
    {
        /// <summary>Its image only; its text is its tooltip.</summary>
        Image,

        /// <summary>Its text only.</summary>
        Text,

        /// <summary>Its image with its text beside it.</summary>
        ImageAndText
    }
}
