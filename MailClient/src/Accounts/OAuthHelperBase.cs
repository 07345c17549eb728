using System;
using System.Collections.Generic;

namespace MailClient.Accounts
{
    /// <summary>
    /// What the program knows of each OAuth provider it signs in with: which providers there are
    /// and the scopes asked for per account type. The registrations (client IDs, secrets, redirect
    /// pages) come from the derived helper. Provider names compare case-insensitively.
    /// </summary>
    public abstract class OAuthHelperBase
    {
        private static readonly HashSet<string> s_Providers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Google", "Microsoft", "Yahoo", "AOL", "FastMail", "Dropbox", "LeitzCloud", "VBoxxCloud", "Zoom", "Webex", "GoToMeeting", "Vivomeetings", "Slack"
        };

        private static readonly string[] s_OpenIdProfile = { "openid", "email", "profile" };

        private readonly string providerName;

        protected OAuthHelperBase(string providerName)
        {
            this.providerName = providerName;
        }

        public static bool CanCreate(string providerName) => providerName != null && s_Providers.Contains(providerName);

        protected abstract string GoogleApplicationKey { get; }
        protected abstract string MicrosoftOnlineKey { get; }
        protected abstract string YahooApplicationKey { get; }
        protected abstract string AOLApplicationKey { get; }
        protected abstract string DropboxApplicationKey { get; }
        protected abstract string DropboxSecretKey { get; }
        protected abstract string ZoomApplicationKey { get; }
        protected abstract string ZoomSecretKey { get; }
        protected abstract string WebexApplicationKey { get; }
        protected abstract string WebexSecretKey { get; }
        protected abstract string GoToMeetingApplicationKey { get; }
        protected abstract string GoToMeetingSecretKey { get; }
        protected abstract string VivomeetingsApplicationKey { get; }
        protected abstract string VivomeetingsSecretKey { get; }
        protected abstract string SlackApplicationKey { get; }
        protected abstract string SlackSecretKey { get; }
        protected abstract string LeitzCloudApplicationKey { get; }
        protected abstract string LeitzCloudSecretKey { get; }
        protected abstract string VBoxxCloudApplicationKey { get; }
        protected abstract string VBoxxCloudSecretKey { get; }
        protected abstract string FastMailApplicationKey { get; }

        /// <summary>
        /// Outlook.com accounts sign in through the older Live flow and its wl.* scopes.
        /// </summary>
        protected abstract bool UseOldOutlookComFlow { get; }

        /// <summary>
        /// The URI scheme the browser hands the sign-in result back to this application with.
        /// </summary>
        protected abstract string ApplicationProtocol { get; }

        protected abstract Uri GetZoomSuccessUri();

        protected abstract Uri GetSlackSuccessUri();

        /// <summary>
        /// The scopes to ask the provider for an account of the given type; the flags add up.
        /// Providers that sign in one service only (storage, meetings) ask the same whatever the
        /// type; a provider with no scopes of its own gives an empty list.
        /// </summary>
        public IReadOnlyList<string> Scopes(AccountType accountType)
        {
            var scopes = new List<string>();
            void AddIf(AccountType type, params string[] values)
            {
                if ((accountType & type) != 0)
                    scopes.AddRange(values);
            }

            switch (providerName.ToLowerInvariant())
            {
                case "google":
                    AddIf(AccountType.EMail, "https://mail.google.com/");
                    AddIf(AccountType.Calendar, "https://www.googleapis.com/auth/calendar");
                    AddIf(AccountType.Contacts, "https://www.googleapis.com/auth/contacts");
                    scopes.AddRange(s_OpenIdProfile);
                    break;
                case "microsoft" when UseOldOutlookComFlow:
                    AddIf(AccountType.EMail, "wl.imap", "wl.emails");
                    AddIf(AccountType.Calendar, "wl.calendars_update");
                    AddIf(AccountType.Contacts, "wl.contacts_create");
                    scopes.AddRange(new[] { "wl.basic", "wl.offline_access" });
                    break;
                case "microsoft":
                    AddIf(AccountType.EMail, "https://outlook.office.com/IMAP.AccessAsUser.All", "https://outlook.office.com/POP.AccessAsUser.All", "https://outlook.office.com/SMTP.Send");
                    AddIf(AccountType.Calendar | AccountType.Contacts, "https://outlook.office.com/EWS.AccessAsUser.All");
                    AddIf(AccountType.Chat, "https://graph.microsoft.com/Chat.ReadWrite");
                    scopes.Add("offline_access");
                    scopes.AddRange(s_OpenIdProfile);
                    break;
                case "yahoo":
                case "aol":
                    AddIf(AccountType.EMail, "mail-w");
                    AddIf(AccountType.Contacts, "sdct-w");
                    scopes.AddRange(s_OpenIdProfile);
                    break;
                case "fastmail":
                    AddIf(AccountType.EMail, "https://www.fastmail.com/dev/protocol-imap", "https://www.fastmail.com/dev/protocol-pop", "https://www.fastmail.com/dev/protocol-smtp");
                    AddIf(AccountType.Calendar, "https://www.fastmail.com/dev/protocol-caldav");
                    AddIf(AccountType.Contacts, "https://www.fastmail.com/dev/protocol-carddav");
                    break;
                case "dropbox":
                    scopes.AddRange(new[] { "account_info.read", "files.metadata.read", "files.content.read", "files.content.write", "sharing.write" });
                    break;
                case "zoom":
                    scopes.AddRange(new[] { "meeting:write", "user:read" });
                    break;
                case "webex":
                    scopes.AddRange(new[] { "meeting:schedules_read", "meeting:schedules_write", "spark:people_read" });
                    break;
                case "slack":
                    scopes.AddRange(new[] { "channels:history", "channels:read", "groups:history", "groups:read", "im:history", "im:read", "mpim:history", "mpim:read", "chat:write", "files:read", "files:write", "users:read", "users.profile:read" });
                    break;
            }
            return scopes;
        }
    }
}
