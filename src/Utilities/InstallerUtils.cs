/*
 * Queries WMI's Win32_Product class in root\CIMV2 for installed products that have a cached local
 * installer package, and collects those package paths as the keys of a dictionary whose values are
 * all empty strings. Any failure during the query or the enumeration is caught, so callers get
 * whatever paths were gathered before the error, possibly none.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;

namespace CalnoVik.Utilities
{
public sealed class InstallerUtils
{
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static Dictionary<string, string> GetProductsLocalPackagesWMI()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		ManagementObjectSearcher managementObjectSearcher = null;
		ManagementObjectCollection products = null;
		try
		{
			managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Product WHERE LocalPackage <> NULL");
			// The WMI query is allowed 30 seconds before it times out.
			managementObjectSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
			products = managementObjectSearcher.Get();
			foreach (ManagementObject managementObject in products)
			{
				// A product whose LocalPackage is null contributes an empty-string key.
				string key = (managementObject["LocalPackage"] != null) ? managementObject["LocalPackage"].ToString() : "";
				// Two products sharing one package path yield a single key.
				if (!dictionary.ContainsKey(key))
				{
					dictionary.Add(key, "");
				}
				managementObject.Dispose();
			}
			managementObjectSearcher.Dispose();
			managementObjectSearcher = null;
			return dictionary;
		}
		catch (Exception)
		{
			// The dictionary returned here may be partly filled, or empty.
			return dictionary;
		}
		finally
		{
			// The results and the searcher are released on success and on failure alike.
			products?.Dispose();
			managementObjectSearcher?.Dispose();
		}
	}
}
}
