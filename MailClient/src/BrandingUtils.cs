using MailClient.Abstractions;
using MailClient.Accounts;
using MailClient.Common.Utils;
using MailClient.Common.UI;
using MailClient.Common.UI.Themes;
using MailClient.Extensions.Storage;
using MailClient.Licensing;
using MailClient.QuickActions;
using MailClient.Resources.UI.Wizard;
using MailClient.Security;
using MailClient.Storage;
using MailClient.UI;
using MailClient.UI.Attachments;
using MailClient.UI.Themes;
using MailClient.UI.Widget;
using MailClient.Utils;
using MailClient.Wizard;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using AppTheme = MailClient.Common.Utils.AppTheme;

namespace MailClient
{
    public static class BrandingUtils
    {
        /// <summary>
        /// Filled on the first read of ApplicationIcon and returned from then on, so every caller
        /// gets the same Icon instance.
        /// </summary>
        private static Icon cachedApplicationIcon;
        /// <summary>
        /// Uses the same lazy pattern as the application icon, for the title bar variant.
        /// </summary>
        private static Icon cachedApplicationTitlebarIcon;
        private static string copyright;

        /// <summary>
        /// Url for service that shows documentation pages
        /// </summary>
        /// <remarks>
        /// {0} - client version; e.g. 4.0.1362.0
        /// {1} - client application name; e.g. Client.exe
        /// {2} - client UI language name in form of ISO 639-1 Alpha-2 code; e.g. en
        /// {3} - hardware GUID of current machine/user profile; e.g. 02e5d9bf5ec6ae11fcec2471ecca357c
        /// </remarks>
        private const string DocumentationServiceUrl = "https://www.vendorapp.example/Documentation.ashx?version={0}&appName={1}&language={2}&hwguid={3}";

        public const string NotificationAppId = "MailClient.Mailim";

        public const string AzureTranslatorTokenUrl = "https://api.cognitive.microsoft.com/sts/v1.0/issueToken";

        public static Icon ApplicationIcon => cachedApplicationIcon ?? (cachedApplicationIcon = MailClient.Branding.RalroVan.Branding.application);

        public static Icon ApplicationTitlebarIcon => cachedApplicationTitlebarIcon ?? (cachedApplicationTitlebarIcon = MailClient.Branding.RalroVan.Branding.application_titlebar);

        public static Bitmap About => MailClient.Branding.RalroVan.Branding.about;

        /// <summary>
        /// Uses the dark artwork whenever IsThemeDark reports true, so a stored 'dark' style wins
        /// even when the system is in light mode.
        /// </summary>
        public static Bitmap SplashScreen
        {
            get
            {
                if (IsThemeDark())
                    return MailClient.Branding.RalroVan.Branding.splashscreen_dark;

                return MailClient.Branding.RalroVan.Branding.splashscreen;
            }
        }

        /// <summary>
        /// Dark mode gives a near-black RGB 19,19,19; otherwise the background is plain white.
        /// </summary>
        public static Color SplashScreenBackground
        {
            get
            {
                if (IsThemeDark())
                    return Color.FromArgb(19, 19, 19);

                return Color.White;
            }
        }

        /// <summary>
        /// In the light branch IsThemeDark has found the system not in dark mode, so
        /// SplashScreenTheme resolves to the light theme and its form foreground is used.
        /// </summary>
        public static Color SplashScreenForeground
        {
            get
            {
                if (IsThemeDark())
                    return Color.White;

                return SplashScreenTheme.FormForeground;
            }
        }

        /// <summary>
        /// Halves the bitmap's pixel size in each dimension with integer division, so a 641x400
        /// image gives 320x200. About is read again on each call.
        /// </summary>
        public static Size AboutSize => new Size(About.Size.Width / 2, About.Size.Height / 2);

        public static Size SplashSize
        {
            get
            {
                // Returns a new fixed 320x451 size on every read. The repair size and both content
                // rectangles are derived from it.
                return new Size(320, 451);
            }
        }

        /// <summary>
        /// Adds 25 pixels of height to the normal splash, giving 320x476.
        /// </summary>
        public static Size SplashDbRepairSize => new Size(SplashSize.Width, SplashSize.Height + 25);

        /// <summary>
        /// A bottom band 220 pixels tall across the full width. With a 320x451 splash it starts at
        /// y=231.
        /// </summary>
        public static Rectangle SplashContentRect => new Rectangle(0, SplashSize.Height - 220, SplashSize.Width, 220);

        /// <summary>
        /// Anchored 220 pixels above the bottom of the 320x476 repair splash (y=256) but only 210
        /// tall, which leaves 10 pixels below it.
        /// </summary>
        public static Rectangle SplashDbRepairContentRect => new Rectangle(0, SplashDbRepairSize.Height - 220, SplashDbRepairSize.Width, 210);

