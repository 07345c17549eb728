using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.VObject;

namespace MailClient.Protocols.WebCal
{
    /// <summary>
    /// A calendar subscription: going online reads the calendar at its URL into the account's
    /// calendar folder (the store keeps it in between). A calendar that can't be read leaves the
    /// account offline (ConnectionFailure), its folder as it was.
    /// </summary>
    public class WebCalAccount : Account
    {
        private readonly AccountManager manager;

        public WebCalAccount(AccountManager manager, WebCalAccountConfiguration configuration)
            : base(manager, configuration)
        {
            this.manager = manager;
        }

        private WebCalAccountConfiguration WebCalConfiguration => (WebCalAccountConfiguration)Configuration;

        /// <summary>
        /// Adds the subscription to the calendar at the URL (webcal: is read as http:, webcals: as
        /// https:) and takes it online, which reads it. A URL that is none, or whose calendar
        /// can't be read, is no subscription: false (the account is taken out again). One the
        /// licence refuses adds nothing; its dialog has told so (true: no download error).
        /// </summary>
        public static bool Subscribe(AccountManager manager, string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return false;
            var builder = new UriBuilder(uri);
            if (uri.Scheme.Equals("webcal", StringComparison.OrdinalIgnoreCase))
                builder.Scheme = Uri.UriSchemeHttp;
            else if (uri.Scheme.Equals("webcals", StringComparison.OrdinalIgnoreCase))
                builder.Scheme = Uri.UriSchemeHttps;
            else if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return false;
            // The port given stays; the default one of the scheme read is the new scheme's.
            if (uri.IsDefaultPort)
                builder.Port = -1;
            string address = builder.Uri.AbsoluteUri;

            var account = manager.Add(new WebCalAccountConfiguration { AccountName = address, Url = address });
            if (account == null)
                return true;
            // Through the account manager, so the licence's restrictions decide.
            account.Online = true;
            if (!account.GetOnlineState(out var reason) && reason == OfflineReason.ConnectionFailure)
            {
                manager.Remove(account);
                return false;
            }
            return true;
        }

        protected override void OnOnlineChanged(bool online)
        {
            if (!online)
                return;
            try
            {
                Read();
                OfflineReason = OfflineReason.None;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is InvalidDataException)
            {
                OfflineReason = OfflineReason.ConnectionFailure;
                Online = false;
            }
        }

        /// <summary>
        /// Reads the calendar at the URL: its events (and tasks) take the place of the calendar
        /// folder's (made when missing); the account is named after the calendar (X-WR-CALNAME),
        /// else its URL. A text that holds no calendar is an InvalidDataException.
        /// </summary>
        private void Read()
        {
            using var log = manager.InteractionController.GetProtocolLog(Configuration);
            using var client = manager.InteractionController.CreateHttpClient(null, log);
            string text = client.GetStringAsync(WebCalConfiguration.Url).GetAwaiter().GetResult();
            var calendar = VComponent.Parse(text).FirstOrDefault(c => c.Name == "VCALENDAR") ?? throw new InvalidDataException(WebCalConfiguration.Url);
            string name = calendar.GetValue("X-WR-CALNAME");
            Configuration.AccountName = string.IsNullOrEmpty(name) ? WebCalConfiguration.Url : name;
            manager.SaveConfigurations();

            var folder = FolderCache.GetSpecialFolder(SpecialFolderType.Calendar);
            if (folder == null)
            {
                folder = new Folder(this, Configuration.AccountName, ItemType.Event) { SpecialType = SpecialFolderType.Calendar };
                FolderCache.Store.Add(folder);
            }
            folder.EventItems.Clear();
            folder.EventItems.AddRange(calendar.Components.Where(c => c.Name == "VEVENT" || c.Name == "VTODO").Select(EventItem.Create).ToList(), CancellationToken.None);
        }
    }
}
