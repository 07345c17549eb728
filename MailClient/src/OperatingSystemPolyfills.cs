using System.Runtime.InteropServices;

namespace System
{
    /// <summary>
    /// The OperatingSystem checks of newer .NET, which .NET Framework 4.8 lacks.
    /// </summary>
    internal static class OperatingSystemPolyfills
    {
        extension(OperatingSystem)
        {
            public static bool IsMacOS() => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

            public static bool IsWindowsVersionAtLeast(int major, int minor = 0, int build = 0, int revision = 0) =>
                Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(major, minor, build, revision);
        }
    }
}
