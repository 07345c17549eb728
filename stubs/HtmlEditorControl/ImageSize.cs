// Stands in for the HTML editor library's ImageSize.
namespace HtmlEditorControl
{
    /// <summary>The size an inserted image is shown at.</summary>
    public enum ImageSize
    {
        Original,
        Small,
        Medium,
        Large,
        Custom
    }
}
