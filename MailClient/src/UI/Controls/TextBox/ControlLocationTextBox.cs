namespace MailClient.UI.Controls.TextBox
{
    /// <summary>The box an event's or a task's place is typed in.</summary>
    public class ControlLocationTextBox : System.Windows.Forms.TextBox
    {
    }
}
