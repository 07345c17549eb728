// Stands in for the HTML editor library's HtmlTextDirection.
namespace HtmlEditorControl
{
    public enum HtmlTextDirection
    {
        LeftToRight,
        RightToLeft
    }
}
