using MailClient.Json;
using MailClient.Licensing.Restrictions;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MailClient.Licensing.MicrosoftStore
{
    /// <summary>
    /// Model for mantaining a license info with license restrictions
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// List of restriction under the license
        /// </summary>
        public List<Restriction> Restrictions { get; set; } = new List<Restriction>();

        /// <summary>
        /// If the license is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// If the license has an active subscription
        /// </summary>
        public bool IsSubscriptionActive { get; set; }

        /// <summary>
        /// When the subscription was lost
        /// </summary>
        public DateTime LostSubscription { get; set; }

        /// <summary>
        /// Null until a free-version choice is confirmed.
        /// </summary>
        public DateTime? ConfirmedFreeVersion { get; set; }

        public DateTime BoxLastShown { get; set; }

        /// <summary>
        /// Get the list of supported restriction when subscription expire
        /// </summary>
        public static List<Restriction> NonSubscriptionRestrictions
        {
            get
            {
                return new List<Restriction>
            {
                new AccountCountRestriction(RestrictionSource.License, 2),
                new TranslationServiceRestriction{HardLimit = 1000, LicenseLimit = 0, Source = RestrictionSource.License},
                new FeatureRestriction{AttachmentView = string.Empty, Notes = string.Empty, Snooze = string.Empty, WatchForReply = string.Empty, SendLater = string.Empty, MassMail = string.Empty, MailTracking = string.Empty, UndoSend = string.Empty, QuickNote = string.Empty, ThreadView = string.Empty, QuickActions = string.Empty, AI = string.Empty, ProfileManager = string.Empty, SignatureLibrary = string.Empty, QuickTextLibrary = string.Empty},
                new ChatRestriction{AllowedHostRegExp = ".*", Slack = string.Empty, MSTeams = string.Empty, RocketChat = string.Empty},
                new ClassificationRestriction{GmailReclassification = string.Empty, GmailReclassificationLimit = 1000}
            };
            }
        }

        /// <summary>
        /// An active license without a subscription, carrying the free-user restrictions, both
        /// timestamps set to now.
        /// </summary>
        public static LicenseInfo GetDefaultLicense()
        {
            return new LicenseInfo()
            {
                IsActive = true,
                IsSubscriptionActive = false,
                Restrictions = NonSubscriptionRestrictions,
                LostSubscription = DateTime.Now,
                ConfirmedFreeVersion = null,
                BoxLastShown = DateTime.Now,
            };
        }
    }
}
