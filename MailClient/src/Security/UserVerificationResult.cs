namespace MailClient.Security
{
    /// <summary>How asking the user to prove who they are (fingerprint, face, PIN) ended.</summary>
    public enum UserVerificationResult
    {
        /// <summary>The user was verified.</summary>
        Verified,

        /// <summary>The machine has no verification device, so nothing was asked.</summary>
        DeviceNotPresent,

        /// <summary>The user was asked and not verified.</summary>
        Failure
    }
}
