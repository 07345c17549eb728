using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MailClient.Avatar;
using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// The pictures of the senders the reading pane shows, as data URLs for its page, made once per
/// address and size.
/// </summary>
public class MessageAvatarCache
{
    private readonly ConcurrentDictionary<string, string> urls = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public string GetAvatarUrl(DesktopAvatarManager avatarManager, ContactItem contact, string address, Size size)
    {
        string key = (address ?? string.Empty) + "|" + size.Width + "x" + size.Height;
        return urls.GetOrAdd(key, _ =>
        {
            using (var image = avatarManager.GetAvatarImage(contact, address, size))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
            }
        });
    }

    /// <summary>Forgets the pictures: they are made anew (a contact's photo changed).</summary>
    public void Clear()
    {
        urls.Clear();
    }
}