        public static bool SplashScreenShowTips => false;

        /// <summary>
        /// Resolved again on each read, so it can switch between the light and dark instances when
        /// the system setting changes.
        /// </summary>
        public static IColorTheme SplashScreenTheme => GetDefaultColorTheme();

        /// <summary>
        /// Returns null, so callers reading this, WidgetRssUrl, TranslationServiceUrl,
        /// FeedbackEmail or ThemesUrl must handle a null value.
        /// </summary>
        public static Bitmap ShareWithFriendsBackground => null;

        public static string UpdateUrl => "https://www.vendorapp.example/update/1.2/updates.xml";

        public static string WhatsNewUrl => "https://www.vendorapp.example/application/what-is-new";

        public static string ReleaseHistoryUrl => "https://www.vendorapp.example/release-history";

        public static bool ShowReleaseHistoryInBrowser => false;

        public static string SupportUrl => "https://www.carrier.example";

        public static string WidgetRssUrl => null;

        public static string GeneralUrl => "https://mail.carrier-suite.example";

        public static string TranslationServiceUrl => null;

        public static string FeedbackEmail => null;

        /// <summary>
        /// Full brand name
        /// </summary>
        /// <remarks>
        /// Use this, when you need name, that doesn't contain 'free'/'pro' suffix.
        /// Useful e.g. for upsell.
        /// </remarks>
        public static string BrandName => "Mailim";

        public static string ShortBrandName => "Mailim";

        /// <summary>
        /// Empty, so BrandFullName joins 'Mailim' + ' ' + '' and the trim leaves 'Mailim'.
        /// </summary>
        public static string BrandSubName => string.Empty;

        /// <summary>
        /// Complete brand name
        /// </summary>
        /// <remarks>
        /// Use this when you want to replace all usage of <see cref="MailClient.Instantiations.ApplicationName"/>
        /// </remarks>
        public static string BrandFullName => (BrandName + " " + BrandSubName).Trim();

        public static string ShareWithFriendsHeader => string.Empty;

        public static string ShareWithFriendsDescription => string.Empty;

        private static bool UseNullLicenseSource => false;

        /// <summary>
        /// Builds a new RalroVanLicenseSource on every call, using only the licensing and account
        /// managers.
        /// </summary>
        public static ILicenseSource GetLicenseSource(LicensingManager licensingManager, DesktopAccountManager accountManager, IMasterPasswordManager masterPasswordManager)
        {
            return new RalroVanLicenseSource(licensingManager, accountManager);
        }

        public static string ClientPrivateKey => "CLIENT_PRIVATE_KEY_PLACEHOLDER";

        public static string ServerPublicKey => @"<RSAKeyValue><Modulus>68BoNleJwkxDiFdOoFND4PpgDEQz9FZ9Qs01aZTx/tr8LbektQYkcMptzd4WdPGP8FlNRkcezjkrFawPgTAGF//ZFLkE/+MFueCTWLyMVgIOyoAvjru7o1UbsWLAXK2dYII1LM42cizcBI8DDGbs6Q4T5V3JdJztD+o3SBhArGMbSbly0h066F7qpPJMxYhgna0hK0bPogwetwb/KYojQQWaDbnAnxt+2YGu4S5KRJWWuVU5y8EkS/GQ6VNW6P2FIeuCwRfkkD0O1qjRNcaPefBHJXp84/ae8bI4k5jKlve2vqYHEP8dp2GwciCD8uHUnagFvky8Ri8xFqqNbqeoThmbTMD7JIR+My1UvRNdvIfQlYf39mJqG6R0IOP+eMiez6D0DhLuL+GAquBGdwIiR29XmNnZLcZxPp8lgsy6NkFzU6iiFBpNthLBT5ISVesLozpXLFcBU25I/tzizntM0UFhEZTJnC9Yte4TJu9Og0J1ejS0CeH/IkRz8oB+FcvRwKU/IGS9RLukvVA+wJVti2N2dOfhMikS1he0ICXQhrpXjlBP+uM7fFzKqibejDEEr+cr6npKh8kzb4Zh8ANwUXc2hdvvOVhEjvPNFEaNTHN8e5TzxfD6PfyYcNpZDOjEcHcZ5jGP8gHK1ULRJV87+YSRSVSuXyNriGUxLKX94JE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Bitwise OR of six ApplicationFeatures flags. The combination is recomputed on each read,
        /// but its value never changes.
        /// </summary>
        public static ApplicationFeatures Features => ApplicationFeatures.SendUpdateRequestEveryDay
                                                      | ApplicationFeatures.UsePrimarilyColorOfCalendar
                                                      | ApplicationFeatures.ShowUpdateLoggingOptionInSettings
                                                      | ApplicationFeatures.ShowCheckForUpdateMenuItem
                                                      | ApplicationFeatures.SpellCheckerDownloadMore
                                                      | ApplicationFeatures.EmUpdateManager;

