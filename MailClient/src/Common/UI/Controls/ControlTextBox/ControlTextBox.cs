namespace MailClient.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// The program's single-line text box: the standard one.
    /// </summary>
    public class ControlTextBox : System.Windows.Forms.TextBox
    {
    }
}
