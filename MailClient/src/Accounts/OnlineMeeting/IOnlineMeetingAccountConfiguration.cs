using System.ComponentModel;
using System.Text.Json.Serialization;

namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>
    /// The settings of an online meeting service that is no account of its own (the meeting
    /// manager keeps them). A change of a setting is told through PropertyChanged.
    /// </summary>
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.GoToMeeting.GoToMeetingAccountConfiguration), "GoToMeeting")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.Meetn.MeetnAccountConfiguration), "Meetn")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.MicrosoftTeams.MicrosoftTeamsAccountConfiguration), "MicrosoftTeams")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.NextcloudTalk.NextCloudTalkAccountConfiguration), "NextcloudTalk")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration), "SmarterMail")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.Vivomeetings.VivomeetingsAccountConfiguration), "Vivomeetings")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.Webex.WebexAccountConfiguration), "Webex")]
    [JsonDerivedType(typeof(MailClient.Protocols.OnlineMeeting.Zoom.ZoomAccountConfiguration), "Zoom")]
    public interface IOnlineMeetingAccountConfiguration : IAccountConfiguration, INotifyPropertyChanged
    {
    }
}
