using System;
using System.Linq;
using System.Windows.Forms;
using MailClient.UI.Forms;

namespace MailClient
{
    public static class Program
    {
        public static MultipleFormsApplicationContext Context { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Context = new MultipleFormsApplicationContext();
            // The message loop ends once the last main window has closed.
            Context.LastFormClosing += (sender, e) => ((Form)sender).FormClosed += (s, a) => Context.ExitThread();
            // Switches run once the first main window is up, so what they open sits over it.
            Context.FirstFormShown += (sender, e) =>
                CmdArgsParser.ProcessCmdArgs(args.ToList(), new DesktopMailClientApplication(), app => Context.MainForm?.Activate(), false);

            var mainForm = new formMain();
            Context.MainForm = mainForm;
            mainForm.Show();
            Application.Run(Context);
        }
    }
}
