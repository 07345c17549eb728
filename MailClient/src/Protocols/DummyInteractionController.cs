/*
 * Supplies an IAppInteractionController that gives most UI, settings and environment requests a
 * fixed, inert answer, so protocol code can run with no window or user. Setting reads return the
 * caller's default. Prompts, login and OAuth requests resolve at once to a default or cancel
 * result. Event accessors drop their handlers, so no event is ever raised, and the
 * account-configuration factories return null. Only DisposeOnMainThread and IsKnownOAuthProvider
 * do real work: the first queues the action onto the UI invoke form, and the second asks
 * OAuthHelperBase.
 */
#nullable enable

using MailClient.Accounts;
using MailClient.Accounts.AutoDiscover;
using MailClient.Accounts.IM;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Accounts.Security;
using MailClient.Commands;
using MailClient.Common.UI;
using MailClient.Contact;
using MailClient.Import;
using MailClient.Mail.Classification;
using MailClient.Schedule.Itip;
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

namespace MailClient.Protocols;

internal class DummyInteractionController : IAppInteractionController
{
  /// <summary>
  /// Identity strings are empty rather than null, so callers can concatenate or compare them
  /// without null checks.
  /// </summary>
  public string ApplicationName => string.Empty;

  public string ApplicationVersion => string.Empty;

  public string HwGuid => string.Empty;

  public string ApplicationGUID => string.Empty;

  public bool AutoSynchronize => false;

  /// <summary>
  /// Follows the current thread's culture, and CultureChanged below never fires to signal a change.
  /// </summary>
  public System.Globalization.CultureInfo CurrentCulture => System.Globalization.CultureInfo.CurrentCulture;

  public bool DoNotPersistMailBodies => false;

  /// <summary>
  /// The empty add and remove accessors discard handlers without storing them. Subscribing is
  /// harmless, but the event can never be raised. Every event in this class uses the same pattern.
  /// </summary>
  public event EventHandler? ConversationsEnabledChanged
  {
    add { }
    remove { }
  }

  public bool ConversationsEnabled => false;
  public bool MarkMessagesRecent => false;

  /// <summary>
  /// One classifier is created with the controller and returned on every read.
  /// </summary>
  public IMailClassifier MailClassifier { get; } = new DummyMailClassifier();

  /// <summary>
  /// The network always reports as available, and NetworkAvailabilityChanged never fires to change
  /// that.
  /// </summary>
  public bool IsNetworkAvailable => true;

  /// <summary>
  /// Each read creates a new empty list, so anything a caller adds is gone on the next access.
  /// </summary>
  public List<string> AdvancedParameters => new();

  public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs>?
    LimitedSyncMinNumberOfMessagesToKeepInFolderRequested
  {
    add { }
    remove { }
  }

  /// <summary>
  /// Returns defaultValue for every read and ignores valueName and subKey; for example,
  /// GetSettingValue("X", 5) yields 5.
  /// </summary>
  public T GetSettingValue<T>(string valueName, T defaultValue, string? subKey = null) => defaultValue;

  public void SetSettingValue<T>(string valueName, T value, string? subKey = null)
  {
    throw new NotImplementedException();
  }

  #region IInteractionController interface

  public event EventHandler<CultureChangedEventArgs>? CultureChanged
  {
    add { }
    remove { }
  }

  public event EventHandler<OnlineStatusEventArgs>? NetworkAvailabilityChanged
  {
    add { }
    remove { }
  }

  public event EventHandler? ProcessResumed
  {
    add { }
    remove { }
  }

  public event EventHandler? InBackgroundChanged
  {
    add { }
    remove { }
  }

  public string ComposeAlias(ContactName name, string companyName) => string.Empty;

  /// <summary>
  /// Each call returns a fresh DummyWorkerStatus that is not tied to the account.
  /// </summary>
  public WorkerStatus CreateWorkerStatus(IAccount account) => new DummyWorkerStatus();

  public void DisplayWarning(string warningTitle, string warningDescription)
  {
  }

  public TextWriter GetProtocolLog(IAccountConfiguration configuration)
  {
    // StreamWriter.Null discards everything written to it, so protocol logging costs nothing.
    return StreamWriter.Null;
  }

