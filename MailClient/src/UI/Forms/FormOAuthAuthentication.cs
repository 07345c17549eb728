using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using MailClient.Accounts;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Goes through a sign-in within the program: loads the login page and follows where the
    /// sign-in service sends it, showing each address, until it is sent to the redirect URI,
    /// which is not loaded but kept as OAuthResultUri. A sign-in page that waits for input it
    /// can't give (the program renders no pages), or one that fails, ends the sign-in as failed.
    /// </summary>
    public partial class FormOAuthAuthentication : BorderlessBaseForm
    {
        private const int MaxRedirects = 20;
        private readonly Uri loginUri;
        private readonly Uri redirectUri;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        public FormOAuthAuthentication(Uri loginUri, Uri redirectUri)
        {
            InitializeComponent();
            this.loginUri = loginUri;
            this.redirectUri = redirectUri;
        }

        /// <summary>The redirect URI with the sign-in's answer; null until the sign-in has reached it.</summary>
        public Uri OAuthResultUri { get; private set; }

        /// <summary>Success when the redirect URI was reached, Fail when the sign-in failed, Cancel when the user cancelled.</summary>
        public new UIResult ShowDialog(IWin32Window owner)
        {
            switch (base.ShowDialog(owner))
            {
                case DialogResult.OK:
                    return UIResult.Success;
                case DialogResult.Abort:
                    return UIResult.Fail;
                default:
                    return UIResult.Cancel;
            }
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var uri = loginUri;
            try
            {
                using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
                for (int i = 0; i < MaxRedirects; i++)
                {
                    labelAddress.Text = uri.AbsoluteUri;
                    using var response = await client.GetAsync(uri, cancellation.Token);
                    if (cancellation.IsCancellationRequested)
                        return;
                    if ((int)response.StatusCode / 100 != 3 || response.Headers.Location == null)
                        break;
                    uri = new Uri(uri, response.Headers.Location);
                    if (uri.GetLeftPart(UriPartial.Path).StartsWith(redirectUri.GetLeftPart(UriPartial.Path), StringComparison.OrdinalIgnoreCase))
                    {
                        OAuthResultUri = uri;
                        DialogResult = DialogResult.OK;
                        return;
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException)
            {
                Trace.WriteLine("Sign-in at " + uri + " failed: " + ex.Message);
            }
            if (!cancellation.IsCancellationRequested)
                DialogResult = DialogResult.Abort;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            cancellation.Cancel();
            base.OnFormClosed(e);
        }
    }
}
