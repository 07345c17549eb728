namespace MailClient.IM
{
    /// <summary>The settings a chat view follows.</summary>
    public class ChatSettings
    {
        /// <summary>The settings of writing messages.</summary>
        public IMSettings IMSettingsObject { get; } = new IMSettings();
    }
}
