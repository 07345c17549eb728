namespace MailClient.UI.Controls.TextBox
{
    /// <summary>A part of a contact text box's text between the separators (';' or ','): what was typed.</summary>
    public class TextBlock
    {
        public TextBlock(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
