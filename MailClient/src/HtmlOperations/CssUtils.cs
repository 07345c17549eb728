using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MailClient.HtmlOperations
{
    public static class CssUtils
    {
        private static readonly Regex rule = new Regex(@"([^{}]+)\{([^{}]*)\}", RegexOptions.Compiled);

        /// <summary>A color (ARGB) as CSS: "#rrggbb", or rgba(...) when it is not opaque.</summary>
        public static string ColorToCSS(int argb)
        {
            Color color = Color.FromArgb(argb);
            if (color.A == 255)
                return "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2");
            return "rgba(" + color.R + "," + color.G + "," + color.B + "," + (color.A / 255.0).ToString("0.###", CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// The style sheet's rules made to apply only inside the element of that id: each selector
        /// gets "#id " before it (html and body stand for the element itself), as CSS text.
        /// </summary>
        public static string WrapStyles(string styles, string id)
        {
            string scoped = rule.Replace(styles ?? string.Empty, match =>
            {
                var selectors = match.Groups[1].Value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s =>
                {
                    if (s.StartsWith("@"))
                        return s;
                    string rest = Regex.Replace(s, @"^(html\s*)?(body\b)?", string.Empty, RegexOptions.IgnoreCase).Trim();
                    return rest.Length == 0 ? "#" + id : "#" + id + " " + rest;
                });
                return string.Join(", ", selectors) + " {" + match.Groups[2].Value + "}";
            });
            return scoped;
        }
    }
}
