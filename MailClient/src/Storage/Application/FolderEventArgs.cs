/*
 * Carries the folder an event is about to the event's handlers.
 */
using System;

namespace MailClient.Storage.Application
{
    public class FolderEventArgs : EventArgs
    {
        public FolderEventArgs(Folder folder)
        {
            Folder = folder;
        }

        public Folder Folder { get; }
    }
}