        /// <summary>
        /// Replaces the literal marker '?params=to-be-filled' with the query from
        /// GetFreeLicenseQueryString. Every occurrence is replaced, a URL without the marker comes
        /// back unchanged, and a null URL throws.
        /// </summary>
        public static string AppendUserQueryParamsToUrl(string url)
        {
            return url.Replace("?params=to-be-filled", GetFreeLicenseQueryString());
        }

        /// <summary>
        /// Builds the query fresh on each call from the default local account, the thread's UI
        /// culture, the settings GUID and the current region.
        /// </summary>
        public static string GetFreeLicenseQueryString()
        {
            // Email and name stay empty when there is no default local account or when it is the
            // fallback mail account, which yields 'email=&fullname=' in the query.
            var email = string.Empty;
            var name = string.Empty;
            if (Program.AccountManager.DefaultLocalAccount != null && Program.AccountManager.DefaultLocalAccount != Program.AccountManager.FallbackMailAccount)
            {
                email = Program.AccountManager.DefaultLocalAccount.MailConfiguration.EmailAddress.Address;
                name = Program.AccountManager.DefaultLocalAccount.MailConfiguration.EmailAddress.Name;
            }

            var lang = Thread.CurrentThread.CurrentUICulture.Name;
            var hwguid = Program.Settings.ApplicationGUID;

            // The region comes from the thread's current culture while lang comes from the UI
            // culture, so the two can differ.
            var region = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
            // email, fullname and region are escaped, but lang and hwguid are inserted as they
            // are. For example: ?lang=en-US&hwguid=...&email=a%40b.c&fullname=&region=US.
            var queryString = $"?lang={lang}&hwguid={hwguid}&email={Uri.EscapeDataString(email)}&fullname={Uri.EscapeDataString(name)}&region={Uri.EscapeDataString(region)}";

            return queryString;
        }

        /// <summary>
        /// Throws NotImplementedException on every read, so no caller may read it for this brand.
        /// </summary>
        public static string WelcomeMailTemplate => throw new NotImplementedException("RalroVan does not support welcome mail.");

        public static string WelcomeMail => null;

        /// <summary>
        /// Rebuilt on each read: the purchase address gets the standard query plus the activated
        /// license's extra parameters, and the resulting Uri's original string is returned.
        /// </summary>
        public static string UpsellUrl => UIUtils.AddStandardUrlQuery("https://www.vendorapp.example/purchase", zaltaVikLicenseSource.GetActivatedLicenseAdditionalParameters()).OriginalString;

        /// <summary>
        /// Follows the system dark-mode setting only and ignores the stored ThemeStyle that
        /// IsThemeDark also checks. Both branches return the themes' shared Instance members.
        /// </summary>
        public static IColorTheme GetDefaultColorTheme()
        {
            var isDarkMode = ControlExtensions.IsAppInSystemDarkMode();

            if (isDarkMode)
                return RalroVanDarkColorTheme.Instance;

            return RalroVanLightColorTheme.Instance;
        }

        public static string ApplicationUriScheme => "com.ralrovan.SuitMail";

        public static string Copyright => copyright ?? (copyright = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty);

        /// <summary>
        /// Version in form of Major.Minor.Build.Revision; e.g. 4.0.1362.0
        /// </summary>
        public static string ShortVersion => "10.3.1694.0";

        /// <summary>
        /// Returns the text before the first dot, so '10.3.1694.0' gives '10'. With no dot, or a
        /// dot in the first position, the whole version string is returned.
        /// </summary>
        public static string GetMajorVersion()
        {
            string ver = ShortVersion;
            int pos = ver.IndexOf(".", StringComparison.Ordinal);
            if (pos <= 0)
                return ver;

            return ver.Substring(0, pos);
        }

        /// <summary>
        /// Version in form of Major.Minor.Build.Revision; e.g. 4.0.1362.0
        /// </summary>
        public static string LongVersion => System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion ?? string.Empty;

        public static string EncryptionInfoUrl => "https://www.vendorapp.example/application/certificate-manager/email-encryption";

        public static string WebHelpUrl => "https://desktop.brandmail.example/help";

        public static string PersonalStringSuffix => string.Empty;

