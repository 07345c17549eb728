using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.UI;
using MailClient.Utils;
using Forms = MailClient.Resources.UI.Forms;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = MailClient.Common.UI.TaskDialog.TaskDialogButton;

namespace MailClient.Security
{
    /// <summary>
    /// Decides on server certificates that the system does not trust, as the user says: a
    /// certificate the user allowed for a host is kept in the user's settings (RegistrySettings,
    /// TrustedCertificates\host = thumbprint) and trusted from then on; one the user denied is
    /// refused without asking again until the program restarts.
    /// </summary>
    public class CertificatePolicyManager
    {
        private const string TrustedCertificatesKey = "TrustedCertificates";
        private const int AllowId = 100;
        private readonly HashSet<string> denied = new HashSet<string>();

        /// <summary>
        /// True when the certificate is trusted, by the system or the user. With silent, the user is
        /// not asked (the caller tells the user in its own time, as the HTTP clients do with
        /// UntrustedCertificateException), so only a certificate allowed before passes.
        /// </summary>
        public bool ValidateServerCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors,
            CancellationToken cancellationToken, bool silent)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            if (certificate == null || string.IsNullOrEmpty(host))
                return false;

            string thumbprint = new X509Certificate2(certificate).Thumbprint;
            if (RegistrySettings.GetValue<string>(host, null, TrustedCertificatesKey) == thumbprint)
                return true;
            lock (denied)
            {
                if (silent || denied.Contains(host + "\\" + thumbprint))
                    return false;
            }

            bool allowed = Ask(host, new X509Certificate2(certificate), sslPolicyErrors, cancellationToken);
            if (allowed)
                RegistrySettings.SetValue(host, thumbprint, TrustedCertificatesKey);
            else if (!cancellationToken.IsCancellationRequested)
                lock (denied)
                    denied.Add(host + "\\" + thumbprint);
            return allowed;
        }

        /// <summary>Asks on the UI thread; false when the user denies, or the wait is cancelled.</summary>
        private static bool Ask(string host, X509Certificate2 certificate, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken)
        {
            var dialog = new TaskDialog
            {
                WindowTitle = Forms.CertificateValidation,
                MainInstruction = host,
                Content = string.Join(Environment.NewLine,
                    Forms.CertificateSubject + ": " + certificate.Subject,
                    Forms.CertificateIssuer + ": " + certificate.Issuer,
                    Forms.CertificateNotAfter + ": " + certificate.NotAfter,
                    Forms.CertificateThumbprint + ": " + certificate.Thumbprint,
                    sslPolicyErrors.ToString()),
                MainIcon = MessageBoxIcon.Warning,
                Buttons = new[] { new TaskDialogButton(AllowId, Forms.Allow), new TaskDialogButton(AllowId + 1, Forms.Deny) },
                DefaultButton = AllowId + 1
            };
            if (!Marshalling.SafeInvokeRequired(Marshalling.InvokeForm))
                return dialog.Show(UIUtils.FindTopLevelForm()) == AllowId;

            int answer = TaskDialog.Cancel;
            var answered = new ManualResetEvent(false);
            if (Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => { answer = dialog.Show(UIUtils.FindTopLevelForm()); answered.Set(); }) == null)
                return false;
            return WaitHandle.WaitAny(new[] { answered, cancellationToken.WaitHandle }) == 0 && answer == AllowId;
        }
    }
}
