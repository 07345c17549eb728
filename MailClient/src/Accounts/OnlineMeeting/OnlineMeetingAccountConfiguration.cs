/*
 * Base for online meeting service settings: they report AccountType None, and subclasses raise
 * PropertyChanged through OnPropertyChanged, which OnlineMeetingManager listens to so it can save
 * the file.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>What the settings of every online meeting service have.</summary>
    public abstract class OnlineMeetingAccountConfiguration : AccountConfiguration, IOnlineMeetingAccountConfiguration
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [JsonIgnore]
        public override AccountType AccountType => AccountType.None;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
