/*
 * Collects the executable paths that Windows can start automatically. The sources are Start Menu
 * files, service and driver image paths, per-user and common startup folders, and registry values.
 * Each collector has up to three overloads that chain into the fullest one, passing an empty
 * checkHash and null lists for anything the caller omits. An empty checkHash keeps every existing
 * file; a non-empty one keeps only files whose FileSystemUtils.GetQMD5HashFromFile result equals
 * it. When supplied, the ref lists are appended to: ASEPObject records for each kept path, and
 * resource records for entries whose target file is missing. Errors go to Program.LogError, and
 * the caller still gets whatever was gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using Microsoft.Win32;
using CalnoVik.Utilities;

namespace CalnoVik
{
    internal sealed partial class ASEPs
    {
        /// <summary>
        /// Returns files from the Start Menu folder and up to five more locations that match the
        /// table's suffix filter, searching recursively unless topDirectoryOnly is true. Matching
        /// files are copied into the result only after every location has been read, so an
        /// exception before the final loop returns an empty list rather than a partial one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartMenuShortcuts(bool topDirectoryOnly)
        {
            // Holds every candidate file from all locations. The shortcuts list is filled from it
            // only by the suffix filter at the end.
            List<string> allFiles = new List<string>();
            List<string> shortcuts = new List<string>();
            try
            {
                // The Start Menu folder is read outside any inner try block. A failure here jumps
                // straight to the outer catch, and the other locations are never read.
                foreach (string file in
                    Directory.GetFiles(
                        Environment.GetFolderPath(
                            Environment.SpecialFolder.StartMenu),
                        StringProtection.StringTable.Get(101280),
                        ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                {
                    allFiles.Add(file);
                }

                // Each extra location has its own try with an empty catch, so an unreadable or
                // missing folder skips only that location and the scan moves on.
                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(101290)))
                    {
                        foreach (string file in
                            Directory.GetFiles(
                                StringProtection.StringTable.Get(101380),
                                StringProtection.StringTable.Get(101470),
                                ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            // Duplicates are found by exact string equality, so the same file
                            // reached through paths that differ only in casing is listed twice.
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(101480)))
                    {
                        foreach (string file in
                            Directory.GetFiles(
                                StringProtection.StringTable.Get(101576),
                                StringProtection.StringTable.Get(101672),
                                ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // Environment.UserName is placed between two table strings, so the folder
                    // checked here depends on the account the process runs under.
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(101682) + Environment.UserName + StringProtection.StringTable.Get(101738)))
                    {
                        foreach (string file in
                            Directory.GetFiles(
                                StringProtection.StringTable.Get(101764) + Environment.UserName + StringProtection.StringTable.Get(101820),
                                StringProtection.StringTable.Get(101846),
                                ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(101856)))
                    {
                        foreach (string file in
                            Directory.GetFiles(StringProtection.StringTable.Get(101964),
                            StringProtection.StringTable.Get(102072),
                            ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // This location and the next are also built around the current user name. Each
                    // is checked for existence before it is enumerated.
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(102082) + Environment.UserName + StringProtection.StringTable.Get(102104)))
                    {
                        foreach (string file in
                            Directory.GetFiles(
                                StringProtection.StringTable.Get(102222) + Environment.UserName + StringProtection.StringTable.Get(102244),
                                StringProtection.StringTable.Get(102362),
                                ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(102372) + Environment.UserName + StringProtection.StringTable.Get(102394)))
                    {
                        foreach (string file in
                            Directory.GetFiles(
                                StringProtection.StringTable.Get(102556) + Environment.UserName + StringProtection.StringTable.Get(102578),
                                StringProtection.StringTable.Get(102740),
                                ((topDirectoryOnly == true) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)))
                        {
                            if (!allFiles.Contains(file))
                            {
                                allFiles.Add(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                // Each path is lower-cased before the suffix compare, so a file whose name differs
                // only in case from a lower-case suffix in the table still matches. A file passes
                // if it ends with any one of the three suffixes.
                foreach (string file in allFiles)
                {
                    if (file.ToLower().EndsWith(StringProtection.StringTable.Get(102750))
                        || file.ToLower().EndsWith(StringProtection.StringTable.Get(102762))
                        || file.ToLower().EndsWith(StringProtection.StringTable.Get(102774)))
                    {
                        shortcuts.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure and falls through to the return. The result is empty unless the
                // failure happened inside the final filter loop.
                Program.LogError(
                StringProtection.StringTable.Get(102786),
                StringProtection.StringTable.Get(102800),
                StringProtection.StringTable.Get(102854),
                ex);
            }

            return shortcuts;
        }

        /// <summary>
        /// Builds a mixed list: the top-level files of the Start Menu folder, then every directory
        /// found recursively under up to three more locations. The list holds directories, not the
        /// files inside them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartMenuEntries()
        {
            List<string> entries = new List<string>();

            try
            {
                // Takes no search pattern and no recursion, so only files sitting directly in the
                // Start Menu folder are listed; subfolders come from the later steps.
                foreach (string file in
                    Directory.GetFiles(
                        Environment.GetFolderPath(
                        Environment.SpecialFolder.StartMenu)))
                {
                    entries.Add(file);
                }

                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(102872)))
                    {
                        // Uses GetDirectories with AllDirectories, so nested folders at any depth
                        // are added one entry each.
                        foreach (string directory in
                            Directory.GetDirectories(
                                StringProtection.StringTable.Get(102962),
                                StringProtection.StringTable.Get(103052),
                                SearchOption.AllDirectories))
                        {
                            // Exact-string duplicate check, which also guards against overlap
                            // between the locations scanned in the blocks that follow.
                            if (!entries.Contains(directory))
                            {
                                entries.Add(directory);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(103062)))
                    {
                        foreach (string directory in
                            Directory.GetDirectories(
                                StringProtection.StringTable.Get(103158),
                                StringProtection.StringTable.Get(103254),
                                SearchOption.AllDirectories))
                        {
                            if (!entries.Contains(directory))
                            {
                                entries.Add(directory);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The folder is resolved per account by placing Environment.UserName between
                    // two table strings.
                    if (Directory.Exists(
                            StringProtection.StringTable.Get(103264) + Environment.UserName + StringProtection.StringTable.Get(103320)))
                    {
                        foreach (string directory in
                            Directory.GetDirectories(
                                StringProtection.StringTable.Get(103346) + Environment.UserName + StringProtection.StringTable.Get(103400),
                                StringProtection.StringTable.Get(103426),
                                SearchOption.AllDirectories))
                        {
                            if (!entries.Contains(directory))
                            {
                                entries.Add(directory);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // The log is written and the entries gathered so far are still returned.
                Program.LogError(
                    StringProtection.StringTable.Get(103436),
                    StringProtection.StringTable.Get(103450),
                    StringProtection.StringTable.Get(103500),
                    ex);
            }

            return entries;
        }

        /// <summary>
        /// Returns true as soon as any path in ASEPList matches fileHash according to
        /// FileSystemUtils.DoesFileHashMatch, and false for an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsFileHash(List<string> ASEPList, string fileHash)
        {
            bool found = false;

            try
            {
                foreach (string filePath in ASEPList)
                {
                    if (FileSystemUtils.DoesFileHashMatch(filePath, fileHash, false) == true)
                    {
                        found = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from a match attempt ends the scan, and found is still false at
                // that point, so the method reports no match even if later paths would have
                // matched.
                Program.LogError(
                    StringProtection.StringTable.Get(103518),
                    StringProtection.StringTable.Get(103532),
                    StringProtection.StringTable.Get(103560),
                    ex);
            }

            return found;
        }

        /// <summary>
        /// Path-only form: an empty hash keeps every service image, and a null aseps list means no
        /// ASEPObject records are built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetServicesFilePaths()
        {
            List<ASEPObject> aseps = null;

            return GetServicesFilePaths("", ref aseps);
        }

        /// <summary>
        /// Walks every service on the local machine and reads its image path from the registry key
        /// named by the table string plus the service name. It keeps images that exist and pass the
        /// hash filter, and optionally records an ASEPObject for each one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetServicesFilePaths(string checkHash, ref List<ASEPObject> aseps)
        {
            List<string> filePaths = new List<string>();

            try
            {
                foreach (ServiceController service in
                    ServiceController.GetServices(Environment.MachineName))
                {
                    // The image path comes from the registry, not from ServiceController, so a
                    // missing value or key leaves a path that fails the File.Exists check below.
                    string imagePath =
                        RegistryUtils.GetValue(
                        Registry.LocalMachine,
                        StringProtection.StringTable.Get(103578) + service.ServiceName,
                        StringProtection.StringTable.Get(103650));
                    // The raw registry value is canonicalised by
                    // FileSystemUtils.GetCanonicalDirectory before the existence test.
                    imagePath = FileSystemUtils.GetCanonicalDirectory(imagePath);

                    if (File.Exists(imagePath))
                    {
                        // Reads as (non-empty hash AND hash matches) OR hash empty, because &&
                        // binds tighter than ||. With checkHash "" every existing image is kept;
                        // with a non-empty checkHash only an image whose computed hash equals it
                        // is kept. A null checkHash throws here, and the outer catch ends the
                        // scan.
                        if ((checkHash.Length > 0)
                            && (FileSystemUtils.GetQMD5HashFromFile(imagePath) == checkHash)
                            || (checkHash.Length == 0))
                        {
                            // Paths are stored lower-cased, both here and in the ASEPObject, so
                            // callers comparing against them must lower-case too.
                            filePaths.Add(imagePath.ToLower());

                            // A null aseps means the caller wants paths only; a supplied list is
                            // appended to and never replaced.
                            if (aseps != null)
                            {
                                ASEPObject asep = new ASEPObject();
                                asep.ASEP = StringProtection.StringTable.Get(103672);
                                asep.FilePath = imagePath.ToLower();
                                asep.DisplayName = service.DisplayName;
                                asep.ASEPID = service.ServiceName;
                                asep.ExtraData1 = ServiceUtils.getServiceDescription(service.ServiceName);
                                asep.ExtraData2 = service.ServiceType.ToString();

                                // Only a Stopped service is marked Disabled. A running, paused or
                                // pending service keeps whatever State the ASEPObject constructor
                                // gives it.
                                if (service.Status == ServiceControllerStatus.Stopped)
                                {
                                    asep.State = ASEPObject.States.Disabled;
                                }

                                aseps.Add(asep);
                            }
                        }
                    }

                    // Each ServiceController is disposed once its data has been copied out;
                    // nothing after this line reads the service.
                    service.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Logs the failure; the image paths already collected are still returned.
                Program.LogError(
                    StringProtection.StringTable.Get(103692),
                    StringProtection.StringTable.Get(103706),
                    StringProtection.StringTable.Get(103732),
                    ex);
            }

            return filePaths;
        }

        /// <summary>
        /// Path-only form of the driver scan, with an empty hash and no ASEPObject list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetDriverASEPs()
        {
            List<ASEPObject> aseps = null;

            return GetDriverASEPs("", ref aseps);
        }

        /// <summary>
        /// Same flow as the service scan, but over the device drivers returned by
        /// ServiceController.GetDevices. It also has a fallback image location for drivers whose
        /// registry path does not resolve to an existing file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetDriverASEPs(string checkHash, ref List<ASEPObject> aseps)
        {
            List<string> filePaths = new List<string>();

            try
            {
                foreach (ServiceController device in
                    ServiceController.GetDevices(Environment.MachineName))
                {
                    string imagePath =
                        RegistryUtils.GetValue(
                        Registry.LocalMachine,
                        StringProtection.StringTable.Get(103750) + device.ServiceName,
                        StringProtection.StringTable.Get(103822));
                    imagePath = FileSystemUtils.GetCanonicalDirectory(imagePath);

                    // When the registry image path is missing or does not exist, a second path is
                    // built from the System folder, a table string, the driver's service name and
                    // another table string. That path is then canonicalised and tested.
                    if (!File.Exists(imagePath))
                    {
                        imagePath =
                            Environment.GetFolderPath(Environment.SpecialFolder.System)
                            + StringProtection.StringTable.Get(103844)
                            + device.ServiceName
                            + StringProtection.StringTable.Get(103866);
                        imagePath = FileSystemUtils.GetCanonicalDirectory(imagePath);
                    }

                    if (File.Exists(imagePath))
                    {
                        // Same precedence as in the service scan: an empty checkHash keeps every
                        // existing image, and a non-empty one keeps only a matching image.
                        if ((checkHash.Length > 0)
                            && (FileSystemUtils.GetQMD5HashFromFile(imagePath) == checkHash)
                            || (checkHash.Length == 0))
                        {
                            filePaths.Add(imagePath.ToLower());

                            if (aseps != null)
                            {
                                ASEPObject asep = new ASEPObject();
                                asep.ASEP = StringProtection.StringTable.Get(103878);
                                asep.FilePath = imagePath.ToLower();
                                asep.DisplayName = device.DisplayName;
                                asep.ASEPID = device.ServiceName;
                                asep.ExtraData1 = ServiceUtils.getServiceDescription(device.ServiceName);
                                asep.ExtraData2 = device.ServiceType.ToString();

                                // Only a Stopped driver is marked Disabled; all other states leave
                                // the default State.
                                if (device.Status == ServiceControllerStatus.Stopped)
                                {
                                    asep.State = ASEPObject.States.Disabled;
                                }

                                aseps.Add(asep);
                            }
                        }
                    }

                    // Each device controller is disposed at the end of its iteration.
                    device.Dispose();
                }
            }
            catch (Exception ex)
            {
                Program.LogError(
                    StringProtection.StringTable.Get(103896),
                    StringProtection.StringTable.Get(103910),
                    StringProtection.StringTable.Get(103934),
                    ex);
            }

            return filePaths;
        }

        /// <summary>
        /// Path-only form of the per-user startup scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartupFolderASEPs()
        {
            List<ASEPObject> aseps = null;

            return GetStartupFolderASEPs("", ref aseps);
        }

        /// <summary>
        /// Forwards with a null resource list, so entries whose target is missing are silently
        /// skipped rather than recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartupFolderASEPs(
            string checkHash,
            ref List<ASEPObject> aseps)
        {
            List<ResourceObjectFilePath> resources = null;
            return GetStartupFolderASEPs(checkHash, ref aseps, ref resources);
        }

        /// <summary>
        /// Scans four per-user folders: Startup, Start Menu, and one table-named subfolder each of
        /// local and roaming application data. Link files are resolved to their targets. Existing
        /// targets that pass the hash filter are returned lower-cased, and a link whose target is
        /// missing is recorded in resources when that list is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartupFolderASEPs(
            string checkHash,
            ref List<ASEPObject> aseps,
            ref List<ResourceObjectFilePath> resources)
        {
            List<string> filePaths = new List<string>();

            try
            {
                // The folder list is deduplicated by exact string, so two special folders that
                // resolve to the same path are scanned only once.
                List<string> folders = new List<string>();

                string startupFolder =
                    Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                if (!folders.Contains(startupFolder))
                {
                    folders.Add(startupFolder);
                }

                string startMenuFolder =
                    Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
                if (!folders.Contains(startMenuFolder))
                {
                    folders.Add(startMenuFolder);
                }

                string localFolder =
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    StringProtection.StringTable.Get(103952));
                if (!folders.Contains(localFolder))
                {
                    folders.Add(localFolder);
                }

                string roamingFolder =
                    Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    StringProtection.StringTable.Get(104046));
                if (!folders.Contains(roamingFolder))
                {
                    folders.Add(roamingFolder);
                }

                // Folders that do not exist are skipped. Only the top level of each folder is
                // read, and subfolders are not visited.
                foreach (string folder in folders)
                {
                    if (Directory.Exists(folder))
                    {
                        string[] files = Directory.GetFiles(folder);
                        foreach (string file in files)
                        {
                            // Files ending with the first table suffix are ignored entirely; they
                            // are neither returned nor recorded as resources.
                            if ((file != null) &&
                                (!file.ToLower()
                                .EndsWith(StringProtection.StringTable.Get(104140))))
                            {
                                // Re-checks existence because a file listed by GetFiles can be
                                // removed before it is processed.
                                if (File.Exists(file))
                                {
                                    string targetPath = "";

                                    // A file ending with the second table suffix is treated as a
                                    // link, and its target is resolved through
                                    // FileSystemUtils.GetShortcutTarget. Any other file stands for
                                    // itself.
                                    if (file.ToLower()
                                        .EndsWith(StringProtection.StringTable.Get(104166)))
                                    {
                                        targetPath = FileSystemUtils.GetShortcutTarget(file, false);

                                        if (resources != null)
                                        {
                                            // Records the link file itself, not its target, as a
                                            // resource when the resolved target does not exist.
                                            if (!File.Exists(targetPath))
                                            {
                                                resources.Add(new
                                                    ResourceObjectFilePath(file));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        targetPath = file;
                                    }

                                    // File.Exists returns false for a null or empty path, so a
                                    // link whose target cannot be resolved is dropped here.
                                    if (File.Exists(targetPath))
                                    {
                                        // The hash is computed on the file found in the folder,
                                        // not on the resolved target. For a link, checkHash is
                                        // therefore compared with the link file's own hash.
                                        if ((checkHash.Length > 0)
                                        && (FileSystemUtils.GetQMD5HashFromFile(file) == checkHash)
                                        || (checkHash.Length == 0))
                                        {
                                            filePaths.Add(targetPath.ToLower());

                                            if (aseps != null)
                                            {
                                                ASEPObject asep = new ASEPObject();
                                                asep.ASEP =
                                                  StringProtection.StringTable.Get(104178);
                                                // The recorded path is the target, while DisplayName
                                                // comes from the target's file name.
                                                asep.FilePath = targetPath.ToLower();
                                                asep.DisplayName =
                                                    FileSystemUtils.GetFileName(targetPath);
                                                asep.ASEPID = "";
                                                // ExtraData1 holds StringUtils.GetMd5Hash of the
                                                // folder entry's path, and ASEPID is left empty for
                                                // startup entries.
                                                asep.ExtraData1 =
                                                    StringUtils.GetMd5Hash(file);
                                                asep.ExtraData2 = "";

                                                aseps.Add(asep);
                                            }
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
                Program.LogError(
                    StringProtection.StringTable.Get(104214),
                    StringProtection.StringTable.Get(104228),
                    StringProtection.StringTable.Get(104270),
                    ex);
            }

            return filePaths;
        }

        /// <summary>
        /// Path-only form of the all-users startup scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetCommonStartupFolderASEPs()
        {
            List<ASEPObject> aseps = null;

            return GetCommonStartupFolderASEPs("", ref aseps);
        }

        /// <summary>
        /// Forwards with a null resource list, so broken links are not recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetCommonStartupFolderASEPs(
            string checkHash,
            ref List<ASEPObject> aseps)
        {
            List<ResourceObjectFilePath> resources = null;

            return GetCommonStartupFolderASEPs(checkHash, ref aseps, ref resources);
        }

        /// <summary>
        /// Runs the same link-resolving, hash-filtering flow as the per-user scan. It reads two
        /// folders: the one FileSystemUtils.GetCommonStartupFolder returns and a fixed path from
        /// the table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetCommonStartupFolderASEPs(
            string checkHash,
            ref List<ASEPObject> aseps,
            ref List<ResourceObjectFilePath> resources)
        {
            List<string> filePaths = new List<string>();

            try
            {
                List<string> folders = new List<string>();

                // The common folder comes first. The fixed table path is added only if it differs
                // from it as a string, so the same folder is never scanned twice.
                string commonStartupFolder = FileSystemUtils.GetCommonStartupFolder();
                if (!folders.Contains(commonStartupFolder))
                {
                    folders.Add(commonStartupFolder);
                }

                string otherFolder = StringProtection.StringTable.Get(104288);
                if (!folders.Contains(otherFolder))
                {
                    folders.Add(otherFolder);
                }

                foreach (string folder in folders)
                {
                    if (Directory.Exists(folder))
                    {
                        // Only top-level files are read; subfolders of either folder are not
                        // scanned.
                        string[] files = Directory.GetFiles(folder);
                        foreach (string file in files)
                        {
                            if ((file != null)
                                && (!file.ToLower()
                                .EndsWith(StringProtection.StringTable.Get(104412))))
                            {
                                if (File.Exists(file))
                                {
                                    string targetPath = "";

                                    if (file.ToLower()
                                        .EndsWith(StringProtection.StringTable.Get(104438)))
                                    {
                                        // The link is resolved to its target. When the resources
                                        // list is given, a target that does not exist is recorded
                                        // against the link file.
                                        targetPath = FileSystemUtils.GetShortcutTarget(file, false);

                                        if (resources != null)
                                        {
                                            if (!File.Exists(targetPath))
                                            {
                                                resources.Add(new
                                                    ResourceObjectFilePath(file));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        targetPath = file;
                                    }

                                    if (File.Exists(targetPath))
                                    {
                                        // As in the per-user scan, the hash is taken from the
                                        // folder entry itself, so for a link it is the link file's
                                        // hash, not the target's.
                                        if ((checkHash.Length > 0)
                                            && (FileSystemUtils.GetQMD5HashFromFile(file) == checkHash)
                                            || (checkHash.Length == 0))
                                        {
                                            filePaths.Add(targetPath.ToLower());

                                            if (aseps != null)
                                            {
                                                ASEPObject asep = new ASEPObject();
                                                asep.ASEP =
                                                    StringProtection.StringTable.Get(104450);
                                                asep.FilePath = targetPath.ToLower();
                                                asep.DisplayName =
                                                    FileSystemUtils.GetFileName(targetPath);
                                                asep.ASEPID = "";
                                                // ExtraData1 carries the hash of the entry's path so
                                                // records for different links to the same target can
                                                // be told apart.
                                                asep.ExtraData1 =
                                                    StringUtils.GetMd5Hash(file);
                                                asep.ExtraData2 = "";

                                                aseps.Add(asep);
                                            }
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
                // Logs and returns the paths collected so far.
                Program.LogError(
                    StringProtection.StringTable.Get(104486),
                    StringProtection.StringTable.Get(104500),
                    StringProtection.StringTable.Get(104550),
                    ex);
            }

            return filePaths;
        }

        /// <summary>
        /// Path-only form of the registry scan for one key, with no hash filter and no records.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetRegistryASEPs(
            string keyName,
            Microsoft.Win32.RegistryKey baseKey,
            string subKey)
        {
            List<ASEPObject> aseps = null;

            return GetRegistryASEPs(keyName, baseKey, subKey, "", ref aseps);
        }

        /// <summary>
        /// Forwards with a null resource list, so values pointing at missing files are dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetRegistryASEPs(
            string keyName,
            Microsoft.Win32.RegistryKey baseKey,
            string subKey,
            string checkHash,
            ref List<ASEPObject> aseps)
        {
            List<ResourceObjectRegistryValue> resources = null;

            return GetRegistryASEPs(keyName, baseKey, subKey, checkHash, ref aseps, ref resources);
        }

        /// <summary>
        /// Reads every value under baseKey\subKey and treats its data as a file path. Paths that
        /// exist and pass the hash filter are returned lower-cased. When the resources list is
        /// given, values longer than two characters whose path does not exist are recorded there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetRegistryASEPs(
            string keyName,
            Microsoft.Win32.RegistryKey baseKey,
            string subKey,
            string checkHash,
            ref List<ASEPObject> aseps,
            ref List<ResourceObjectRegistryValue> resources)
        {
            List<string> filePaths = new List<string>();

            try
            {
                string[] valueNames =
                    RegistryUtils.GetValueNames(baseKey, subKey);
                foreach (string valueName in valueNames)
                {
                    // Null value names are skipped.
                    if (valueName != null)
                    {
                        string value =
                        RegistryUtils.GetValue(baseKey, subKey, valueName);

                        string filePath = value;

                        // Values of two characters or fewer are ignored outright. A value of "ab"
                        // is neither returned nor recorded as a resource, while a missing file
                        // named by a longer value is.
                        if (filePath.Length > 2)
                        {
                            // The value is canonicalised with both flags false before the
                            // existence test, so the path tested can differ from the raw value
                            // kept in the value variable.
                            filePath = FileSystemUtils.GetCanonicalDirectory(filePath, false, false);

                            if (File.Exists(filePath))
                            {
                                // Same precedence as the other scans: an empty checkHash keeps any
                                // existing file, and a non-empty one keeps only a file whose
                                // computed hash equals it.
                                if ((checkHash.Length > 0)
                                && (FileSystemUtils.GetQMD5HashFromFile(filePath) == checkHash)
                                || (checkHash.Length == 0))
                                {
                                    filePaths.Add(filePath.ToLower());

                                    if (aseps != null)
                                    {
                                        ASEPObject asep = new ASEPObject();
                                        // The caller's keyName labels the source, and the registry
                                        // value name becomes the display name.
                                        asep.ASEP = keyName;
                                        asep.FilePath = filePath.ToLower();
                                        asep.DisplayName = valueName;
                                        // ASEPID is the hash of the raw, uncanonicalised value
                                        // text, so two values with different text that resolve to
                                        // the same file get different IDs.
                                        asep.ASEPID =
                                          StringUtils.GetMd5Hash(value);
                                        asep.ExtraData1 = "";
                                        asep.ExtraData2 = "";

                                        aseps.Add(asep);
                                    }
                                }
                            }
                            else
                            {
                                // A value whose canonical path does not exist is recorded with its
                                // key, subkey, name and raw data when a resource list is given.
                                if (resources != null)
                                {
                                    resources.Add(
                                    new ResourceObjectRegistryValue(baseKey,
                                        subKey,
                                        valueName,
                                        value));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log message ends with keyName so the failing key can be identified; the
                // paths gathered before the failure are still returned.
                Program.LogError(
                    StringProtection.StringTable.Get(104568),
                    StringProtection.StringTable.Get(104582),
                    StringProtection.StringTable.Get(104644) + keyName,
                    ex);
            }

            return filePaths;
        }

        /// <summary>
        /// Path-only form of the scan over two LocalMachine registry locations.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetShellServiceObjectDelayLoadsFilePaths()
        {
            List<ASEPObject> aseps = null;

            return GetShellServiceObjectDelayLoadsFilePaths("", ref aseps);
        }

        /// <summary>
        /// Forwards with a null resource list, so values pointing at missing files are not
        /// recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetShellServiceObjectDelayLoadsFilePaths(
            string checkHash,
            ref List<ASEPObject> aseps)
        {
            List<ResourceObjectRegistryValue> resources = null;

            return GetShellServiceObjectDelayLoadsFilePaths(checkHash, ref aseps, ref resources);
        }

        /// <summary>
        /// Scans two fixed LocalMachine keys through GetRegistryASEPs and concatenates the results,
        /// first key first. The same aseps and resources lists receive entries from both keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetShellServiceObjectDelayLoadsFilePaths(
            string checkHash,
            ref List<ASEPObject> aseps,
            ref List<ResourceObjectRegistryValue> resources)
        {
            // HKLM
            List<string> currentASEPs =
                ASEPs.GetRegistryASEPs(
                StringProtection.StringTable.Get(104672),
                Registry.LocalMachine,
                StringProtection.StringTable.Get(104728),
                checkHash, ref aseps, ref resources);
            // The second key's paths are appended without deduplication, so a file referenced
            // under both keys appears twice.
            currentASEPs.AddRange(ASEPs.GetRegistryASEPs(
                StringProtection.StringTable.Get(104822),
                Registry.LocalMachine,
                StringProtection.StringTable.Get(104878),
                checkHash, ref aseps, ref resources));
            return currentASEPs;
        }

        /// <summary>
        /// Path-only form with an empty hash and no ASEPObject list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartupRegistryHLMRunOnceFilePaths()
        {
            List<ASEPObject> aseps = null;

            return GetStartupRegistryHLMRunOnceFilePaths("", ref aseps);
        }

        /// <summary>
        /// Passes a null resource list to the fullest overload, so values whose files are missing
        /// are not collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetStartupRegistryHLMRunOnceFilePaths(
            string checkHash,
            ref List<ASEPObject> aseps)
        {
            List<ResourceObjectRegistryValue> resources = null;

            return GetStartupRegistryHLMRunOnceFilePaths(checkHash, ref aseps, ref resources);
        }
    }
}
