namespace MailClient.Licensing.MicrosoftStore
{
    public static class MicrosoftStoreAPI
    {
        /// <summary>
        /// Always returns false.
        /// </summary>
        /// <returns>Is App running as store APP.</returns>
        public static bool IsRunningAsStoreApp()
        {
            // Never detects a store install, so store-only paths are skipped.
            return false;
        }
    }
}
