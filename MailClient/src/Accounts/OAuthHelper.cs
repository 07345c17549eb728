/*
 * Supplies the application's client IDs, secrets and redirect addresses to the shared OAuth logic
 * in OAuthHelperBase. Instances can only be obtained through TryCreate, for providers the base
 * class accepts. Several keys depend on whether the app is running as a Microsoft Store package,
 * which is checked once when the static fields initialise.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MailClient.Licensing.MicrosoftStore;
using MailClient.Utils;

namespace MailClient.Accounts
{
	public sealed class OAuthHelper : OAuthHelperBase
	{
		/// <summary>
		/// Chosen once at type initialisation, so the Store build and the desktop build use
		/// different Zoom key strings for the whole process.
		/// </summary>
		public static readonly string ZOOM_APPLICATION_KEY = MicrosoftStoreAPI.IsRunningAsStoreApp() ? "YOUR_ZOOM_STORE_CLIENT_ID" : "YOUR_ZOOM_CLIENT_ID";

		public static readonly string ZOOM_SECRET_KEY = MicrosoftStoreAPI.IsRunningAsStoreApp() ? "YOUR_ZOOM_STORE_CLIENT_SECRET" : "YOUR_ZOOM_CLIENT_SECRET";

		/// <summary>
		/// Read once per process from the UseOldOutlookComFlow setting. Only the value 1 turns it
		/// on; any other value, or a missing one (default 0), leaves it off.
		/// </summary>
		private static bool s_UseOldOutlookComFlow = RegistrySettings.GetValue<int>("UseOldOutlookComFlow", 0, null) == 1;

		/// <summary>
		/// Evaluated once per instance as an auto-property initialiser, unlike the
		/// expression-bodied keys below, which return their value on every read.
		/// </summary>
		protected override string GoogleApplicationKey { get; } = MicrosoftStoreAPI.IsRunningAsStoreApp() ? "YOUR_GOOGLE_STORE_CLIENT_ID" : "YOUR_GOOGLE_CLIENT_ID";

		private OAuthHelper(string providerName)
			: base(providerName)
		{
		}

		/// <summary>
		/// Returns false with a null helper when CanCreate rejects the provider name. On true the
		/// helper is non-null, as NotNullWhen tells callers.
		/// </summary>
		public static bool TryCreate(string providerName, [NotNullWhen(true)] out OAuthHelper helper)
		{
			if (CanCreate(providerName))
			{
				helper = new OAuthHelper(providerName);
				return true;
			}
			helper = null;
			return false;
		}

		protected override string MicrosoftOnlineKey => "YOUR_MICROSOFT_CLIENT_ID";

		protected override string YahooApplicationKey => "YOUR_YAHOO_CLIENT_ID";

		protected override string AOLApplicationKey => "YOUR_AOL_CLIENT_ID";

		protected override string DropboxApplicationKey => "YOUR_DROPBOX_APP_KEY";

		protected override string DropboxSecretKey => "YOUR_DROPBOX_APP_SECRET";

		protected override string ZoomApplicationKey => ZOOM_APPLICATION_KEY;

		protected override string ZoomSecretKey => ZOOM_SECRET_KEY;

		/// <summary>
		/// Zoom and Slack build the same redirect form: the fixed base address, then the
		/// application's URI scheme from BrandingUtils, then a trailing slash.
		/// </summary>
		protected override Uri GetZoomSuccessUri() => new Uri("https://www.mailapp.example/oauth/redirect/" + ApplicationProtocol + "/");

		protected override Uri GetSlackSuccessUri() => new Uri("https://www.mailapp.example/oauth/redirect/" + ApplicationProtocol + "/");

		protected override string WebexApplicationKey => "YOUR_WEBEX_CLIENT_ID";

		protected override string WebexSecretKey => "YOUR_WEBEX_CLIENT_SECRET";

		protected override string GoToMeetingApplicationKey => "YOUR_GOTOMEETING_CLIENT_ID";

		protected override string GoToMeetingSecretKey => "YOUR_GOTOMEETING_CLIENT_SECRET";

		protected override string VivomeetingsApplicationKey => "YOUR_VIVOMEETINGS_CLIENT_ID";

		protected override string VivomeetingsSecretKey => "YOUR_VIVOMEETINGS_CLIENT_SECRET";

		protected override string SlackApplicationKey => "YOUR_SLACK_CLIENT_ID";

		protected override string SlackSecretKey => SecretConstants.Unspecified;

		protected override string LeitzCloudApplicationKey => "YOUR_LEITZCLOUD_CLIENT_ID";

		protected override string LeitzCloudSecretKey => "YOUR_LEITZCLOUD_CLIENT_SECRET";

		protected override string VBoxxCloudApplicationKey => "YOUR_VBOXXCLOUD_CLIENT_ID";

		protected override string VBoxxCloudSecretKey => "YOUR_VBOXXCLOUD_CLIENT_SECRET";

		protected override string FastMailApplicationKey => "YOUR_FASTMAIL_CLIENT_ID";

		protected override bool UseOldOutlookComFlow => s_UseOldOutlookComFlow;

		protected override string ApplicationProtocol => BrandingUtils.ApplicationUriScheme;
	}
}
