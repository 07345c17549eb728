// Stands in for the RTF converter library's Converter: the conversion is RtfPipe's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Itenso.Rtf.Interpreter;
using RtfPipe;

namespace RtfToHtml
{
    /// <summary>
    /// Turns an RTF document into HTML. Its pictures are named as files in ImagesPath (the caller
    /// writes them there from Images) and the HTML points at those files.
    /// </summary>
    public class Converter
    {
        private readonly string rtf;
        private readonly bool fullDocument;
        private readonly List<ImageInfo> images = new List<ImageInfo>();

        /// <param name="fullDocument">True for a whole HTML document, false for the body's content only.</param>
        public Converter(string rtf, bool fullDocument)
        {
            this.rtf = rtf ?? throw new ArgumentNullException(nameof(rtf));
            this.fullDocument = fullDocument;
        }

        /// <summary>The folder the pictures' files are named in.</summary>
        public string ImagesPath { get; set; } = Path.GetTempPath();

        /// <summary>Paragraphs as div elements (true) or as p elements (false).</summary>
        public bool UseDivForParagraphs { get; set; } = true;

        /// <summary>The pictures of the last conversion.</summary>
        public IReadOnlyList<ImageInfo> Images => images;

        public string Convert()
        {
            images.Clear();
            var settings = new RtfHtmlSettings();
            settings.ImageUriGetter = picture =>
            {
                ImageFormatType format = FormatOf(picture.MimeType());
                string path = Path.Combine(ImagesPath, "image" + (images.Count + 1) + "." + ExtensionOf(format));
                images.Add(new RtfImageInfo(path, format, picture.Bytes));
                return new Uri(path).AbsoluteUri;
            };
            if (fullDocument)
                settings = settings.WithFullDocument();

            // A document that names no font is shown in the interpreter's default font.
            string source = rtf;
            if (source.IndexOf(@"\fonttbl", StringComparison.Ordinal) < 0 && !string.IsNullOrEmpty(RtfFontBuilder.DefaultFontName))
                source = Regex.Replace(source, @"^\{\\rtf1", m => m.Value + @"{\fonttbl{\f0 " + RtfFontBuilder.DefaultFontName + ";}}");

            string html = Rtf.ToHtml(source, settings);
            if (!UseDivForParagraphs)
                html = Regex.Replace(html, @"<(/?)div(?=[\s>])", "<$1p");
            return html;
        }

        private static ImageFormatType FormatOf(string mimeType)
        {
            switch (mimeType)
            {
                case "image/jpeg": return ImageFormatType.Jpeg;
                case "image/gif": return ImageFormatType.Gif;
                case "image/bmp": return ImageFormatType.Bmp;
                case "image/emf":
                case "image/x-emf": return ImageFormatType.Emf;
                case "image/wmf":
                case "image/x-wmf": return ImageFormatType.Wmf;
                default: return ImageFormatType.Png;
            }
        }

        private static string ExtensionOf(ImageFormatType format)
        {
            switch (format)
            {
                case ImageFormatType.Jpeg: return "jpg";
                case ImageFormatType.Gif: return "gif";
                case ImageFormatType.Bmp: return "bmp";
                case ImageFormatType.Emf: return "emf";
                case ImageFormatType.Wmf: return "wmf";
                default: return "png";
            }
        }
    }
}
