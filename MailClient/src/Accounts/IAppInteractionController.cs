using System;
using System.Collections.Generic;
using System.Globalization;
using MailClient.Accounts.AutoDiscover;
using MailClient.Mail.Classification;

namespace MailClient.Accounts
{
    /// <summary>
    /// The program as the accounts see it: its identity and settings, and the user behind it.
    /// </summary>
    public interface IAppInteractionController : IInteractionController, IAutoDiscoverInteractionController, IDisposable
    {
        string ApplicationName { get; }

        string ApplicationVersion { get; }

        string HwGuid { get; }

        string ApplicationGUID { get; }

        bool AutoSynchronize { get; }

        CultureInfo CurrentCulture { get; }

        bool DoNotPersistMailBodies { get; }

        event EventHandler ConversationsEnabledChanged;

        bool ConversationsEnabled { get; }

        bool MarkMessagesRecent { get; }

        IMailClassifier MailClassifier { get; }

        bool IsNetworkAvailable { get; }

        List<string> AdvancedParameters { get; }

        event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs> LimitedSyncMinNumberOfMessagesToKeepInFolderRequested;

        T GetSettingValue<T>(string valueName, T defaultValue, string subKey = null);

        void SetSettingValue<T>(string valueName, T value, string subKey = null);

        /// <summary>Plays the sound file; null plays the send sound when that is on.</summary>
        void PlaySoundFile(string soundFile);
    }
}
