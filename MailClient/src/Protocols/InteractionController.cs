/*
 * Implements the host-side callbacks that protocol and account code uses to reach the desktop
 * client's user interface, settings, logging and networking. Calls that show UI are marshalled
 * onto the form thread through Marshalling, and the blocking variants wait on a handle that also
 * watches the caller's cancellation token. The OAuth sign-in either launches the system browser
 * and waits for a redirect delivered through the static ProcessOAuthUri event, or shows an
 * embedded browser form, then waits under a lock until a URI arrives or the operation is
 * cancelled. CreateHttpClient stacks a transport handler, optional logging, certificate validation
 * and backoff. Many members call ThrowIfDisposed first, and Dispose detaches the culture
 * subscription made in the constructor.
 */
using AppKit;
using Foundation;
using MailClient.Accounts;
using MailClient.Accounts.AutoDiscover;
using MailClient.Authentication;
using MailClient.Commands;
using MailClient.Common.UI;
using MailClient.Contact;
using MailClient.ErrorReporter;
using MailClient.Import;
using MailClient.Interop;
using MailClient.Licensing;
using MailClient.Mail.Classification;
using MailClient.Protocols.Common.HttpClientHandlers;
using MailClient.Security;
using MailClient.ServiceConfiguration;
using MailClient.Storage.Application;
using MailClient.Storage.Query;
using MailClient.UI;
using MailClient.UI.Contacts;
using MailClient.UI.Forms;
using MailClient.UI.Operations.Error;
using MailClient.UI.Operations.Schedule;
using MailClient.UI.Schedule;
using MailClient.UI.Settings;
using MailClient.Utils;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CommonUI = MailClient.Common.UI;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = MailClient.Common.UI.TaskDialog.TaskDialogButton;

namespace MailClient.Protocols
{
	// NOTE: We are currently using classes from the .NET System.Windows.Forms namespace throughout the code,
	// but for base operations (MessageBox, etc.) we should be using MailClient.Common.UI.
	internal sealed class InteractionController : IAppInteractionController,
		IInteractionController,
		IAutoDiscoverInteractionController,
		IDisposable
	{
		/// <summary>
		/// Also used, with spaces removed, as the product token of the User-Agent header built in
		/// CreateHttpClient.
		/// </summary>
		public string ApplicationName => Application.ProductName.EnsureNotNull();
		public string ApplicationVersion => "10.3.1694.0";
		public string HwGuid => LicensingManager.HwGuid;
		public string ApplicationGUID => Program.Settings.ApplicationGUID;
		public bool AutoSynchronize => true;

		/// <summary>
		/// When set, GetOAuthResponseInner starts from the embedded browser form instead of
		/// launching the system browser.
		/// </summary>
		public static bool RunningGUITest;

		readonly IErrorReporterFactory errorReporterFactory;
		readonly CertificatePolicyManager certificatePolicyManager;

		/// <summary>
		/// Raised by Instance_CultureChanged whenever the shared CultureChanger reports a change.
		/// </summary>
		public event EventHandler<CultureChangedEventArgs>? CultureChanged;

		public CultureInfo CurrentCulture => CultureChanger.Instance.CurrentCulture;

		/// <summary>
		/// Called on every read of AdvancedParameters, so callers get whatever list the delegate
		/// returns at that moment.
		/// </summary>
		readonly Func<List<string>> getAdvancedParameters;

		public InteractionController(
			IErrorReporterFactory errorReporterFactory,
			CertificatePolicyManager certificatePolicyManager,
			Func<List<string>> getAdvancedParameters)
		{
			// Dispose(true) removes this handler, so the shared singleton stops calling into a
			// disposed controller.
			CultureChanger.Instance.CultureChanged += Instance_CultureChanged;

			this.errorReporterFactory = errorReporterFactory;
			this.certificatePolicyManager = certificatePolicyManager;
			this.getAdvancedParameters = getAdvancedParameters;
		}

		/// <summary>
		/// Overload without a verification check box; the auxiliary out value is discarded.
		/// </summary>
		public PromptResult<TValue>? Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail,
			IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue>? defaultChoice, CancellationToken cancellationToken)
		{
			return Prompt(promptTitle, promptDescription, promptDetail, null, choices, defaultChoice, cancellationToken, out var _);
		}

