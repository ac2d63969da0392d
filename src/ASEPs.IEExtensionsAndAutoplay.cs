/*
 * Scans a set of registry keys and two folders for files registered with browser extension points,
 * the accessibility utility manager and autoplay, and returns the lowercased paths of the files it
 * finds. Each scanner builds a fixed list of root and path pairs from
 * StringProtection.StringTable. It then enumerates subkey or value names, turns each name or a
 * value beneath it into a file path, and keeps the path only when the file exists and, if fileHash
 * is non-empty, its GetQMD5HashFromFile result equals fileHash. Callers can pass a list to receive
 * one ASEPObject per kept file and, on the overloads that take one, a list collecting registry
 * keys or values whose target file is absent. Each scanner catches every exception, logs it
 * through Program.LogError and returns whatever it had gathered so far.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Security.Principal;
using System.Collections.Generic;
using CalnoVik.Utilities;

namespace CalnoVik
{
  internal sealed partial class ASEPs
  {
    /// <summary>
    /// Reads two HKLM paths, whose subkeys are tried through up to five candidate paths, and two
    /// HKCU paths, whose value names are tried once. asepObjects is only appended to, never
    /// replaced, and may be null. A null fileHash throws at the first Length check reached, which
    /// the catch turns into a logged, partial result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEExtensionsFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      // Created before the try so the catch can return what was gathered before a failure. Nothing
      // removes duplicates, so one file reached from two keys appears twice.
      var files = new List<string>();
      try
      {
        // Both entries use Registry.LocalMachine; only the path strings differ, and each path is
        // walked identically below.
        var keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(109972)),
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(110070)),
        };
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          // Each subkey name is first tried directly as a file path. Only when that file is absent
          // are values beneath the subkey read, in four fixed fallbacks, and the first existing
          // file ends the search.
          var subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);
          foreach (var subKeyName in subKeyNames)
          {
            if (subKeyName != null)
            {
              // Level one: the subkey name itself, passed through GetCanonicalDirectory, is tested
              // as a path.
              var filePath = FileSystemUtils.GetCanonicalDirectory(subKeyName);
              if (File.Exists(filePath) == true)
              {
                // An empty fileHash accepts every existing file. A non-empty one keeps the file
                // only when GetQMD5HashFromFile returns exactly the same string, compared with
                // ordinal ==, so letter case must match. A file that exists but fails this test
                // ends the chain for the subkey, because the fallbacks hang off the else of
                // File.Exists, not off this test.
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  // ToLower uses the current culture. The same lowered string goes into FilePath,
                  // so the two outputs match each other.
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(110492);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = subKeyName;
                    // The ID depends only on the subkey name. The same name under both HKLM paths,
                    // or found at different fallback levels, therefore yields the same ASEPID.
                    asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                    asepObject.ExtraData1 = StringProtection.StringTable.Get(110520);
                    // RegistryKey.Name of the root, HKEY_LOCAL_MACHINE for this pass, records
                    // which hive produced the entry.
                    asepObject.ExtraData2 = rootKey.Name;
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                // Level two: reads a named value from keyPath plus a separator string plus
                // subKeyName. Each level sets its own ASEP and ExtraData1 strings, so the object
                // records which fallback located the file.
                var firstValue = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(110192) + subKeyName, StringProtection.StringTable.Get(110198));
                filePath = FileSystemUtils.GetCanonicalDirectory(firstValue);
                if (File.Exists(filePath) == true)
                {
                  if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                  {
                    files.Add(filePath.ToLower());
                    if (asepObjects != null)
                    {
                      var asepObject = new ASEPObject();
                      asepObject.ASEP = StringProtection.StringTable.Get(110432);
                      asepObject.FilePath = filePath.ToLower();
                      asepObject.DisplayName = subKeyName;
                      asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                      asepObject.ExtraData1 = StringProtection.StringTable.Get(110460);
                      asepObject.ExtraData2 = rootKey.Name;
                      asepObjects.Add(asepObject);
                    }
                  }
                }
                else
                {
                  // Level three: the same pattern with its own separator and value name. It is
                  // reached only when neither the subkey name nor the level-two value names an
                  // existing file.
                  var secondValue = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(110230) + subKeyName, StringProtection.StringTable.Get(110236));
                  filePath = FileSystemUtils.GetCanonicalDirectory(secondValue);
                  if (File.Exists(filePath) == true)
                  {
                    if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                    {
                      files.Add(filePath.ToLower());
                      if (asepObjects != null)
                      {
                        var asepObject = new ASEPObject();
                        asepObject.ASEP = StringProtection.StringTable.Get(110382);
                        asepObject.FilePath = filePath.ToLower();
                        asepObject.DisplayName = subKeyName;
                        asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                        asepObject.ExtraData1 = StringProtection.StringTable.Get(110410);
                        asepObject.ExtraData2 = rootKey.Name;
                        asepObjects.Add(asepObject);
                      }
                    }
                  }
                  else
                  {
                    // The last two levels go through ExpandEnvironmentVariables instead of
                    // GetCanonicalDirectory, so their values are expanded before the existence
                    // check.
                    var thirdValue = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(110258) + subKeyName, StringProtection.StringTable.Get(110264));
                    filePath = FileSystemUtils.ExpandEnvironmentVariables(thirdValue);
                    if (File.Exists(filePath) == true)
                    {
                      if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                      {
                        files.Add(filePath.ToLower());
                        if (asepObjects != null)
                        {
                          var asepObject = new ASEPObject();
                          asepObject.ASEP = StringProtection.StringTable.Get(110338);
                          asepObject.FilePath = filePath.ToLower();
                          asepObject.DisplayName = subKeyName;
                          asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                          asepObject.ExtraData1 = StringProtection.StringTable.Get(110366);
                          asepObject.ExtraData2 = rootKey.Name;
                          asepObjects.Add(asepObject);
                        }
                      }
                    }
                    else
                    {
                      // Level five reuses the thirdValue variable. It runs only after all four
                      // earlier candidates failed File.Exists, and a miss here drops the subkey
                      // without any record.
                      thirdValue = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(110280) + subKeyName, StringProtection.StringTable.Get(110286));
                      filePath = FileSystemUtils.ExpandEnvironmentVariables(thirdValue);
                      if (File.Exists(filePath) == true)
                      {
                        if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                        {
                          files.Add(filePath.ToLower());
                          if (asepObjects != null)
                          {
                            var asepObject = new ASEPObject();
                            asepObject.ASEP = StringProtection.StringTable.Get(110298);
                            asepObject.FilePath = filePath.ToLower();
                            asepObject.DisplayName = subKeyName;
                            asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                            asepObject.ExtraData1 = StringProtection.StringTable.Get(110326);
                            asepObject.ExtraData2 = rootKey.Name;
                            asepObjects.Add(asepObject);
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // HKCU
        keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(110534)),
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(110654)),
        };
        // The HKCU pass lists value names rather than subkeys, treats each name itself as the path
        // and has no fallback levels.
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var valueNames = RegistryUtils.GetValueNames(rootKey, keyPath);
          foreach (var valueName in valueNames)
          {
            if (valueName != null)
            {
              var filePath = FileSystemUtils.GetCanonicalDirectory(valueName);
              if (File.Exists(filePath) == true)
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    // Uses ASEP and ExtraData1 strings distinct from every HKLM level. ASEPID
                    // hashes the value name, and ExtraData2 becomes HKEY_CURRENT_USER.
                    asepObject.ASEP = StringProtection.StringTable.Get(110798);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = valueName;
                    asepObject.ASEPID = StringUtils.GetMd5Hash(valueName);
                    asepObject.ExtraData1 = StringProtection.StringTable.Get(110826);
                    asepObject.ExtraData2 = rootKey.Name;
                    asepObjects.Add(asepObject);
                  }
                }
              }
            }
          }
        }
        return files;
      }
      catch (Exception ex)
      {
        // Any exception, such as a registry or I/O failure part way through, stops the whole scan.
        // Entries already added to files and asepObjects stay in place.
        Program.LogError(StringProtection.StringTable.Get(110840), StringProtection.StringTable.Get(110854), StringProtection.StringTable.Get(110888), ex);
        return files;
      }
    }

    /// <summary>
    /// No hash filter and no object list, so only the path list is produced.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEExplorerBarsFilePaths()
    {
      List<ASEPObject> asepObjects = null;
      return GetIEExplorerBarsFilePaths("", ref asepObjects);
    }

    /// <summary>
    /// Passes null for orphanedKeys, so subkeys without an existing file are skipped without a
    /// record.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEExplorerBarsFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      List<ResourceObjectRegistryKey> orphanedKeys = null;
      return GetIEExplorerBarsFilePaths(fileHash, ref asepObjects, ref orphanedKeys);
    }

    /// <summary>
    /// Walks two HKLM and two HKCU paths with the same loop, taking each subkey name directly as
    /// the file path with no value lookup. Existing files that pass the hash rule go to files and
    /// asepObjects. Names that do not resolve to an existing file are reported in orphanedKeys when
    /// it is non-null.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEExplorerBarsFilePaths(string fileHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryKey> orphanedKeys)
    {
      var files = new List<string>();
      try
      {
        // HKLM
        var keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(110906)),
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(111010)),
        };
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);
          foreach (var subKeyName in subKeyNames)
          {
            if (subKeyName != null)
            {
              var filePath = FileSystemUtils.GetCanonicalDirectory(subKeyName);
              if (File.Exists(filePath) == true)
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(111370);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = subKeyName;
                    asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                    // ExtraData1 stays empty. Both hives use the same ASEP string, so only the
                    // hive name in ExtraData2 separates HKLM entries from HKCU ones.
                    asepObject.ExtraData1 = "";
                    asepObject.ExtraData2 = rootKey.Name;
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                // Orphan reporting depends only on File.Exists, never on fileHash. An existing
                // file whose hash differs is neither kept nor reported.
                if (orphanedKeys != null)
                {
                  // Records the full subkey path, made of keyPath, a separator string and
                  // subKeyName, together with its root, so the key itself can be located later.
                  orphanedKeys.Add(new ResourceObjectRegistryKey(rootKey, keyPath + StringProtection.StringTable.Get(111402) + subKeyName));
                }
              }
            }
          }
        }
        // HKCU
        keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(111138)),
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(111242)),
        };
        // The HKCU pass differs from the HKLM one only in root and paths, and reuses the same ASEP
        // and separator strings.
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);
          foreach (var subKeyName in subKeyNames)
          {
            if (subKeyName != null)
            {
              var filePath = FileSystemUtils.GetCanonicalDirectory(subKeyName);
              if (File.Exists(filePath) == true)
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(111370);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = subKeyName;
                    asepObject.ASEPID = StringUtils.GetMd5Hash(subKeyName);
                    asepObject.ExtraData1 = "";
                    asepObject.ExtraData2 = rootKey.Name;
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                if (orphanedKeys != null)
                {
                  orphanedKeys.Add(new ResourceObjectRegistryKey(rootKey, keyPath + StringProtection.StringTable.Get(111402) + subKeyName));
                }
              }
            }
          }
        }
        // Both hives have been walked; the list holds HKLM results first, then HKCU results, in
        // enumeration order.
        return files;
      }
      catch (Exception ex)
      {
        // Its own three log strings tell this scanner's failures apart from the others'. The
        // partial list is still returned.
        Program.LogError(StringProtection.StringTable.Get(111408), StringProtection.StringTable.Get(111422), StringProtection.StringTable.Get(111460), ex);
        return files;
      }
    }

    /// <summary>
    /// No hash filter, no object list and no orphan list.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetAccessibilityUtilityManagerFilePaths()
    {
      List<ASEPObject> asepObjects = null;
      return GetAccessibilityUtilityManagerFilePaths("", ref asepObjects);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetAccessibilityUtilityManagerFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      // Passes null for orphanedKeys, so missing targets are dropped without a record.
      List<ResourceObjectRegistryKey> orphanedKeys = null;
      return GetAccessibilityUtilityManagerFilePaths(fileHash, ref asepObjects, ref orphanedKeys);
    }

    /// <summary>
    /// Enumerates subkeys of two HKLM paths and, for each, reads one named value, expands
    /// environment variables in it and tests the result as a file path. Unlike the other registry
    /// scanners here, it never tries the subkey name itself as a path.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetAccessibilityUtilityManagerFilePaths(string fileHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryKey> orphanedKeys)
    {
      var files = new List<string>();
      try
      {
        var keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(111478)),
          new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(111590)),
        };
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, keyPath);
          foreach (var subKeyName in subKeyNames)
          {
            if (subKeyName != null)
            {
              // The value is read from keyPath plus a separator string plus subKeyName. If, after
              // expansion, it does not name an existing file, the subkey goes to the orphan branch
              // below.
              var filePath = RegistryUtils.GetValue(rootKey, keyPath + StringProtection.StringTable.Get(111726) + subKeyName, StringProtection.StringTable.Get(111732));
              filePath = FileSystemUtils.ExpandEnvironmentVariables(filePath);
              if (File.Exists(filePath) == true)
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(111752);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = subKeyName;
                    // ASEPID and both ExtraData fields are empty. Objects from the two paths carry
                    // no hive or ID, and entries with the same subkey name differ only by
                    // FilePath.
                    asepObject.ASEPID = "";
                    asepObject.ExtraData1 = "";
                    asepObject.ExtraData2 = "";
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                if (orphanedKeys != null)
                {
                  // Uses its own separator string, which may differ from the one used to read the
                  // value above.
                  orphanedKeys.Add(new ResourceObjectRegistryKey(rootKey, keyPath + StringProtection.StringTable.Get(111792) + subKeyName));
                }
              }
            }
          }
        }
        return files;
      }
      catch (Exception ex)
      {
        // The catch logs the failure and returns whatever was collected before the exception.
        Program.LogError(StringProtection.StringTable.Get(111798), StringProtection.StringTable.Get(111812), StringProtection.StringTable.Get(111858), ex);
        return files;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetAutoplayHandlersFilePaths()
    {
      // No hash filter and no object list. This scanner has no orphan output at all.
      List<ASEPObject> asepObjects = null;
      return GetAutoplayHandlersFilePaths("", ref asepObjects);
    }

    /// <summary>
    /// Looks in two folders rather than the registry. Each folder from the string table is used
    /// only if Directory.Exists reports it present, and the files in it that match one search
    /// pattern are then tested.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetAutoplayHandlersFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      var files = new List<string>();
      try
      {
        var folders = new List<string>();
        var folder = StringProtection.StringTable.Get(111876);
        // Checking first means a missing folder is skipped rather than making GetFiles throw and
        // abort the scan. A folder removed between this check and GetFiles still throws and ends
        // the scan through the catch.
        if (Directory.Exists(folder))
        {
          folders.Add(folder);
        }
        folder = StringProtection.StringTable.Get(111964);
        if (Directory.Exists(folder))
        {
          folders.Add(folder);
        }
        foreach (var folderPath in folders)
        {
          // GetFiles without a SearchOption lists only the top directory, so subfolders are not
          // scanned.
          foreach (var file in Directory.GetFiles(folderPath, StringProtection.StringTable.Get(112064)))
          {
            if (file != null)
            {
              // Files found by the search pattern that IsPEFormat rejects are ignored
              // entirely.
              if (FileSystemUtils.IsPEFormat(file))
              {
                // Uses the same hash rule as the registry scanners. There is no orphan output
                // because every candidate comes from a real directory listing.
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(file) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(file.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(112074);
                    asepObject.FilePath = file.ToLower();
                    // DisplayName is the bare file name, while FilePath keeps the full lowercased
                    // path. ASEPID and both ExtraData fields stay empty.
                    asepObject.DisplayName = FileSystemUtils.GetFileName(file);
                    asepObject.ASEPID = "";
                    asepObject.ExtraData1 = "";
                    asepObject.ExtraData2 = "";
                    asepObjects.Add(asepObject);
                  }
                }
              }
            }
          }
        }
        return files;
      }
      catch (Exception ex)
      {
        // The catch logs the failure and returns whatever was collected before the exception.
        Program.LogError(StringProtection.StringTable.Get(112114), StringProtection.StringTable.Get(112128), StringProtection.StringTable.Get(112156), ex);
        return files;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEShellBrowsersFilePaths()
    {
      // No hash filter, no object list and no orphan list.
      List<ASEPObject> asepObjects = null;
      return GetIEShellBrowsersFilePaths("", ref asepObjects);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEShellBrowsersFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      // Passes null for orphanedValues, so values naming missing files are dropped without a
      // record.
      List<ResourceObjectRegistryValue> orphanedValues = null;
      return GetIEShellBrowsersFilePaths(fileHash, ref asepObjects, ref orphanedValues);
    }

    /// <summary>
    /// Reads value names under two HKCU paths and keeps only names that start with a prefix from
    /// the string table. The value name itself, not its data, is the path tested. The value data is
    /// kept as ExtraData1 for matches and inside the orphan record otherwise.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEShellBrowsersFilePaths(string fileHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedValues)
    {
      var files = new List<string>();
      try
      {
        var keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(112174)),
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(112292)),
        };
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var valueNames = RegistryUtils.GetValueNames(rootKey, keyPath);
          foreach (var valueName in valueNames)
          {
            // StartsWith(string) with no comparison argument is culture-sensitive and
            // case-sensitive. Names failing the prefix are neither kept nor reported as orphans.
            if (valueName != null && valueName.StartsWith(StringProtection.StringTable.Get(112434)))
            {
              var filePath = FileSystemUtils.GetCanonicalDirectory(valueName);
              if (File.Exists(filePath) == true)
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(112440);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = valueName;
                    asepObject.ASEPID = StringUtils.GetMd5Hash(valueName);
                    // A second registry read fetches the value data, which is kept alongside the
                    // name.
                    asepObject.ExtraData1 = RegistryUtils.GetValue(rootKey, keyPath, valueName);
                    asepObject.ExtraData2 = "";
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                // Only prefixed names whose path fails File.Exists reach this branch. A present
                // file with a non-matching hash is dropped silently.
                if (orphanedValues != null)
                {
                  // Records root, key path, value name and current data, enough to identify the
                  // exact value later.
                  orphanedValues.Add(new ResourceObjectRegistryValue(rootKey, keyPath, valueName, RegistryUtils.GetValue(rootKey, keyPath, valueName)));
                }
              }
            }
          }
        }
        return files;
      }
      catch (Exception ex)
      {
        // The catch logs the failure and returns whatever was collected before the exception.
        Program.LogError(StringProtection.StringTable.Get(112474), StringProtection.StringTable.Get(112488), StringProtection.StringTable.Get(112528), ex);
        return files;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEWebBrowsersFilePaths()
    {
      // No hash filter, no object list and no orphan list.
      List<ASEPObject> asepObjects = null;
      return GetIEWebBrowsersFilePaths("", ref asepObjects);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEWebBrowsersFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      // Passes null for orphanedValues, so values naming missing files are dropped without a
      // record.
      List<ResourceObjectRegistryValue> orphanedValues = null;
      return GetIEWebBrowsersFilePaths(fileHash, ref asepObjects, ref orphanedValues);
    }

    /// <summary>
    /// Uses the same algorithm as GetIEShellBrowsersFilePaths but its own HKCU paths, name prefix,
    /// ASEP string and log strings. The prefixed value name is the path, and the value data goes to
    /// ExtraData1 or the orphan record.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetIEWebBrowsersFilePaths(string fileHash, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> orphanedValues)
    {
      var files = new List<string>();
      try
      {
        var keys = new List<KeyValuePair<RegistryKey, string>>
        {
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(112546)),
          new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(112660)),
        };
        foreach (KeyValuePair<RegistryKey, string> entry in keys)
        {
          var rootKey = entry.Key;
          var keyPath = entry.Value;
          var valueNames = RegistryUtils.GetValueNames(rootKey, keyPath);
          foreach (var valueName in valueNames)
          {
            // Value names that are null or lack the prefix are skipped before any file check.
            if (valueName != null && valueName.StartsWith(StringProtection.StringTable.Get(112798)))
            {
              var filePath = FileSystemUtils.GetCanonicalDirectory(valueName);
              if (File.Exists(filePath))
              {
                if ((fileHash.Length > 0 && FileSystemUtils.GetQMD5HashFromFile(filePath) == fileHash) || fileHash.Length == 0)
                {
                  files.Add(filePath.ToLower());
                  if (asepObjects != null)
                  {
                    var asepObject = new ASEPObject();
                    asepObject.ASEP = StringProtection.StringTable.Get(112804);
                    asepObject.FilePath = filePath.ToLower();
                    asepObject.DisplayName = valueName;
                    asepObject.ASEPID = StringUtils.GetMd5Hash(valueName);
                    asepObject.ExtraData1 = RegistryUtils.GetValue(rootKey, keyPath, valueName);
                    asepObject.ExtraData2 = "";
                    asepObjects.Add(asepObject);
                  }
                }
              }
              else
              {
                if (orphanedValues != null)
                {
                  // The current value data is stored with the name so the orphaned value can be
                  // identified later.
                  orphanedValues.Add(new ResourceObjectRegistryValue(rootKey, keyPath, valueName, RegistryUtils.GetValue(rootKey, keyPath, valueName)));
                }
              }
            }
          }
        }
        return files;
      }
      catch (Exception ex)
      {
        // The catch logs the failure and returns whatever was collected before the exception.
        Program.LogError(StringProtection.StringTable.Get(112834), StringProtection.StringTable.Get(112848), StringProtection.StringTable.Get(112884), ex);
        return files;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetWinlogonPoliciesUIHostsFilePaths()
    {
      // No hash filter and no object list. The call goes through the two-argument overload below.
      List<ASEPObject> asepObjects = null;
      return GetWinlogonPoliciesUIHostsFilePaths("", ref asepObjects);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<string> GetWinlogonPoliciesUIHostsFilePaths(string fileHash, ref List<ASEPObject> asepObjects)
    {
      List<ResourceObjectRegistryValue> orphanedValues = null;
      // Delegates to a three-argument overload with orphanedValues set to null, so no orphan
      // values are collected.
      return GetWinlogonPoliciesUIHostsFilePaths(fileHash, ref asepObjects, ref orphanedValues);
    }
  }
}
