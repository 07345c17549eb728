namespace MailClient.UI.Controls.TextBox
{
    /// <summary>
    /// One thing a suggestion text box offers: the object chosen with it, the text shown for it and,
    /// if given, its picture.
    /// </summary>
    public class Suggestion
    {
        public Suggestion(object value, string text, Common.UI.ImageList.ImageList imageList = null)
        {
            Value = value;
            Text = text;
            ImageList = imageList;
        }

        public object Value { get; }

        public string Text { get; }

        public Common.UI.ImageList.ImageList ImageList { get; }

        public override string ToString() => Text;
    }
}
