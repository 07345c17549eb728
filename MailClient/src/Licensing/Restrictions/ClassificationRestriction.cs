/*
 * Holds serializable switches that disable classification, reclassification and Gmail
 * reclassification, plus a Gmail reclassification limit. Each bool maps onto a string: true stores
 * an empty string, false stores null, and the getter tests for non-null. Only the strings and the
 * limit are serialized, so an element that is present, even if empty, means disabled.
 */
using MailClient.Common.UI;
using System.Windows.Forms;
using System.Xml.Serialization;
using MailClient.Resources.Accounts;
using MailClient.Accounts;
using MailClient.Mail;
using MailClient.Protocols.Imap;
using MailClient.UI.Forms.Filters;
using MailClient.Storage;
using MailClient.Protocols.Maildir;
using MailClient.UI;
using MailClient.Commands;
using MailClient.Classifier;
using MailClient.UI.Forms.Main;
using MailClient.Settings;
using MailClient.Protocols.GmailRestApi;
using MailClient.Storage.Converters.Business;
using MailClient.Interop;

namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// Implements license restrictions for classification features
    /// </summary>
    public class ClassificationRestriction : Restriction
    {
        #region Fields

        /// <summary>
        /// GmailReclassificationLimit is not initialized from this constant here, so it starts at 0
        /// unless it is assigned or deserialized.
        /// </summary>
        [XmlIgnore]
        public const int DefaultGmailReclassificationLimit = 1000;

        #endregion

        #region Properties

        [XmlIgnore]
        public bool ClassificationDisabled
        {
            get
            {
                // Any non-null value counts, so an empty element read from XML, which becomes an
                // empty string, disables classification.
                return Classification != null;
            }

            set
            {
                // Setting false stores null, so the element is left out when serialized.
                Classification = value ? string.Empty : null;
            }
        }

        [XmlIgnore]
        public bool ReclassificationDisabled
        {
            get
            {
                return Reclassification != null;
            }

            set
            {
                Reclassification = value ? string.Empty : null;
            }
        }

        [XmlIgnore]
        public bool GmailReclassificationDisabled
        {
            get
            {
                return GmailReclassification != null;
            }

            set
            {
                GmailReclassification = value ? string.Empty : null;
            }
        }

        public string Classification { get; set; }

        public string Reclassification { get; set; }

        public string GmailReclassification { get; set; }

        /// <summary>
        /// A plain serialized integer. This class applies no range check.
        /// </summary>
        public int GmailReclassificationLimit { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of ClassificationRestriction
        /// </summary>
        public ClassificationRestriction()
            : base()
        {
        }
        #endregion
    }
}