  public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken)
  {
    // Nothing is shown. The result is built from default(TValue), and choices and defaultChoice
    // are ignored; for an int TValue it carries 0.
    return new(default!);
  }

  public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string? auxiliaryConfirmation, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult)
  {
    // The out parameter must be assigned before returning. False reports the auxiliary
    // confirmation as unchecked.
    auxiliaryResult = false;
    return new(default!);
  }

  public bool ReacquireCredentials(Credentials credentials, string? serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
  {
    return false;
  }

  public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase? oauthHelper)
  {
    // Null pairs with a false return, which keeps the NotNullWhen(true) contract on oauthHelper.
    oauthHelper = null;
    return false;
  }

  public Task<(UIResult, OAuthResult)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
  {
    // Completes immediately with UIResult.Cancel and a null OAuthResult. The trailing ! only
    // silences the nullable warning on the tuple.
    return Task.FromResult((UIResult.Cancel, null as OAuthResult))!;
  }

  public Task<(UIResult, string, string, bool)> RequestLogin(string accountName, string username, string password, bool savePassword, string? serverMessage, CancellationToken cancellationToken)
  {
    // Completes at once as canceled, with an empty username, an empty password and savePassword
    // set to false.
    return Task.FromResult((UIResult.Cancel, string.Empty, string.Empty, false));
  }

  public void RefreshTags()
  {
  }

  public void ReportSilentError(Exception e)
  {
  }

  public Task<(bool, string?)> ShowImipActionChoiceDialog(Schedule.IScheduleObject scheduleObject, ItipAction action)
  {
    return Task.FromResult<(bool, string?)>((false, null));
  }

  public bool ValidateCertificate(string host, X509Certificate? certificate, X509Chain? chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken)
  {
    // Returns false for every certificate, whatever sslPolicyErrors reports.
    return false;
  }

  public void DisposeOnMainThread(Action action)
  {
    // Queues the action onto the invoke form's thread without waiting, so the caller returns
    // before the action runs.
    Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, action);
  }

  public HttpClient CreateHttpClient(ICredentials? credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true, bool preferSystemHandler = false)
  {
    // Returns a plain HttpClient; credentials, loggingWriter and the flags are not applied to it.
    return new();
  }

  public IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
    => throw new NotImplementedException();

  public void ShowErrorMessage(string message)
  {
  }

  public void ShowIMContactAuthorization(IAccount account, ContactIM contactIM)
  {
  }

  public string GetDefaultIMStatusText(IIMAccount account)
  {
    return string.Empty;
  }

  public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
  {
  }

  public IMFileTransfer? AddIMFileTransfer(IIMAccount account, string name, string? fileName, long size, FileTransferDirection direction, string transferId, string? description, string? to, string? thread)
  {
    throw new NotImplementedException();
  }

  public string AutoAcceptIncomingFilesPath => null!;

  #endregion IInteractionController interface

  #region IAutoDiscoverInteractionController

  public bool IsKnownOAuthProvider(string providerName)
  {
    // The answer comes from OAuthHelperBase.CanCreate, so it can be true even though
    // TryCreateOAuthHelper always reports failure.
    return OAuthHelperBase.CanCreate(providerName);
  }

  public IBindableAccountConfiguration? CreateLicensingAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials)
  {
    // This factory and the next three all return null, so auto-discovery gets no account
    // configuration from this controller.
    return null;
  }

  public IBindableAccountConfiguration? CreateWebDavConfiguration(string accountName, CredentialsConfiguration credentials, string host, CredentialsModelTypes accountCredentialsModel, bool onlyCalDAV, bool onlyCardDAV)
  {
    return null;
  }

  public IBindableAccountConfiguration? CreateJabberAccountConfiguration(string accountName, CredentialsConfiguration credentials, string host, int port, string? serverDomain, bool useSSL, CredentialsModelTypes accountCredentialsModel)
  {
    return null;
  }

  public IBindableAccountConfiguration? CreateIceWarpChatAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials)
  {
    return null;
  }

  #endregion IAutoDiscoverInteractionController

  public void Dispose()
  {
  }

  public void PlaySoundFile(string soundFile)
  {
    throw new System.NotImplementedException();
  }
}
