using System;
using System.Xml.Serialization;

namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// Implements restriction for various features
    /// </summary>
    public class FeatureRestriction : Restriction
    {
        #region Nested types

        [Flags]
        public enum RestrictedFeature : long
        {
            /// <summary>
            /// Values are powers of two starting at 2, and 1 is unused. A new feature needs an
            /// unused power of two; long allows up to bit 62.
            /// </summary>
            AttachmentView = 2,
            Notes = 4,
            Snooze = 8,
            WatchForReply = 16,
            SendLater = 32,
            MassMail = 64,
            MailTracking = 128,
            UndoSend = 256,
            QuickNote = 512,
            ThreadView = 1024,
            QuickActions = 2048,
            AI = 4096,
            /// <summary>
            /// No string property sets this flag, so deserialization never sets it here.
            /// </summary>
            GmailReclassification = 8192,
            ProfileManager = 16384,
            SignatureLibrary = 32768,
            QuickTextLibrary = 65536
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets flags enum value composed of features whose access is restricted
        /// </summary>
        [XmlIgnore]
        public RestrictedFeature AllRestrictedFeatures { get; private set; }

        /// <summary>
        /// Gets or sets whether attachment view is restricted (stored as string for future expansion)
        /// </summary>
        public string AttachmentView
        {
            // The getter returns null when the flag is clear, so the serializer omits the element.
            // The setter sets the flag for any value, even null, and never clears it.
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.AttachmentView) != RestrictedFeature.AttachmentView)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.AttachmentView;
            }
        }

        /// <summary>
        /// Gets or sets whether mail notes are restricted (stored as string for future expansion)
        /// </summary>
        public string Notes
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.Notes) != RestrictedFeature.Notes)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.Notes;
            }
        }

        /// <summary>
        /// Gets or sets whether mail snooze is restricted (stored as string for future expansion)
        /// </summary>
        public string Snooze
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.Snooze) != RestrictedFeature.Snooze)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.Snooze;
            }
        }

        /// <summary>
        /// Gets or sets whether Watch for reply feature is restricted (stored as string for future expansion)
        /// </summary>
        public string WatchForReply
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.WatchForReply) != RestrictedFeature.WatchForReply)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.WatchForReply;
            }
        }

        /// <summary>
        /// Gets or sets whether Send Later feature is restricted (stored as string for future expansion)
        /// </summary>
        public string SendLater
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.SendLater) != RestrictedFeature.SendLater)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.SendLater;
            }
        }

        /// <summary>
        /// Gets or sets whether Mass Mail feature is restricted (stored as string for future expansion)
        /// </summary>
        public string MassMail
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.MassMail) != RestrictedFeature.MassMail)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.MassMail;
            }
        }

        /// <summary>
        /// Gets or sets whether Mail tracking feature is restricted (string for future expansion) 
        /// </summary>
        public string MailTracking
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.MailTracking) != RestrictedFeature.MailTracking)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.MailTracking;
            }
        }

        /// <summary>
        /// Gets or sets whether Undo Send feature is restricted
        /// </summary>
        public string UndoSend
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.UndoSend) != RestrictedFeature.UndoSend)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.UndoSend;
            }
        }

        /// <summary>
        /// Gets or sets whether Quick Note feature is restricted
        /// </summary>
        public string QuickNote
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.QuickNote) != RestrictedFeature.QuickNote)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.QuickNote;
            }
        }

        /// <summary>
        /// Gets or sets whether thread view feature is restricted
        /// </summary>
        public string ThreadView
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.ThreadView) != RestrictedFeature.ThreadView)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.ThreadView;
            }
        }

        /// <summary>
        /// Gets or sets whether Quick Actions are restricted
        /// </summary>
        public string QuickActions
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.QuickActions) != RestrictedFeature.QuickActions)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.QuickActions;
            }
        }

        /// <summary>
        /// Gets or sets whether AI features are restricted
        /// </summary>
        public string AI
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.AI) != RestrictedFeature.AI)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.AI;
            }
        }

        /// <summary>
        /// Gets or sets whether Profile manager is restricted
        /// </summary>
        public string ProfileManager
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.ProfileManager) != RestrictedFeature.ProfileManager)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.ProfileManager;
            }
        }

        /// <summary>
        /// Gets or sets whether Signatures library is restricted
        /// </summary>
        public string SignatureLibrary
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.SignatureLibrary) != RestrictedFeature.SignatureLibrary)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.SignatureLibrary;
            }
        }

        /// <summary>
        /// Gets or sets whether Quick Text library is restricted
        /// </summary>
        public string QuickTextLibrary
        {
            get
            {
                if ((AllRestrictedFeatures & RestrictedFeature.QuickTextLibrary) != RestrictedFeature.QuickTextLibrary)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                AllRestrictedFeatures |= RestrictedFeature.QuickTextLibrary;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the FeatureRestriction class
        /// </summary>
        public FeatureRestriction()
        {
            // Starts with no feature restricted; only deserialized elements add flags.
            AllRestrictedFeatures = 0;
        }

        #endregion
    }
}
