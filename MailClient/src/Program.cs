using System;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Categories;
using MailClient.Common.UI;
using MailClient.ErrorReporter;
using MailClient.Licensing;
using MailClient.Mail.Classification;
using MailClient.Protocols;
using MailClient.Security;
using MailClient.UI;
using MailClient.UI.Forms;
using MailClient.Utils;

namespace MailClient
{
    public static partial class Program
    {
        public static MultipleFormsApplicationContext Context { get; private set; }

        /// <summary>The program's .exe (under Mono too, where the process itself is mono).</summary>
        public static string ExecutablePath { get; } = typeof(Program).Assembly.Location;

        /// <summary>The data folder in use: /dblocation, else the default profile's.</summary>
        public static string DataLocation { get; private set; }

        public static MailClient.Settings.Client.Settings Settings { get; private set; }

        /// <summary>Keeps error reports in the log folder (Tracing.LogFolder).</summary>
        public static IErrorReporterFactory ErrorReporterFactory { get; private set; }

        /// <summary>Asks the user on behalf of the accounts; the account manager has it too.</summary>
        public static IAppInteractionController InteractionController { get; private set; }

        public static CategoryManager CategoryManager { get; private set; }

        /// <summary>This program classifies no mail.</summary>
        public static IMailClassifier MailClassifier { get; private set; }

        public static DesktopAccountManager AccountManager { get; private set; }

        /// <summary>The online meeting services in use, kept in the data folder.</summary>
        public static OnlineMeetingManager OnlineMeetingManager { get; private set; }

        public static LicensingManager LicensingManager { get; private set; }

        /// <summary>The local store: folders and their items, in the data folder.</summary>
        public static MailClient.Storage.Application.DataStore DataStore { get; private set; }

        /// <summary>The keys and certificates, kept in the data folder.</summary>
        public static MailClient.Security.SecurityManager SecurityManager { get; private set; }

        /// <summary>Pictures of people, kept in the data folder.</summary>
        public static MailClient.Contact.AvatarManager AvatarManager { get; private set; }

        /// <summary>The services parts of the program ask for by type (IHttpClientFactory).</summary>
        public static IServiceProvider ServiceProvider { get; } = new Microsoft.Extensions.DependencyInjection.ServiceCollection().AddHttpClient().BuildServiceProvider();

        /// <summary>The stickers offered in chats.</summary>
        public static MailClient.IM.StickersManager StickersManager { get; } = new MailClient.IM.StickersManager();

        /// <summary>Runs long operations under a progress window over the program's top-level window.</summary>
        public static LongOperationService LongOperationService { get; } = new LongOperationService(null);

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Marshalling.CreateInvokeForm();

            Initialize(args);

            Context = new MultipleFormsApplicationContext();
            // The message loop ends once the last main window has closed.
            Context.LastFormClosing += (sender, e) => ((Form)sender).FormClosed += (s, a) => Context.ExitThread();
            // Switches run once the first main window is up, so what they open sits over it.
            Context.FirstFormShown += (sender, e) =>
                CmdArgsParser.ProcessCmdArgs(args.ToList(), new DesktopMailClientApplication(), app => Context.MainForm?.Activate(), false);

            var mainForm = new formMain();
            Context.MainForm = mainForm;
            mainForm.Show();
            // A main-view switch (/mainmail ... /mainchat) names the view the window shows.
            UIElement? startupUI = CmdArgsParser.ParseMainFormStartupUI(args.ToList());
            if (startupUI != null)
                mainForm.ShowView(startupUI.Value);
            Application.Run(Context);
        }

        /// <summary>
        /// Creates the program's services over the data folder that the command line chooses.
        /// </summary>
        internal static void Initialize(string[] args)
        {
            // The data folder: /dblocation, else the default profile's (the DBLocation value, else
            // CommonSettings.DefaultDBLocation).
            DataLocation = args.GetFullPathForKey("/dblocation", ProfileManager.GetDefaultProfile().Path);
            Settings = MailClient.Settings.Client.Settings.Load(DataLocation);
            ErrorReporterFactory = RegistrySettings.ErrorReporterFactory = new ErrorReporterFactory(Tracing.LogFolder);
            CategoryManager = new CategoryManager();
            MailClassifier = new DummyMailClassifier();
            // The advanced parameters the accounts read are the command line's.
            InteractionController?.Dispose();
            InteractionController = new InteractionController(ErrorReporterFactory, new CertificatePolicyManager(), () => args.ToList());
            AccountManager = new DesktopAccountManager(DataLocation) { InteractionController = InteractionController };
            OnlineMeetingManager = new OnlineMeetingManager(DataLocation);
            AvatarManager = new MailClient.Contact.AvatarManager(DataLocation);
            DataStore = new MailClient.Storage.Application.DataStore(DataLocation, AccountManager);
            SecurityManager = new MailClient.Security.SecurityManager(DataLocation, new MailClient.UI.Security.PassphraseSourceUIInteraction(null, true));
            InitializeStorage();
            InitializeMailForms();
            InitializeSchedule();
            InitializeChat();
            // The licence's restrictions watch the accounts before any of them goes online.
            LicensingManager = new LicensingManager();
            LicensingManager.Start(BrandingUtils.GetLicenseSource(LicensingManager, AccountManager, null), AccountManager);
            AccountManager.GoOnline();
        }
    }
}
