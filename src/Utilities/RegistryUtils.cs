using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace CalnoVik.Utilities
{
    /// <summary>
    /// Reads the registry. A missing key or value never throws: it reads as "" or as an empty
    /// list, so callers can test Length and iterate at once.
    /// </summary>
    internal sealed class RegistryUtils
    {
        /// <summary>The value as it is stored; variables in a REG_EXPAND_SZ stay unexpanded.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetValue(RegistryKey hive, string keyPath, string valueName)
        {
            // A REG_EXPAND_SZ comes back with its %VAR% text intact.
            return ReadValue(hive, keyPath, valueName, RegistryValueOptions.DoNotExpandEnvironmentNames);
        }

        /// <summary>The value with its environment variables expanded.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStringValueExpanded(RegistryKey hive, string keyPath, string valueName)
        {
            // GetValue already expands a REG_EXPAND_SZ; this call also expands %VAR% written in a
            // plain REG_SZ. Unknown variables stay as written.
            return Environment.ExpandEnvironmentVariables(ReadValue(hive, keyPath, valueName, RegistryValueOptions.None));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetSubKeyNames(RegistryKey hive, string keyPath)
        {
            return ReadNames(hive, keyPath, key => key.GetSubKeyNames());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetValueNames(RegistryKey hive, string keyPath)
        {
            return ReadNames(hive, keyPath, key => key.GetValueNames());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool KeyExists(RegistryKey hive, string keyPath)
        {
            try
            {
                // OpenSubKey gives null for a missing key but throws for one it may not read; both
                // count as absent.
                using (RegistryKey key = hive.OpenSubKey(keyPath))
                {
                    return key != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The key is disposed once read returns, so read must copy what it needs and keep no
        /// reference to the key.
        /// </summary>
        private static string[] ReadNames(RegistryKey hive, string keyPath, Func<RegistryKey, string[]> read)
        {
            try
            {
                using (RegistryKey key = hive.OpenSubKey(keyPath))
                {
                    if (key != null)
                        return read(key);
                }
            }
            catch
            {
            }
            // A new empty array on every call, also when the key was unreadable.
            return new string[0];
        }

        private static string ReadValue(RegistryKey hive, string keyPath, string valueName, RegistryValueOptions options)
        {
            try
            {
                using (RegistryKey key = hive.OpenSubKey(keyPath))
                {
                    if (key != null)
                        return Convert.ToString(key.GetValue(valueName, "", options)) ?? "";
                }
            }
            catch
            {
            }
            return "";
        }
    }
}
