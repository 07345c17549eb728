using System;
using System.IO;
using Foundation;
using MailClient.Common.UI;

namespace MailClient.Tests
{
    /// <summary>
    /// Points the user's config and data folders (XDG_CONFIG_HOME, XDG_DATA_HOME) at a temp
    /// folder for the whole run, before any setting is read, so tests never touch the real ones.
    /// Programs the tests start inherit them.
    /// </summary>
    public static class TestFolders
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "mailim-tests-" + Guid.NewGuid().ToString("N"));

        static TestFolders()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            NSUserDefaults.ResetStandardUserDefaults();
            // Removed when the runner unloads the tests' app domain (or at exit without one).
            EventHandler delete = (s, e) => { if (Directory.Exists(Root)) Directory.Delete(Root, true); };
            AppDomain.CurrentDomain.DomainUnload += delete;
            AppDomain.CurrentDomain.ProcessExit += delete;
        }

        /// <summary>Runs the static constructor.</summary>
        public static void Use()
        {
        }

        /// <summary>
        /// Starts the program (Program.Initialize) on the data folder: a new one under Root named
        /// after name when none is given. Gives the folder.
        /// </summary>
        public static string StartProgram(string name, string data = null)
        {
            Use();
            if (Marshalling.InvokeForm == null)
                Marshalling.CreateInvokeForm();
            data ??= Path.Combine(Root, name + "-" + Guid.NewGuid());
            Program.Initialize(new[] { "/dblocation", data });
            return data;
        }

        /// <summary>While act runs, the system's opener (xdg-open) is a script that writes what it is given in the file act gets.</summary>
        public static void WithOpener(Action<string> act)
        {
            string bin = Path.Combine(Root, "bin-" + Guid.NewGuid());
            Directory.CreateDirectory(bin);
            string opened = Path.Combine(bin, "opened");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                act(opened);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
