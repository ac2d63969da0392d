using Microsoft.Win32;
using CalnoVik.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
namespace CalnoVik
{
    internal sealed partial class ASEPs
    {
        /// <summary>
        /// Collects file paths from six fixed run-style keys, four under LocalMachine and two under
        /// CurrentUser. An empty filter keeps every existing file. A non-empty filter keeps only
        /// files whose GetQMD5HashFromFile result equals it exactly, using a case-sensitive string
        /// comparison. When asepObjects is not null, one ASEPObject is appended to it for each path
        /// kept. The list is passed by ref but is never reassigned, so the caller's instance
        /// receives the entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetStartupRegistryHLMRunServicesFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Add keys from different locations:
                result.AddRange(GetRunKeyFilePaths(Registry.LocalMachine, StringProtection.StringTable.Get(120326), filter, ref asepObjects));
                // Each key is scanned on its own and the results are appended in this order. The
                // same file found under two keys appears twice, because no duplicates are removed.
                result.AddRange(GetRunKeyFilePaths(Registry.LocalMachine, StringProtection.StringTable.Get(120558), filter, ref asepObjects));
                result.AddRange(GetRunKeyFilePaths(Registry.LocalMachine, StringProtection.StringTable.Get(120794), filter, ref asepObjects));
                result.AddRange(GetRunKeyFilePaths(Registry.LocalMachine, StringProtection.StringTable.Get(120968), filter, ref asepObjects));
                result.AddRange(GetRunKeyFilePaths(Registry.CurrentUser, StringProtection.StringTable.Get(121146), filter, ref asepObjects));
                result.AddRange(GetRunKeyFilePaths(Registry.CurrentUser, StringProtection.StringTable.Get(121320), filter, ref asepObjects));
            }
            catch (Exception ex)
            {
                // An exception not handled inside GetRunKeyFilePaths skips every key after the one
                // that failed. The paths gathered up to that point are still returned.
                Program.LogError(StringProtection.StringTable.Get(121498), StringProtection.StringTable.Get(121512), StringProtection.StringTable.Get(121562), ex);
            }

