using System;

namespace CalnoVik.Utilities
{
    /// <summary>Windows releases by their kernel version.</summary>
    internal enum WindowsVersion
    {
        WindowsXP = 0x0501,
        WindowsVista = 0x0600,
        Windows7 = 0x0601,
        Windows8 = 0x0602,
        Windows10 = 0x0A00
    }

    internal static class OSVersion
    {
        public static bool IsAboveOrEqual(WindowsVersion version)
        {
            Version v = Environment.OSVersion.Version;
            return Environment.OSVersion.Platform == PlatformID.Win32NT && (v.Major << 8) + v.Minor >= (int)version;
        }
    }
}