        /// <summary>
        /// An iterator: nothing is built until it is enumerated, and each enumeration yields two
        /// new UITheme objects, 'default' then 'light'.
        /// </summary>
        public static IEnumerable<UITheme> DefaultThemes
        {
            get
            {
                yield return new UITheme(Resources.UI.Forms.ModernTheme, "default", MailClient.Branding.RalroVan.Branding.screen_modern_mac);
                yield return new UITheme(Resources.UI.Forms.LightTheme, "light", MailClient.Branding.RalroVan.Branding.screen_light_mac);
            }
        }

        /// <summary>
        /// Computed on each read. The culture name and the GUID go into the query without escaping.
        /// </summary>
        public static string ForumUrl => string.Format("https://www.vendorapp.example/freesupport?lang={0}&hwguid={1}",
                                                            Thread.CurrentThread.CurrentUICulture.Name,
                                                            Program.Settings.ApplicationGUID);

        /// <summary>
        /// Format: ApplicationName/Major.Minor.Build.Revision
        /// </summary>
        public static string UserAgent => Application.ProductName + "/" + ShortVersion;

        /// <summary>
        /// Reads the ThemeStyle registry value once and keeps it in themeStyle, while the system
        /// dark-mode check runs on every call. Returns true for a stored 'dark' or for system dark
        /// mode.
        /// </summary>
        private static bool IsThemeDark()
        {
            // Only a null field triggers the read. Any string it returns, even an empty one, is
            // kept, so later registry changes are not seen for the rest of the process.
            if (themeStyle == null)
                themeStyle = RegistrySettings.GetValue<string>("ThemeStyle", "", null);
            return themeStyle == "dark" || ControlExtensions.IsAppInSystemDarkMode();
        }

        /// <summary>
        /// Cache for IsThemeDark; null means the registry has not been read yet.
        /// </summary>
        private static string themeStyle;

        /// <summary>
        /// Attachment images go after the body only when the active licence source is not
        /// RalroVanLicenseSource.
        /// </summary>
        public static bool ShowAttachmentImagesAfterEmailBody => !(Program.LicensingManager.Source is RalroVanLicenseSource);

        public static string ExternalContentInfoUrl => "https://desktop.brandmail.example/help";

        public static string EmailTrackingInfoUrl => "https://desktop.brandmail.example/help";

        public static string SetupEncryptionInfoUrl => "https://www.vendorapp.example/application/wizard/setup-encryption";

        public static string PGPKeyPairInfoUrl => "https://www.vendorapp.example/application/wizard/create-new-pgp-keypair";

        public static string PGPEncryptionKeySizeInfoUrl => "https://www.vendorapp.example/application/wizard/encryption-key-size";

        public static string PGPSharePublicKeyInfoUrl => "https://www.vendorapp.example/application/wizard/share-your-public-key";

        public static string PGPSavePrivateKeyInfoUrl => "https://www.vendorapp.example/application/wizard/save-your-private-key";

        public static string QRCodeExportInfoUrl => "https://www.vendorapp.example/application/qr-code-export";

        public static string WizardWelcomeUrl => "https://www.vendorapp.example/application/wizard-welcome";

        public static string WizardLayoutUrl => "https://www.vendorapp.example/application/wizard-layout";

        public static string WizardConversationsUrl => "https://www.vendorapp.example/application/wizard-conversations";

        public static string WizardCategoriesUrl => "https://www.vendorapp.example/application/wizard-categories";

        public static string WizardAIUrl => "https://www.vendorapp.example/application/wizard-ai";

        public static string WizardRecentUrl => "https://www.vendorapp.example/application/wizard-recent";

        public static string WizardWhatsNewUrl => "https://www.vendorapp.example/application/wizard-whats-new";

        /// <summary>
        /// URL with trailing '/' that redirects calls to QR Code export API server.
        /// </summary>
        public static string QRCodeExportApiUrl => null;

        /// <summary>
        /// URL with trailing '/' that redirects calls to QR Code export transfer server.
        /// </summary>
        public static string QRCodeExportTransferUrl => null;

        public static string ExchangeUserIsAuthenticatedButNotConnectedLearnMoreUrl => string.Empty;

        public static string BuyExtraAICreditsUrl => "https://www.vendorapp.example/application/buy-extra-ai-credits";

        public static string BuyAIAddonUrl => "https://www.vendorapp.example/application/buy-ai-addon";

        public static string BuyAiAddonForTrialUrl => "https://www.vendorapp.example/application/buy-ai-addon-for-trial";

        public static string PreferredAIService => "zaltaVikAIService";

        public static string ThemesUrl => null;

        /// <summary>
        /// Initialised once, so every read returns the same array and a change to one of its
        /// elements is seen by all callers.
        /// </summary>
        public static string[] TrustedImageDomains { get; } = new string[]
        {
            "vendorapp.example",
            "www.vendorapp.example",
            "licensing.vendorapp.example",
        };
    }
}
