namespace MailClient.UI.Forms
{
    /// <summary>
    /// The base of the program's item windows (message, event, task) whose actions are on a tool
    /// strip at the top of the window, laid out by the window's designer code.
    /// </summary>
    public class BorderlessBaseFormWithToolbar : BorderlessBaseForm
    {
    }
}