		/// <summary>
		/// Maps each choice to a task dialog button, shows the dialog on the form thread through
		/// Ask, and translates the pressed button id back to that choice's Result.
		/// </summary>
		public PromptResult<TValue>? Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string auxiliaryConfirmation,
				IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue>? defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult)
		{
			ThrowIfDisposed();
			TaskDialog dialog = new TaskDialog();
			dialog.WindowTitle = promptTitle;
			dialog.MainInstruction = promptDescription;
			dialog.Content = promptDetail;
			// The verification check box is only set up when confirmation text is given; otherwise
			// auxiliaryResult is whatever VerificationFlagChecked reports.
			if(!string.IsNullOrEmpty(auxiliaryConfirmation))
				dialog.VerificationText = auxiliaryConfirmation;
			var taskDialogButtons = new List<TaskDialogButton>();
			var taskDialogButtonMapping = new Dictionary<int, PromptChoice<TValue>>();
			// Ids start at 100 and increase by one per choice, so three choices get buttons 100,
			// 101 and 102.
			const int startingId = 100;
			var id = startingId;
			foreach(var choice in choices)
			{
				var taskDialogButton = new TaskDialogButton(id, choice.Name);
				taskDialogButtons.Add(taskDialogButton);
				// Compared with ==, so the default is only preselected when it matches a choice
				// under that operator; with no match DefaultButton is left unset.
				if(choice == defaultChoice)
					dialog.DefaultButton = id;
				taskDialogButtonMapping[id++] = choice;
			}
			dialog.Buttons = taskDialogButtons.ToArray();
			int result = Ask(dialog, cancellationToken);
			auxiliaryResult = dialog.VerificationFlagChecked;
			// An id with no entry in the mapping produces null rather than a result.
			return taskDialogButtonMapping.TryGetValue(result, out var selectedChoice) ? selectedChoice.Result : null;
		}

		/// <summary>
		/// Shows the warning as a modal form owned by the top-level form, marshalled to the form
		/// thread, and disposes the form when it closes.
		/// </summary>
		public void DisplayWarning(string warningTitle, string warningDescription)
		{
			Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
			{
				using(var form = new FormLinkMessageBox(warningTitle, warningDescription))
					form.ShowDialog(UIUtils.FindTopLevelForm());
			});
		}

		public bool ReacquireCredentials(Credentials credentials, string? serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
		{
			ThrowIfDisposed();
			// The credentials object drives the re-login; it gets a delegate that queues its UI
			// work on the form thread and reports true to say the work was dispatched.
			return credentials.ReacquireCredentials(
				invokedMethod =>
				{
					Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, invokedMethod);
					return true;
				}, // This returns when completed
				cancellationToken,
				serverMessage, forceLogin);
		}

		/// <summary>
		/// Narrows the concrete OAuthHelper to the base type the interface expects; the flag comes
		/// straight from OAuthHelper.TryCreate.
		/// </summary>
		public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase? oauthHelper)
		{
			bool result = OAuthHelper.TryCreate(providerName, out OAuthHelper? helper);
			oauthHelper = helper;
			return result;
		}

		public Task<(UIResult result, OAuthResult? response)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
		{
			// The inner flow blocks the calling thread until the user finishes or cancels, so the
			// returned task is already completed.
			return Task.FromResult(GetOAuthResponseInner(accountConfiguration, loginUri, redirectUri, cancellationToken));
		}

		/// <summary>
		/// Read from the registry each time it is evaluated; true forces the embedded browser form.
		/// </summary>
		private static bool ForceEmbeddedBrowser => RegistrySettings.GetValue("ForceOAuthEmbeddedBrowser", false);

		/// <summary>
		/// Static so ProcessOAuthUri, which has no instance, can hand a redirect URI to whichever
		/// sign-in flow is subscribed.
		/// </summary>
		private static event Action<Uri>? OpenOauthUri;

		/// <summary>
		/// Forwards a redirect URI to every subscribed sign-in flow; does nothing when none is
		/// subscribed.
		/// </summary>
		public static void ProcessOAuthUri(Uri uri)
		{
			OpenOauthUri?.Invoke(uri);
		}

		/// <summary>
		/// Runs one OAuth sign-in and returns Cancel with no response when the owner form is
		/// disposed, when OpenOAuth declines for a known account, when the wait is cancelled, or
		/// when the received URI cannot be parsed.
		/// </summary>
		private (UIResult result, OAuthResult? response) GetOAuthResponseInner(IAccountConfiguration configuration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
		{
			UIResult result = UIResult.Cancel;

			// Prefers the open account wizard as owner so dialogs appear above it during setup,
			// falling back to the top-level form.
			Control parentControl = Application.OpenForms.OfType<wizardInitial>().FirstOrDefault() ?? UIUtils.FindTopLevelForm();
			// A disposed owner cannot host dialogs, so the flow stops before any browser is
			// opened.
			if(parentControl?.IsDisposed == true)
				return (UIResult.Cancel, null);

			// See if we can do an authorization dance, let dialog handle errors.
			if(!Program.AccountManager.OpenOAuth(configuration, typeof(AuthorizationContext)))
			{
				// Refresh the possibly changed account
				var account = Program.AccountManager.GetAccountById(configuration.ConfigurationUID);
				// A known account gets a status error and an OAuth notification instead of a
				// browser; an unknown account falls through and the browser flow continues.
				if(account != null)
				{
					GUIStatus.Instance.ReportException(new AuthorizationRequiredException(account, Resources.UI.Notifications.AuthorizationTitle));
					MailClient.UI.Notifications.Notifier.Instance.AddNotification(new MailClient.UI.Notifications.OAuthNotification(configuration));
					return (UIResult.Cancel, null);
				}
			}

			// True selects the embedded FormOAuthAuthentication, false launches the system browser
			// and relies on ProcessOAuthUri; the form is chosen under GUI tests, when the app URI
			// cannot be registered, or when the registry switch is set.
			bool useExternalBrowser = RunningGUITest || !Integration.TryRegisterApplicationUri() || ForceEmbeddedBrowser;
			// Holding Shift inverts the choice, e.g. a normal run with a registered URI switches
			// from the system browser to the embedded form.
			if(Control.ModifierKeys.HasFlag(Keys.Shift))
				useExternalBrowser = !useExternalBrowser;

			// receivedUri and result are written by the callback under receivedUriLock and read by
			// the waiting operation below; PulseAll wakes that waiter.
			Uri? receivedUri = null;
			object receivedUriLock = new object();
			Action<Uri> action = uri =>
			{
				lock(receivedUriLock)
				{
					receivedUri = uri;
					result = UIResult.Success;
					Monitor.PulseAll(receivedUriLock);
				}
			};
			try
			{
				if(!useExternalBrowser)
				{
					// Subscribed before the browser starts so a fast redirect is not missed.
					OpenOauthUri += action;
					try
					{
						// UseShellExecute hands the URL to the shell, which opens it in the
						// default browser.
						Process.Start(new ProcessStartInfo(loginUri.AbsoluteUri) { UseShellExecute = true });
					}
					catch(Win32Exception ex)
					{
						// Microsoft-Windows-Shell-Core seems to crash when the registry is not properly setup. Try using the browser control below
						Trace.WriteLine("Browser launch failed: " + ex);
						// Switching the flag makes the block below show the embedded form instead.
						useExternalBrowser = true;
					}
				}

				if(useExternalBrowser)
				{
					// Use a browser form
					using(var formOAuth = new FormOAuthAuthentication(loginUri, redirectUri))
					{
						formOAuth.Text = Resources.UI.Forms.PasswordRequiredTitle;
						// No owner on macOS; elsewhere the form is modal to the parent control.
						result = formOAuth.ShowDialog(OperatingSystem.IsMacOS() ? null : parentControl);
						// Any non-success result from the form is returned as is, with no
						// response.
						if(result != UIResult.Success)
							return (result, null);
						// Feeds the form's redirect URI through the same callback as the
						// system-browser path, so the wait below finds it immediately.
						action(formOAuth.OAuthResultUri);
					}
				}

				// The wait runs inside a long operation so it has a cancellable UI while the
				// browser is in use.
				Program.LongOperationService.HideFormsForAction(() =>
					{
						new LongOperationService(parentControl!).InitOperation(
							String.Format(Resources.UI.Forms.PasswordRequiredFor0, configuration.AccountName),
							cancellationToken =>
							{
								// Pulsing on cancellation wakes the Monitor.Wait loop, which would
								// otherwise sleep until a URI arrives.
								using(cancellationToken.Register(() => { lock(receivedUriLock) Monitor.PulseAll(receivedUriLock); }))
								{
									// The loop rechecks both conditions after every wake, so a
									// pulse without a URI or cancellation just waits again.
									lock(receivedUriLock)
										while(receivedUri == null && !cancellationToken.IsCancellationRequested)
											Monitor.Wait(receivedUriLock);

									// Cancellation overrides an earlier Success so the caller gets
									// Cancel.
									if(cancellationToken.IsCancellationRequested)
									{
										result = UIResult.Cancel;
										return;
									}
								}
								// Reached only after a URI arrived, because the cancelled path
								// returns first.
								Integration.UnregisterApplicationUri();
							}, true);
					});

				// The owning form is passed to CommonUIUtils.Restore once the operation has ended.
				Form? form = parentControl?.FindForm();
				if(form != null)
					CommonUI.CommonUIUtils.Restore(form);
			}
			finally
			{
				// Removes the static subscription so later URIs do not reach this finished flow.
				if(!useExternalBrowser)
					OpenOauthUri -= action;
			}

			// Make sure result is Success - client could have cancelled after the first authorization step.
			if(result == UIResult.Success && receivedUri != null && OAuthResult.TryParse(receivedUri, out var parsedResult))
				return (result, parsedResult);
			// A Success without a parsable URI becomes Cancel; other results pass through
			// unchanged.
			return (result == UIResult.Success ? UIResult.Cancel : result, null);
		}

		/// <summary>
		/// Off the form thread, queues the login dialog there and waits for completion or
		/// cancellation; on the form thread it shows the dialog directly. Cancellation or a Cancel
		/// result yields Cancel with empty strings and savePassword false.
		/// </summary>
		public Task<(UIResult result, string userName, string password, bool savePassword)> RequestLogin(string accountName, string username, string password, bool savePassword, string? serverMessage, CancellationToken cancellationToken)
		{
			if(Marshalling.SafeInvokeRequired(Marshalling.InvokeForm))
			{
				UIResult uiResult = UIResult.Cancel;
				string uiUserName = String.Empty;
				string uiPassword = String.Empty;
				bool uiSavePassword = true;
				// Results are copied into locals inside the delegate so this thread can read them
				// once the invoke handle signals.
				var asyncResult = Marshalling.SafeBeginInvoke(
					Marshalling.InvokeForm,
					() =>
					{
						var loginInfo = RequestLoginInner(accountName, username, password, savePassword, serverMessage, cancellationToken);
						uiResult = loginInfo.result;
						uiUserName = loginInfo.userName;
						uiPassword = loginInfo.password;
						uiSavePassword = loginInfo.savePassword;
						return loginInfo;
					});

				// WaitAny returns 0 for the completed invoke and 1 for the token, so any other
				// index than 0 means the token fired first.
				if(WaitHandle.WaitAny(new[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) != 0 || uiResult == UIResult.Cancel)
					return Task.FromResult((UIResult.Cancel, String.Empty, String.Empty, false));
				return Task.FromResult((uiResult, uiUserName, uiPassword, uiSavePassword));
			}
			return Task.FromResult(RequestLoginInner(accountName, username, password, savePassword, serverMessage, cancellationToken));
		}

		/// <summary>
		/// Shows the login form prefilled with the given values and returns what the user left in
		/// it; returns Fail, not Cancel, when the parent form is already disposed.
		/// </summary>
		private (UIResult result, string userName, string password, bool savePassword) RequestLoginInner(string accountName, string username, string password, bool savePassword, string? serverMessage, CancellationToken cancellationToken)
		{
			// Disposed when the method returns, after its values have been read into the result
			// tuple.
			using var formLogin = new MailClient.UI.Forms.formLogin(accountName, serverMessage);
			formLogin.UserName = username;
			formLogin.Password = password;
			formLogin.SavePassword = savePassword;

			Form? parentForm = MailClient.UI.UIUtils.FindTopLevelForm();
			if(parentForm?.IsDisposed == true)
				return (UIResult.Fail, String.Empty, String.Empty, false);

			UIResult result = formLogin.ShowDialog(parentForm);
			return (result, formLogin.UserName, formLogin.Password, formLogin.SavePassword);
		}

		/// <summary>
		/// Passes the account name, protocol name and EnableLog flag to Tracing, which returns the
		/// writer or null.
		/// </summary>
		public TextWriter? GetProtocolLog(IAccountConfiguration configuration)
		{
			ThrowIfDisposed();
			return Tracing.GetProtocolLog(configuration.AccountName, configuration.ProtocolName, configuration.EnableLog);
		}

		public WorkerStatus CreateWorkerStatus(IAccount account)
		{
			ThrowIfDisposed();
			return GUIStatus.Instance.CreateWorkerStatus(account);
		}

		/// <summary>
		/// No ThrowIfDisposed here, so errors can still be reported after disposal.
		/// </summary>
		public void ReportSilentError(Exception ex)
		{
			errorReporterFactory.Create().ReportException(ex, ReporterMode.SilentAutomaticReport);
		}

		public string ComposeAlias(ContactName name, string companyName)
		{
			ThrowIfDisposed();
			return MailClient.UI.Contacts.CommonOperations.ComposeAlias(name, companyName);
		}

		/// <summary>
		/// Null when auto-accept is off; otherwise the directory computed from the settings with
		/// the Downloads path passed in.
		/// </summary>
		public string? AutoAcceptIncomingFilesPath
		{
			get
			{
				ThrowIfDisposed();
				return Program.Settings.AutoAcceptIncomingFiles ?
					Program.Settings.GetIncomingFilesDir(Utils.Utils.GetDownloadsPath()) : null;
			}
		}

		public bool DoNotPersistMailBodies => CommonSettings.DoNotPersistMailBodies;

		/// <summary>
		/// Forwards subscriptions to CommonSettings.ConversationsModeChanged; only the removal
		/// needs CS0618 suppressed.
		/// </summary>
		public event EventHandler? ConversationsEnabledChanged
		{
			add { CommonSettings.ConversationsModeChanged += value; }
			remove
			{
#pragma warning disable CS0618 // Type or member is obsolete
				CommonSettings.ConversationsModeChanged -= value;
#pragma warning restore CS0618 // Type or member is obsolete
			}
		}

		public event EventHandler<OnlineStatusEventArgs>? NetworkAvailabilityChanged
		{
			add { Net.NetworkAvailability.NetworkAvailabilityChanged += value; }
			remove { Net.NetworkAvailability.NetworkAvailabilityChanged -= value; }
		}

		/// <summary>
		/// Wake observation token; set only while ProcessResumed has subscribers.
		/// </summary>
		NSObject? wakeObserver;
		public event EventHandler? processResumed;
		/// <summary>
		/// The wake observer is created on the first subscription and removed when the last
		/// subscriber leaves, so system wake notifications are only observed while someone listens.
		/// </summary>
		public event EventHandler? ProcessResumed
		{
			add
			{
				if(processResumed == null)
				{
					var _ = NSNotificationCenter.DefaultCenter;
					wakeObserver = NSWorkspace.Notifications.ObserveDidWake(Notifications_ObserveDidWake);
				}
				processResumed += value;
			}
			remove
			{
				processResumed -= value;
				if(processResumed == null && wakeObserver != null)
				{
					NSWorkspace.SharedWorkspace.NotificationCenter.RemoveObserver(wakeObserver);
					wakeObserver = null;
				}
			}
		}

		private void Notifications_ObserveDidWake(object sender, NSNotificationEventArgs e)
		{
			processResumed?.Invoke(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Both accessors ignore the handler, so subscribers are never called.
		/// </summary>
		public event EventHandler? InBackgroundChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Enabled for every conversations mode except AutoDisabled.
		/// </summary>
		public bool ConversationsEnabled => CommonSettings.ConversationsMode != ConversationsModes.AutoDisabled;

		public bool MarkMessagesRecent => Program.Settings.MarkMessagesRecent;

		public bool IsNetworkAvailable => Net.NetworkAvailability.IsNetworkAvailable;

		public List<string> AdvancedParameters => getAdvancedParameters();

		public IMailClassifier MailClassifier => Program.MailClassifier;

		public bool IsMailClassificationEnabled(Folder folder)
		{
			return MailClient.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(folder);
		}

		/// <summary>
		/// Thin wrappers over RegistrySettings; CreateHttpClient reads the AllowNSUrlSession switch
		/// through GetSettingValue.
		/// </summary>
		public T? GetSettingValue<T>(string valueName, T defaultValue, string? subKey = null)
		{
			return RegistrySettings.GetValue(valueName, defaultValue, subKey);
		}

		public void SetSettingValue<T>(string valueName, T? value, string? subKey = null)
		{
			RegistrySettings.SetValue(valueName, value, subKey);
		}

		public string GetDefaultIMStatusText(IIMAccount account)
		{
			ThrowIfDisposed();
			// A null status text becomes an empty string.
			return account.IMConfiguration.UserStatusText ?? String.Empty;
		}

		public void ShowIMContactAuthorization(IAccount account, ContactIM contactIM)
		{
			ThrowIfDisposed();
			// Queued to the form thread without waiting.
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => { FormIMContactSubscription.Instance.AddContactAndShow(account, contactIM); });
		}

		public void ShowErrorMessage(string errorMessage)
		{
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
			{
				CommonUI.MessageBox.Show(UIUtils.FindTopLevelForm(), errorMessage, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			});
		}

		/// <summary>
		/// Shows the dialog on the form thread and blocks until it closes or the token is
		/// cancelled; here index 0 is the token, so cancellation returns TaskDialog.Cancel without
		/// waiting for the dialog.
		/// </summary>
		private int Ask(TaskDialog dialog, CancellationToken cancellationToken)
		{
			ThrowIfDisposed();
			// Written on the form thread before completedEvent is set, so it holds the dialog's
			// answer once WaitAny reports index 1.
			int result = 0;
			ManualResetEvent completedEvent = new ManualResetEvent(false);
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
			{
				result = dialog.Show(UIUtils.FindTopLevelForm());
				completedEvent.Set();
			});

			if(WaitHandle.WaitAny(new WaitHandle[] { cancellationToken.WaitHandle, completedEvent }) == 0)
				return TaskDialog.Cancel;
			return result;
		}

		/// <summary>
		/// Runs the action inline on the form thread; from any other thread it is queued and this
		/// method returns before it runs.
		/// </summary>
		public void DisposeOnMainThread(Action action)
		{
			// Find the marshalling form
			if(!Marshalling.SafeInvokeRequired(Marshalling.InvokeForm))
			{
				action();
			}
			else
			{
				Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, action);

				// We can't wait for this event on the main thread to dispose itself
			}
		}

		public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs>? LimitedSyncMinNumberOfMessagesToKeepInFolderRequested;
		/// <summary>
		/// Raises the request so handlers can add tasks to args.Tasks, then waits for them all.
		/// Null when no handler added a task; otherwise only positive counts are kept, e.g. counts
		/// 0, 5 and 20 return the pairs for 5 and 20, and all zeros give an empty array.
		/// </summary>
		public async Task<(int count, QueryCondition query)[]?> GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Folder folder, CancellationToken cancellationToken)
		{
			var args = new IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs(folder, cancellationToken);
			LimitedSyncMinNumberOfMessagesToKeepInFolderRequested?.Invoke(this, args);
			if(args.Tasks.Count == 0)
				return null;

			// ConfigureAwait(false) lets the continuation run off the captured context; a faulted
			// task makes this await throw.
			await Task.WhenAll(args.Tasks)
				.ConfigureAwait(continueOnCapturedContext: false);

			// Only return tasks that actually matter. Avoid infinitely long myproduct download queues as a result where there doesn't need to be one.
			return args.Tasks.Select(t => t.Result).Where(r => r.count > 0).ToArray();
		}

		private void Instance_CultureChanged(object? sender, EventArgs e)
		{
			// Re-raised with this controller as sender and the culture read at that moment.
			CultureChanged?.Invoke(this, new CultureChangedEventArgs(CultureChanger.Instance.CurrentCulture));
		}

		public MailClient.Accounts.OnlineMeeting.IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
		{
			return Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(configurationUid);
		}

		public bool IsKnownOAuthProvider(string providerName)
		{
			return OAuthHelperBase.CanCreate(providerName);
		}

		public IBindableAccountConfiguration? CreateLicensingAccountConfiguration(string accountName, string server, CredentialsConfiguration? credentials)
		{
			return new LicensingAccountConfiguration(accountName, server, credentials, true);
		}

		public IBindableAccountConfiguration? CreateWebDavConfiguration(string accountName, CredentialsConfiguration credentials, string host, CredentialsModelTypes accountCredentialsModel, bool onlyCalDAV, bool onlyCardDAV)
		{
			var configuration = new MailClient.Protocols.CalDav.CalDavAccountConfiguration(accountName,
				credentials, true, host, accountCredentialsModel, new NotificationSettingCollection());
			// onlyCalDAV wins when both flags are set; with neither set the mask keeps both
			// options.
			if(onlyCalDAV)
				configuration.DavOptionsMask &= ~MailClient.Protocols.CalDav.DavOptions.CardDav;
			else if(onlyCardDAV)
				configuration.DavOptionsMask &= ~MailClient.Protocols.CalDav.DavOptions.CalDav;

			return configuration;
		}

		public IBindableAccountConfiguration? CreateJabberAccountConfiguration(string accountName, CredentialsConfiguration? credentials, string host, int port,
			string serverDomain, bool useSSL, CredentialsModelTypes accountCredentialsModel)
		{
			// New Jabber accounts are created with DoNotDisturb as the online status argument.
			return new MailClient.Protocols.Jabber.JabberAccountConfiguration(accountName, credentials, true, host, port, serverDomain,
				useSSL, IM.OnlineStatus.DoNotDisturb, accountCredentialsModel, new NotificationSettingCollection());
		}

		public IBindableAccountConfiguration CreateIceWarpChatAccountConfiguration(string accountName, string server, CredentialsConfiguration? credentials)
		{
			return new MailClient.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration(accountName, server, credentials, true);
		}

		public void PlaySoundFile(string? soundFile)
		{
			// A null file falls back to the send sound when that setting is on; nothing plays if
			// the path is still null or the file does not exist, and playback is queued on the
			// form thread.
			if(soundFile == null && Program.Settings.PlaySoundOnSend)
				soundFile = Program.Settings.PlaySoundOnSendFilename;

			if(soundFile != null && File.Exists(soundFile))
				Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => CommonUI.SoundPlayer.Play(soundFile));
		}

		#region IDisposable Support

		/// <summary>
		/// Set once by Dispose; every ThrowIfDisposed call reads it.
		/// </summary>
		private bool disposedValue = false;

		private void ThrowIfDisposed()
		{
			if(disposedValue)
				throw new ObjectDisposedException("this");
		}

		/// <summary>
		/// A second call does nothing; only the culture subscription is released.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposedValue)
			{
				if(disposing)
				{
					CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		#endregion

		public string MimeTypeFromExtension(string extension)
		{
			ThrowIfDisposed();
			return Utils.Utils.MimeTypeFromExtension(extension);
		}

		public MailClient.Accounts.IM.IMFileTransfer? GetFileTransfer(string id)
		{
			ThrowIfDisposed();
			return IM.IMManager.Instance.FileTransferManager.GetFileTransfer(id);
		}

		public void OnIncomingTransferRequested(MailClient.Accounts.IM.FileTransferRequestEventArgs e)
		{
			ThrowIfDisposed();
			IM.IMManager.Instance.FileTransferManager.OnIncomingTransferRequested(e);
		}

		public MailClient.Accounts.IM.IMFileTransfer? AddIMFileTransfer(IIMAccount account, string name, string fileName, long size,
			MailClient.Accounts.IM.FileTransferDirection direction, string transferId, string? description, string to, string thread)
		{
			ThrowIfDisposed();
			return IM.IMManager.Instance.FileTransferManager.AddTransfer(account, name, fileName, size, direction, transferId.ToString(), description, to, thread);
		}

		public (int width, int height) GetImageSize(Stream stream)
		{
			// Decodes the image only to read its pixel dimensions and disposes it afterwards.
			using(System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
			{
				System.Drawing.Size size = image.Size;
				return (size.Width, size.Height);
			}
		}

		public bool IsImipByHeader(MailClient.Mail.IMail mail)
		{
			ThrowIfDisposed();
			return MailClient.Schedule.Imip.ImipProcessor.IsImipByHeader(mail);
		}

		public Task<(bool importInvitationAsReminder, string? query)> ShowImipActionChoiceDialog(MailClient.Schedule.IScheduleObject scheduleObject,
			MailClient.Schedule.Itip.ItipAction action)
		{
			ThrowIfDisposed();
			return MailClient.UI.Schedule.CommonOperations.ShowImipActionChoiceDialog(scheduleObject, action);
		}

		public bool ValidateCertificate(string? host, X509Certificate certificate, X509Chain? chain, System.Net.Security.SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken)
		{
			// Passes false as the last argument, while the HTTP certificate handler passes true.
			return certificatePolicyManager.ValidateServerCertificate(host, certificate, chain, sslPolicyErrors, cancellationToken, false);
		}

		public void RefreshTags()
		{
			Program.CategoryManager.TriggerRefresh();
		}

		/// <summary>
		/// Builds the client from the inside out: transport (NSUrlSessionHandler or
		/// HttpClientHandler), optional logging, certificate validation, then backoff as the
		/// outermost layer. Credentials are normalised first and an OAuth2 credential also becomes
		/// a Bearer header.
		/// </summary>
		public HttpClient CreateHttpClient(
			ICredentials? credentials,
			TextWriter? loggingWriter,
			bool authLog = false,
			bool allowAutoRedirect = true,
			bool preferSystemHandler = false)
		{
			HttpMessageHandler handler;

			ICredentials? httpClientCredentials = null;
			// From a cache, the first OAuth2 credential replaces the whole cache; with none the
			// cache is kept.
			if(credentials is CredentialCache cache)
			{
				ICredentials? oauth = cache.OfType<OAuth2NetworkCredential>().FirstOrDefault();
				credentials = oauth ?? credentials;
			}
			if(credentials is not OAuth2NetworkCredential)
			{
				if(credentials != CredentialCache.DefaultNetworkCredentials && credentials is NetworkCredential nc)
				{
					// This is a temporary fix for the authorization error reported in WL-631533
					// Since UpdateManager.DownloadFile is using the HttpClient's 'Default' credentials for the proxy
					// we need to exclude the 'Negotiate' authentication when it's set in order to make it fall back to Basic.
					httpClientCredentials = new NoNegotiateProxyCredentials(credentials);
				}
				else
				{
					// Default network credentials, caches without an OAuth2 entry, other
					// ICredentials types and null pass through unchanged.
					httpClientCredentials = credentials;
				}
			}
			else
			{
				httpClientCredentials = credentials;
			}

			// Created before the transport so its ValidateCertificate callback can be wired into
			// either transport; it wraps the chain at the end.
			HttpClientCertificationValidationMessageHandler certificationHandler = new HttpClientCertificationValidationMessageHandler(certificatePolicyManager);
			// See if we should prefer the system's NSUrlSessionHandler
			if(preferSystemHandler && GetSettingValue("AllowNSUrlSession", true))
			{
				// The ephemeral configuration keeps no persistent storage, and each client gets
				// its own CookieContainer.
				var handlerNSURL = new NSUrlSessionHandler(NSUrlSessionConfiguration.EphemeralSessionConfiguration);
				handler = handlerNSURL;

				// These are the same as for the HttpClientHandler below

				handlerNSURL.CookieContainer = new CookieContainer();
				handlerNSURL.AllowAutoRedirect = allowAutoRedirect;
				handlerNSURL.Credentials = httpClientCredentials;
				handlerNSURL.ServerCertificateCustomValidationCallback = certificationHandler.ValidateCertificate;

				// On this path the logging handler gets no plaintext-stream hook.
				if(loggingWriter != null)
					handler = new Protocols.TurkCell.TurkCellHttpClientLoggingHandler(handler, loggingWriter, authLog);
			}
			else
			{
				var handlerBase = new HttpClientHandler();
				handler = handlerBase;

				handlerBase.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
				handlerBase.PreAuthenticate = true;
				handlerBase.CookieContainer = new CookieContainer();
				handlerBase.AllowAutoRedirect = allowAutoRedirect;
				handlerBase.Credentials = httpClientCredentials;
				// Builds from 10.0.0 up to but not including 10.0.20348 are pinned to TLS 1.2;
				// other systems keep the default protocols.
				if(OperatingSystem.IsWindowsVersionAtLeast(10, 0, 0, 0) && !OperatingSystem.IsWindowsVersionAtLeast(10, 0, 20348, 0))
				{
					// There seem to be some weird problems on Windows versions after Creators update (1.7.3) unless we explicitly disable TLS v1.3
					// It still works on at least on Windows 11, but I can see reports about Windows 10 build 17763 machines (left side of chart is 1.7.1)
					// Actually, best case would be to use what the default is, but we're only using .NET 4.8 everywhere
					handlerBase.SslProtocols = SslProtocols.Tls12;
				}
				handlerBase.ServerCertificateCustomValidationCallback = certificationHandler.ValidateCertificate;

				if(loggingWriter != null)
				{
					var loggingHandler = new Protocols.TurkCell.TurkCellHttpClientLoggingHandler(handler, loggingWriter, authLog);
					// Only need to insert extra context information during connect, so do this hack here
					if(authLog)
					{
#pragma warning disable SG0052 // Variable can be a null object: handlerBase
						// Reaches the inner SocketsHttpHandler through the non-public Handler
						// property; if the property is missing or holds another type, the hook is
						// skipped.
						var property = typeof(HttpClientHandler).GetProperty("Handler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						if(property != null)
						{
							if(property.GetValue(handlerBase) is SocketsHttpHandler httpHandler)
							{
								// Logs the request once the plaintext stream exists and returns
								// that stream unchanged; the log call is waited on synchronously
								// inside the filter.
								httpHandler.PlaintextStreamFilter = (context, ct) =>
								{
									loggingHandler.LogRequest(context.InitialRequestMessage, ct, "PlaintextStreamFilter").ConfigureAwait(false).GetAwaiter().GetResult();
									return ValueTask.FromResult(context.PlaintextStream);
								};
							}
						}
					}
					handler = loggingHandler;
				}
			}

			// The certificate handler wraps the transport or logging handler, so its SendAsync
			// sees failures caused by its own callback.
			certificationHandler.InnerHandler = handler;
			handler = certificationHandler;

			// Backoff is the outermost layer and sees every request first.
			handler = new HttpClientBackoffHandler(handler);

			var client = new HttpClient(handler);
			// Spaces are removed because a User-Agent product token cannot contain them.
			client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(ApplicationName.Replace(" ", ""), ApplicationVersion.ToString()));

			if(httpClientCredentials is OAuth2NetworkCredential oAuth2Credential) // we need the AccountName or we cannot refresh the token
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", oAuth2Credential.Password);

			return client;
		}

		/// <summary>
		/// Returns null for Negotiate requests, leaving every other scheme to the wrapped
		/// credentials.
		/// </summary>
		private sealed class NoNegotiateProxyCredentials : ICredentials
		{
			private readonly ICredentials credentials;

			public NoNegotiateProxyCredentials(ICredentials credentials)
			{
				this.credentials = credentials;
			}

			public NetworkCredential? GetCredential(Uri uri, string authType)
			{
				if(authType.Equals("Negotiate", StringComparison.OrdinalIgnoreCase))
					return null;
				return credentials.GetCredential(uri, authType);
			}
		}

		private class HttpClientCertificationValidationMessageHandler : DelegatingHandler
		{
			private readonly CertificatePolicyManager certificatePolicyManager;
			/// <summary>
			/// Keyed by request instance: ValidateCertificate records a failure, and SendAsync
			/// reads it to replace the generic exception and then removes the entry. Locked because
			/// callbacks and sends may run on different threads.
			/// </summary>
			private readonly Dictionary<HttpRequestMessage, CertificateValidationInfo> certificateValidationInfos = new Dictionary<HttpRequestMessage, CertificateValidationInfo>();

			public HttpClientCertificationValidationMessageHandler(CertificatePolicyManager certificatePolicyManager)
			{
				this.certificatePolicyManager = certificatePolicyManager;
			}

			public bool ValidateCertificate(HttpRequestMessage request, X509Certificate? certificate, X509Chain? chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
			{
				// Empty host when the request has no URI; a failing certificate is stored as a new
				// X509Certificate2 together with host and policy errors.
				var host = request.RequestUri?.Host ?? String.Empty;
				if(!certificatePolicyManager.ValidateServerCertificate(host, certificate, chain, sslPolicyErrors, CancellationToken.None, true))
				{
					lock(certificateValidationInfos)
					{
						certificateValidationInfos.Add(request, new CertificateValidationInfo(host,
							certificate != null ? new X509Certificate2(certificate) : null, sslPolicyErrors));
					}
					return false;
				}
				return true;
			}

			/// <summary>
			/// An HttpRequestException with no recorded failure is rethrown unchanged; with one it
			/// becomes UntrustedCertificateException carrying that information.
			/// </summary>
			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				try
				{
					return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
				}
				catch(HttpRequestException ex)
				{
					CertificateValidationInfo? validationInfo;
					lock(certificateValidationInfos)
					{
						if(!certificateValidationInfos.TryGetValue(request, out validationInfo))
							throw;
					}
					throw new UntrustedCertificateException("Certificate validation failed.", validationInfo, ex);
				}
				finally
				{
					// Runs on success and failure alike, so no entry outlives its request's send.
					lock(certificateValidationInfos)
					{
						certificateValidationInfos.Remove(request);
					}
				}
			}
		}
	}
}
