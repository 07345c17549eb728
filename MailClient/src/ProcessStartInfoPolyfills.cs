using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace System.Diagnostics
{
    /// <summary>
    /// ProcessStartInfo.ArgumentList, which .NET Framework 4.8 lacks: each change to the list
    /// rewrites Arguments with every argument quoted so that the started process gets it unchanged.
    /// </summary>
    internal static class ProcessStartInfoPolyfills
    {
        private static readonly ConditionalWeakTable<ProcessStartInfo, ArgumentCollection> lists = new ConditionalWeakTable<ProcessStartInfo, ArgumentCollection>();

        extension(ProcessStartInfo startInfo)
        {
            public Collection<string> ArgumentList => lists.GetValue(startInfo, psi => new ArgumentCollection(psi));
        }

        private sealed class ArgumentCollection : Collection<string>
        {
            private readonly ProcessStartInfo startInfo;

            public ArgumentCollection(ProcessStartInfo startInfo)
            {
                this.startInfo = startInfo;
            }

            protected override void InsertItem(int index, string item)
            {
                base.InsertItem(index, item ?? throw new ArgumentNullException(nameof(item)));
                Update();
            }

            protected override void SetItem(int index, string item)
            {
                base.SetItem(index, item ?? throw new ArgumentNullException(nameof(item)));
                Update();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                Update();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                Update();
            }

            private void Update()
            {
                var arguments = new StringBuilder();
                foreach (string argument in this)
                {
                    if (arguments.Length > 0)
                    {
                        arguments.Append(' ');
                    }
                    // Mono on Unix splits Arguments as a POSIX shell does; Windows as the C runtime does.
                    if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                    {
                        AppendShellQuoted(arguments, argument);
                    }
                    else
                    {
                        AppendWindowsQuoted(arguments, argument);
                    }
                }
                startInfo.Arguments = arguments.ToString();
            }

            /// <summary>Single quotes keep everything literal; a quote inside becomes '\''.</summary>
            private static void AppendShellQuoted(StringBuilder arguments, string argument)
            {
                arguments.Append('\'').Append(argument.Replace("'", "'\\''")).Append('\'');
            }

            /// <summary>
            /// Quotes the argument when it is empty or holds white space or a quote; backslashes are
            /// doubled only where they come before a quote.
            /// </summary>
            private static void AppendWindowsQuoted(StringBuilder arguments, string argument)
            {
                if (argument.Length > 0 && argument.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                {
                    arguments.Append(argument);
                    return;
                }
                arguments.Append('"');
                int backslashes = 0;
                foreach (char c in argument)
                {
                    if (c == '\\')
                    {
                        backslashes++;
                        continue;
                    }
                    // Backslashes before a quote are doubled, and the quote is escaped.
                    arguments.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                    backslashes = 0;
                    arguments.Append(c);
                }
                // Backslashes before the closing quote are doubled.
                arguments.Append('\\', backslashes * 2);
                arguments.Append('"');
            }
        }
    }
}
