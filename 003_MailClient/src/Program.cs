using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.UI.Forms;

namespace MailClient
{
    public static class Program
    {
        public static MultipleFormsApplicationContext Context { get; private set; }

        public static DesktopAccountManager AccountManager { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Marshalling.CreateInvokeForm();

            // Data folder: replaced by the /dblocation choice
            AccountManager = new DesktopAccountManager(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mailim"));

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
