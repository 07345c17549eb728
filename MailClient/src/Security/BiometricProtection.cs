using System.Threading.Tasks;
using System.Windows.Forms;

namespace MailClient.Security
{
    /// <summary>
    /// Stands in for the system's user verification (Windows Hello and the like): this machine
    /// has no such device, so it says so and the caller goes on its own way for that case.
    /// </summary>
    public class BiometricProtection
    {
        /// <summary>Asks the user to verify themselves with message; without a device nothing is asked.</summary>
        public Task<UserVerificationResult> VerifyUserAsync(IWin32Window owner, string message)
        {
            return Task.FromResult(UserVerificationResult.DeviceNotPresent);
        }
    }
}
