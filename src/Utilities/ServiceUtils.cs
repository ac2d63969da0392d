using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace CalnoVik.Utilities
{
    public sealed class ServiceUtils
    {
        /// <summary>The Start value of a service's registry key.</summary>
        public enum ServiceStartupModes
        {
        }

        /// <summary>The service's Description value, "" when it has none.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getServiceDescription(string serviceName)
        {
            return RegistryUtils.GetStringValueExpanded(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\" + serviceName, "Description");
        }
    }
}
