using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MailClient.Licensing;
using MailClient.Utils;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>The kinds of file the program reads items from.</summary>
        public enum FileItemType
        {
            Unknown,
            VCard,
            Note,
            Ics,
            Email,
            OutlookMessage,
            PgpKey,
            SMimeKey
        }

        /// <summary>The kind of items a file holds, by its extension.</summary>
        public static FileItemType GetItemType(string fileName)
        {
            switch (System.IO.Path.GetExtension(fileName)?.ToLowerInvariant())
            {
                case ".vcf":
                case ".vcard":
                    return FileItemType.VCard;
                case ".vnt":
                case ".note":
                    return FileItemType.Note;
                case ".ics":
                    return FileItemType.Ics;
                case ".eml":
                    return FileItemType.Email;
                case ".msg":
                    return FileItemType.OutlookMessage;
                case ".asc":
                case ".pgp":
                case ".gpg":
                    return FileItemType.PgpKey;
                case ".cer":
                case ".crt":
                case ".p7b":
                case ".p7c":
                    return FileItemType.SMimeKey;
                default:
                    return FileItemType.Unknown;
            }
        }

        /// <summary>
        /// Opens the settings window on the online meetings page; modal: waits until it is closed.
        /// </summary>
        public static void OpenOnlineMeetingProvidersSettings(bool modal)
        {
            MailClient.Settings.UISettingsManager.ShowSettings("OnlineMeetings", modal);
        }

        /// <summary>True while a forms designer, not the program, is running the code.</summary>
        public static bool DesignMode => System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;

        /// <summary>
        /// The active form, else the last visible top-level form opened; null when none is open.
        /// </summary>
        public static Form FindTopLevelForm()
        {
            return Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(form => form.TopLevel && form.Visible && !form.IsDisposed);
        }

        /// <summary>
        /// Opens url in the system's browser: through xdg-open on Linux, through the shell elsewhere.
        /// </summary>
        public static void OpenUrl(string url)
        {
            var startInfo = Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + url.Replace("\"", "%22") + "\"") { UseShellExecute = false }
                : new ProcessStartInfo(url) { UseShellExecute = true };
            Process.Start(startInfo)?.Dispose();
        }

        /// <summary>Opens the address in the system's browser.</summary>
        public static void OpenUrl(Uri url)
        {
            OpenUrl(url.AbsoluteUri);
        }

        /// <summary>Opens the file in the program the system has for its kind (xdg-open on Linux).</summary>
        public static void OpenFileInDefaultApp(string fileName)
        {
            OpenUrl(fileName);
        }

        /// <summary>
        /// The url with the program's version, name, language and hardware GUID in its query, then
        /// the additional parameters, all escaped.
        /// </summary>
        public static Uri AddStandardUrlQuery(string url, IEnumerable<KeyValuePair<string, string>> additionalParameters)
        {
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("version", BrandingUtils.ShortVersion),
                new KeyValuePair<string, string>("appName", Application.ProductName),
                new KeyValuePair<string, string>("language", CultureChanger.Instance.CurrentCulture.TwoLetterISOLanguageName),
                new KeyValuePair<string, string>("hwguid", LicensingManager.HwGuid)
            };
            parameters.AddRange(additionalParameters);
            var query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            return new Uri(url + (url.Contains("?") ? "&" : "?") + query);
        }

        private static readonly System.Drawing.Color[] folderColors =
        {
            System.Drawing.Color.FromArgb(0x3A, 0x7B, 0xD5), System.Drawing.Color.FromArgb(0x2E, 0x9E, 0x5B), System.Drawing.Color.FromArgb(0xE0, 0x8A, 0x1E),
            System.Drawing.Color.FromArgb(0xC8, 0x3E, 0x4D), System.Drawing.Color.FromArgb(0x8A, 0x5C, 0xC7), System.Drawing.Color.FromArgb(0x1E, 0xA5, 0xB0)
        };

        /// <summary>
        /// The colour a folder is shown in: one of a few, the same for a folder every time. With
        /// onlyCalendar, Empty for a folder that holds no events.
        /// </summary>
        public static System.Drawing.Color GetFolderColor(MailClient.Storage.Application.Folder folder, bool onlyCalendar = false)
        {
            if (onlyCalendar && (folder.Type & MailClient.Storage.Application.ItemType.Event) == 0)
                return System.Drawing.Color.Empty;
            int hash = folder.Id.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            return folderColors[(hash & int.MaxValue) % folderColors.Length];
        }
    }
}
