using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Json;
using MailClient.Licensing.MicrosoftStore;
using MailClient.Licensing.Restrictions;

namespace MailClient.Licensing
{
    /// <summary>
    /// This build's licence: the one the licence server of the licensing account grants to this
    /// machine, else the free licence with its restrictions.
    /// </summary>
    public class RalroVanLicenseSource : ILicenseSource
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            Converters = { new TypeNameJsonConverter<Restriction, UnknownRestriction>() }
        };

        public RalroVanLicenseSource(LicensingManager licensingManager, DesktopAccountManager accountManager)
        {
            License = RequestLicense(accountManager) ?? LicenseInfo.GetDefaultLicense();
        }

        public LicenseInfo License { get; }

        public IReadOnlyList<Restriction> Restrictions => License.Restrictions;

        /// <summary>
        /// Asks the server of the first enabled licensing account for this machine's licence; null
        /// when there is none, the server refuses or can't be reached.
        /// </summary>
        private static LicenseInfo RequestLicense(AccountManager accountManager)
        {
            var configuration = accountManager.Accounts.Select(a => a.Configuration).OfType<LicensingAccountConfiguration>()
                .FirstOrDefault(c => c.Enabled && Uri.IsWellFormedUriString(c.Server, UriKind.Absolute));
            if (configuration == null)
                return null;

            var uri = new Uri(new Uri(configuration.Server), "license?hwguid=" + LicensingManager.HwGuid + "&user=" + Uri.EscapeDataString(configuration.Credentials.Username));
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                using var response = client.GetAsync(uri).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                    return null;

                var license = JsonSerializer.Deserialize<LicenseInfo>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult(), options);
                return license != null && license.IsActive ? license : null;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                return null;
            }
        }
    }
}
