namespace MailClient.Common.UI.Controls
{
    /// <summary>A link label kept to one line: a text too long for its width ends in an ellipsis.</summary>
    public class SingleLineLinkLabel : LinkLabelEx
    {
        public SingleLineLinkLabel()
        {
            AutoSize = false;
            AutoEllipsis = true;
        }
    }
}
