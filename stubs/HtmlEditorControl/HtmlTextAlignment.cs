// Stands in for the HTML editor library's HtmlTextAlignment.
namespace HtmlEditorControl
{
    public enum HtmlTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}
