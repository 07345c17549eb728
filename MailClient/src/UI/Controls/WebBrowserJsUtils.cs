namespace MailClient.UI.Controls
{
    /// <summary>
    /// The home of what the program's pages in the browser layer share: its assembly holds their
    /// style sheets (MailClient.SharedCSS.*).
    /// </summary>
    public static class WebBrowserJsUtils
    {
    }
}
