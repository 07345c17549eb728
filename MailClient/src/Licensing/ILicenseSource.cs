using System.Collections.Generic;
using MailClient.Licensing.Restrictions;

namespace MailClient.Licensing
{
    /// <summary>
    /// Where the program's licence comes from; its restrictions are in force while it runs.
    /// </summary>
    public interface ILicenseSource
    {
        IReadOnlyList<Restriction> Restrictions { get; }
    }
}
