using System;
using System.Collections.Generic;
using System.Drawing;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// The tree's images by key (a node's ImageKey), each drawn by its provider at the size asked
    /// for and kept.
    /// </summary>
    public class ImageProviderList
    {
        private readonly Dictionary<string, Func<Graphics, Size, Image>> providers = new Dictionary<string, Func<Graphics, Size, Image>>();
        private readonly Dictionary<(string, Size), Image> images = new Dictionary<(string, Size), Image>();

        /// <summary>Sets what draws the image of the key; an image already drawn for it is kept.</summary>
        public void SetProvider(string key, Func<Graphics, Size, Image> provider)
        {
            if (!providers.ContainsKey(key))
                providers[key] = provider;
        }

        /// <summary>The image of the key at the size; null for a key without a provider.</summary>
        public Image GetImage(string key, Graphics graphics, Size size)
        {
            if (key == null || !providers.TryGetValue(key, out var provider))
                return null;
            if (!images.TryGetValue((key, size), out var image))
                images[(key, size)] = image = provider(graphics, size);
            return image;
        }
    }
}
