using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts.IM;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Contact;
using MailClient.Protocols;
using MailClient.Schedule;
using MailClient.Schedule.Itip;
using MailClient.Storage.Application;
using MailClient.Storage.Query;

namespace MailClient.Accounts
{
    /// <summary>
    /// What the accounts ask of the program and its user: questions, sign-ins, certificates, HTTP
    /// clients, logs, chat file transfers.
    /// </summary>
    public interface IInteractionController
    {
        event EventHandler<CultureChangedEventArgs> CultureChanged;

        event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;

        /// <summary>Raised when the computer wakes up.</summary>
        event EventHandler ProcessResumed;

        event EventHandler InBackgroundChanged;

        string ComposeAlias(ContactName name, string companyName);

        WorkerStatus CreateWorkerStatus(IAccount account);

        void DisplayWarning(string warningTitle, string warningDescription);

        /// <summary>The account's protocol log, or null when its logging is off.</summary>
        TextWriter GetProtocolLog(IAccountConfiguration configuration);

        /// <summary>The result of the choice the user made; null when the question was cancelled.</summary>
        PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail,
            IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken);

        /// <summary>As Prompt, with a check box of auxiliaryConfirmation's text whose state comes back.</summary>
        PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string auxiliaryConfirmation,
            IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult);

        bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false);

        bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper);

        /// <summary>Takes the user through the sign-in at loginUri until it ends on redirectUri.</summary>
        Task<(UIResult result, OAuthResult response)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken);

        Task<(UIResult result, string userName, string password, bool savePassword)> RequestLogin(string accountName, string username, string password,
            bool savePassword, string serverMessage, CancellationToken cancellationToken);

        void RefreshTags();

        void ReportSilentError(Exception ex);

        Task<(bool importInvitationAsReminder, string query)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action);

        /// <summary>True when the server's certificate is to be trusted, as the user says.</summary>
        bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken);

        void DisposeOnMainThread(Action action);

        HttpClient CreateHttpClient(ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true, bool preferSystemHandler = false);

        IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid);

        void ShowErrorMessage(string message);

        void ShowIMContactAuthorization(IAccount account, ContactIM contactIM);

        string GetDefaultIMStatusText(IIMAccount account);

        void OnIncomingTransferRequested(FileTransferRequestEventArgs e);

        IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
            string transferId, string description, string to, string thread);

        /// <summary>Where incoming chat files are saved without asking; null when the user is asked.</summary>
        string AutoAcceptIncomingFilesPath { get; }

        /// <summary>
        /// Asks for the number of messages a limited synchronization keeps in a folder: each
        /// handler adds a task giving a count and the condition of the messages it counts.
        /// </summary>
        public class LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs : EventArgs
        {
            public LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs(Folder folder, CancellationToken cancellationToken)
            {
                Folder = folder;
                CancellationToken = cancellationToken;
            }

            public Folder Folder { get; }

            public CancellationToken CancellationToken { get; }

            public List<Task<(int count, QueryCondition query)>> Tasks { get; } = new List<Task<(int count, QueryCondition query)>>();
        }
    }
}
