using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace CalnoVik.Utilities
{
    /// <summary>
    /// Where Chrome and Firefox keep their program and their user data. Each member gives ""
    /// when it can't tell.
    /// </summary>
    internal sealed class WebBrowserUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string filePathGoogleChrome()
        {
            return GetAppPath("chrome.exe");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string filePathMozillaFirefox()
        {
            return GetAppPath("firefox.exe");
        }

        /// <summary>Chrome's "User Data" folder under the local application data.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string pathGoogleChromeUserData()
        {
            try
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Google\Chrome\User Data");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The folder of Firefox's default profile, from profiles.ini: the Default of an
        /// [Install...] section, else the [Profile...] marked Default=1, else the first profile.
        /// Relative paths are taken from the folder of profiles.ini.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string pathMozillaFirefoxProfile()
        {
            try
            {
                string firefox = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox");
                string ini = Path.Combine(firefox, "profiles.ini");
                if (!File.Exists(ini))
                {
                    return "";
                }

                string section = "", install = "", marked = "", first = "", path = "";
                bool relative = true, isDefault = false;

                // The "[" added at the end closes the last section like any other.
                foreach (string raw in (File.ReadAllText(ini) + "\n[").Split('\n', '\r'))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("["))
                    {
                        if (section.StartsWith("Profile", StringComparison.OrdinalIgnoreCase) && path.Length > 0)
                        {
                            string full = relative ? Path.Combine(firefox, path.Replace('/', '\\')) : path;
                            if (first.Length == 0)
                                first = full;
                            if (isDefault && marked.Length == 0)
                                marked = full;
                        }
                        section = line.Trim('[', ']');
                        path = "";
                        relative = true;
                        isDefault = false;
                    }
                    else if (line.StartsWith("Path=", StringComparison.OrdinalIgnoreCase))
                        path = line.Substring(5);
                    else if (line.StartsWith("IsRelative=", StringComparison.OrdinalIgnoreCase))
                        relative = line.Substring(11) != "0";
                    else if (line == "Default=1")
                        isDefault = true;
                    else if (line.StartsWith("Default=", StringComparison.OrdinalIgnoreCase) && section.StartsWith("Install", StringComparison.OrdinalIgnoreCase) && install.Length == 0)
                        install = Path.Combine(firefox, line.Substring(8).Replace('/', '\\'));
                }

                return install.Length > 0 ? install : marked.Length > 0 ? marked : first;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>The program's App Paths entry, the machine's before the user's.</summary>
        private static string GetAppPath(string exe)
        {
            string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + exe;
            string path = RegistryUtils.GetStringValueExpanded(Registry.LocalMachine, key, "");
            return (path.Length > 0 ? path : RegistryUtils.GetStringValueExpanded(Registry.CurrentUser, key, "")).Trim('"');
        }
    }
}
