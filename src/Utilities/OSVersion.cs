using System;

namespace CalnoVik.Utilities
{
    /// <summary>Windows releases by their kernel version.</summary>
    internal enum WindowsVersion
    {
        WindowsVista = 0x0600
    }

    internal static class OSVersion
    {
        public static bool IsAboveOrEqual(WindowsVersion version)
        {
            Version v = Environment.OSVersion.Version;
            // Major goes in the high byte and Minor in the low one: Vista 6.0 gives (6 << 8) + 0 =
            // 0x0600 and 6.1 gives 0x0601. Anything that is not Win32NT is false.
            return Environment.OSVersion.Platform == PlatformID.Win32NT && (v.Major << 8) + v.Minor >= (int)version;
        }
    }
}