            // Return the result
            return result;
        }

        // Iterates through the specified Registry Key and returns the file path for each matching command
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<String> GetRunKeyFilePaths(RegistryKey rootKey, String keyPath, String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Retrieve everything from the key
                // Get the List of names of job values for the run key
                String[] valueNames = RegistryUtils.GetValueNames(rootKey, keyPath);

                // Execute foreach loop to see each value and see if it has what we need
                foreach (String run in valueNames)
                {
                    // Make sure the value isn't null
                    if (run != null)
                    {
                        // Stays empty when the command does not pass the check below, and the
                        // value is then skipped.
                        string filePath = "";
                        // Retrieve the command to the file
                        String command = RegistryUtils.GetValue(rootKey, keyPath, run).ToLower();
                        // The command is lowercased first, so this test and the searches below
                        // only match the lowercase forms of the tokens.
                        if (command.IndexOf(StringProtection.StringTable.Get(121580)) > -1)
                        {
                            // The search starts at index 4, so a token in the first four
                            // characters is ignored. This can skip a leading quote or drive
                            // prefix.
                            if (command.IndexOf(StringProtection.StringTable.Get(121598), 4) > -1)
                            {
                                // Keeps everything before the token found from index 4 onward. For
                                // example, if the token is first found at index 20, characters 0
                                // to 19 are kept.
                                filePath = command.Substring(0, command.IndexOf(StringProtection.StringTable.Get(121604), 4));
                            }
                            else
                            {
                                // With no token after index 4, the whole command is the
                                // candidate path.
                                filePath = command;
                            }

                            // Clean it up via GetCanonicalDirectory() and add it to the ArrayList
                            filePath = FileSystemUtils.GetCanonicalDirectory(filePath);
                            // Values whose cleaned path is not an existing file are dropped
                            // silently and never reported.
                            if (File.Exists(filePath))
                            {
                                // A null filter throws here. The catch below ends the scan of this
                                // key, and the paths gathered so far are returned.
                                if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(filePath) == filter)) || (filter.Length == 0))
                                {
                                    // Paths are stored lowercased both here and in the ASEPObject,
                                    // so later comparisons must also be lowercase.
                                    result.Add(filePath.ToLower());
                                    // Callers that only want the paths pass null, and then no
                                    // ASEPObject is built.
                                    if (asepObjects != null)
                                    {
                                        ASEPObject asep = new ASEPObject();
                                        // Every entry from these run keys is tagged with the same
                                        // ASEP label.
                                        asep.ASEP = StringProtection.StringTable.Get(121610);
                                        asep.FilePath = filePath.ToLower();
                                        asep.DisplayName = run;
                                        asep.ASEPID = "";
                                        // ExtraData1 and ExtraData2 record the key path and the
                                        // root hive name, so the entry can later be traced back to
                                        // its registry location.
                                        asep.ExtraData1 = keyPath;
                                        asep.ExtraData2 = rootKey.Name;
                                        asepObjects.Add(asep);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here only abandons this one key. The caller goes on to the next key,
                // because this method returns a list instead of throwing.
                Program.LogError(StringProtection.StringTable.Get(121654), StringProtection.StringTable.Get(121668), StringProtection.StringTable.Get(121730), ex);
            }

            // Return the result
            return result;
        }

        //************************************
        // BHOs
        //************************************
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetIEBHOsFilePaths()
        {
            // Passing null makes the callee gather paths only, with no ASEPObjects.
            List<ASEPObject> asepObjects = null;
            // An empty filter keeps every file that exists.
            return GetIEBHOsFilePaths("", ref asepObjects);
        }

        /// <summary>
        /// Walks the subkeys of four LocalMachine keys and reads the default value of each subkey
        /// as a file path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetIEBHOsFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Add keys from different locations:
                List<KeyValuePair<RegistryKey, string>> keys = new List<KeyValuePair<RegistryKey, string>>();
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(121748)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(121896)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(122068)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(122202)));

                // An exception in any key ends the whole loop, and the keys after it are not read.
                foreach (KeyValuePair<RegistryKey, string> entry in keys)
                {
                    // copy values locally
                    RegistryKey rootKey = entry.Key;
                    // The same key path is used both to build the subkey path and as ExtraData1.
                    string keyPath = entry.Value;

                    // Get the List of names of job values for the run key
                    string[] subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);

                    // Execute foreach loop to see each value and see if it has what we need
                    foreach (String subKeyName in subKeyNames)
                    {
                        // Make sure the value isn't null
                        if (subKeyName != null)
                        {
                            // Retrieve the CLSID to the file
                            string rawPath = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(122360) + subKeyName, "");
                            // If the path is empty or less than 10 characters then it is very unlikely to be an exploit
                            if (rawPath.Length > 10)
                            {
                                // If there is an environment variable in this string, apply it to the string
                                String path = FileSystemUtils.ExpandEnvironmentVariables(rawPath);

                                // Make sure the file actually exists before going any further
                                if (File.Exists(path))
                                {
                                    // Filter against the filter
                                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                                    {
                                        // Add it to the List
                                        result.Add(path.ToLower());
                                        // The hive name goes into ExtraData2 so the source can be
                                        // told apart from the path alone.
                                        if (asepObjects != null)
                                        {
                                            ASEPObject asep = new ASEPObject();
                                            asep.ASEP = StringProtection.StringTable.Get(122366);
                                            asep.FilePath = path.ToLower();
                                            asep.DisplayName = subKeyName;
                                            asep.ASEPID = "";
                                            asep.ExtraData1 = keyPath;
                                            asep.ExtraData2 = rootKey.Name;
                                            asepObjects.Add(asep);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged once for the whole scan. The paths found before the failure are still
                // returned.
                Program.LogError(StringProtection.StringTable.Get(122398), StringProtection.StringTable.Get(122412), StringProtection.StringTable.Get(122450), ex);
            }

            // Return the result
            return result;
        }

        //************************************
        // Browser Help Object
        //************************************
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetPROTOCOLSHandlersFilePaths()
        {
            // Path-only wrapper: no filter and no ASEPObjects.
            List<ASEPObject> asepObjects = null;
            return GetPROTOCOLSHandlersFilePaths("", ref asepObjects);
        }

        /// <summary>
        /// Resolves each subkey to a CLSID and then looks the CLSID up under ClassesRoot to find
        /// the file. The lookup tries a ProgID-based entry first and then an in-process server
        /// entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetPROTOCOLSHandlersFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Add keys from different locations:
                List<KeyValuePair<RegistryKey, string>> keys = new List<KeyValuePair<RegistryKey, string>>();
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(122468)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(122624)));

                // All the CLSID lookups below read ClassesRoot, whichever hive the subkey was
                // listed under.
                foreach (KeyValuePair<RegistryKey, string> entry in keys)
                {
                    // copy values locally
                    RegistryKey rootKey = entry.Key;
                    string keyPath = entry.Value;

                    // Get the List of names of job values for the run key
                    string[] subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);

                    // Execute foreach loop to see each value and see if it has what we need
                    foreach (String subKeyName in subKeyNames)
                    {
                        // Make sure the value isn't null
                        if (subKeyName != null)
                        {
                            // Get a few different kinds of keys to account for various reasons for compatability

                            // first try: get the default value
                            string clsid = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(122804) + subKeyName, StringProtection.StringTable.Get(122810));

                            // second try: get the "ProgID" subvalue
                            string ProgID = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(122838) + subKeyName, StringProtection.StringTable.Get(122844));

                            // third try: see if the search is already CLSID based? or else the default value doesn't exist. Then this is an odd one
                            if (clsid.Length == 0)
                            {
                                // Used only when the first read returns an empty string. Subkeys
                                // that still have no CLSID after this are skipped.
                                clsid = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(122868) + subKeyName, StringProtection.StringTable.Get(122874));
                            }

                            // Continue only when a CLSID was found
                            if (clsid.Length > 0)
                            {
                                // Take the CLSID from the ProgID query result
                                string cFilepath = RegistryUtils.GetValue(Registry.ClassesRoot, clsid + StringProtection.StringTable.Get(122890) + ProgID + StringProtection.StringTable.Get(122908), "");

                                //This condition is a result of how BHO's were originally stored in Windows.
                                String inprocServer = "";
                                // The in-process server value is read only when the ProgID-based
                                // lookup returns nothing. When both exist, the ProgID-based one
                                // wins.
                                if (cFilepath.Length == 0)
                                {
                                    // With no ProgID, the text in the ProgID lookup is empty, so
                                    // this read uses a separate fixed suffix.
                                    inprocServer = RegistryUtils.GetValue(Registry.ClassesRoot, clsid + StringProtection.StringTable.Get(122928), "");
                                }
                                // Only the in-process server value is expanded with
                                // ExpandEnvironmentVariables. A ProgID-based path goes straight
                                // to GetCanonicalDirectory.
                                if (inprocServer.Length > 0)
                                {
                                    // This overwrites cFilepath only when inprocServer is
                                    // non-empty, which can only happen when cFilepath was empty.
                                    cFilepath = FileSystemUtils.ExpandEnvironmentVariables(inprocServer);
                                }

                                // Parse through any special environment variables
                                String path = FileSystemUtils.GetCanonicalDirectory(cFilepath);

                                // Make sure the file actually exists before going any further
                                if (File.Exists(path))
                                {
                                    // Filter against the filter
                                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                                    {
                                        // Each subkey that resolves to an existing file adds one
                                        // path, so two subkeys pointing at the same file add it
                                        // twice.
                                        result.Add(path.ToLower());
                                        if (asepObjects != null)
                                        {
                                            ASEPObject asep = new ASEPObject();
                                            asep.ASEP = StringProtection.StringTable.Get(122944);
                                            asep.FilePath = path.ToLower();
                                            asep.DisplayName = subKeyName;
                                            // The resolved CLSID is kept as ASEPID. ExtraData1
                                            // holds the ProgID, and ExtraData2 holds the raw
                                            // in-process server value, which is empty when the
                                            // ProgID path was used.
                                            asep.ASEPID = clsid;
                                            asep.ExtraData1 = ProgID;
                                            asep.ExtraData2 = inprocServer;
                                            asepObjects.Add(asep);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing subkey ends the scan of all keys. Earlier results are kept.
                Program.LogError(StringProtection.StringTable.Get(122980), StringProtection.StringTable.Get(122994), StringProtection.StringTable.Get(123036), ex);
            }

            // Return the result
            return result;
        }

        // Gathers legacy desktop component Objects.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetIEMenuExtsFilePaths()
        {
            // Path-only wrapper with an empty filter.
            List<ASEPObject> asepObjects = null;
            return GetIEMenuExtsFilePaths("", ref asepObjects);
        }

        /// <summary>
        /// Reads the default value of each subkey under two CurrentUser keys as a component file
        /// path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Gathers legacy desktop component Objects.
        public static List<String> GetIEMenuExtsFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Add keys from different locations:
                List<KeyValuePair<RegistryKey, string>> keys = new List<KeyValuePair<RegistryKey, string>>();
                // Both keys are read from CurrentUser, so only the current user's components are
                // found.
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(123054)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(123146)));

                foreach (KeyValuePair<RegistryKey, string> entry in keys)
                {
                    // copy values locally
                    RegistryKey rootKey = entry.Key;
                    string keyPath = entry.Value;

                    // Get the List of names of job values for the run key
                    string[] subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);

                    // Execute foreach loop to see each value and see if it has what we need
                    foreach (String subKeyName in subKeyNames)
                    {
                        // Make sure the value isn't null
                        if (subKeyName != null)
                        {
                            // Retrieve the CLSID to the file
                            string rawPath = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(123262) + subKeyName, "");
                            // Unlike the BHO scan, any non-empty value is accepted here; there is
                            // no length threshold of 10.
                            if (rawPath.Length > 0)
                            {
                                // Parse through any special environment Variables
                                String path = FileSystemUtils.GetCanonicalDirectory(rawPath);

                                // Make sure the file actually exists before going any further
                                if (File.Exists(path))
                                {
                                    // Filter against the filter
                                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                                    {
                                        result.Add(path.ToLower());
                                        if (asepObjects != null)
                                        {
                                            ASEPObject asep = new ASEPObject();
                                            asep.ASEP = StringProtection.StringTable.Get(123268);
                                            asep.FilePath = path.ToLower();
                                            asep.DisplayName = subKeyName;
                                            asep.ASEPID = "";
                                            // ExtraData1 keeps the raw value before cleaning, so
                                            // the original registry text can be shown next to the
                                            // resolved path.
                                            asep.ExtraData1 = rawPath;
                                            asep.ExtraData2 = "";
                                            asepObjects.Add(asep);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged once. Paths found before the failure are still returned.
                Program.LogError(StringProtection.StringTable.Get(123292), StringProtection.StringTable.Get(123306), StringProtection.StringTable.Get(123336), ex);
            }

            // Return the result
            return result;
        }

        // Gathers legacy desktop wallpaper Objects.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetWallpaperFilePaths()
        {
            // Path-only wrapper with an empty filter.
            List<ASEPObject> asepObjects = null;
            return GetWallpaperFilePaths("", ref asepObjects);
        }

        /// <summary>
        /// Yields at most one path: the single wallpaper value of the current user.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Gathers legacy desktop wallpaper Objects.
        public static List<String> GetWallpaperFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Retrieve the Wallpaper Value
                String path = RegistryUtils.GetValue(Registry.CurrentUser, StringProtection.StringTable.Get(123354), StringProtection.StringTable.Get(123400));

                // Parse through any special environment Variables
                path = FileSystemUtils.GetCanonicalDirectory(path);

                // Make sure the file actually exists before going any further
                if (File.Exists(path))
                {
                    // Filter against the filter
                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                    {
                        // An empty or missing wallpaper value fails the File.Exists test above,
                        // and an empty list is returned.
                        result.Add(path.ToLower());
                        if (asepObjects != null)
                        {
                            ASEPObject asep = new ASEPObject();
                            asep.ASEP = StringProtection.StringTable.Get(123428);
                            asep.FilePath = path.ToLower();
                            // No registry name is available here, so the display name comes from
                            // the file path.
                            asep.DisplayName = FileSystemUtils.GetFileName(path);
                            asep.ASEPID = "";
                            asep.ExtraData1 = "";
                            asep.ExtraData2 = "";
                            asepObjects.Add(asep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure returns an empty list, because only one item is read.
                Program.LogError(StringProtection.StringTable.Get(123450), StringProtection.StringTable.Get(123464), StringProtection.StringTable.Get(123492), ex);
            }

            // Return the result
            return result;
        }

        // Gathers logon and logoff script Objects.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetWinlogonPoliciesVmAppletFilePaths()
        {
            // Path-only wrapper with an empty filter.
            List<ASEPObject> asepObjects = null;
            return GetWinlogonPoliciesVmAppletFilePaths("", ref asepObjects);
        }


        /// <summary>
        /// Reads three single script values from CurrentUser, one after another. Each can add at
        /// most one path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Gathers logon and logoff script Objects.
        public static List<String> GetWinlogonPoliciesVmAppletFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {
                // Retrieve the LogonScripts
                String path = RegistryUtils.GetValue(Registry.CurrentUser, StringProtection.StringTable.Get(123510), StringProtection.StringTable.Get(123556));

                // Parse through any special environment Variables
                path = FileSystemUtils.GetCanonicalDirectory(path);

                // Make sure the file actually exists before going any further
                if (File.Exists(path))
                {
                    // Filter against the filter
                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                    {
                        // Each script value is checked on its own, so a missing first value does
                        // not stop the later ones.
                        result.Add(path.ToLower());
                        if (asepObjects != null)
                        {
                            ASEPObject asep = new ASEPObject();
                            asep.ASEP = StringProtection.StringTable.Get(123578);
                            asep.FilePath = path.ToLower();
                            asep.DisplayName = FileSystemUtils.GetFileName(path);
                            asep.ASEPID = "";
                            asep.ExtraData1 = "";
                            asep.ExtraData2 = "";
                            asepObjects.Add(asep);
                        }
                    }
                }

                // Retrieve the LogoffScripts
                path = RegistryUtils.GetValue(Registry.CurrentUser, StringProtection.StringTable.Get(123602), StringProtection.StringTable.Get(123710));

                // Parse through any special environment Variables
                path = FileSystemUtils.GetCanonicalDirectory(path);

                // Make sure the file actually exists before going any further
                if (File.Exists(path))
                {
                    // Filter against the filter
                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                    {
                        // The same file set as both a logon and a logoff script is added twice.
                        result.Add(path.ToLower());
                        if (asepObjects != null)
                        {
                            ASEPObject asep = new ASEPObject();
                            asep.ASEP = StringProtection.StringTable.Get(123732);
                            asep.FilePath = path.ToLower();
                            asep.DisplayName = FileSystemUtils.GetFileName(path);
                            asep.ASEPID = "";
                            asep.ExtraData1 = "";
                            asep.ExtraData2 = "";
                            asepObjects.Add(asep);
                        }
                    }
                }

                // Retrieve the LogonScripts
                path = RegistryUtils.GetValue(Registry.CurrentUser, StringProtection.StringTable.Get(123756), StringProtection.StringTable.Get(123864));

                // Parse through any special environment Variables
                path = FileSystemUtils.GetCanonicalDirectory(path);

                // Make sure the file actually exists before going any further
                if (File.Exists(path))
                {
                    // Filter against the filter
                    if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                    {
                        // An exception in an earlier block skips this one, because all three
                        // blocks share one try.
                        result.Add(path.ToLower());
                        if (asepObjects != null)
                        {
                            ASEPObject asep = new ASEPObject();
                            asep.ASEP = StringProtection.StringTable.Get(123898);
                            asep.FilePath = path.ToLower();
                            asep.DisplayName = FileSystemUtils.GetFileName(path);
                            asep.ASEPID = "";
                            asep.ExtraData1 = "";
                            asep.ExtraData2 = "";
                            asepObjects.Add(asep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Paths added by the blocks that completed before the failure are still returned.
                Program.LogError(StringProtection.StringTable.Get(123922), StringProtection.StringTable.Get(123936), StringProtection.StringTable.Get(123966), ex);
            }

            // Return the result
            return result;
        }

        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetDataHandlersFilePaths()
        {
            // Path-only wrapper with an empty filter.
            List<ASEPObject> asepObjects = null;
            return GetDataHandlersFilePaths("", ref asepObjects);
        }

        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetDataHandlersFilePaths(String filter, ref List<ASEPObject> asepObjects)
        {
            // Create the list to return and populate it
            List<String> result = new List<String>();

            // Error handler
            try
            {

                // Add keys from different locations:
                List<KeyValuePair<RegistryKey, string>> keys = new List<KeyValuePair<RegistryKey, string>>();
                // Each ClassesRoot key has only its own default value read as a command; no
                // subkeys are walked.
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.ClassesRoot, StringProtection.StringTable.Get(123984)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.ClassesRoot, StringProtection.StringTable.Get(124050)));
                keys.Add(new KeyValuePair<RegistryKey, string>(Registry.ClassesRoot, StringProtection.StringTable.Get(124114)));

                foreach (KeyValuePair<RegistryKey, string> entry in keys)
                {
                    // copy values locally
                    RegistryKey rootKey = entry.Key;
                    string keyPath = entry.Value;

                    // Retrieve the command to the file
                    String command = RegistryUtils.GetValue(rootKey, keyPath, "");

                    // Parse through any special environment variables
                    String path = FileSystemUtils.ExpandEnvironmentVariables(command);

                    // Make sure the file actually exists before going any further
                    if (File.Exists(path))
                    {
                        // Filter against the filter
                        if (((filter.Length > 0) && (FileSystemUtils.GetQMD5HashFromFile(path) == filter)) || (filter.Length == 0))
                        {
                            // At most one path is added for each of the three keys.
                            result.Add(path.ToLower());
                            if (asepObjects != null)
                            {
                                ASEPObject asep = new ASEPObject();
                                asep.ASEP = StringProtection.StringTable.Get(124172);
                                asep.FilePath = path.ToLower();
                                // The display name is the key path with a fixed fragment removed.
                                // A key path without that fragment is shown unchanged.
                                asep.DisplayName = keyPath.Replace(StringProtection.StringTable.Get(124200), "");
                                asep.ASEPID = "";
                                asep.ExtraData1 = keyPath;
                                // The registry is read a second time here, so ExtraData2 holds the
                                // unexpanded command while FilePath holds the expanded one.
                                asep.ExtraData2 = RegistryUtils.GetValue(rootKey, keyPath, "");
                                asepObjects.Add(asep);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing key stops the remaining keys. Earlier results are kept.
                Program.LogError(StringProtection.StringTable.Get(124244), StringProtection.StringTable.Get(124258), StringProtection.StringTable.Get(124292), ex);
            }

            // Return the result
            return result;
        }

        /// <summary>
        /// Path-only wrapper: it passes an empty filter and a null ASEPObject list to GetAutomationObjectsFilePaths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // Retrieves all Commands stored at the specifed location and returns their file paths as a List<String>
        public static List<String> GetAutomationObjectsFilePaths()
        {
            // With null here, GetAutomationObjectsFilePaths is given no list to append ASEPObjects to.
            List<ASEPObject> asepObjects = null;
            return GetAutomationObjectsFilePaths("", ref asepObjects);
        }
    }
}
