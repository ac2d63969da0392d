/*
 * Finds Windows autostart entries in the registry and returns the paths of files they point to
 * that exist on disk. Most entry points come as three overloads: a parameterless form, a (filter,
 * ref details) form and a full form that also takes a ref orphans list. The shorter forms pass an
 * empty string and null lists down the chain, and a null list turns off that kind of collection.
 * The paired-location methods call GetRegistryASEPs twice on one hive. The protocol-handler and
 * toolbar methods instead walk their own hive/path lists, keep names that resolve to existing
 * files matching the filter, record details or orphans on request, and return lowercased paths. On
 * any error they log it and return the partial list.
 */
using System;
using System.IO;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;
using CalnoVik.Utilities;
using System.Collections.Generic;
using Microsoft.Win32.TaskScheduler;

namespace CalnoVik
{
    internal sealed partial class ASEPs
    {
        /// <summary>
        /// Scans two LocalMachine locations and returns their files concatenated, first location
        /// first. Both ref lists may be null, in which case details and orphans are not collected.
        /// Its shorter overloads are in ASEPs.StartMenuServicesAndStartupFolders.cs.
        /// GetRegistryASEPs compares the filter with the file hash.
        /// </summary>
        public static List<string> GetStartupRegistryHLMRunOnceFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // Both calls get the same ref lists, so details and orphans from the second location
            // are appended after those of the first in the caller's lists. A caller that wants no
            // orphans passes null and gets none from either call.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(104996), Registry.LocalMachine, StringProtection.StringTable.Get(105060), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(105162), Registry.LocalMachine, StringProtection.StringTable.Get(105226), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        /// <summary>
        /// Parameterless form: passes an empty filter and a null details list, so only paths are
        /// gathered, and the middle overload then supplies a null orphans list.
        /// </summary>
        public static List<string> GetStartupRegistryHLMRunOnceSetupFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHLMRunOnceSetupFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHLMRunOnceSetupFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            // A null here means the full overload records no orphaned entries. Callers that need
            // orphans must call the three-argument form with a non-null list.
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHLMRunOnceSetupFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        /// <summary>
        /// Same two-location pattern as GetStartupRegistryHLMRunOnceFilePaths, appending into
        /// shared lists.
        /// </summary>
        public static List<string> GetStartupRegistryHLMRunOnceSetupFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // The order of the two calls fixes the order of the returned paths: entries from the
            // first LocalMachine location always come first.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(105352), Registry.LocalMachine, StringProtection.StringTable.Get(105426), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(105540), Registry.LocalMachine, StringProtection.StringTable.Get(105614), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHLMRunOnceExFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            // As with the other parameterless forms, no ASEPObject details are built because the
            // list handed down is null.
            return GetStartupRegistryHLMRunOnceExFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHLMRunOnceExFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHLMRunOnceExFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHLMRunOnceExFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // AddRange does no de-duplication, so a file referenced from both locations appears
            // twice in the returned list.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(105752), Registry.LocalMachine, StringProtection.StringTable.Get(105820), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(105926), Registry.LocalMachine, StringProtection.StringTable.Get(105994), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHLMRunServicesOnceFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHLMRunServicesOnceFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHLMRunServicesOnceFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHLMRunServicesOnceFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHLMRunServicesOnceFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // Both scans read Registry.LocalMachine, which is a static root key. Nothing here
            // opens or disposes it.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(106124), Registry.LocalMachine, StringProtection.StringTable.Get(106196), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(106306), Registry.LocalMachine, StringProtection.StringTable.Get(106378), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetApprovedShellExtensionsFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetApprovedShellExtensionsFilePaths("", ref asepObjects);
        }
        public static List<string> GetApprovedShellExtensionsFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetApprovedShellExtensionsFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetApprovedShellExtensionsFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // The checkHash string is forwarded unchanged to both scans. How it is used is decided
            // inside GetRegistryASEPs.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(106512), Registry.LocalMachine, StringProtection.StringTable.Get(106592), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(106710), Registry.LocalMachine, StringProtection.StringTable.Get(106790), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHCURunFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHCURunFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHCURunFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHCURunFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHCURunFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // From here the paired methods read Registry.CurrentUser, so their results depend on
            // the account the process runs under.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(106932), Registry.CurrentUser, StringProtection.StringTable.Get(106988), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(107082), Registry.CurrentUser, StringProtection.StringTable.Get(107138), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHCURunOnceFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHCURunOnceFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHCURunOnceFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHCURunOnceFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHCURunOnceFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // Same paired pattern on CurrentUser, with both calls appending into the caller's
            // shared ref lists.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(107256), Registry.CurrentUser, StringProtection.StringTable.Get(107320), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(107422), Registry.CurrentUser, StringProtection.StringTable.Get(107486), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHCURunOnceSetupFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHCURunOnceSetupFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHCURunOnceSetupFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHCURunOnceSetupFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHCURunOnceSetupFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // Both scans use CurrentUser and the same checkHash; only the two string-table
            // locations differ from the neighbouring methods.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(107612), Registry.CurrentUser, StringProtection.StringTable.Get(107686), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(107800), Registry.CurrentUser, StringProtection.StringTable.Get(107874), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHCURunOnceExFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHCURunOnceExFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHCURunOnceExFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHCURunOnceExFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHCURunOnceExFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // An empty checkHash, as passed by the parameterless overload, reaches
            // GetRegistryASEPs as is.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(108012), Registry.CurrentUser, StringProtection.StringTable.Get(108080), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(108186), Registry.CurrentUser, StringProtection.StringTable.Get(108254), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetStartupRegistryHCURunServicesFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetStartupRegistryHCURunServicesFilePaths("", ref asepObjects);
        }
        public static List<string> GetStartupRegistryHCURunServicesFilePaths(string checkHash, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetStartupRegistryHCURunServicesFilePaths(checkHash, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetStartupRegistryHCURunServicesFilePaths(string checkHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // As in every paired method, the first call's list is returned with the second's
            // results appended, not a fresh copy.
            List<string> files = GetRegistryASEPs(StringProtection.StringTable.Get(108384), Registry.CurrentUser, StringProtection.StringTable.Get(108452), checkHash, ref asepObjects, ref orphanedEntries);
            files.AddRange(GetRegistryASEPs(StringProtection.StringTable.Get(108562), Registry.CurrentUser, StringProtection.StringTable.Get(108630), checkHash, ref asepObjects, ref orphanedEntries));
            return files;
        }
        public static List<string> GetPROTOCOLSNameSpaceHandlersFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetPROTOCOLSNameSpaceHandlersFilePaths("", ref asepObjects);
        }
        /// <summary>
        /// This chain takes fileNameFilter where the paired methods take checkHash. In the full
        /// overload the string is compared with file names.
        /// </summary>
        public static List<string> GetPROTOCOLSNameSpaceHandlersFilePaths(string fileNameFilter, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryKey> orphanedEntries = null;
            return GetPROTOCOLSNameSpaceHandlersFilePaths(fileNameFilter, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetPROTOCOLSNameSpaceHandlersFilePaths(string fileNameFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryKey> orphanedEntries)
        {
            // The list is created before the try block, so the caller gets a non-null list even
            // when the scan throws at once.
            List<string> files = new List<string>();
            try
            {
                // Four hive/path pairs are scanned in list order, two under LocalMachine and then
                // two under CurrentUser. This order is also the order of the returned paths.
                List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(108764)));
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(108914)));
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(109088)));
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(109238)));
                RegistryKey hive;
                string keyPath;
                String[] entries;
                string filePath;
                ASEPObject asepObject;
                foreach (KeyValuePair<RegistryKey, string> location in locations)
                {
                    hive = location.Key;
                    keyPath = location.Value;
                    // The candidates here are subkey names, and each name is treated as a file
                    // path. If this call returned null, the foreach would throw and the catch
                    // below would end the whole scan.
                    entries = RegistryUtils.GetSubKeyNames(hive, keyPath);
                    foreach (string entry in entries)
                    {
                        // Null names are skipped, so GetCanonicalDirectory and File.Exists never see
                        // them.
                        if (entry != null)
                        {
                            // The canonicalized form is what gets tested and stored. File.Exists
                            // returns false rather than throwing for empty or malformed paths, so
                            // such names go to the orphan branch.
                            filePath = FileSystemUtils.GetCanonicalDirectory(entry);
                            if (File.Exists(filePath))
                            {
                                // This parses as (filter non-empty and names equal) or filter
                                // empty, so an empty filter keeps every existing file. The == test
                                // is ordinal and case-sensitive on the un-lowercased name: filter
                                // "a.dll" does not match "A.dll". A null filter throws here and is
                                // caught below.
                                if (fileNameFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileNameFilter || fileNameFilter.Length == 0)
                                {
                                    // Lowercased copies go to the result and to FilePath, while
                                    // DisplayName keeps the subkey name in its original case.
                                    files.Add(filePath.ToLower());
                                    if (asepObjects != null)
                                    {
                                        asepObject = new ASEPObject();
                                        asepObject.ASEP = StringProtection.StringTable.Get(109412);
                                        asepObject.FilePath = filePath.ToLower();
                                        asepObject.DisplayName = entry;
                                        // The ID is the MD5 of the subkey name alone, so the same
                                        // name under a LocalMachine and a CurrentUser location
                                        // gives equal ASEPIDs. ExtraData2, the hive name such as
                                        // "HKEY_LOCAL_MACHINE", is what tells them apart.
                                        asepObject.ASEPID = StringUtils.GetMd5Hash(entry);
                                        // Reads from the handler's own subkey, built from keyPath,
                                        // a string-table entry and the name, passing "" as the
                                        // value name.
                                        asepObject.ExtraData1 = RegistryUtils.GetValue(hive, keyPath + StringProtection.StringTable.Get(109428) + entry, "");
                                        asepObject.ExtraData2 = hive.Name;
                                        asepObjects.Add(asepObject);
                                    }
                                }
                            }
                            else if (orphanedEntries != null)
                            {
                                // The filter only applies to existing files. Every name whose
                                // canonical path does not exist becomes an orphan, whatever
                                // fileNameFilter holds, recorded by its hive and full subkey path.
                                orphanedEntries.Add(new ResourceObjectRegistryKey(hive, keyPath + StringProtection.StringTable.Get(109434) + entry));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any location or entry stops all remaining locations. Paths and
                // details added before it stay and are returned.
                Program.LogError(StringProtection.StringTable.Get(109440), StringProtection.StringTable.Get(109454), StringProtection.StringTable.Get(109476), ex);
            }
            return files;
        }
        public static List<string> GetIEToolbarsFilePaths()
        {
            List<ASEPObject> asepObjects = null;
            return GetIEToolbarsFilePaths("", ref asepObjects);
        }
        public static List<string> GetIEToolbarsFilePaths(string fileNameFilter, ref List<ASEPObject> asepObjects)
        {
            List<ResourceObjectRegistryValue> orphanedEntries = null;
            return GetIEToolbarsFilePaths(fileNameFilter, ref asepObjects, ref orphanedEntries);
        }
        public static List<string> GetIEToolbarsFilePaths(string fileNameFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedEntries)
        {
            // As in the handler scan, the list exists before the try, so a failure still yields a
            // non-null and possibly partial result.
            List<string> files = new List<string>();
            try
            {
                // Only two locations are scanned here, both under LocalMachine, compared with four
                // in the handler scan above.
                List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(109494)));
                locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(109586)));
                RegistryKey hive;
                string keyPath;
                String[] entries;
                string filePath;
                ASEPObject asepObject;
                foreach (KeyValuePair<RegistryKey, string> location in locations)
                {
                    hive = location.Key;
                    keyPath = location.Value;
                    // The candidates here are value names rather than subkeys. Each value's name
                    // is read as the file path, and the value's data is fetched separately below.
                    entries = RegistryUtils.GetValueNames(hive, keyPath);
                    foreach (string entry in entries)
                    {
                        if (entry != null)
                        {
                            filePath = FileSystemUtils.GetCanonicalDirectory(entry);
                            if (File.Exists(filePath))
                            {
                                // Same filter rule as the handler scan: an empty filter accepts
                                // every existing file, otherwise an exact case-sensitive file-name
                                // match is required.
                                if (fileNameFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileNameFilter || fileNameFilter.Length == 0)
                                {
                                    files.Add(filePath.ToLower());
                                    if (asepObjects != null)
                                    {
                                        asepObject = new ASEPObject();
                                        asepObject.ASEP = StringProtection.StringTable.Get(109702);
                                        asepObject.FilePath = filePath.ToLower();
                                        asepObject.DisplayName = entry;
                                        asepObject.ASEPID = StringUtils.GetMd5Hash(entry);
                                        // Reads the data of the value whose name is the path, from
                                        // the hive and key it was listed from. ExtraData2 stays
                                        // empty because every location here is under LocalMachine.
                                        asepObject.ExtraData1 = RegistryUtils.GetValue(hive, keyPath, entry);
                                        asepObject.ExtraData2 = "";
                                        asepObjects.Add(asepObject);
                                    }
                                }
                            }
                            else if (orphanedEntries != null)
                            {
                                orphanedEntries.Add(new ResourceObjectRegistryValue(Registry.LocalMachine, StringProtection.StringTable.Get(109726), entry, RegistryUtils.GetValue(Registry.LocalMachine, StringProtection.StringTable.Get(109818), entry)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failure handling matches the handler scan: the error is logged through
                // Program.LogError and whatever was collected is returned.
                Program.LogError(StringProtection.StringTable.Get(109910), StringProtection.StringTable.Get(109924), StringProtection.StringTable.Get(109954), ex);
            }
            return files;
        }
        public static List<string> GetIEExtensionsFilePaths()
        {
            // Passes an empty filter and a null details list, so the two-argument overload gathers
            // only paths.
            List<ASEPObject> asepObjects = null;
            return GetIEExtensionsFilePaths("", ref asepObjects);
        }
    }
}
