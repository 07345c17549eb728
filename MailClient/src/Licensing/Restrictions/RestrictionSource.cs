namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// Where a restriction came from. A restriction made without one came with the licence file,
    /// so LicenseFile is the default.
    /// </summary>
    public enum RestrictionSource
    {
        LicenseFile,
        License,
        CustomUserSettings
    }
}
