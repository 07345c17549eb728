using System;
using System.IO;

namespace MailClient.Utils
{
    public static class PathUtils
    {
        /// <summary>
        /// Expands environment variables and a leading "~" before making the path absolute.
        /// </summary>
        public static string GetFullPath(string path)
        {
            path = Environment.ExpandEnvironmentVariables(path);
            if (path == "~" || path.StartsWith("~/"))
                path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + path.Substring(1);

            return Path.GetFullPath(path);
        }
    }
}
