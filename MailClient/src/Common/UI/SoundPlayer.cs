namespace MailClient.Common.UI
{
    public static class SoundPlayer
    {
        /// <summary>Starts playing the .wav file and returns at once.</summary>
        public static void Play(string soundFile)
        {
            new System.Media.SoundPlayer(soundFile).Play();
        }
    }
}
