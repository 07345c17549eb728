using System;

namespace MailClient
{
    /// <summary>
    /// Optional parts of the program that a build turns on (BrandingUtils.Features).
    /// </summary>
    [Flags]
    public enum ApplicationFeatures
    {
        None = 0,
        SendUpdateRequestEveryDay = 1,
        UsePrimarilyColorOfCalendar = 2,
        ShowUpdateLoggingOptionInSettings = 4,
        ShowCheckForUpdateMenuItem = 8,
        SpellCheckerDownloadMore = 16,
        EmUpdateManager = 32,
        EmActivateNotification = 64,
        TranslationsSupport = 128,
        Classification = 256,
        AI = 512
    }
}
