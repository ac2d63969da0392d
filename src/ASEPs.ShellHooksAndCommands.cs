/*
 * Scans registry autostart locations and keeps the entries that point at files existing on disk.
 * The locations are Run and RunOnce keys, environment and Windows keys, Active Setup components,
 * class shell open commands and CLSID commands. Each scan builds (hive, key path) pairs, reads
 * value or subkey names through RegistryUtils, turns a name or its data into a path with
 * FileSystemUtils.GetCanonicalDirectory, and keeps the paths File.Exists accepts. A non-empty
 * FoundFileName narrows the results to one file name; a non-null ASEPSList also receives an
 * ASEPObject per hit, tagged with a ResourceObject category. Parameterless overloads pass "" and
 * null, so they only return lower-cased paths. An exception ends that scan, is logged through
 * Program.LogError, and the paths gathered so far are still returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Principal;
using System.Management;
using System.Runtime.CompilerServices;
using CalnoVik.GUI;
using CalnoVik.Utilities;

namespace CalnoVik
{
    sealed partial class ASEPs
    {
        #region Enumerations
        /// <summary>
        /// Uses the value names, not their data, of four keys as path candidates. FoundFileName
        /// must be non-null because its Length is read. Names that resolve to an existing file go
        /// into the returned list and, when ASEPSList is given, become ASEPUSERINITLOGONENTRY
        /// objects. Names that do not resolve go into lstRegistryResourcess when that list is
        /// given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetWinlogonPoliciesUIHostsFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList, ref List<ResourceObjectRegistryValue> lstRegistryResourcess)
        {
            // The scan follows this order, so entries from the two HKCU keys come before the two
            // HKLM Environment keys in the results. The last key reads ControlSet002 directly
            // rather than CurrentControlSet.
            List<KeyValuePair<RegistryKey, String>> Folders = new List<KeyValuePair<RegistryKey, string>>();
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.CurrentUser, @"Software\Microsoft\Windows NT\CurrentVersion\Windows\"));
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Windows\"));
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment\"));
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SYSTEM\ControlSet002\Control\Session Manager\Environment\"));

            List<String> Files = new List<String>();
            RegistryKey BaseKey;
            String KeyName;
            String[] ValueNames;
            try
            {
                foreach (KeyValuePair<RegistryKey, string> KVP in Folders)
                {
                    BaseKey = KVP.Key;
                    KeyName = KVP.Value;
                    ValueNames = RegistryUtils.GetValueNames(BaseKey, KeyName);

                    foreach (String ValueName in ValueNames)
                    {
                        // A null name is skipped so that GetCanonicalDirectory and the hash below
                        // never receive null.
                        if (ValueName == null)
                        {
                            continue;
                        }
                        // The value name itself is canonicalised as a path; the value's data is
                        // only read later, for ExtraData1.
                        String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueName);
                        if (File.Exists(FinalFileName))
                        {
                            // An empty FoundFileName means no filter. Otherwise the string != test
                            // is an exact, case-sensitive match against the file-name part of the
                            // path before lower-casing, so "A.exe" does not match "a.exe".
                            if (FoundFileName.Length > 0)
                            {
                                if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                                {
                                    continue;
                                }
                            }

                            // The returned list and FilePath both hold the lower-cased path, while
                            // the filter above compared the original casing.
                            Files.Add(FinalFileName.ToLower());

                            if (ASEPSList != null)
                            {
                                ASEPObject curObject = new ASEPObject();
                                curObject.ASEP = ResourceObject.ASEPUSERINITLOGONENTRY;
                                curObject.FilePath = FinalFileName.ToLower();
                                curObject.DisplayName = ValueName;
                                // The ID is the MD5 of the value name alone, so the same name
                                // found under two of the four keys yields the same ASEPID.
                                curObject.ASEPID = StringUtils.GetMd5Hash(ValueName);
                                curObject.ExtraData1 = RegistryUtils.GetValue(KVP.Key, KVP.Value, ValueName);
                                // BaseKey.Name is the hive's name, such as HKEY_CURRENT_USER, not
                                // the full key path.
                                curObject.ExtraData2 = BaseKey.Name;
                                ASEPSList.Add(curObject);
                            }
                        }
                        else
                        {
                            // This branch runs whenever the name is not an existing file, whatever
                            // FoundFileName holds. The registry resource list therefore gets every
                            // unresolved value, even during a filtered search.
                            if (lstRegistryResourcess != null)
                            {
                                lstRegistryResourcess.Add(new ResourceObjectRegistryValue(KVP.Key, KVP.Value, ValueName, RegistryUtils.GetValue(KVP.Key, KVP.Value, ValueName)));
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Keys not yet visited when the exception happens are not scanned; Files still
                // holds whatever was added before.
                Program.LogError("Error", "GetWinlogonPoliciesUIHostsFilePaths", "An error occured while searching for ASEPs in Winlogon UserInit", ex);
            }
            return Files;
        }

        /// <summary>
        /// Same scan as GetWinlogonPoliciesUIHostsFilePaths, over the Session Manager and Windows NT Windows
        /// keys. ExtraData2 is left empty here rather than holding the hive name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetIEURLSearchHooksFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList, ref List<ResourceObjectRegistryValue> lstRegistryResourcess)
        {
            // Only two HKLM keys are scanned. Their value names, not their data, are the path
            // candidates, as in GetWinlogonPoliciesUIHostsFilePaths.
            List<KeyValuePair<RegistryKey, String>> Folders = new List<KeyValuePair<RegistryKey, string>>();
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager\"));
            Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows\"));

            List<String> Files = new List<String>();
            RegistryKey BaseKey;
            String KeyName;
            String[] ValueNames;
            try
            {
                foreach (KeyValuePair<RegistryKey, string> KVP in Folders)
                {
                    BaseKey = KVP.Key;
                    KeyName = KVP.Value;
                    ValueNames = RegistryUtils.GetValueNames(BaseKey, KeyName);

                    foreach (String ValueName in ValueNames)
                    {
                        if (ValueName == null)
                        {
                            continue;
                        }
                        // The value name becomes the candidate path; the data is stored in
                        // ExtraData1 only when a file matches.
                        String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueName);
                        if (File.Exists(FinalFileName))
                        {
                            if (FoundFileName.Length > 0)
                            {
                                if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                                {
                                    continue;
                                }
                            }
                            Files.Add(FinalFileName.ToLower());

                            if (ASEPSList != null)
                            {
                                ASEPObject curObject = new ASEPObject();
                                // Hits from both keys share the ASEPAPPINITDLL category, so the
                                // two sources are told apart only by their ExtraData1 contents.
                                curObject.ASEP = ResourceObject.ASEPAPPINITDLL;
                                curObject.FilePath = FinalFileName.ToLower();
                                curObject.DisplayName = ValueName;
                                curObject.ASEPID = StringUtils.GetMd5Hash(ValueName);
                                curObject.ExtraData1 = RegistryUtils.GetValue(KVP.Key, KVP.Value, ValueName);
                                curObject.ExtraData2 = "";
                                ASEPSList.Add(curObject);
                            }
                        }
                        else
                        {
                            // As in the Winlogon scan, unresolved names are recorded here without
                            // regard to the FoundFileName filter.
                            if (lstRegistryResourcess != null)
                            {
                                lstRegistryResourcess.Add(new ResourceObjectRegistryValue(KVP.Key, KVP.Value, ValueName, RegistryUtils.GetValue(KVP.Key, KVP.Value, ValueName)));
                            }
                        }

                    }
                }

            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetIEURLSearchHooksFilePaths", "An error occured while searching for ASEPs in AppinitDLLs", ex);
            }
            return Files;
        }
        /// <summary>
        /// Calls the two-argument overload with an empty filter and a null object list, which in
        /// turn passes a null resource list, so only the path list comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetIEURLSearchHooksFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetIEURLSearchHooksFilePaths("", ref curObjectList);
        }
        /// <summary>
        /// Passes ASEPSList through by reference and supplies a null resource list, so values whose
        /// names are not existing files are dropped rather than recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetIEURLSearchHooksFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<ResourceObjectRegistryValue> lstRegistryResourcess = null;
            return GetIEURLSearchHooksFilePaths(FoundFileName, ref ASEPSList, ref lstRegistryResourcess);
        }

        /// <summary>
        /// Lists Active Setup components whose StubPath commands resolve to existing files, in
        /// both the native and the Wow6432Node view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetActiveXInstallsFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<string>();
            RegistryKey BaseKey;
            String KeyName;
            try
            {
                List<KeyValuePair<RegistryKey, String>> Folders = new List<KeyValuePair<RegistryKey, string>>();
                // These key paths have no trailing backslash, so the subkey path at the GetValue
                // call below adds one. The GetShellExecuteHooksFilePaths keys end in a backslash and
                // append the subkey name directly.
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Microsoft\Active Setup\Installed Components"));
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Active Setup\Installed Components"));

                foreach (KeyValuePair<RegistryKey, string> KVP in Folders)
                {
                    BaseKey = KVP.Key;
                    KeyName = KVP.Value;
                    // Each subkey is one component; its StubPath value is read below, not the
                    // value names of the parent key.
                    String[] SubKeyNames = RegistryUtils.GetSubKeyNames(BaseKey, KeyName);

                    foreach (String SubKeyName in SubKeyNames)
                    {
                        if (SubKeyName == null)
                        {
                            continue;
                        }
                        // The check below takes an empty string as the sign that a component has
                        // no StubPath, and it calls Equals on the result, so a null result here
                        // would throw and end the whole scan.
                        String ValueData = RegistryUtils.GetValue(BaseKey, KeyName + @"\" + SubKeyName, "StubPath");
                        // Only components with a StubPath command continue past this point; the
                        // command names the file.
                        if (ValueData.Equals(""))
                        {
                            continue;
                        }

                        // The whole StubPath command string is handed to GetCanonicalDirectory,
                        // which has to yield a plain file path for File.Exists to accept it.
                        String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueData);
                        if (File.Exists(FinalFileName))
                        {
                            if (FoundFileName.Length > 0)
                            {
                                if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                                {
                                    continue;
                                }
                            }
                            // Nothing removes duplicates, so a component whose StubPath points at
                            // the same file in both views adds that path twice.
                            Files.Add(FinalFileName.ToLower());

                            if (ASEPSList != null)
                            {
                                ASEPObject curObject = new ASEPObject();
                                curObject.ASEP = ResourceObject.ASEPINSTALLEDCOMPONENTS;
                                curObject.FilePath = FinalFileName.ToLower();
                                curObject.DisplayName = SubKeyName;
                                // The ID is the MD5 of the component's subkey name, so the same
                                // component in the native and Wow6432Node views gets the same
                                // ASEPID.
                                curObject.ASEPID = StringUtils.GetMd5Hash(SubKeyName);
                                curObject.ExtraData1 = "";
                                curObject.ExtraData2 = "";
                                ASEPSList.Add(curObject);
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetActiveXInstallsFilePaths", "An error occured while searching for ASEPs in Installed Components", ex);
            }
            return Files;
        }
        /// <summary>
        /// Convenience form with no filter and no object list; it returns only the lower-cased
        /// StubPath file paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetActiveXInstallsFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetActiveXInstallsFilePaths("", ref curObjectList);
        }

        /// <summary>
        /// Scans Run and RunOnce in both HKLM and HKCU, using each value's data as the command. The
        /// HKLM keys come first, so their hits lead the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetStartupRegistryHLMRunFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<string>();
            RegistryKey BaseKey;
            String KeyName;
            try
            {
                List<KeyValuePair<RegistryKey, String>> Folders = new List<KeyValuePair<RegistryKey, string>>();
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\"));
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce\"));
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Run\"));
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\RunOnce\"));

                foreach (KeyValuePair<RegistryKey, string> KVP in Folders)
                {
                    BaseKey = KVP.Key;
                    KeyName = KVP.Value;
                    String[] ValueNames = RegistryUtils.GetValueNames(BaseKey, KeyName);

                    foreach (String ValueName in ValueNames)
                    {
                        if (ValueName == null)
                        {
                            continue;
                        }
                        String ValueData = RegistryUtils.GetValue(BaseKey, KeyName, ValueName);
                        // Data of 10 characters or fewer is skipped before any path work. For
                        // example "a.exe" (5 characters) and "C:\x\a.exe" (exactly 10) are both
                        // skipped, while "C:\x\ab.exe" (11) goes on to be canonicalised.
                        if (ValueData.Length <= 10)
                        {
                            continue;
                        }
                        // The full command data, which may carry arguments, is reduced to a path
                        // by GetCanonicalDirectory before the existence test.
                        String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueData);
                        if (File.Exists(FinalFileName))
                        {
                            if (FoundFileName.Length > 0)
                            {
                                if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                                {
                                    continue;
                                }
                            }
                            Files.Add(FinalFileName.ToLower());

                            if (ASEPSList != null)
                            {
                                ASEPObject curObject = new ASEPObject();
                                curObject.ASEP = ResourceObject.ASEPRUN;
                                curObject.FilePath = FinalFileName.ToLower();
                                curObject.DisplayName = ValueName;
                                // Here the roles are swapped compared with most scans in this
                                // class: ASEPID holds the raw command data and ExtraData1 holds
                                // its MD5.
                                curObject.ASEPID = ValueData;
                                curObject.ExtraData1 = StringUtils.GetMd5Hash(ValueData);
                                // ExtraData2 keeps the hive name, which tells HKLM and HKCU
                                // entries with the same value name apart.
                                curObject.ExtraData2 = BaseKey.Name;
                                ASEPSList.Add(curObject);
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetStartupRegistryHLMRunFilePaths", "An error occured while searching for ASEPs in Run Entries", ex);
            }
            return Files;
        }
        /// <summary>
        /// Convenience form that returns only the Run and RunOnce file paths, with no name filter
        /// and no objects built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetStartupRegistryHLMRunFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetStartupRegistryHLMRunFilePaths("", ref curObjectList);
        }

        /// <summary>
        /// Reads the default value of shell\open\command for a fixed set of nine HKCR class names
        /// and keeps those whose command resolves to an existing file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetEnumerationShellOpenCommandFile(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<String>();
            try
            {
                // The list is split on commas; its order is the order of results.
                String TargetStr = "txtfile,regfile,inifile,batfile,comfile,cmdfile,exefile,piffile,FirmwareFile";
                String[] StrSpilt = TargetStr.Split(new Char[] { ',' });

                foreach (String ClassName in StrSpilt)
                {
                    if (ClassName == null)
                    {
                        continue;
                    }
                    // An empty value name reads the key's default value, which holds the open
                    // command for that class.
                    String ValueData = RegistryUtils.GetValue(Registry.ClassesRoot, ClassName + @"\shell\open\command\", "");
                    // Unlike the scans that use a length filter, any command length is tried here;
                    // the canonicalised string replaces the raw one, which is why the raw command
                    // is read again for ASEPID.
                    ValueData = FileSystemUtils.GetCanonicalDirectory(ValueData);
                    if (File.Exists(ValueData))
                    {
                        if (FoundFileName.Length > 0)
                        {
                            if (FileSystemUtils.GetFileName(ValueData) != FoundFileName)
                            {
                                continue;
                            }
                        }
                        // Each class is a separate key, so one executable used by several classes
                        // is listed once per class.
                        Files.Add(ValueData.ToLower());

                        if (ASEPSList != null)
                        {
                            ASEPObject curObject = new ASEPObject();
                            curObject.ASEP = ResourceObject.ASEPSHELLOPEN;
                            curObject.FilePath = ValueData.ToLower();
                            curObject.DisplayName = ClassName;
                            // ASEPID is the raw command text, not a hash. ExtraData1 stays empty,
                            // whereas GetShellOpenCommandsFilePaths stores the hash of this text
                            // there.
                            curObject.ASEPID = RegistryUtils.GetValue(Registry.ClassesRoot, ClassName + @"\shell\open\command\", "");
                            curObject.ExtraData1 = "";
                            curObject.ExtraData2 = "";
                            ASEPSList.Add(curObject);
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetEnumerationShellOpenCommandFile", "An error occured while searching for ASEPs in Shell Open Command", ex);
            }
            return Files;
        }
        /// <summary>
        /// Returns only the resolved file paths for the fixed class list; no ASEPObject entries are
        /// produced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetEnumerationShellOpenCommandFile()
        {
            List<ASEPObject> curObjectList = null;
            return GetEnumerationShellOpenCommandFile("", ref curObjectList);
        }

        /// <summary>
        /// Walks every top-level subkey of HKCR, so classes covered by
        /// GetEnumerationShellOpenCommandFile show up again here under the same ASEPSHELLOPEN
        /// category.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetShellOpenCommandsFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<String>();
            try
            {
                // An empty key name makes the root of HKCR the key whose subkeys are listed,
                // covering both file extensions and class names.
                String[] SubKeyNames = RegistryUtils.GetSubKeyNames(Registry.ClassesRoot, "");

                foreach (String SubKeyName in SubKeyNames)
                {
                    if (SubKeyName == null)
                    {
                        continue;
                    }
                    String ValueData = RegistryUtils.GetValue(Registry.ClassesRoot, SubKeyName + @"\shell\open\command\", "");
                    // Skips commands of 10 characters or fewer, the same cut-off as the Run scan.
                    if (ValueData.Length <= 10)
                    {
                        continue;
                    }
                    String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueData);
                    if (File.Exists(FinalFileName))
                    {
                        if (FoundFileName.Length > 0)
                        {
                            if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                            {
                                continue;
                            }
                        }
                        // Every class whose command resolves is added, so a single handler such as
                        // a common executable can fill many list entries.
                        Files.Add(FinalFileName.ToLower());

                        if (ASEPSList != null)
                        {
                            ASEPObject curObject = new ASEPObject();
                            curObject.ASEP = ResourceObject.ASEPSHELLOPEN;
                            curObject.FilePath = FinalFileName.ToLower();
                            curObject.DisplayName = SubKeyName;
                            // The command is read a second time so the ID keeps the unprocessed
                            // text; ExtraData1 then hashes that text.
                            curObject.ASEPID = RegistryUtils.GetValue(Registry.ClassesRoot, SubKeyName + @"\shell\open\command\", "");
                            curObject.ExtraData1 = StringUtils.GetMd5Hash(curObject.ASEPID);
                            curObject.ExtraData2 = "";
                            ASEPSList.Add(curObject);
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetEnumerationShellOpenCommmand", "An error occured while searching for ASEPs in Shell Open Command", ex);
            }
            return Files;
        }
        /// <summary>
        /// Returns paths for every HKCR class command, unfiltered and without building objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetShellOpenCommandsFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetShellOpenCommandsFilePaths("", ref curObjectList);
        }

        /// <summary>
        /// Walks the Active Setup component subkeys in both views and treats the value names under
        /// each component's ShellExecuteHooks subkey as path candidates. The Wow6432Node view is
        /// scanned first here, the reverse of GetActiveXInstallsFilePaths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetShellExecuteHooksFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<String>();
            try
            {
                List<KeyValuePair<RegistryKey, String>> Folders = new List<KeyValuePair<RegistryKey, string>>();
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Active Setup\Installed Components\"));
                Folders.Add(new KeyValuePair<RegistryKey, String>(Registry.LocalMachine, @"Software\Microsoft\Active Setup\Installed Components\"));
                
                foreach (KeyValuePair<RegistryKey, string> KVP in Folders)
                {
                    String[] SubKeyNames = RegistryUtils.GetSubKeyNames(KVP.Key, KVP.Value);
                    foreach (String SubKeyName in SubKeyNames)
                    {
                        if (SubKeyName == null)
                        {
                            continue;
                        }
                        // The key paths end in a backslash, so plain concatenation forms the
                        // component's full path.
                        String keypath = KVP.Value + SubKeyName;
                        // StubPath and Version are read once per component and copied onto every
                        // hook entry found under it.
                        String ValueData = RegistryUtils.GetValue(KVP.Key, keypath, "StubPath");
                        String Version = RegistryUtils.GetValue(KVP.Key, keypath, "Version");

                        // A component without a ShellExecuteHooks subkey adds nothing; only value
                        // names, not their data, are used as candidates.
                        String[] FinalFileNames = RegistryUtils.GetValueNames(KVP.Key, keypath + @"\ShellExecuteHooks");
                        foreach (String FinalFileName2 in FinalFileNames)
                        {
                            if (FinalFileName2 == null)
                            {
                                continue;
                            }
                            // Each hook value name is canonicalised; a name that does not name an
                            // existing file is skipped without being recorded anywhere.
                            String FinalFileName = FileSystemUtils.GetCanonicalDirectory(FinalFileName2);
                            if (File.Exists(FinalFileName))
                            {
                                if (FoundFileName.Length > 0)
                                {
                                    if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                                    {
                                        continue;
                                    }
                                }
                                Files.Add(FinalFileName.ToLower());

                                if (ASEPSList != null)
                                {
                                    ASEPObject curObject = new ASEPObject();
                                    curObject.ASEP = ResourceObject.ASEPACTIVESETUP;
                                    curObject.FilePath = FinalFileName.ToLower();
                                    curObject.DisplayName = SubKeyName;
                                    // The ID comes from the component subkey name, not the hook
                                    // name, so several hooks under one component share the same
                                    // ASEPID.
                                    curObject.ASEPID = StringUtils.GetMd5Hash(SubKeyName);
                                    curObject.ExtraData1 = ValueData;
                                    curObject.ExtraData2 = Version;
                                    ASEPSList.Add(curObject);
                                }
                            }

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Program.LogError("Error", "GetShellExecuteHooksFilePaths", "An error occured while searching for ASEPs in Active Setup", ex);
            }
            return Files;
        }
        /// <summary>
        /// Returns only the hook file paths, with no filter and no objects built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetShellExecuteHooksFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetShellExecuteHooksFilePaths("", ref curObjectList);
        }

        /// <summary>
        /// Reads the default value of shell\open\command under each HKCR\CLSID subkey and keeps
        /// commands that resolve to existing files, tagged ASEPCLASSESFILE.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetCopyHookHandlersFilePaths(string FoundFileName, ref List<ASEPObject> ASEPSList)
        {
            List<String> Files = new List<String>();
            String KeyName;
            try
            {
                KeyName = "CLSID";
                // Each subkey under CLSID is one class identifier; its command path is built below
                // from KeyName, the subkey name and the fixed suffix.
                String[] SubKeyNames = RegistryUtils.GetSubKeyNames(Registry.ClassesRoot, KeyName);

                foreach (String SubKeyName in SubKeyNames)
                {
                    if (SubKeyName == null)
                    {
                        continue;
                    }
                    // The explicit backslash is needed because KeyName has none; the full path
                    // reads as CLSID\{subkey}\shell\open\command\.
                    String ValueData = RegistryUtils.GetValue(Registry.ClassesRoot, KeyName + @"\" + SubKeyName + @"\shell\open\command\", "");
                    // Commands of 10 characters or fewer are skipped, the same threshold as the
                    // other command scans.
                    if (ValueData.Length <= 10)
                    {
                        continue;
                    }
                    String FinalFileName = FileSystemUtils.GetCanonicalDirectory(ValueData);
                    if (File.Exists(FinalFileName))
                    {
                        if (FoundFileName.Length > 0)
                        {
                            if (FileSystemUtils.GetFileName(FinalFileName) != FoundFileName)
                            {
                                continue;
                            }
                        }
                        // Only classes whose command resolves to an existing file reach this
                        // point, after the optional FoundFileName match.
                        Files.Add(FinalFileName.ToLower());

                        if (ASEPSList != null)
                        {
                            ASEPObject curObject = new ASEPObject();
                            curObject.ASEP = ResourceObject.ASEPCLASSESFILE;
                            curObject.FilePath = FinalFileName.ToLower();
                            curObject.DisplayName = SubKeyName;
                            // The raw command is re-read for the ID, and ExtraData1 hashes it,
                            // matching GetShellOpenCommandsFilePaths.
                            curObject.ASEPID = RegistryUtils.GetValue(Registry.ClassesRoot, KeyName + @"\" + SubKeyName + @"\shell\open\command\", "");
                            curObject.ExtraData1 = StringUtils.GetMd5Hash(curObject.ASEPID);
                            curObject.ExtraData2 = "";
                            ASEPSList.Add(curObject);
                        }
                    }

                }

            }
            catch (System.Exception ex)
            {
                // Subkeys after the one that failed are not visited; the partial list is returned.
                Program.LogError("Error", "GetCopyHookHandlersFilePaths", "An error occured while searching for ASEPs in ClassesFile", ex);
            }
            return Files;
        }
        /// <summary>
        /// Returns only the resolved CLSID command paths, with no filter and no objects built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetCopyHookHandlersFilePaths()
        {
            List<ASEPObject> curObjectList = null;
            return GetCopyHookHandlersFilePaths("", ref curObjectList);
        }
        #endregion Enumerate
    }
}
