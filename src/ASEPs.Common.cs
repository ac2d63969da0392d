/*
 * Collects Mozilla Firefox add-on locations as autostart entries (ASEPs) and reads add-on
 * metadata. GetMozillaPluginsFilePaths reads four registry locations, and
 * GetMozillaExtensionsFilePaths walks the profile's extensions folder. Both return lower-cased
 * paths that exist on disk, optionally narrowed to one file hash. When the caller passes a
 * non-null Entries list, each kept path also gets an ASEPObject appended to that shared list. For
 * folder-based add-ons, GetDisplayNameMozillaFireFoxExtensions pulls name, id, description and
 * creator out of install.rdf by plain string search. ClassRootHandlerValue looks up a CLSID's
 * default value under the classes root.
 */
using Microsoft.Win32;
using CalnoVik;
using CalnoVik.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Management;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace CalnoVik
{
    internal sealed partial class ASEPs
    {
		/// <summary>
		/// The constructor does nothing; every member shown here is static and is called on the
		/// type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ASEPs()
		{
		}

        #region Mozilla

        /// <summary>
        /// Each subkey under a Firefox Extensions registry key is read as an add-on whose default
        /// value is a path. FileHash must not be null; an empty string disables hash filtering, and
        /// any other value keeps only files whose hash string matches it. Entries may be null, in
        /// which case only the returned path list is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMozillaPluginsFilePaths(string FileHash, ref List<ASEPObject> Entries)
        {
            // Holds the lower-cased paths found; it is returned as is, possibly partly filled, if
            // the scan throws.
            List<string> ret = new List<string>();

            try
            {
                // The 64-bit and Wow6432Node views of both machine and user hives are scanned in
                // this fixed order, so results from the same path can appear more than once.
                List<KeyValuePair<RegistryKey, string>> listRegKeys = new List<KeyValuePair<RegistryKey, string>>();
                listRegKeys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"SOFTWARE\Mozilla\Firefox\Extensions"));
                listRegKeys.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Mozilla\Firefox\Extensions"));
                listRegKeys.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, @"SOFTWARE\Mozilla\Firefox\Extensions"));
                listRegKeys.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Mozilla\Firefox\Extensions"));

                foreach (KeyValuePair<RegistryKey, string> kvpRegKey in listRegKeys)
                {
                    RegistryKey regRoot = kvpRegKey.Key;
                    string subKey = kvpRegKey.Value;

                    // Each name returned is a child key such as an add-on id, whose own values are
                    // read below.
                    string[] subKeys = RegistryUtils.GetSubKeyNames(regRoot, subKey);

                    foreach (string sK in subKeys)
                    {
                        // Null names are skipped so the string concatenation and registry reads
                        // below do not get a bad key path.
                        if (sK == null)
                            continue;
                        // An empty value name reads the key's default value, which is the add-on's
                        // file or folder path.
                        string defaultValue = RegistryUtils.GetValue(regRoot, subKey + @"\" + sK, "");

                        // Registry paths may hold variables such as %ProgramFiles%; they must be
                        // expanded before File.Exists, which does not expand them.
                        defaultValue = FileSystemUtils.ExpandEnvironmentVariables(defaultValue);
                        if (File.Exists(defaultValue))
                        {
                            // Only paths that exist as files reach this point, so the hash is
                            // never taken of a missing path.
                            if (FileHash.Length > 0)
                            {
                                // The string == comparison is ordinal and case-sensitive, so
                                // FileHash must use the same casing as GetQMD5HashFromFile
                                // returns.
                                if (FileSystemUtils.GetQMD5HashFromFile(defaultValue) == FileHash)
                                {
                                    ret.Add(defaultValue.ToLower());

                                    // A null Entries means the caller wants paths only, as in the
                                    // parameterless overload.
                                    if (Entries != null)
                                    {
                                        ASEPObject entry = new ASEPObject();
                                        entry.ASEP = @"Mozilla Firefox Extensions";
                                        entry.FilePath = defaultValue.ToLower();
                                        // The Vendor value is preferred for display; an empty one
                                        // falls back to the subkey name on the next line.
                                        entry.DisplayName = RegistryUtils.GetValue(regRoot, subKey + @"\" + sK, "Vendor");
                                        if (entry.DisplayName.Length == 0)
                                            entry.DisplayName = sK;
                                        // ASEPID keeps the raw default value, before variable
                                        // expansion and lower-casing, so it matches what is stored
                                        // in the registry.
                                        entry.ASEPID = RegistryUtils.GetValue(regRoot, subKey + @"\" + sK, "");
                                        entry.ExtraData1 = sK;
                                        // ExtraData2 records which hive the entry came from, such
                                        // as HKEY_LOCAL_MACHINE, with ExtraData1 holding the
                                        // subkey name.
                                        entry.ExtraData2 = regRoot.Name;
                                        // ParentProcess is whatever
                                        // WebBrowserUtils.filePathMozillaFirefox returns.
                                        entry.ParentProcess = WebBrowserUtils.filePathMozillaFirefox();

                                        Entries.Add(entry);
                                    }
                                }
                            }
                            else
                            {
                                // The no-filter branch builds the same entry as the hash branch,
                                // so changes to one entry layout should be copied to the other.
                                ret.Add(defaultValue.ToLower());

                                if (Entries != null)
                                {
                                    ASEPObject entry = new ASEPObject();
                                    entry.ASEP = @"Mozilla Firefox Extensions";
                                    entry.FilePath = defaultValue.ToLower();
                                    entry.DisplayName = RegistryUtils.GetValue(regRoot, subKey + @"\" + sK, "Vendor");
                                    if (entry.DisplayName.Length == 0)
                                        entry.DisplayName = sK;
                                    entry.ASEPID = RegistryUtils.GetValue(regRoot, subKey + @"\" + sK, "");
                                    entry.ExtraData1 = sK;
                                    entry.ExtraData2 = regRoot.Name;
                                    entry.ParentProcess = WebBrowserUtils.filePathMozillaFirefox();

                                    Entries.Add(entry);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole scan, including the remaining registry roots, and
                // is only logged; the caller still gets the paths gathered so far.
                Program.LogError("Exception getting Mozilla Firefox Extensions: ", MethodBase.GetCurrentMethod().Name, @"Exception", ex);
            }
            return ret;
        }

        /// <summary>
        /// Paths-only overload: passes an empty hash, which turns off filtering, and a null entry
        /// list, which skips building ASEPObjects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMozillaExtensionsFilePaths()
        {
            List<ASEPObject> Entries = null;
            return GetMozillaExtensionsFilePaths("", ref Entries);
        }

        /// <summary>
        /// Add-ons in the current Firefox profile's extensions folder are collected from two
        /// places: loose files at its top level and folders whose names contain '@' that hold an
        /// install.rdf. FileHash and Entries follow the same rules as in
        /// GetMozillaPluginsFilePaths: empty hash means no filter, null Entries means paths only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMozillaExtensionsFilePaths(string FileHash, ref List<ASEPObject> Entries)
        {
            // Because this flag is false, the extensions-folder branch below is the one that runs.
            bool useProfileSection = false;

            List<string> ret = new List<string>();

            try
            {
                if (!useProfileSection)
                {
                    // The folder is the extensions directory under the path returned by
                    // WebBrowserUtils.pathMozillaFirefoxProfile; if it does not exist, the method
                    // returns an empty list.
                    string pathMozillaFireFoxExtensions = Path.Combine(WebBrowserUtils.pathMozillaFirefoxProfile(), @"extensions");

                    if (Directory.Exists(pathMozillaFireFoxExtensions))
                    {
                        // Old file Extensions are just dropped in the directory
                        string[] files = Directory.GetFiles(pathMozillaFireFoxExtensions);
                        // Every top-level file counts, whatever its extension; subfolders are
                        // handled in the second loop.
                        foreach (string file in files)
                        {
                            if (file == null)
                                continue;

                            if (File.Exists(file))
                            {
                                // Same rule as the registry scan: a non-empty FileHash keeps only
                                // files whose hash string matches exactly.
                                if (FileHash.Length > 0)
                                {
                                    if (FileSystemUtils.GetQMD5HashFromFile(file) == FileHash)
                                    {
                                        ret.Add(file.ToLower());

                                        if (Entries != null)
                                        {
                                            ASEPObject entry = new ASEPObject();
                                            entry.ASEP = @"Mozilla Firefox Extensions";
                                            entry.FilePath = file.ToLower();
                                            // Loose files carry no metadata, so the file name is
                                            // used as the display name.
                                            entry.DisplayName = FileSystemUtils.GetFileName(file);
                                            // ASEPID and ExtraData1 keep the path in its original
                                            // casing, while FilePath is lower-cased.
                                            entry.ASEPID = file;
                                            entry.ExtraData1 = file;
                                            entry.ExtraData2 = "";

                                            Entries.Add(entry);
                                        }
                                    }
                                }
                                else
                                {
                                    ret.Add(file.ToLower());

                                    if (Entries != null)
                                    {
                                        ASEPObject entry = new ASEPObject();
                                        entry.ASEP = @"Mozilla Firefox Extensions";
                                        entry.FilePath = file.ToLower();
                                        entry.DisplayName = FileSystemUtils.GetFileName(file);
                                        entry.ASEPID = file;
                                        entry.ExtraData1 = file;
                                        entry.ExtraData2 = "";

                                        Entries.Add(entry);
                                    }
                                }
                            }
                        }


                        // Newer file Extensions are dropped in a directory named LongRandomString@some.email.stuff
                        string[] subdirs = Directory.GetDirectories(pathMozillaFireFoxExtensions, @"*@*", SearchOption.TopDirectoryOnly);
                        // The "*@*" pattern keeps only folder names containing '@'; other folders
                        // are not scanned. Inside each one only install.rdf is used as the
                        // add-on's file, and the entry records the folder in ExtraData1.
                        foreach (string subdir in subdirs)
                        {
                            if (subdir == null)
                                continue;

                            if (Directory.Exists(subdir))
                            {
                                // The manifest, not the folder, is what gets hashed and reported
                                // as the path.
                                string fileToLookFor = Path.Combine(subdir, @"install.rdf");
                                if (File.Exists(fileToLookFor))
                                {
                                    if (FileHash.Length > 0)
                                    {
                                        if (FileSystemUtils.GetQMD5HashFromFile(fileToLookFor) == FileHash)
                                        {
                                            ret.Add(fileToLookFor.ToLower());

                                            if (Entries != null)
                                            {
                                                string id = "";
                                                string name = "";
                                                string description = "";
                                                string creator = "";

                                                // Metadata is parsed only when entries are wanted;
                                                // description and creator are read but not stored on
                                                // the entry.
                                                GetDisplayNameMozillaFireFoxExtensions(fileToLookFor, out name, out id, out description, out creator);

                                                ASEPObject entry = new ASEPObject();
                                                entry.ASEP = @"Mozilla Firefox Extensions";
                                                entry.FilePath = fileToLookFor.ToLower();
                                                // An unnamed add-on falls back to its own folder
                                                // name.
                                                entry.DisplayName = name.Length > 0 ? name : Path.GetFileName(subdir);
                                                // The id may be the add-on's name, since the parser
                                                // falls back to Name when no id is found.
                                                entry.ASEPID = id;
                                                entry.ExtraData1 = subdir;
                                                entry.ExtraData2 = "";

                                                Entries.Add(entry);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The no-filter branch mirrors the hash branch entry for
                                        // entry.
                                        ret.Add(fileToLookFor.ToLower());

                                        if (Entries != null)
                                        {
                                            string id = "";
                                            string name = "";
                                            string description = "";
                                            string creator = "";

                                            GetDisplayNameMozillaFireFoxExtensions(fileToLookFor, out name, out id, out description, out creator);

                                            ASEPObject entry = new ASEPObject();
                                            entry.ASEP = @"Mozilla Firefox Extensions";
                                            entry.FilePath = fileToLookFor.ToLower();
                                            entry.DisplayName = name.Length > 0 ? name : Path.GetFileName(subdir);
                                            entry.ASEPID = id;
                                            entry.ExtraData1 = subdir;
                                            entry.ExtraData2 = "";

                                            Entries.Add(entry);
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
                // An exception ends the scan of both loose files and folders, and the partial list
                // is returned.
                Program.LogError("Exception getting Mozilla Firefox Extensions: ", MethodBase.GetCurrentMethod().Name, @"Exception", ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads add-on metadata from a file by its ending. An .rdf file is scanned as text for
        /// em:name, em:id, em:description and em:creator, in plain or character-escaped form. An
        /// .xpi file only yields a name from its file name. Values are taken raw, with no XML
        /// entity decoding or trimming.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetDisplayNameMozillaFireFoxExtensions(string FilePath, out string Name, out string ID, out string Description, out string Creator)
        {
            // Every out value starts empty, so callers get non-null strings even when the file is
            // missing or parsing throws.
            Name = "";
            ID = "";
            Description = "";
            Creator = "";
            try
            {
                if (File.Exists(FilePath))
                {
                    // The test is on the lower-cased path ending in "rdf" or "xpi", without
                    // checking for a dot.
                    if (FilePath.ToLower().EndsWith(@"rdf"))
                    {
                        string rdfData = FileSystemUtils.ReadWritableFileTo(FilePath);

                        if (rdfData.Length > 0)
                        {
                            // First format is Firefox 10 or so - most common
                            int indexValue = rdfData.IndexOf(@"em:name", StringComparison.CurrentCultureIgnoreCase);
                            // The search takes the first "em:name" in the text, ignoring case; a
                            // match at position 0 is treated the same as no match.
                            if (indexValue > 0)
                            {
                                // The skip is the length of "em:name" plus one character for
                                // '>'. For example, "<em:name>Foo</em:name>" has the tag at index
                                // 1, so reading starts at 9, which is 'F'.
                                indexValue = indexValue + "em:name".Length + 1;
                                // The value ends at the next "</em" closing tag found after the
                                // start.
                                int indexValueFinish = rdfData.IndexOf(@"</em", indexValue + 1);
                                if (indexValueFinish > indexValue)
                                {
                                    Name = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                }
                            }
                            else
                            {
                                // In the escaped form the tag closes with "&#62;". A missing tag
                                // (IndexOf -1) reads nothing.
                                indexValue = rdfData.IndexOf(@"em&#58;name", StringComparison.CurrentCultureIgnoreCase);
                                // The escaped tag is 16 characters long, so a tag at index 10
                                // starts the value at 26, and the value ends at the next "&#"
                                // entity.
                                indexValue = indexValue + "em&#58;name&#62;".Length;
                                int indexValueFinish = rdfData.IndexOf(@"&#", indexValue + 1);
                                // A missing tag gives -1 + 16 = 15, which fails the test against
                                // 16, so Name stays empty.
                                if (indexValue >= "em&#58;name&#62;".Length && indexValueFinish > indexValue)
                                {
                                    Name = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                }
                            }

                            // Parse for ID
                            indexValue = rdfData.IndexOf(@"em:id", StringComparison.CurrentCultureIgnoreCase);
                            // The id is parsed the same way as the name: skip the tag and '>',
                            // then read up to the next "</em".
                            if (indexValue > 0)
                            {
                                // The skip is the tag plus '>', as for the name.
                                indexValue = indexValue + "em:id".Length + 1;
                                int indexValueFinish = rdfData.IndexOf(@"</em", indexValue + 1);
                                if (indexValueFinish > indexValue)
                                {
                                    ID = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                }
                            }
                            else
                            {
                                indexValue = rdfData.IndexOf(@"em&#58;id", StringComparison.CurrentCultureIgnoreCase);
                                // The escaped id form uses the same skip-and-read rule, but here a
                                // match must lie past position 0.
                                if (indexValue > 0)
                                {
                                    indexValue = indexValue + "em&#58;id&#62;".Length;
                                    int indexValueFinish = rdfData.IndexOf(@"&#", indexValue + 1);
                                    if (indexValueFinish > indexValue)
                                    {
                                        ID = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                    }
                                }
                            }


                            // Parse for Description
                            indexValue = rdfData.IndexOf(@"em:description", StringComparison.CurrentCultureIgnoreCase);
                            // Description follows the same plain-then-escaped pattern; the text is
                            // kept as is, including any line breaks inside it.
                            if (indexValue > 0)
                            {
                                indexValue = indexValue + "em:description".Length + 1;
                                int indexValueFinish = rdfData.IndexOf(@"</em", indexValue + 1);
                                if (indexValueFinish > indexValue)
                                {
                                    Description = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                }
                            }
                            else
                            {
                                indexValue = rdfData.IndexOf(@"em&#58;description", StringComparison.CurrentCultureIgnoreCase);
                                if (indexValue > 0)
                                {
                                    indexValue = indexValue + "em&#58;description&#62;".Length;
                                    int indexValueFinish = rdfData.IndexOf(@"&#", indexValue + 1);
                                    if (indexValueFinish > indexValue)
                                    {
                                        Description = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                    }
                                }
                            }

                            // Parse for Creator
                            indexValue = rdfData.IndexOf(@"em:creator", StringComparison.CurrentCultureIgnoreCase);
                            // Creator is parsed last with the same rules; each field is searched
                            // from the start of the file, independent of the others.
                            if (indexValue > 0)
                            {
                                indexValue = indexValue + "em:creator".Length + 1;
                                int indexValueFinish = rdfData.IndexOf(@"</em", indexValue + 1);
                                if (indexValueFinish > indexValue)
                                {
                                    Creator = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                }
                            }
                            else
                            {
                                indexValue = rdfData.IndexOf(@"em&#58;creator", StringComparison.CurrentCultureIgnoreCase);
                                if (indexValue > 0)
                                {
                                    indexValue = indexValue + "em&#58;creator&#62;".Length;
                                    int indexValueFinish = rdfData.IndexOf(@"&#", indexValue + 1);
                                    if (indexValueFinish > indexValue)
                                    {
                                        Creator = rdfData.Substring(indexValue, indexValueFinish - indexValue);
                                    }
                                }
                            }
                        }
                    }
                    else if (FilePath.ToLower().EndsWith(@"xpi"))
                    {
                        // For an .xpi archive, the file is not opened; the name is the file name
                        // without its extension.
                        Name = Path.GetFileNameWithoutExtension(FilePath);
                    }

                    // When no id was found but a name was, the name doubles as the id, for example
                    // "Foo" for both.
                    if (ID.Length == 0 && Name.Length > 0)
                        ID = Name;
                }
            }
            catch (Exception ex)
            {
                // On failure the out values keep whatever was set before the exception, and the
                // file path is included in the log.
                Program.LogError("Exception getting display name from Mozilla FireFox Extension: ", MethodBase.GetCurrentMethod().Name, @"Exception - FilePath = " + FilePath, ex);
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// Returns the default value of the CLSID key under the classes root, falling back to the
        /// Wow6432Node copy when the first lookup is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ClassRootHandlerValue(string clsid)
        {
            string HandlerValue = "";
            try
            {
                // clsid is used as given, so it must already be in the key's form, for example
                // with braces.
                HandlerValue = RegistryUtils.GetValue(Registry.ClassesRoot, @"CLSID\" + clsid, @"");
                // The 32-bit view is consulted only when the native view gives an empty string.
                if (HandlerValue.Length == 0)
                    HandlerValue = RegistryUtils.GetValue(Registry.ClassesRoot, @"Wow6432Node\CLSID\" + clsid, @"");
            }
            catch
            {
            }
            // Any exception is swallowed, and the value held at that point, usually empty, is
            // returned.
            return HandlerValue;
        }
        #endregion OTHER
    }
}
