using System;

namespace MailClient.Storage.Data.KeyValueStore
{
    /// <summary>Tells which value (by name) has just been stored.</summary>
    public class ValueStoredEventArgs : EventArgs
    {
        public ValueStoredEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
