using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The main window.
    /// </summary>
    [AppContextForm]
    public partial class formMain : Form
    {
        public formMain()
        {
            InitializeComponent();
            Text = ThisAssembly.AssemblyTitle;
        }
    }
}
