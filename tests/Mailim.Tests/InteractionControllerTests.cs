/*
 * Exercises the program's interaction controller through the running program: each test starts the
 * program on a fresh data folder and takes the controller it exposes. Calls that show dialogs run
 * on a worker task while the UI thread pumps messages, and a timer answers each new form by
 * finding its controls by text or name and clicking them. Other tests drive the controller against
 * local HTTP and TLS listeners or servers named by environment variables, and check settings
 * storage and behaviour after Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Authentication;
using MailClient.Common.UI;
using MailClient.Protocols;
using MailClient.Protocols.Imap;
using MailClient.UI.Notifications;
using MailClient.Utils;
using Xunit;

namespace MailClient.Tests
{
    public class InteractionControllerTests
    {
        /// <summary>The program's services over a new data folder; gives its interaction controller.</summary>
        private static IAppInteractionController Start()
        {
            TestFolders.Use();
            // A new GUID per call gives every test its own data folder, so accounts and settings
            // from earlier tests are not seen.
            var folder = Path.Combine(TestFolders.Root, "interaction-" + Guid.NewGuid());
            UiThread.Run(() =>
            {
                // The marshalling form is created once per process and reused by every later
                // Start, and initialization then runs on the UI thread.
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                Program.Initialize(new[] { "/dblocation", folder });
            });
            return Program.InteractionController;
        }

        /// <summary>Runs work off the UI thread while the UI thread runs; answer gets each form shown meanwhile, once.</summary>
        private static T Answering<T>(Func<T> work, Action<Form> answer)
        {
            // The work runs on the thread pool, so any dialog it opens through the controller
            // depends on the UI thread, which the loop below keeps pumping.
            var task = Task.Run(work);
            UiThread.Run(() =>
            {
                // Windows other tests left open are not this work's.
                var answered = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                // Every 100 ms the timer hands each visible form not yet in the set to answer.
                // HashSet.Add returns false for a form already seen, so a form that stays open
                // across ticks is answered only once.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList().ForEach(answer);
                timer.Start();
                // Messages are pumped until the work finishes or 20 seconds pass, and the timer
                // ticks only while this loop runs.
                for (var until = DateTime.Now.AddSeconds(20); !task.IsCompleted && DateTime.Now < until; Thread.Sleep(10))
                    Application.DoEvents();
                timer.Stop();
            });
            // Result blocks until the work ends and rethrows its exception wrapped in an
            // AggregateException.
            return task.Result;
        }

        /// <summary>
        /// Looks among the direct children first and only then searches each child's subtree in
        /// order, giving null when nothing matches. A matching direct child therefore wins over a
        /// deeper match under an earlier child.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control =>
            parent.Controls.OfType<T>().FirstOrDefault(match) ?? parent.Controls.Cast<Control>().Select(c => Find(c, match)).FirstOrDefault(c => c != null);

        [Fact]
        public void PromptGivesTheChosenResultWithTheCheckBoxAndNullWhenClosed()
        {
            var controller = Start();
            var choices = new[] { new PromptChoice<int>("Keep", 1), new PromptChoice<int>("Delete", 2) };
            string caption = null;
            // The tuple is built after Prompt returns, so aux already holds the checkbox state.
            // The answer ticks the box and clicks the second choice, whose value is 2.
            var (chosen, always) = Answering(() => (controller.Prompt("Old mail", "Delete it?", "12 messages", "Always", choices, choices[0], CancellationToken.None, out bool aux), aux), form =>
            {
                caption = form.Text;
                Find<CheckBox>(form, c => c.Text == "Always").Checked = true;
                Find<Button>(form, b => b.Text == "Delete").PerformClick();
            });
            // This overload has no checkbox, and closing the window without choosing is expected
            // to give null even though no default choice is passed.
            var closed = Answering(() => controller.Prompt("Old mail", "Delete it?", "", choices, null, CancellationToken.None), form => form.Close());

            Assert.Equal("Old mail", caption);
            Assert.Equal(2, chosen.Value);
            Assert.True(always);
            Assert.Null(closed);
        }

        [Fact]
        public void RequestLoginGivesWhatTheUserTypedAndEmptyCredentialsOnCancel()
        {
            var controller = Start();
            // RequestLogin returns a task that is awaited here with Result on the worker. The
            // dialog's password box starts empty and gets the typed text.
            var login = Answering(() => controller.RequestLogin("Work", "ann", "", true, "Wrong password", CancellationToken.None).Result, form =>
            {
                Find<TextBox>(form, t => t.Name == "textPassword").Text = "secret";
                Find<Button>(form, b => b.Name == "buttonOk").PerformClick();
            });
            var cancelled = Answering(() => controller.RequestLogin("Work", "ann", "old", true, null, CancellationToken.None).Result,
                form => Find<Button>(form, b => b.Name == "buttonCancel").PerformClick());

            // The user name and the true flag come back as they were passed in, together with the
            // typed password.
            Assert.Equal((UIResult.Success, "ann", "secret", true), login);
            // Cancel drops the given user name, old password and flag alike.
            Assert.Equal((UIResult.Cancel, "", "", false), cancelled);
        }

        [Fact]
        public void GetOAuthResponseFollowsTheSignInToTheRedirectAndAnErrorThereGivesCancel()
        {
            var server = Environment.GetEnvironmentVariable("MAILIM_SIGNIN_SERVER");
            // Fails at once with this message when the variable is unset, instead of timing out
            // against a server that is not there.
            Assert.False(string.IsNullOrEmpty(server), "MAILIM_SIGNIN_SERVER names the sign-in stand-in (.ci/test starts it)");
            var controller = Start();
            // This is a static flag on InteractionController, so it holds for the rest of the
            // process.
            InteractionController.RunningGUITest = true;
            var redirect = new Uri("https://www.mailapp.example/oauth/redirect/");
            // Builds an authorize URL on the configured server with the given response type, a
            // fixed state of s1 and the escaped redirect. A successful response must echo s1 back
            // as its State.
            Uri Login(string responseType) => new Uri(server + "authorize?response_type=" + responseType + "&client_id=mailim&state=s1&redirect_uri=" + Uri.EscapeDataString(redirect.AbsoluteUri));
            var configuration = new ImapAccountConfiguration { AccountName = "Mail" };
            UiThread.Run(() =>
            {
                Program.AccountManager.Add(configuration);
                // Not asked for by the user: the account is only marked as needing authorization.
                Assert.Equal((UIResult.Cancel, null), controller.GetOAuthResponse(configuration, Login("code"), redirect, CancellationToken.None).Result);
                Assert.Same(configuration, Assert.IsType<OAuthNotification>(Notifier.Instance.Notifications.Last()).Configuration);

                using (new AuthorizationContext(configuration))
                {
                    // Within the context, the same call follows the sign-in until it reaches the
                    // redirect and reports success.
                    var (result, response) = controller.GetOAuthResponse(configuration, Login("code"), redirect, CancellationToken.None).Result;
                    Assert.Equal(UIResult.Success, result);
                    Assert.Equal("s1", response.State);
                    Assert.NotEmpty(response.Code);
                    // The token response type is expected to end at the redirect with an error,
                    // which the controller reports as Cancel with no response.
                    Assert.Equal((UIResult.Cancel, null), controller.GetOAuthResponse(configuration, Login("token"), redirect, CancellationToken.None).Result);
                }
            });
        }

        [Fact]
        public void AClientItMakesSendsTheUserAgentAndTheBearerTokenOfOAuth2Credentials()
        {
            var controller = Start();
            // Binding to port 0 lets the system pick a free port, which is read back and then
            // released so the HttpListener can take it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var seen = new List<(string, string)>();
            // Serves exactly the two requests made below and records each one's User-Agent and
            // Authorization header. Closing the response sends an empty reply.
            var serving = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    seen.Add((context.Request.UserAgent, context.Request.Headers["Authorization"]));
                    context.Response.Close();
                }
            });

            // Sends one GET from a client without credentials, then one from a client with OAuth 2
            // credentials.
            using (var client = controller.CreateHttpClient(null, null))
                client.GetAsync(url).Result.Dispose();
            using (var client = controller.CreateHttpClient(new OAuth2NetworkCredential("ann", "token1"), null))
                client.GetAsync(url).Result.Dispose();
            // Waiting for the server task makes sure both requests are recorded before seen is
            // read.
            Assert.True(serving.Wait(10000));

            // The expected agent is the application name with spaces removed, a slash and the
            // version. For example, a name of "My App" at version 3.1 would give MyApp/3.1.
            var userAgent = controller.ApplicationName.Replace(" ", "") + "/" + controller.ApplicationVersion;
            Assert.Equal(new[] { (userAgent, (string)null), (userAgent, "Bearer token1") }, seen);
        }

        [Fact]
        public void TheSubscriptionsDownloadIsInItsProtocolLogAndTheChatsUntrustedCertificateIsAskedAndDenied()
        {
            string url = Environment.GetEnvironmentVariable("MAILIM_WEBCAL_URL");
            Assert.False(string.IsNullOrEmpty(url), "MAILIM_WEBCAL_URL names the calendar of the HTTP server (.ci/test starts it)");
            Start();
            // Setting Online on the account the manager returns starts the download with the
            // protocol log switched on.
            UiThread.Run(() => Program.AccountManager.Add(new MailClient.Protocols.WebCal.WebCalAccountConfiguration { AccountName = "Holidays", Url = url, EnableLog = true }).Online = true);
            // The log file is named after the account and the protocol. It is read straight after
            // going online, with no wait.
            string log = File.ReadAllText(Path.Combine(Tracing.LogFolder, "Holidays WebCal.log"));
            Assert.Contains("Request: GET " + url, log);
            Assert.Contains("Response: 200 OK for " + url, log);

            // A TLS server whose certificate (CN=localhost, self-signed) no one trusts.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tls", "localhost.pfx"), "secret");
            Task.Run(() =>
            {
                using var tls = new System.Net.Security.SslStream(listener.AcceptTcpClient().GetStream());
                // Offers the untrusted certificate to the one connection it accepts. An
                // IOException from the handshake, as when the client gives up after the denial, is
                // ignored.
                try { tls.AuthenticateAsServer(certificate); } catch (IOException) { }
            });
            // A chat account aimed at the listener's loopback address and port, with localhost
            // passed as well.
            var account = (MailClient.Protocols.Jabber.JabberAccount)Program.AccountManager.Add(new MailClient.Protocols.Jabber.JabberAccountConfiguration("ann", new CredentialsConfiguration { Username = "ann", Password = "secret" },
                true, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "localhost", true, MailClient.IM.OnlineStatus.Online, CredentialsModelTypes.UsernamePassword, new NotificationSettingCollection()));
            string question = null;
            // The work brings the account online and waits up to 10 seconds on Connecting. The
            // answer records the dialog's caption and labels, then denies.
            Assert.True(Answering(() => { account.Online = true; return account.Connecting.Wait(10000); }, form =>
            {
                // Labels are read only from the form's first control and joined with " | ".
                question = form.Text + ": " + string.Join(" | ", form.Controls[0].Controls.OfType<Label>().Select(l => l.Text));
                Find<Button>(form, b => b.Text == MailClient.Resources.UI.Forms.Deny).PerformClick();
            }));
            listener.Stop();

            // The first label is expected to name the host, and a later one the certificate
            // subject.
            Assert.StartsWith(MailClient.Resources.UI.Forms.CertificateValidation + ": localhost | ", question);
            Assert.Contains("CN=localhost", question);
            // Denying leaves the account disconnected, with ConnectionFailure as the reason.
            Assert.False(account.IsConnected());
            Assert.Equal(OfflineReason.ConnectionFailure, account.OfflineReason);
        }

        [Fact]
        public void SettingValuesAreKeptInTheRegistrySettings()
        {
            var controller = Start();
            // The third argument is a registry subpath under which the value is kept.
            controller.SetSettingValue("Answer", 42, "Tests\\Interaction");

            Assert.Equal(42, controller.GetSettingValue("Answer", 0, "Tests\\Interaction"));
            // Reading through RegistrySettings directly shows that the controller stores the value
            // there.
            Assert.Equal(42, RegistrySettings.GetValue("Answer", 0, "Tests\\Interaction"));
            // An unset name gives back the default passed in; this call uses no subpath.
            Assert.Equal("none", controller.GetSettingValue("Missing", "none"));
        }

        [Fact]
        public void ACallAfterDisposeThrows()
        {
            var controller = Start();
            // After Dispose, both a dialog call and a worker-status call must throw
            // ObjectDisposedException.
            controller.Dispose();

            Assert.Throws<ObjectDisposedException>(() => controller.Prompt("", "", "", new PromptChoice<int>[0], null, CancellationToken.None));
            Assert.Throws<ObjectDisposedException>(() => controller.CreateWorkerStatus(Program.AccountManager.DefaultLocalAccount));
        }
    }
}
