using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace MailClient.Interop
{
    /// <summary>
    /// The program in the desktop: the handler of its own URI scheme (BrandingUtils.ApplicationUriScheme),
    /// so that a sign-in in the system browser comes back to it as "/url uri". On freedesktop
    /// systems a desktop entry in the user's applications folder, made the default through xdg-mime.
    /// </summary>
    public static class Integration
    {
        private static string DesktopEntryName => ThisAssembly.AssemblyName.ToLowerInvariant() + "-uri-handler.desktop";

        private static string DesktopEntryPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "applications", DesktopEntryName);

        /// <summary>True when the program is now the handler of its URI scheme.</summary>
        public static bool TryRegisterApplicationUri()
        {
            string command = (Type.GetType("Mono.Runtime") != null ? "mono " : "") + "\"" + Program.ExecutablePath + "\" /url %u";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DesktopEntryPath));
                File.WriteAllText(DesktopEntryPath, "[Desktop Entry]\nType=Application\nNoDisplay=true\nName=" + BrandingUtils.BrandName +
                    "\nExec=" + command + "\nMimeType=x-scheme-handler/" + BrandingUtils.ApplicationUriScheme + ";\n");
                var startInfo = new ProcessStartInfo("xdg-mime") { UseShellExecute = false };
                startInfo.ArgumentList.Add("default");
                startInfo.ArgumentList.Add(DesktopEntryName);
                startInfo.ArgumentList.Add("x-scheme-handler/" + BrandingUtils.ApplicationUriScheme);
                using var process = Process.Start(startInfo);
                process.WaitForExit();
                return process.ExitCode == 0;
            }
            catch (Exception ex) when (ex is Win32Exception || ex is IOException || ex is UnauthorizedAccessException)
            {
                Trace.WriteLine("Registering the application URI failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>Removes the handler that TryRegisterApplicationUri made, if any.</summary>
        public static void UnregisterApplicationUri()
        {
            if (File.Exists(DesktopEntryPath))
                File.Delete(DesktopEntryPath);
        }
    }
}
