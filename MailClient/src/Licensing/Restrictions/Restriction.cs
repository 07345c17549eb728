/*
 * Base type carrying where a restriction came from, plus a translation limit with a usage counter
 * and a fallback type that keeps unrecognized JSON data.
 */
using MailClient.Json;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MailClient.Licensing.Restrictions
{
    public abstract class Restriction
    {
        protected RestrictionSource source;

        public RestrictionSource Source
        {
            get => source;
            set => source = value;
        }

        public Restriction()
        {
        }

        public Restriction(RestrictionSource source)
        {
            this.source = source;
        }
    }

    public class TranslationServiceRestriction : Restriction
    {
        int licenseLimit;
        int hardLimit;
        int usageCounter;

        public int LicenseLimit
        {
            get => licenseLimit;
            set => licenseLimit = value;
        }

        public int HardLimit
        {
            get => hardLimit;
            set => hardLimit = value;
        }

        public int UsageCounter
        {
            get => usageCounter;
            set => usageCounter = value;
        }

        public TranslationServiceRestriction()
            : base()
        {
            // Both limits start at int.MaxValue; object initializers run after this constructor
            // and overwrite them.
            licenseLimit = int.MaxValue;
            hardLimit = int.MaxValue;
            usageCounter = 0;
        }

        public void LogTranslationUsage()
        {
            // Only counts usage; nothing in this type compares the counter with either limit.
            usageCounter++;
        }
    }

    public class UnknownRestriction : Restriction, IUnknownJsonDeserializedType
    {
        /// <summary>
        /// Excluded from JSON, so it is never written back into the restriction's payload.
        /// </summary>
        [JsonIgnore]
        public string OriginalTypeName { get; set; }

        /// <summary>
        /// Collects every JSON property that has no matching member, so unknown restriction data
        /// survives being read and written again.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; }
    }
}
