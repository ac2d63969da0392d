/*
 * Turns loosely written Windows path strings from command lines, registry values and add-on
 * manifests into paths of existing files, and inspects, hashes, copies, renames and deletes files
 * and folders. GetCanonicalDirectory is the hub. DoPathsEqual, the command-line splitter, the COM
 * lookups and the manifest reader all pass candidates through it, and it calls GetRidOfShortPath,
 * GetContainerType, ExtractPathFromContainer and GetDirFromXPI, several of which call back into
 * it, mostly with flags that skip the step that called them. The Windows folder is read from the
 * registry by GetWindowsInstallationDir on every call and is never cached. The only shared state
 * is the static badchars array, used to find and rename oddly named entries before trees are
 * walked or deleted. Most methods catch every exception and return a neutral value ("", false, 0,
 * an empty list or the input), so a failure usually looks the same as a negative answer.
 */
#region Using directives

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Text.RegularExpressions;
using System.EnterpriseServices.Internal;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

#endregion

namespace CalnoVik.Utilities
{
    internal sealed class FileSystemUtils
    {
        #region Fields

        /// <summary>
        /// The three character codes treated as odd in file and folder names.
        /// FileCharsanDirectoryOddities reports any of them, and ResetMicroSoftDirectoryOddities
        /// replaces each one with "#" plus two hex digits. Adding a code here changes both the
        /// detection and the renaming.
        /// </summary>
        static char[] badchars = new char[3] { (char)160, (char)133, (char)255 };

        #endregion

        #region Methods

        /// <summary>
        /// Compares two path or command strings loosely. Both are lowercased and compared at once.
        /// Each is then normalized the same way: short path markers, quotes, hyphens and the
        /// /install, /uninstall, /reg and /svc texts are removed, system folder variables are
        /// expanded, a whole-string variable name is resolved, and one leading %, ' or " is
        /// dropped. The two are then compared again. With allowVariations, they are also compared
        /// after GetCanonicalDirectory and after Path.GetFullPath. Any exception, including one
        /// from a null argument, gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DoPathsEqual(String file1, String file2, bool allowVariations)
        {
            try
            {
                file1 = file1.ToLower();
                file2 = file2.ToLower();

                if (file1 == file2)
                {
                    return true;
                }

                // GetRidOfShortPath keeps only the first space-delimited token once the marker is
                // removed, so "c:\x.exe short path: c:\y.exe" is reduced to "c:\x.exe", or to the
                // file GetCanonicalDirectory resolves it to.
                if (file1.IndexOf("short path: ") > -1)
                {
                    file1 = GetRidOfShortPath(file1);
                }

                if (file2.IndexOf("short path: ") > -1)
                {
                    file2 = GetRidOfShortPath(file2);
                }

                //clean up...
                file1 = file1.Replace("\"", "");
                // Quotes and hyphens are removed everywhere, not only at the ends, so paths that
                // differ only by a hyphen, such as c:\my-app\a.exe and c:\myapp\a.exe, compare
                // equal.
                file2 = file2.Replace("\"", "");

                file1 = file1.Replace("'", "");
                file2 = file2.Replace("'", "");

                file1 = file1.Replace("-", "");
                file2 = file2.Replace("-", "");

                // A removed switch leaves behind the space that preceded it. For example,
                // "c:\s\a.exe /svc" becomes "c:\s\a.exe ", which no longer equals "c:\s\a.exe" in
                // the plain comparison below; nothing in this method trims it.
                file1 = file1.Replace("/install", "");
                file2 = file2.Replace("/install", "");

                file1 = file1.Replace("/uninstall", "");
                file2 = file2.Replace("/uninstall", "");

                file1 = file1.Replace("/reg", "");
                file2 = file2.Replace("/reg", "");

                file1 = file1.Replace("/svc", "");
                file2 = file2.Replace("/svc", "");

                // The explicit replacements run before ExpandEnvironmentVariables, so the Windows
                // folder read from the registry, and the system's drive, win over the process
                // environment for these three names.
                file1 = file1.Replace("%systemroot%", GetWindowsInstallationDir());
                file2 = file2.Replace("%systemroot%", GetWindowsInstallationDir());

                file1 = file1.Replace("%windir%", GetWindowsInstallationDir());
                file2 = file2.Replace("%windir%", GetWindowsInstallationDir());

                // The drive comes back as, for example, "C:\". Trimming its backslash makes
                // "%systemdrive%\temp" become "C:\temp" with a single separator. The inserted
                // folder texts keep the letter case they were read with, while the rest of the
                // string was lowercased, and the == comparisons below are case-sensitive; only the
                // allowVariations comparisons lowercase again.
                file1 = file1.Replace("%systemdrive%", GetWindowsInstallationDrive().TrimEnd('\\'));
                file2 = file2.Replace("%systemdrive%", GetWindowsInstallationDrive().TrimEnd('\\'));

                // Expansion runs after the explicit replacements, so only other variables, such as
                // %programfiles%, come from the process environment. Unknown names stay as
                // written, percent signs included.
                file1 = Environment.ExpandEnvironmentVariables(file1);
                file2 = Environment.ExpandEnvironmentVariables(file2);

                // ResolveFilePathProcedure replaces the string only when the whole of it, with
                // %windir% removed, is the name of an environment variable. An ordinary path comes
                // back unchanged.
                file1 = ResolveFilePathProcedure(file1);
                file2 = ResolveFilePathProcedure(file2);

                // Quotes were already removed above, so a leading ' or " here can only come from
                // text that expansion or ResolveFilePathProcedure put in. A leading % remains when
                // a variable did not expand; for example, "%nosuchvar%\a.exe" becomes
                // "nosuchvar%\a.exe". One character of each kind is dropped, in the order %, ', ".
                if (file1.StartsWith("%"))
                {
                    file1 = file1.Remove(0, 1);
                }

                if (file2.StartsWith("%"))
                {
                    file2 = file2.Remove(0, 1);
                }

                if (file1.StartsWith("'"))
                {
                    file1 = file1.Remove(0, 1);
                }

                if (file2.StartsWith("'"))
                {
                    file2 = file2.Remove(0, 1);
                }

                if (file1.StartsWith("\""))
                {
                    file1 = file1.Remove(0, 1);
                }

                if (file2.StartsWith("\""))
                {
                    file2 = file2.Remove(0, 1);
                }

                if (file1 == file2)
                {
                    return true;
                }

                // still don't match so we can try some other things...
                if (allowVariations)
                {
                    // Both canonical forms are built with showZeroByteFiles and asIsFormat true,
                    // so they skip container extraction and the manifest lookup and only clean up
                    // the text and probe the disk; each gives an existing file's path where one is
                    // found, otherwise its input. The next test uses Path.GetFullPath, which
                    // resolves relative paths against the current directory and collapses "." and
                    // ".." segments, so "c:\a\..\b.exe" equals "c:\b.exe"; invalid path characters
                    // make it throw, which ends in false.
                    if (GetCanonicalDirectory(file1, true, true).ToLower() == GetCanonicalDirectory(file2, true, true).ToLower())
                    {
                        return true;
                    }

                    // try one more
                    if (Path.GetFullPath(file1).ToLower() == Path.GetFullPath(file2).ToLower())
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            // Reached on any remaining mismatch and after any exception thrown above.
            return false;
        }

        /// <summary>
        /// Same as the three-argument form with both container extraction and the .xpi manifest
        /// lookup enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetCanonicalDirectory(String seed)
        {
            return GetCanonicalDirectory(seed, false, false);
        }

        /// <summary>
        /// Lets the caller choose whether the .xpi manifest lookup runs; container extraction stays
        /// enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetCanonicalDirectory(String seed, bool showZeroByteFiles)
        {
            return GetCanonicalDirectory(seed, showZeroByteFiles, false);
        }

        /// <summary>
        /// Turns a raw path-like string into the path of an existing file when it can. Null gives
        /// "". Inputs shorter than four characters and the two fixed process names come back
        /// lowercased and trimmed. Text that already names a file also comes back lowercased and
        /// trimmed, unless it contains ".dll,". Otherwise the text is cleaned, expanded and probed
        /// in several places. The result is kept only if File.Exists accepts it; in every other
        /// case, including exceptions, the seed is returned in its original case, cut before any "
        /// short path: " tail. showZeroByteFiles true skips the .xpi lookup; asIsFormat true skips
        /// container extraction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetCanonicalDirectory(String seed, bool showZeroByteFiles, bool asIsFormat)
        {
            String dirseed = "";
            int indpos = 0;
            int indpos2 = 0;

            try
            {
                if (seed == null)
                {
                    return dirseed;
                }

                dirseed = seed.ToLower();
                dirseed = dirseed.Trim();

                // The length test uses the untrimmed seed, so surrounding spaces count toward the
                // four characters.
                if (seed.Length < 4)
                {
                    return dirseed;
                }

                // These two names are compared case-sensitively against the original seed, so
                // "System" is not caught here and goes through the full lookup.
                if ((seed == "NT KERNEL & SYSTEM") || (seed == "system"))
                {
                    return dirseed;
                }

                // Only text that does not already name a file is reworked. An existing file skips
                // straight to the ".dll," check and the final existence test.
                if (File.Exists(dirseed) == false)
                {
                    //handle 'short path' detection...
                    //short path: c:\p...s\Seti\bin\setiathome.exe
                    if (seed.IndexOf(" short path: ", 4) > -1)
                    {
                        // The search is case-sensitive and starts at index 4, so a marker in other
                        // letter case, or at the very start, is not cut here; the lowercase
                        // dirseed test below still sees it.
                        seed = seed.Substring(0, seed.IndexOf(" short path: ", 4));
                    }

                    // dirseed was lowercased before the cut, so it still holds the marker.
                    // GetRidOfShortPath then receives the cut seed. It returns that seed unchanged
                    // unless a marker is still in it, for example one written in capitals, in
                    // which case it uses the first token after the marker.
                    if (dirseed.IndexOf("short path: ") > -1)
                    {
                        dirseed = GetRidOfShortPath(seed);
                    }

                    // These removals apply wherever the text occurs. "|msi$" is matched as a
                    // literal string, not as a pattern.
                    dirseed = dirseed.Replace("/install", "");
                    dirseed = dirseed.Replace("'", "");
                    dirseed = dirseed.Replace("\"", "");
                    dirseed = dirseed.Replace(@"|msi$", "");
                    dirseed = dirseed.Replace("/uninstall", "");
                    dirseed = dirseed.Replace("/reg", "");
                    dirseed = dirseed.Replace("/svc", "");
                    // %system% is mapped by hand to System32 under the folder from
                    // GetWindowsInstallationDir. %systemroot% and %windir% are replaced here only
                    // when a backslash follows them; a bare variable is left to
                    // ExpandEnvironmentVariables.
                    dirseed = dirseed.Replace(@"%system%", GetWindowsInstallationDir() + @"\System32");
                    dirseed = dirseed.Replace(@"%systemroot%\", GetWindowsInstallationDir() + @"\");
                    dirseed = dirseed.Replace(@"%windir%\", GetWindowsInstallationDir() + @"\");
                    dirseed = Environment.ExpandEnvironmentVariables(dirseed);
                    dirseed = ResolveFilePathProcedure(dirseed);
                    // A removed switch leaves its space behind; Windows ignores trailing spaces in
                    // a path, other systems don't.
                    dirseed = dirseed.Trim();

                    if (asIsFormat == false)
                    {
                        // GetContainerType returns a non-empty string only for zip, cab, lnk or http
                        // values. It acts purely as a flag here; its returned text is not used.
                        if (GetContainerType(dirseed).Length > 0)
                        {
                            // The inner path pulled out of the container text replaces dirseed and
                            // still has to pass the existence checks below.
                            dirseed = ExtractPathFromContainer(dirseed);
                        }
                    }

                    // Drops a leading "%" left by a variable that did not expand. For example,
                    // "%nosuch%\x.exe" becomes "nosuch%\x.exe", which the probes below then try
                    // under the System and Windows folders.
                    if (dirseed.StartsWith("%") && dirseed.Contains("%"))
                    {
                        dirseed = dirseed.Substring(dirseed.IndexOf('%') + 1, dirseed.Length - (dirseed.IndexOf('%') + 1));
                    }

                    // Everything in this block runs only for text that still names no file. Each
                    // rewrite below survives only if the final File.Exists test accepts the
                    // result; otherwise the seed is returned.
                    if (File.Exists(dirseed) == false)
                    {
                        if (dirseed.StartsWith("'"))
                        {
                            dirseed = dirseed.Remove(0, 1);
                        }

                        if (dirseed.StartsWith("\""))
                        {
                            dirseed = dirseed.Remove(0, 1);
                        }

                        if (dirseed.StartsWith("/"))
                        {
                            dirseed = dirseed.Remove(0, 1);
                        }

                        // Each of these three rewrites replaces every occurrence. For example,
                        // "c:\windows\system32\a.dll" becomes
                        // "c:\windows\system32\dllcache\a.dll", and it is kept only if that file
                        // exists.
                        if (dirseed.IndexOf(@"\software") > -1)
                        {
                            dirseed = dirseed.Replace(@"\software", @"runonce\software");
                        }

                        if (dirseed.IndexOf(@"\hardware") > -1)
                        {
                            dirseed = dirseed.Replace(@"\hardware", @"runonce\hardware");
                        }

                        if (dirseed.IndexOf(@"system32\") > -1)
                        {
                            dirseed = dirseed.Replace(@"system32\", @"system32\dllcache\");
                        }

                        // Cuts a path inside an archive back to the archive. Example:
                        // "c:\dl\pkg.zip\a.txt" gives indpos 10 and indpos2 13, so the result is
                        // "c:\dl\pkg.zip".
                        if (dirseed.IndexOf(".zip") > 0)
                        {
                            indpos = dirseed.IndexOf(".zip") + 1;
                            if (indpos > 1)
                            {
                                indpos2 = dirseed.IndexOf(@"\", indpos + 1);
                                if (indpos2 > 1)
                                {
                                    dirseed = dirseed.Substring(0, indpos2);
                                    dirseed = dirseed.Trim();

                                    // If the archive-level path is still missing, it is cut again
                                    // right after ".zip", dropping any extension glued to it. For
                                    // example, "c:\dl\pkg.zip.bak\x" is first cut to
                                    // "c:\dl\pkg.zip.bak" and then to "c:\dl\pkg.zip".
                                    if (File.Exists(dirseed) == false)
                                    {
                                        indpos = dirseed.IndexOf(".zip") + 1;
                                        if (indpos > 1)
                                        {
                                            dirseed = dirseed.Substring(0, indpos + 3);
                                        }
                                    }
                                }
                            }
                        }

                        // GetDirFromXPI is called with searchDisk false, so this path never runs
                        // its WMI directory search.
                        if (showZeroByteFiles == false)
                        {
                            if (dirseed.ToLower().EndsWith(".xpi"))
                            {
                                dirseed = GetDirFromXPI(dirseed, false);
                            }
                        }

                        // do the protocol thing...
                        if ((dirseed.StartsWith("http:")) || (dirseed.StartsWith("ftp:")))
                        {
                            // URLs are not probed on disk. The text before the first "/" found
                            // from index 4 on, with slashes removed, goes to
                            // NetUtils.ValidateHost, and the URL is kept only if that check
                            // passes. Otherwise, or when there is no such slash, dirseed is
                            // emptied. The final File.Exists test then returns the seed unless the
                            // URL text itself names a file.
                            String dirserver = string.Empty;

                            indpos = dirseed.IndexOf("/", 4);
                            if (indpos > -1)
                            {
                                dirserver = dirseed.Substring(0, indpos);
                                dirserver = dirserver.Replace("/", "").Trim();
                            }

                            if (dirserver.Length > 0)
                            {
                                if (NetUtils.ValidateHost(dirserver))
                                {
                                    dirseed = dirseed.Trim();
                                }
                                else
                                {
                                    dirseed = "";
                                }
                            }
                            else
                            {
                                dirseed = "";
                            }
                        }
                        else if (File.Exists(dirseed) == false)
                        {
                            // A name that is not an existing file is looked for in the System
                            // folder, then in the Windows folder, then through the App Paths
                            // entries in HKLM and HKCU, whose value must name an existing file.
                            // The first hit becomes the result. If nothing hits and the text has
                            // no ".exe", one is appended, so "notepad" becomes "notepad.exe",
                            // which the final test can only find relative to the current
                            // directory.
                            if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\" + dirseed))
                            {
                                if (!File.Exists(GetWindowsInstallationDir() + @"\" + dirseed))
                                {
                                    if (!File.Exists(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + dirseed, "")))
                                    {
                                        if (!File.Exists(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + dirseed, "")))
                                        {
                                            if (dirseed.IndexOf(".exe") < 0)
                                            {
                                                dirseed += ".exe";
                                            }
                                        }
                                        else
                                        {
                                            dirseed = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + dirseed, "");
                                        }
                                    }
                                    else
                                    {
                                        dirseed = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + dirseed, "");
                                    }
                                }
                                else
                                {
                                    dirseed = GetWindowsInstallationDir() + @"\" + dirseed;
                                }
                            }
                            else
                            {
                                dirseed = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\" + dirseed;
                            }
                        }
                    }
                }

                // Text such as "c:\x\a.dll,Entry" is passed whole to GetLongPath, which returns it
                // unchanged unless the whole string names an existing file.
                if (dirseed.IndexOf(".dll,") > 0)
                {
                    dirseed = GetLongPath(dirseed);
                }

                // The exit rule: whatever was built is returned only if it names an existing file.
                // Otherwise the seed comes back as the caller passed it, in its original case,
                // minus any cut-off short path tail.
                if (File.Exists(dirseed) == false)
                {
                    dirseed = seed;
                }
            }
            catch
            {
                // Any exception also falls back to the seed.
                dirseed = seed;
            }

            return dirseed;
        }

        /// <summary>
        /// Splits a command line into the executable path and its argument text. foundpath is the
        /// text up to the first ".exe" (all of it when there is none), through GetCanonicalDirectory.
        /// foundcommandstring stays "" when no ".exe" is found after index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetPathFromCommandString(String fullcommandstring, out string foundpath, out string foundcommandstring)
        {
            // For null, GetCanonicalDirectory gives "" and the lowercasing below throws, which is
            // logged, so both outputs end as "".
            foundpath = GetCanonicalDirectory(fullcommandstring, true, true);
            foundcommandstring = "";

            try
            {
                // The command is what follows the switch prefix.
                if (fullcommandstring.ToLower().StartsWith("/d /c"))
                {
                    // Both switch forms are matched in any letter case. cmd.exe is resolved by
                    // GetCanonicalDirectory's System folder probe. For example, "/c dir" gives the
                    // command text "dir".
                    foundpath = GetCanonicalDirectory(@"cmd.exe", true, true);
                    foundcommandstring = fullcommandstring.Substring(5, fullcommandstring.Length - 5).Trim();
                }
                else if (fullcommandstring.ToLower().StartsWith("/c "))
                {
                    foundpath = GetCanonicalDirectory(@"cmd.exe", true, true);
                    foundcommandstring = fullcommandstring.Substring(3, fullcommandstring.Length - 3).Trim();
                }
                else
                {
                    // The first ".exe", in any case, ends the path. For "\"c:\p\a.exe\" -x" the
                    // index is 7, plus 4 gives 11, so the path text is "\"c:\p\a.exe"
                    // (canonicalization removes the quote). The rest, "\" -x", is trimmed and
                    // loses its leading quote, giving "-x".
                    int indpos = fullcommandstring.ToLower().IndexOf(".exe");
                    if (indpos > 0)
                    {
                        indpos += 4;
                        foundpath = GetCanonicalDirectory(fullcommandstring.Substring(0, indpos), true, true);
                        String arguments = fullcommandstring.Substring(indpos, fullcommandstring.Length - indpos);
                        if (arguments.Length > 0)
                        {
                            arguments = arguments.Trim();
                            if (arguments.StartsWith("\""))
                            {
                                arguments = arguments.Substring(1, arguments.Length - 1);
                            }
                            arguments = arguments.Trim();
                            foundcommandstring = arguments;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Outputs keep whatever they were assigned before the exception.
                Program.LogError(Program.APPTITLE, "Unable to get command from command string.", "fullcommandstring", err);
            }
        }

        /// <summary>
        /// Extracts a path from text that carries a "short path:" marker. The text is lowercased,
        /// stripped of quotes and expanded. Strings under five characters, or without the marker,
        /// come back exactly as passed, in their original case. When the marker with its trailing
        /// space is present, it is removed and the text up to the first space is canonicalized. For
        /// example, "short path: c:\a~1\b.exe c:\long dir\b.exe" gives "c:\a~1\b.exe" or the file
        /// it resolves to. With no space left, the lowercased text minus the marker is returned;
        /// exceptions return the input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetRidOfShortPath(String detect)
        {
            String dirseed = string.Empty;
            int indpos = 0;

            try
            {
                dirseed = detect.ToLower();
                dirseed = dirseed.Replace("'", "");
                dirseed = dirseed.Replace("\"", "");
                dirseed = Environment.ExpandEnvironmentVariables(dirseed);

                if (dirseed.Length < 5)
                {
                    return detect;
                }

                if (dirseed.IndexOf("short path") == -1)
                {
                    return detect;
                }

                if (dirseed.IndexOf("short path:") > -1)
                {
                    dirseed = dirseed.Replace("short path: ", "");
                    indpos = dirseed.IndexOf(" ");

                    if (indpos > 0)
                    {
                        dirseed = dirseed.Substring(0, indpos);
                        dirseed = GetCanonicalDirectory(dirseed, true, true);
                    }
                }
            }
            catch
            {
                dirseed = detect;
            }

            return dirseed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetContainerType(String detect)
        {
            try
            {
                detect = detect.ToUpper();

                if (detect.IndexOf(".ZIP") > -1)
                {
                    // The label goes through GetCanonicalDirectory with asIsFormat true, which
                    // keeps that call from coming back here. The label names no file, so the label
                    // itself is returned, and a match never yields "".
                    return GetCanonicalDirectory(@"Compressed File or Directory", true, true);
                }

                if (detect.IndexOf(".CAB") > -1)
                {
                    return GetCanonicalDirectory(@"Compressed Cab File or Directory", true, true);
                }

                if (detect.IndexOf(".LNK") > -1)
                {
                    return GetCanonicalDirectory(@"Shortcut File", true, true);
                }

                if (detect.Trim().StartsWith("HTTP://"))
                {
                    return GetCanonicalDirectory(@"http link or filter", true, true);
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Works on a lowercased copy and narrows it in three passes of the same shape. Each pass
        /// locates a start marker, then either keeps the text from a later marker onward, or keeps
        /// only the trimmed text between a start position and the next end marker. Each pass works
        /// on the output of the one before, so their order matters. Any exception returns the input
        /// in its original case; otherwise the result is lowercase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ExtractPathFromContainer(String detect)
        {
            String sscan = detect.ToLower();
            int j = 0;
            int k = 0;
            int m = 0;

            try
            {
                if ((sscan.IndexOf("") > -1) || (sscan.StartsWith("")) || (sscan.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.System) + "")))
                {
                    m = sscan.IndexOf("");
                    // Unlike the later passes, this test looks in the original-case input, while
                    // the positions it then uses come from the lowercased copy.
                    if (detect.IndexOf("", m) > -1)
                    {
                        j = sscan.IndexOf("", m);
                        sscan = sscan.Substring(j);
                    }
                    else
                    {
                        // j is one past the marker, and j > 1 requires the marker to start at
                        // index 1 or later. k is the next end marker searched from j + 1, and the
                        // slice between them is kept only when k lies after j.
                        j = sscan.IndexOf("", m) + 1;
                        if (j > 1)
                        {
                            k = sscan.IndexOf("", j + 1);
                            if (k > j)
                            {
                                sscan = sscan.Substring(j, k - j);
                                sscan = sscan.Trim();
                            }
                        }
                    }
                }

                if (sscan.IndexOf("") > -1)
                {
                    m = sscan.IndexOf("");
                    if (sscan.IndexOf("", m) > -1)
                    {
                        j = sscan.IndexOf("", m);
                        sscan = sscan.Substring(j);
                    }
                    else
                    {
                        j = sscan.IndexOf("", m) + 1;
                        if (j > 1)
                        {
                            k = sscan.IndexOf("", j + 1);
                            if (k > j)
                            {
                                sscan = sscan.Substring(j, k - j);
                                sscan = sscan.Trim();
                            }
                        }
                    }
                }

                if (sscan.IndexOf("") > -1)
                {
                    m = sscan.IndexOf("");
                    if (sscan.IndexOf("", m) > -1)
                    {
                        j = sscan.IndexOf("", m);
                        sscan = sscan.Substring(j);
                    }
                    else
                    {
                        j = sscan.IndexOf("", m) + 1;
                        if (j > 1)
                        {
                            k = sscan.IndexOf("", j + 1);
                            if (k > j)
                            {
                                sscan = sscan.Substring(j, k - j);
                                sscan = sscan.Trim();
                            }
                        }
                    }
                }
            }
            catch
            {
                sscan = detect;
            }

            return sscan;
        }

        /// <summary>
        /// Looks for an existing file named inside an add-on manifest. Input matching the suffix
        /// tested first is returned untouched. The manifest is read whole as text, and candidate
        /// paths are taken in order from the update URL, icon URL, download URL, name, a second
        /// download URL form and registry location entries. Each candidate is canonicalized and
        /// returned as soon as it names an existing file. A missing manifest gives "" and an
        /// exception gives the input. If nothing matches, a last candidate naming a directory or
        /// another .xpi gives "". With searchDisk, GetXPIFilePath is tried; without it, the last
        /// candidate is returned even if no such file exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetDirFromXPI(String xpifile, bool searchDisk)
        {
            if (xpifile.ToLower().EndsWith(""))
            {
                return xpifile;
            }

            String sscan = string.Empty;
            String detect = string.Empty;
            int j = 0;
            int m = 0;

            try
            {
                if (File.Exists(xpifile))
                {
                    FileInfo fi = new FileInfo(xpifile);
                    FileStream fs = fi.OpenRead();
                    StreamReader sr = new StreamReader(fs);
                    sscan = sr.ReadToEnd();
                    fs.Close();
                    fs.Dispose();
                    sr.Close();
                    sr.Dispose();

                    if (sscan.Contains(""))
                    {
                        return "";
                    }

                    // Each tag block slices from the tag's search position to its closing tag and
                    // canonicalizes the slice with showZeroByteFiles true, so the nested call
                    // never re-enters this manifest lookup.
                    j = sscan.IndexOf("<updateurl>", 0, System.StringComparison.OrdinalIgnoreCase) + 1;
                    if (j > 1)
                    {
                        m = sscan.IndexOf("</updateurl>", j + 1);
                        if (m > j)
                        {
                            detect = sscan.Substring(j, m - j);
                            if (detect.Length > 4)
                            {
                                detect = GetCanonicalDirectory(detect, true);

                                if (File.Exists(detect))
                                {
                                    return detect;
                                }
                            }
                        }
                    }

                    // The later blocks are reached only while no existing file has been found.
                    // detect carries the previous candidate between them.
                    if (!File.Exists(detect))
                    {
                        j = sscan.IndexOf("<iconurl>", 0, System.StringComparison.OrdinalIgnoreCase);
                        if (j > 1)
                        {
                            m = sscan.IndexOf("</iconurl>", j + 1);
                            if (m > j)
                            {
                                detect = sscan.Substring(j, m - j);
                                detect = detect.Replace("chrome://", GetWindowsInstallationDir());
                                if (detect.Length > 4)
                                {
                                    detect = GetCanonicalDirectory(detect, true);
                                    if (File.Exists(detect))
                                    {
                                        return detect;
                                    }
                                }
                            }
                        }
                    }

                    if (!File.Exists(detect))
                    {
                        j = sscan.IndexOf("<downloadurl>", 0, System.StringComparison.OrdinalIgnoreCase) + 1;
                        if (j > 1)
                        {
                            m = sscan.IndexOf("</downloadurl>", j + 3);
                            if (m > j)
                            {
                                detect = sscan.Substring(j, m - j);
                                detect = detect.Replace("<downloadurl>", @"%temp%");
                                if (detect.Length > 4)
                                {
                                    detect = GetCanonicalDirectory(detect, true);
                                    if (File.Exists(detect))
                                    {
                                        return detect;
                                    }
                                }
                            }
                        }
                    }

                    if (!File.Exists(detect))
                    {
                        // The opening "<name>" tag stays in the slice and is then replaced by the
                        // Program Files folder text. The second download URL block below does the
                        // same with the Windows folder text.
                        j = sscan.IndexOf("<name>", 0, System.StringComparison.OrdinalIgnoreCase);
                        if (j > 1)
                        {
                            m = sscan.IndexOf("</name>", j + 1);
                            if (m > j)
                            {
                                detect = sscan.Substring(j, m - j);
                                detect = detect.Replace("<name>", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                                if (detect.Length > 4)
                                {
                                    detect = GetCanonicalDirectory(detect, true);
                                    if (File.Exists(detect))
                                    {
                                        return detect;
                                    }
                                }
                            }
                        }
                    }

                    if (!File.Exists(detect))
                    {
                        j = sscan.IndexOf("<downloadurl>", 0, System.StringComparison.OrdinalIgnoreCase);
                        if (j > 1)
                        {
                            m = sscan.IndexOf("</downloadurl>", j + 1);

                            if (m > j)
                            {
                                detect = sscan.Substring(j, m - j);
                                detect = detect.Replace("<downloadurl>", GetWindowsInstallationDir());
                                if (detect.Length > 4)
                                {
                                    detect = GetCanonicalDirectory(detect, true);
                                    if (File.Exists(detect))
                                    {
                                        return detect;
                                    }
                                }
                            }
                        }
                    }

                    if (!File.Exists(detect))
                    {
                        // Every " I" (a space, then a capital I) is removed before the registry
                        // location search. That search takes the first RegistryLocation element,
                        // ignoring case and spanning line breaks. Its value goes through
                        // GetCanonicalDirectory with the default flags, so container and manifest
                        // steps are enabled in that call.
                        sscan = sscan.Replace(" I", "");
                        if (sscan.Length > 0)
                        {
                            Match matchsvr = Regex.Match(sscan, "<RegistryLocation>(?<loc>.*?)</RegistryLocation>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                            if ((matchsvr.Success) && (matchsvr.Groups["loc"] != null))
                            {
                                detect = matchsvr.Groups["loc"].Value;
                                if (detect.Length > 0)
                                {
                                    detect = GetCanonicalDirectory(detect);
                                }
                                if (File.Exists(detect))
                                {
                                    return detect;
                                }
                            }
                        }
                    }

                    if (!File.Exists(detect))
                    {
                        if ((detect.Length > 0) && (!File.Exists(detect)) && (Directory.Exists(detect)))
                        {
                            return "";
                        }
                        else if (detect.EndsWith(".xpi", System.StringComparison.OrdinalIgnoreCase))
                        {
                            return "";
                        }
                        else if (searchDisk)
                        {
                            detect = GetXPIFilePath(xpifile);
                        }
                    }
                }
            }
            catch
            {
                detect = xpifile;
            }

            return detect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXPIFilePath(string detect)
        {
            String dirseed = "";

            if (!detect.EndsWith(@"i\uninst\uninstall.log", System.StringComparison.OrdinalIgnoreCase))
            {
                return "";
            }

            try
            {
                string drive = string.Empty;
                string root = string.Empty;

                FileInfo fi = new FileInfo(detect);

                drive = detect.Substring(0, 2);

                root = fi.Name.ToLower().Replace("uninstall.log", "");
                fi = null;

                String wqldrive = drive.Replace("\\", "\\\\").Replace("'", "\\'");
                String wqlroot = root.Replace("\\", "\\\\").Replace("'", "\\'");

                ManagementObjectSearcher searcher = new ManagementObjectSearcher("",
                    "SELECT LongName FROM Win32_Directory WHERE (Drive='" + wqldrive + "' AND Name LIKE '%\\\\" + wqlroot + "')"
                    );

                searcher.Options.Timeout = new TimeSpan(0, 0, 5);
                foreach (ManagementObject d in searcher.Get())
                {
                    dirseed = d["LongName"].ToString();
                    break;
                }
                searcher.Dispose();
                searcher = null;
            }
            catch
            {
            }

            return dirseed;
        }

        /// <summary>
        /// Checks the image header within the first 1024 bytes: two fixed bytes at the start, a
        /// zero upper half of the 32-bit header offset stored at 0x3C, a 16-bit offset of at most
        /// 1000, and two fixed bytes at that offset. Bytes a short file did not supply stay zero
        /// and are tested as zeros. A missing or unreadable file gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPEFormat(string file)
        {
            bool isPE = false;
            try
            {
                FileStream fs = File.OpenRead(file);
                byte[] peY = new byte[1024];
                fs.Read(peY, 0, 1024);
                fs.Close();
                fs = null;

                if (peY[0] != 77)
                {
                    isPE = false;
                }
                else if (peY[1] != 90)
                {
                    isPE = false;
                }
                else if (peY[0x003E] != 0x00)
                {
                    isPE = false;
                }
                else if (peY[0x003f] != 0x00)
                {
                    isPE = false;
                }
                else
                {
                    // The offset is little-endian. For example, 0x3C = 0x80 and 0x3D = 0x00 give
                    // 128. The limit of 1000 keeps peOffset + 1 inside the 1024-byte buffer.
                    int peOffset = peY[0x3c] + (peY[0x3d] << 8);

                    if (peOffset > 1000)
                    {
                        isPE = false;
                    }
                    else if (peY[peOffset] != 0x50)
                    {
                        isPE = false;
                    }
                    else if (peY[peOffset + 1] != 0x45)
                    {
                        isPE = false;
                    }
                    else
                    {
                        isPE = true;
                    }
                }
                peY = null;
                return isPE;
            }
            catch
            {
            }
            return isPE;
        }

        /// <summary>
        /// Always returns exactly size bytes: as many as one read gives from the start of the file,
        /// with the rest zero. A missing or short file therefore yields a partly or fully zero
        /// array rather than an error. A negative size throws from the allocation, which is outside
        /// the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetSignatureForFile(string file, int size)
        {
            byte[] buffer = new byte[size];

            try
            {
                FileStream fs = File.OpenRead(file);
                fs.Read(buffer, 0, size);
                fs.Close();
                fs = null;
            }
            catch
            {
            }
            return buffer;
        }

        /// <summary>
        /// Returns true when any of the four header tests matches, tried in the order cab, package,
        /// OLE, rar. Other headers and unreadable files give false. The buffer is always 1024
        /// bytes, so the tests never index past it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsOfficeDoc(string file)
        {
            bool isdoc = false;
            try
            {
                FileStream fs = File.OpenRead(file);
                byte[] buffer = new byte[1024];
                fs.Read(buffer, 0, 1024);
                fs.Close();
                fs = null;

                if (TestBufferCab(buffer) == true)
                {
                    return true;
                }

                if (TestBufferPackage(buffer) == true)
                {
                    return true;
                }

                if (TestBufferOle(buffer) == true)
                {
                    return true;
                }

                if (TestBufferRar(buffer) == true)
                {
                    return true;
                }

                buffer = null;
            }
            catch
            {
            }
            return isdoc;
        }

        /// <summary>
        /// Compares the first four bytes with one fixed signature. There is no length guard, so a
        /// buffer shorter than four bytes throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TestBufferCab(byte[] buff)
        {
            if (buff[0x0000] == 0x4D)
            {
                if (buff[0x0001] == 0x53)
                {
                    if (buff[0x0002] == 0x43)
                    {
                        if (buff[0x0003] == 0x46)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts any of three four-byte signatures that share their first two bytes and differ
        /// only in the third and fourth. A buffer shorter than four bytes throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TestBufferPackage(byte[] buff)
        {
            if (buff[0x0000] == 0x50)
            {
                if (buff[0x0001] == 0x4B)
                {
                    if (buff[0x0002] == 0x30)
                    {
                        if (buff[0x0003] == 0x30)
                        {
                            return true;
                        }
                    }
                }
            }

            if (buff[0x0000] == 0x50)
            {
                if (buff[0x0001] == 0x4B)
                {
                    if (buff[0x0002] == 0x03)
                    {
                        if (buff[0x0003] == 0x04)
                        {
                            return true;
                        }
                    }
                }
            }

            if (buff[0x0000] == 0x50)
            {
                if (buff[0x0001] == 0x4B)
                {
                    if (buff[0x0002] == 0x05)
                    {
                        if (buff[0x0003] == 0x06)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the first six bytes against a fixed signature. A buffer shorter than six bytes
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TestBufferOle(byte[] buff)
        {
            if (buff[0x0000] == 0xD0)
            {
                if (buff[0x0001] == 0xCF)
                {
                    if (buff[0x0002] == 0x11)
                    {
                        if (buff[0x0003] == 0xE0)
                        {
                            if (buff[0x0004] == 0xA1)
                            {
                                if (buff[0x0005] == 0xB1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the first four bytes against a fixed signature. A buffer shorter than four bytes
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TestBufferRar(byte[] buff)
        {
            if (buff[0x0000] == 0x52)
            {
                if (buff[0x0001] == 0x61)
                {
                    if (buff[0x0002] == 0x72)
                    {
                        if (buff[0x0003] == 0x21)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive test of the name's ending against fifteen fixed extensions. The text
        /// need not name a real file, and null gives false through the catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsOfficeDocFileExt(string file)
        {
            bool isdoc = false;
            try
            {
                file = file.ToLower();
                if (file.EndsWith(".ade") || file.EndsWith(".adp") || file.EndsWith(".bas") || file.EndsWith(".dic") || file.EndsWith(".doc") || file.EndsWith(".dot") || file.EndsWith(".mda") || file.EndsWith(".mdb") || file.EndsWith(".mde") || file.EndsWith(".pot") || file.EndsWith(".rtf") || file.EndsWith(".xla") || file.EndsWith(".xlc") || file.EndsWith(".xlt") || file.EndsWith(".xlw"))
                {
                    isdoc = true;
                }
            }
            catch
            {
            }
            return isdoc;
        }

        /// <summary>
        /// Reports whether the image's data directory has a non-zero address in entry 14. It
        /// follows the offset at 0x3C, skips the 4-byte signature and the 20-byte COFF header,
        /// reads the optional header's 2-byte magic, then jumps ADD bytes further to the directory.
        /// A missing, short or non-image file throws inside the try and gives false, with the
        /// stream disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDotNetAssembly(String detect)
        {
            bool bcode = false;
            uint dw;
            UInt16 w;
            uint[] dataDir = new uint[16];
            uint[] sizeOfData = new uint[16];
            Stream str = null;
            try
            {
                str = new FileStream(detect, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(str);

                str.Position = 0x003c;  // seek 0x003c
                dw = br.ReadUInt32();   // read 4 byte as e_lfanew
                str.Position = dw;  // goto e_lfanew

                //COFF File Header
                br.ReadUInt32();    //image file signature
                br.ReadUInt16();    //machine
                br.ReadUInt16();    //number of section
                br.ReadUInt32();    //time date stamp
                br.ReadUInt32();    //pointer to symbol table
                br.ReadUInt32();    //number of symbols
                br.ReadUInt16();    //size of optional header
                br.ReadUInt16();    //charactierstics

                //Optional Header (the 2-byte magic is read below, so ADD is counted from after it)
                int ADD = 0x005E;

                // Magic 0x20B selects the wider optional header, whose directory starts 16 bytes
                // further on (0x6E instead of 0x5E).
                if (br.ReadUInt16() == 0x20B)
                {
                    ADD = 0x006E;
                }

                //data directory
                w = Convert.ToUInt16(Convert.ToUInt16(str.Position) + ADD);
                // The 16-bit conversion that computed w throws OverflowException once the position
                // passes 65535, so an image whose header lies that far into the file reports
                // false.
                str.Position = w;

                // Fifteen of the sixteen entries are read, each an address followed by a size.
                // Entry 14 is the last one read and the only one tested; its size is ignored.
                for (int i = 0; i < 15; i++)
                {
                    dataDir[i] = br.ReadUInt32();
                    sizeOfData[i] = br.ReadUInt32();
                }

                if (dataDir[14] == 0)
                {
                    bcode = false;
                }
                else
                {
                    bcode = true;
                }

                br.Close();
                br = null;

                str.Flush();
                str.Close();
                str.Dispose();
                str = null;

                return bcode;
            }
            catch
            {
                str?.Dispose();
            }

            return bcode;
        }

        /// <summary>
        /// Unregisters the assembly through System.EnterpriseServices.Internal.Publish. Every
        /// exception is swallowed and retval never changes, so the result is true whether or not
        /// the call worked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QuietlyUnRegisterInProcessObject(string file)
        {
            bool retval = true;

            try
            {
                Publish es = new Publish();
                es.UnRegisterAssembly(file);
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Registers the assembly through Publish. The result is true regardless of the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QuietlyRegisterInProcessObject(string file)
        {
            bool retval = true;

            try
            {
                Publish es = new Publish();
                es.RegisterAssembly(file);
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Installs the file into the global assembly cache through Publish. The result is true
        /// regardless of the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QuietlyRegisterToGlobalAssemblyCache(string file)
        {
            bool retval = true;

            try
            {
                Publish es = new Publish();
                es.GacInstall(file);
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Removes the file from the global assembly cache through Publish. The result is true
        /// regardless of the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool QuietlyUnRegisterFromGlobalAssemblyCache(string file)
        {
            bool retval = true;

            try
            {
                Publish es = new Publish();
                es.GacRemove(file);
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Case-insensitive substring test against five fixed path fragments; any match gives true.
        /// There is no try, so a null argument throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShouldNeverUnRegister(string detect)
        {
            bool retval = false;

            if ((detect.ToLower().IndexOf(@"microsoft shared\dw\dw20.dll") > -1) || (detect.ToLower().IndexOf(@"microsoft shared\dw") > -1) || (detect.ToLower().IndexOf(@"program files\common files\system\ado") > -1) || (detect.ToLower().IndexOf(@"program files\common files\system\ole db") > -1) || (detect.ToLower().IndexOf(@"microsoft shared\datamanagement\dataaccess\msdasql.dll") > -1))
            {
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// Opening for append with write access fails while another process holds a
        /// conflicting lock. Any other failure, such as access denied, is also reported as locked.
        /// A missing file is reported as not locked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFileLocked(string file)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return false;
                }

                // FileShare.ReadWrite lets the open succeed alongside other readers and writers,
                // so only an exclusive or conflicting lock makes it fail. Append mode leaves the
                // content untouched.
                using (System.IO.FileStream fs = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    fs.Close();
                }
            }
            catch
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to open an existing file with the requested access. This FileStream constructor
        /// shares read only, so the open also fails while another handle has the file open for
        /// writing. A missing file, a conflicting handle and a denied request all give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DoesFileHaveAccess(string file, System.IO.FileAccess accesstype)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return false;
                }

                using (FileStream fs = new FileStream(file, FileMode.Open, accesstype))
                {
                    fs.Close();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes the file with MD5 and returns 32 lowercase hex digits without dashes, so
        /// "D4-1D-8C..." becomes "d41d8c...". A missing file gives "" at once, and access denied
        /// ends the attempts. When retry is true, other errors such as a sharing violation are
        /// retried up to four times with a 500 ms pause after each failure, about 2 s in all; when
        /// retry is false, they end the attempts. After failures the result is "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMD5HashFromFile(string fileName, bool retry)
        {
            string hashresult = "";

            try
            {
                int maxretries = 4;
                int i = 0;

                while (i < maxretries)
                {
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                            using (FileStream file = System.IO.File.OpenRead(fileName))
                            {
                                byte[] md5hash = md5.ComputeHash(file);
                                hashresult = BitConverter.ToString(md5hash);
                                hashresult = hashresult.Replace("-", "");
                                hashresult = hashresult.ToLower();
                                file.Close();
                            }

                            md5.Clear();
                            md5 = null;
                            break;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        // Setting i past maxretries is how both non-retry paths leave the loop;
                        // the hash stays "".
                        i = maxretries + 1;
                    }
                    catch
                    {
                        if (retry == true)
                        {
                            System.Threading.Thread.Sleep(500);
                            i++;
                        }
                        else
                        {
                            i = maxretries + 1;
                        }
                    }
                }
            }
            catch
            {
            }

            return hashresult;
        }

        /// <summary>
        /// MD5 with retries enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetQMD5HashFromFile(string fileName)
        {
            return GetMD5HashFromFile(fileName, true);
        }

        /// <summary>
        /// True when the file's MD5 equals the given hash, in either case. A missing file never
        /// matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DoesFileHashMatch(string filePath, string fileHash, bool retry)
        {
            string hash = GetMD5HashFromFile(filePath, retry);
            return hash.Length > 0 && string.Equals(hash, fileHash, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// SHA-1 with retries enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA1HashFromFile(string fileName)
        {
            return GetSHA1HashFromFile(fileName, true);
        }

        /// <summary>
        /// Uses the same retry loop and output format as GetMD5HashFromFile with SHA-1. A
        /// successful result is 40 lowercase hex digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA1HashFromFile(string fileName, bool retry)
        {
            string hashresult = "";

            try
            {
                int maxretries = 4;
                int i = 0;

                while (i < maxretries)
                {
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

                            using (FileStream file = System.IO.File.OpenRead(fileName))
                            {
                                byte[] sha1hash = sha1.ComputeHash(file);
                                hashresult = BitConverter.ToString(sha1hash);
                                hashresult = hashresult.Replace("-", "");
                                hashresult = hashresult.ToLower();
                                file.Close();
                            }

                            sha1.Clear();
                            sha1 = null;
                            break;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        i = maxretries + 1;
                    }
                    catch
                    {
                        if (retry == true)
                        {
                            System.Threading.Thread.Sleep(500);
                            i++;
                        }
                        else
                        {
                            i = maxretries + 1;
                        }
                    }
                }
            }
            catch
            {
            }

            return hashresult;
        }

        /// <summary>
        /// SHA-256 with retries enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA256HashFromFile(string fileName)
        {
            return GetSHA256HashFromFile(fileName, true);
        }

        /// <summary>
        /// Uses the same retry loop and output format as GetMD5HashFromFile with SHA-256. A
        /// successful result is 64 lowercase hex digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA256HashFromFile(string fileName, bool retry)
        {
            string hashresult = "";

            try
            {
                int maxretries = 4;
                int i = 0;

                while (i < maxretries)
                {
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();

                            using (FileStream file = System.IO.File.OpenRead(fileName))
                            {
                                byte[] sha256hash = sha256.ComputeHash(file);
                                hashresult = BitConverter.ToString(sha256hash);
                                hashresult = hashresult.Replace("-", "");
                                hashresult = hashresult.ToLower();
                                file.Close();
                                sha256hash = null;
                            }

                            break;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        i = maxretries + 1;
                    }
                    catch
                    {
                        if (retry == true)
                        {
                            System.Threading.Thread.Sleep(500);
                            i++;
                        }
                        else
                        {
                            i = maxretries + 1;
                        }
                    }
                }
            }
            catch
            {
            }

            return hashresult;
        }

        /// <summary>
        /// SHA-512 with retries enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA512HashFromFile(string fileName)
        {
            return GetSHA512HashFromFile(fileName, true);
        }

        /// <summary>
        /// Uses the same retry loop and output format as GetMD5HashFromFile with SHA-512. A
        /// successful result is 128 lowercase hex digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSHA512HashFromFile(string fileName, bool retry)
        {
            string hashresult = "";

            try
            {
                int maxretries = 4;
                int i = 0;

                while (i < maxretries)
                {
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            SHA512CryptoServiceProvider sha512 = new SHA512CryptoServiceProvider();

                            using (FileStream file = System.IO.File.OpenRead(fileName))
                            {
                                byte[] sha512hash = sha512.ComputeHash(file);
                                hashresult = BitConverter.ToString(sha512hash);
                                hashresult = hashresult.Replace("-", "");
                                hashresult = hashresult.ToLower();
                                file.Close();
                                sha512hash = null;
                            }

                            break;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        i = maxretries + 1;
                    }
                    catch
                    {
                        if (retry == true)
                        {
                            System.Threading.Thread.Sleep(500);
                            i++;
                        }
                        else
                        {
                            i = maxretries + 1;
                        }
                    }
                }
            }
            catch
            {
            }

            return hashresult;
        }

        /// <summary>
        /// Reads the whole file into an array sized from the file's current length. When the array
        /// fills, one more byte is read. At end of file the full array is returned as is; otherwise
        /// the array doubles and reading goes on, so a file that grew meanwhile is read to its new
        /// end. For example, a 10-byte file fills the array, the extra read returns -1, and the 10
        /// bytes come back. An empty file and any failure both give an empty array, so the two
        /// cannot be told apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ReadAllBytesFromFile(string file)
        {
            try
            {
                Stream stream = File.Open(file, FileMode.Open, FileAccess.Read);
                // Preallocate the space needed for the stream
                long bufferlen = stream.Length;
                byte[] retval = new byte[bufferlen];

                int bytesRead = 0;
                int readtotal = 0;

                // Read all of it efficiently, in a loop, without
                //  wasting space.
                while ((bytesRead = stream.Read(retval, readtotal, retval.Length - readtotal)) > 0)
                {
                    readtotal += bytesRead;
                    if (readtotal == retval.Length)
                    {
                        long NextByte = stream.ReadByte();
                        if (NextByte == -1)
                        {
                            // The array is exactly full here, so no trimming is needed.
                            stream.Close();
                            return retval;
                        }

                        byte[] temp = new byte[retval.Length * 2];
                        Array.Copy(retval, temp, retval.Length);
                        temp[readtotal] = (byte)NextByte;
                        retval = temp;
                        readtotal++;
                    }
                }

                // Reached when a read returns 0 before the array is full, for example after a
                // doubling or when the file shrank. The copy drops the unused tail.
                byte[] resize = new byte[readtotal];
                Array.Copy(retval, resize, readtotal);

                stream.Close();

                return resize;
            }
            catch
            {
                return new byte[] { };
            }
        }

        /// <summary>
        /// Appends the bytes one at a time through the stream's buffer, creating the file if
        /// needed. A null array or an I/O error is swallowed and may leave the file partly written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AppendAllBytesToFile(string file, byte[] bytes)
        {
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Append, FileAccess.Write))
                {
                    foreach (byte b in bytes)
                    {
                        fs.WriteByte(b);
                    }
                    fs.Flush();
                    fs.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps File.Copy so that any exception returns false. With Override false, an existing
        /// destination is one such failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyFileTo(String CurFile, String NewFile, Boolean Override)
        {
            try
            {
                File.Copy(CurFile, NewFile, Override);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes a file now if it can, returning true only when the file is gone or never
        /// existed. Attributes are reset first so that a read-only file can be deleted. When
        /// deleteafterreboot is false and the file has an image header, up to two more attempts
        /// follow: one after ProcessesUtils.KillProcessesUsingThisFile, and one after killing each
        /// process GetProcessUsingFile lists other than this one, when any are listed. Failing
        /// that, or straight away when deleteafterreboot is true, the file is registered with
        /// MoveFileEx and a null target for deletion at the next restart, and the method still
        /// returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool deleteFileHard(String file, bool deleteafterreboot)
        {
            if (!DoesFileExist(file))
            {
                return true;
            }

            try
            {
                bool tryagain = false;
                bool trykillingprocesses = false;

                try
                {
                    // ok we need to reset any attributes first...
                    File.SetAttributes(file, FileAttributes.Normal);
                }
                catch
                {
                }

            // Target of the retry jumps. The trykillingprocesses and tryagain flags let each kill
            // step run at most once, so the delete is attempted at most three times.
            StartOfDelete:

                try
                {
                    // actually do the deleting...
                    File.Delete(file);

                    if (!File.Exists(file))
                    {
                        return true;
                    }
                }
                catch
                {
                }

                // if we didn't pass this parameter it will always
                // force the deletion of the file, even if it's not
                // safe, so we should do a little more double checking
                if (deleteafterreboot == false)
                {
                    bool IsPE = false;

                    IsPE = IsPEFormat(file);

                    // if this is an executable it might be in use somewhere that
                    // we can kill off for awhile
                    if (trykillingprocesses == false)
                    {
                        trykillingprocesses = true;

                        // give it a few tries
                        if (IsPE == true)
                        {
                            ProcessesUtils.KillProcessesUsingThisFile(file);
                            goto StartOfDelete;
                        }
                    }

                    // was it executable?
                    if (tryagain == false)
                    {
                        tryagain = true;

                        // give it a few tries
                        if (IsPE == true)
                        {
                            List<int> ProcList = ProcessesUtils.GetProcessUsingFile(file);

                            if (ProcList.Count > 0)
                            {
                                foreach (int pid in ProcList)
                                {
                                    if (Program.GetExecutingProcessId() != pid)
                                    {
                                        ProcessesUtils.KillProcessId(pid);
                                    }
                                }
                                goto StartOfDelete;
                            }
                        }
                    }
                }

                // ok we couldn't delete it in any way, so we have
                // to schedule this for removal after reboot...
                if (NativeMethods.MoveFileEx(file, null, NativeMethods.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT))
                {
                    return false;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Measures byte entropy and reports the file as encrypted at 7.8 bits per byte or more, on
        /// a scale from 0 to 8; enctype then holds "encrypted: " plus the value. GetEntropy seeks
        /// back to position 0 and reads the whole file, so the result covers every byte. Any
        /// failure gives false with enctype "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFileEncrypted(string file, out string enctype, out double calcentropy)
        {
            bool retval = false;
            enctype = "";
            calcentropy = 0.0;

            try
            {
                using (Stream filestream = File.Open(file, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(filestream))
                    {
                        reader.ReadBytes(64);
                        calcentropy = GetEntropy(reader);
                        if (calcentropy >= 7.8)
                        {
                            enctype = "encrypted: " + calcentropy.ToString();
                            retval = true;
                        }
                        reader.Close();
                    }
                    filestream.Close();
                }
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Shannon entropy of the whole underlying stream in bits per byte: the sum over byte
        /// values of p × log2(1/p), where p is that value's share of all bytes. One repeated byte
        /// gives 0, two values in equal parts give 1, and all 256 values equally often give 8. An
        /// empty stream gives 0. The whole stream is loaded into memory; a failure while reading
        /// gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetEntropy(BinaryReader reader)
        {
            double entropy = 0.0;

            try
            {
                long len = reader.BaseStream.Length;
                byte[] __bytes = new byte[len];
                reader.BaseStream.Position = 0;
                reader.BaseStream.Read(__bytes, 0, (int)len);

                long[] __c = new long[256];
                for (int i = 0; i < __bytes.Length; i++)
                {
                    __c[__bytes[i]]++;
                }

                long __sum = 0;

                for (int i = 0; i < __c.Length; i++)
                {
                    __sum += __c[i];
                }

                double __Ln2 = Math.Log(2);

                for (int i = 0; i < __c.Length; i++)
                {
                    if (__c[i] != 0)
                    {
                        entropy += ((((double)__c[i] / (double)__sum)
                             * Math.Log((double)__sum / (double)__c[i])) / __Ln2);
                    }
                }
            }
            catch
            {
            }

            return entropy;
        }

        // nuke a folder and all it's subfolders and files
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void deleteFolderHard(String folder, bool deleteAfterReboot)
        {
            // does it exist?
            DirectoryInfo d = new DirectoryInfo(folder);
            // Renames odd names in the whole tree first, then clears the attributes of the folder
            // and of each file, deletes the files and recurses into each subfolder with
            // deleteAfterReboot true. The folder itself is removed with Directory.Delete only when
            // deleteAfterReboot is true, so a top-level call with false empties the folder,
            // subfolders included, but keeps it. There is no try, so the first failure propagates
            // and leaves the rest in place.
            if (d.Exists == false) { return; }

            // clean up all the goofy characters first
            ResetMicroSoftDirectoryOddities(folder, true);

            // ok we need to trash any file attributes first...
            d.Attributes = FileAttributes.Normal;

            FileInfo[] fi = d.GetFiles();
            foreach (FileInfo f in fi)
            {
                // clean up any file level attributes also
                f.Attributes = FileAttributes.Normal;

                // delete all files first...
                f.Delete();
            }

            String dirs;

            // recurse subdirectories
            DirectoryInfo[] di = d.GetDirectories();
            foreach (DirectoryInfo dd in di)
            {
                dirs = dd.FullName;

                // double check and make sure we're delete the short path version...
                if (FileCharsanDirectoryOddities(dirs) == true) { dirs = GetShortPath(dirs); }

                // The short name from GetShortPath is used only for this existence test; the
                // recursive call still receives the long FullName.
                if (Directory.Exists(dirs))
                {
                    dd.Attributes = FileAttributes.Normal;
                    deleteFolderHard(dd.FullName, true);
                }
            }

            if (deleteAfterReboot == true)
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Removes empty folders bottom-up: children are processed first, then this folder is
        /// re-read and deleted if it now holds no files and no subfolders. Nested calls pass true,
        /// so only the starting folder is spared when deleteAfterCheck is false. For a\b\c all
        /// empty, c goes, then b, and a stays or goes according to the flag. Exceptions propagate
        /// to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveZeroByteFolders(String folder, bool deleteAfterCheck)
        {
            // does it exist?
            DirectoryInfo d = new DirectoryInfo(folder);
            if (d.Exists == false) { return; }

            // recurse subdirectories
            DirectoryInfo[] di = d.GetDirectories();
            foreach (DirectoryInfo dd in di)
            {
                RemoveZeroByteFolders(dd.FullName, true);
            }

            // refresh this sht
            d.Refresh();

            // get the correct view on the directory contents
            di = d.GetDirectories();
            FileInfo[] fi = d.GetFiles();

            if ((deleteAfterCheck == true) && (di.Length == 0) && (fi.Length == 0))
            {
                // dangerous sometimes it slips thorugh...
                d.Attributes = FileAttributes.Normal;
                d.Delete();
            }
        }

        /// <summary>
        /// Renames files and folders whose names contain the odd characters, or that look like URLs
        /// or domains, when that changes the name. Each odd character becomes "#" followed by its
        /// two-digit hex code, for example char 160 becomes "#a0". All errors are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetMicroSoftDirectoryOddities(string folder, bool recurse)
        {
            // does it exist?
            try
            {
                DirectoryInfo d = new DirectoryInfo(folder);
                if (d.Exists == false) { return; }

                String dirs = string.Empty;
                FileSystemInfo[] fsi = d.GetFileSystemInfos();

                // Matched against each entry's full path. It allows optional leading high
                // characters, a protocol and a port, and matches lowercase letters only, since no
                // ignore-case option is given.
                Regex re = new Regex(@"(?<odd>[\x0080-\x00ff]{0,2})?(?<url>\b(?<protocol>https?|ftp|file)://)?(?<domain>([-a-z0-9&#;%_])+(\.[-a-z0-9&#;%_]+)+)(?<port>:([0-9]){1,4})?[-a-z0-9_&#;%\+\?/.=]+");

                foreach (FileSystemInfo f in fsi)
                {
                    dirs = f.FullName;

                    String changed = dirs;

                    // modify it so it's close to something we can work with...
                    if (FileCharsanDirectoryOddities(dirs) || re.IsMatch(dirs))
                    {
                        foreach (char badchar in badchars)
                        {
                            String pchar = string.Format("#{0}", Convert.ToInt32(badchar).ToString("x2"));
                            changed = changed.Replace(badchar.ToString(), pchar);
                        }

                        changed = changed.Trim();
                        // A name with nothing to replace keeps its place; only a changed name moves.
                        if (changed == dirs) { continue; }
                        String test = changed;

                        int iter = 0;
                        // A file clash gets a counter suffix, so "a#a0" becomes "a#a00", then
                        // "a#a01" and so on, until File.Exists finds no file of that name.
                        while (File.Exists(test)) { test = changed + iter++; }
                        changed = test;

                        // The \\?\ prefix on the source turns off Win32 path normalization, so a
                        // name with characters or trailing spaces that normal parsing would alter
                        // can still be opened. The destination is passed without the prefix.
                        bool res = NativeMethods.MoveFile(@"\\?\" + dirs, changed);
                    }
                }

                // recurse subdirectories
                if (recurse == true)
                {
                    // Refresh and a new listing visit subfolders under the names they were just
                    // given.
                    d.Refresh();
                    DirectoryInfo[] di = d.GetDirectories();
                    foreach (DirectoryInfo dd in di)
                    {
                        ResetMicroSoftDirectoryOddities(dd.FullName, true);
                    }
                }
            }
            catch
            {
            }
        }

        // just some simple checking here to look for the potential oddities
        // in the directory structure
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetMicroSoftDirectoryOddities(string folder)
        {
            try
            {
                // Each subfolder whose 8.3 short form differs from its name, ignoring case, is
                // renamed to that short form. Only the renamed folders are descended into.
                foreach (String dirs in Directory.GetDirectories(folder))
                {
                    String dirshort = GetShortPath(dirs);
                    if (String.Compare(dirshort, dirs, true) != 0)
                    {
                        NativeMethods.MoveFile(dirs, dirshort);
                        ResetMicroSoftDirectoryOddities(dirshort);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when the text contains any of the badchars codes; null gives false through the
        /// catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FileCharsanDirectoryOddities(string folder)
        {
            try
            {
                // look for microsoft non-breaking spaces
                foreach (char badchar in badchars)
                {
                    if (folder.IndexOf(badchar) > -1)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        // for use elsewhere...all that goofy hackery...
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetShortPath(String longpath)
        {
            // GetShortPathName needs the path to exist. When it fails it returns 0 and the input
            // comes back unchanged. The 256-character buffer is passed as its capacity.
            try
            {
                StringBuilder vsb = new StringBuilder(256);

                //Get the short path :)
                int vlength = NativeMethods.GetShortPathName(longpath, vsb, vsb.Capacity);

                uint error = (uint)Marshal.GetLastWin32Error();

                // failed, just get full equal path converted
                if (vlength == 0)
                {
                    return longpath;
                }

                return vsb.ToString();
            }
            catch
            {
                return longpath;
            }
        }

        // for use elsewhere...all that goofy hackery...
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetLongPath(String path)
        {
            // GetLongPathName expands 8.3 components into a 512-character buffer. The expanded
            // text is used only if it names an existing file, so folders and failed calls return
            // the input.
            String pathupdated = String.Empty;

            try
            {
                StringBuilder sb = new StringBuilder(512);

                NativeMethods.GetLongPathName(path, sb, (uint)sb.Capacity);

                pathupdated = sb.ToString();

                if (!File.Exists(pathupdated))
                {
                    pathupdated = path;
                }
            }
            catch
            {
                // something went wrong...!!
                pathupdated = path;
            }

            return pathupdated;
        }

        /// <summary>
        /// File.Exists already returns false for null, empty or invalid paths; the try is an extra
        /// guard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DoesFileExist(String inputfile)
        {
            bool retval = false;

            try
            {
                retval = File.Exists(inputfile);
            }
            catch
            {
            }

            return retval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DoesDirectoryExist(String folder)
        {
            bool retval = false;

            try
            {
                retval = Directory.Exists(folder);
            }
            catch
            {
            }

            return retval;
        }

        // get all the files in a directory...
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<FileInfo> GetAllFilesForDir(string dir)
        {
            // Lists every file under dir: this folder's files first, then each subfolder's in
            // turn. A folder that cannot be read contributes nothing and a missing dir gives an
            // empty list; neither failure is reported.
            List<FileInfo> FIL = new List<FileInfo>();

            try
            {
                DirectoryInfo di = new DirectoryInfo(dir);

                // add all the file in this folder to the list first...
                FIL.AddRange(di.GetFiles());

                foreach (DirectoryInfo ddi in di.GetDirectories())
                {
                    FIL.AddRange(GetAllFilesForDir(ddi.FullName));
                }
            }
            catch
            {
            }

            return FIL;
        }

        /// <summary>
        /// Full paths of the files directly in the folder, after its variables are expanded. A
        /// missing folder gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetFilenamesInFolder(string folder)
        {
            List<string> files = new List<string>();

            try
            {
                folder = ExpandEnvironmentVariables(folder);
                if (Directory.Exists(folder))
                {
                    // Each returned name is the folder text joined with a file name, so a relative
                    // folder yields relative paths.
                    files.AddRange(Directory.GetFiles(folder));
                }
            }
            catch
            {
            }

            return files;
        }

        // copies everything over and removes anything from the
        // destination that no longer exists in the source
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void copyAllToAndSyncAlongTheWayBaby(string sour, string dest, bool OnlyCopyIfNewior)
        {
            try
            {
                // Source folders are gathered breadth-first: DIL grows while the index loop walks
                // it, so every subfolder is reached. Each file's key is its full name with sour
                // removed, lowercased; for example, sour "c:\src" and "c:\src\a\B.txt" give
                // "\a\b.txt". The replace is case-sensitive and affects every occurrence, so sour
                // must be written exactly as DirectoryInfo reports it.
                List<DirectoryInfo> DIL = new List<DirectoryInfo>();
                List<FileInfo> FIL = new List<FileInfo>();
                List<String> FIL_Paths = new List<String>();

                DIL.Add(new DirectoryInfo(sour));

                // grab all the files now, 3,2,1.... fkdt... GO!
                for (int i = 0; i < DIL.Count; i++)
                {
                    DirectoryInfo[] DI = DIL[i].GetDirectories();
                    FileInfo[] FI = DIL[i].GetFiles();

                    foreach (DirectoryInfo ddi in DI)
                    {
                        DIL.Add(ddi);
                    }

                    foreach (FileInfo ffi in FI)
                    {
                        FIL.Add(ffi);
                        FIL_Paths.Add(ffi.FullName.Replace(sour, String.Empty).ToLower());
                    }
                }

                // build the directory structure
                foreach (DirectoryInfo ddi in DIL)
                {
                    ddi.Refresh();
                    if (ddi.Exists)
                    {
                        // Destination paths come from the same replace with dest, so sour "c:\src"
                        // and dest "d:\bak" map "c:\src\a" to "d:\bak\a".
                        String path = ddi.FullName.Replace(sour, dest);
                        if (Directory.Exists(path) == false)
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                }

                foreach (FileInfo ffi in FIL)
                {
                    ffi.Refresh();
                    if (ffi.Exists)
                    {
                        String path = ffi.FullName.Replace(sour, dest);
                        // A file is copied when the destination lacks it or OnlyCopyIfNewior is
                        // false. Otherwise it is copied only when the destination's last write
                        // time is earlier than the source's.
                        if ((File.Exists(path) == false) || (OnlyCopyIfNewior == false))
                        {
                            ffi.CopyTo(path, true);
                        }
                        else if (OnlyCopyIfNewior == true)
                        {
                            FileInfo ffi2 = new FileInfo(path);

                            if (ffi2.LastWriteTime < ffi.LastWriteTime)
                            {
                                ffi.CopyTo(path, true);
                            }
                        }
                    }
                }

                // purge anything that doesn't exist in the source for this
                // backup we don't want any deltas...
                FIL_Paths.Sort();
                // Destination files whose lowercased relative path is not in the sorted source
                // list are made writable and deleted. Sort and BinarySearch use the same default
                // comparer, which BinarySearch requires. Only files are purged; destination
                // folders with no source counterpart stay. Any exception stops the whole sync
                // silently.
                List<FileInfo> DFIL = GetAllFilesForDir(dest);

                foreach (FileInfo ffi in DFIL)
                {
                    String xname = ffi.FullName.Replace(dest, "").ToLower();
                    if (FIL_Paths.BinarySearch(xname) < 0)
                    {
                        File.SetAttributes(ffi.FullName, FileAttributes.Normal);
                        ffi.Delete();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // just copies all files, doesn't attempt to check if missing
        // from source or anything like that...
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void copyAllToAndSyncAlongTheWayBaby2(string sour, string dest, bool OnlyCopyIfNewior)
        {
            // Uses the same walk, folder creation and copy rule as
            // copyAllToAndSyncAlongTheWayBaby, without the purge. Any exception ends the copy
            // silently.
            try
            {
                List<DirectoryInfo> DIL = new List<DirectoryInfo>();
                List<FileInfo> FIL = new List<FileInfo>();
                List<String> FIL_Paths = new List<String>();

                DIL.Add(new DirectoryInfo(sour));

                // grab all the files now, 3,2,1.... fkdt... GO!
                int i;
                for (i = 0; i < DIL.Count; i++)
                {
                    DirectoryInfo[] DI = DIL[i].GetDirectories();
                    FileInfo[] FI = DIL[i].GetFiles();

                    foreach (DirectoryInfo ddi in DI)
                    {
                        DIL.Add(ddi);
                    }

                    foreach (FileInfo ffi in FI)
                    {
                        FIL.Add(ffi);
                        FIL_Paths.Add(ffi.FullName.Replace(sour, String.Empty).ToLower());
                    }
                }

                // build the directory structure
                foreach (DirectoryInfo ddi in DIL)
                {
                    ddi.Refresh();
                    if (ddi.Exists)
                    {
                        String path = ddi.FullName.Replace(sour, dest);
                        if (Directory.Exists(path) == false)
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                }

                foreach (FileInfo ffi in FIL)
                {
                    ffi.Refresh();
                    if (ffi.Exists)
                    {
                        String path = ffi.FullName.Replace(sour, dest);
                        if ((File.Exists(path) == false) || (OnlyCopyIfNewior == false))
                        {
                            ffi.CopyTo(path, true);
                        }
                        else if (OnlyCopyIfNewior == true)
                        {
                            FileInfo ffi2 = new FileInfo(path);

                            if (ffi2.LastWriteTime < ffi.LastWriteTime)
                            {
                                ffi.CopyTo(path, true);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns dir and every folder below it, each parent before its children. Odd names among
        /// a folder's direct entries are renamed before its subfolders are listed, so the list
        /// holds the new names. A missing dir gives an empty list, and a failure keeps what was
        /// already gathered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetDirectoriesRecursivelyForDir(String dir)
        {
            List<String> Dir = new List<String>();

            try
            {
                if (Directory.Exists(dir) == false)
                {
                    return Dir;
                }

                // add all the directories in this folder to the list first...
                Dir.Add(dir);

                // double check it..
                ResetMicroSoftDirectoryOddities(dir, false);

                foreach (String s in Directory.GetDirectories(dir))
                {
                    Dir.AddRange(GetDirectoriesRecursivelyForDir(s));
                }
            }
            catch
            {
            }

            return Dir;
        }

        /// <summary>
        /// Fills the caller's dictionary, mapping each lowercased file path to its MD5 hash, for
        /// every file below dir. Only the first path seen for each content is kept: a file is
        /// skipped when its path is already a key or its hash is already a value. A failed hash is
        /// "", so after the first such file, later unreadable files are skipped. Odd names are
        /// renamed across the subtree at every level, and each subfolder's attributes are reset to
        /// Normal before it is entered. ContainsValue scans all entries, so the cost grows with the
        /// square of the file count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetAllDirInfosRecursivelyForDir(String dir, ref Dictionary<string, string> GetAllFilesFound)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(dir);
                if (d.Exists == false) { return; }

                ResetMicroSoftDirectoryOddities(dir, true);

                FileInfo[] fi = d.GetFiles();

                foreach (FileInfo f in fi)
                {
                    if (GetAllFilesFound.ContainsKey(f.FullName.ToLower()) == false)
                    {
                        String fnamehash = GetQMD5HashFromFile(f.FullName);
                        if (GetAllFilesFound.ContainsValue(fnamehash) == false)
                        {
                            GetAllFilesFound.Add(f.FullName.ToLower(), fnamehash);
                        }
                    }
                }

                String dirs;
                DirectoryInfo[] di = d.GetDirectories();
                foreach (DirectoryInfo dd in di)
                {
                    dirs = dd.FullName;

                    // double check and make sure we're delete the short path version...
                    if (FileCharsanDirectoryOddities(dirs) == true) { dirs = GetShortPath(dirs); }

                    if (Directory.Exists(dirs))
                    {
                        dd.Attributes = FileAttributes.Normal;
                        GetAllDirInfosRecursivelyForDir(dd.FullName, ref GetAllFilesFound);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Without append, an existing file is deleted and the text written alone. With append, a
        /// newline precedes the text even when the file is new or empty, so a fresh file starts
        /// with an empty line. StreamWriter's default encoding is UTF-8 without a byte order mark.
        /// Errors are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteWritableFileTo(String fname, String txtin, bool append)
        {
            try
            {
                if ((File.Exists(fname)) && (append == false))
                {
                    File.Delete(fname);
                }

                using (FileStream fs = new FileStream(fname, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        if (append == true)
                        {
                            sw.Write(sw.NewLine + txtin);
                        }
                        else
                        {
                            sw.Write(txtin);
                        }

                        sw.Close();
                    }
                    fs.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the whole file as text. StreamReader defaults to UTF-8 and honours a byte order
        /// mark. A missing file or any error gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadWritableFileTo(String fname)
        {
            String retval = "";

            try
            {
                if (File.Exists(fname))
                {
                    using (FileStream fs = new FileStream(fname, FileMode.Open, FileAccess.Read))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            retval = sr.ReadToEnd();
                            sr.Close();
                        }
                        fs.Close();
                    }
                }
            }
            catch
            {
            }

            return retval;
        }

        // get certificate subject for file
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertificateForFile(string fname)
        {
            String subject = "";

            try
            {
                // Reads the signer certificate embedded in a signed file and keeps the short name
                // from its subject. An unsigned or unreadable file throws inside the try and gives
                // "".
                X509Certificate cert = X509Certificate.CreateFromSignedFile(fname);
                if (cert != null)
                {
                    subject = CertificateSubjectToSortedCleanName(cert.Subject);
                    cert = null;
                }
            }
            catch
            {
            }

            if (subject != null)
            {
                return subject;
            }

            return "";
        }

        // get certificate subject for file
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetDetailedCertificateForFile(string fname, ref String subject, ref String issuer, ref String expirystring, ref String effectivestring, ref String signeemd5hash, ref String rawsubject)
        {
            try
            {
                // Fills the ref outputs from the embedded signer certificate: the short names of
                // subject and issuer, the expiry and effective dates as strings in the current
                // culture's format, the hex hash string from GetCertHashString, and the raw
                // subject. An unsigned or unreadable file returns false and leaves the outputs as
                // the caller set them. A null certificate returns true with nothing filled.
                X509Certificate cert = X509Certificate.CreateFromSignedFile(fname);
                if (cert != null)
                {
                    subject = CertificateSubjectToSortedCleanName(cert.Subject);
                    issuer = CertificateSubjectToSortedCleanName(cert.Issuer);
                    expirystring = cert.GetExpirationDateString();
                    if (expirystring == null)
                    {
                        expirystring = "";
                    }
                    effectivestring = cert.GetEffectiveDateString();
                    if (effectivestring == null)
                    {
                        effectivestring = "";
                    }
                    signeemd5hash = cert.GetCertHashString();
                    if (signeemd5hash == null)
                    {
                        signeemd5hash = "";
                    }
                    rawsubject = cert.Subject;

                    cert = null;
                }

                return true;
            }
            catch (CryptographicException)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }

        // get certificate subject for file
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CertificateSubjectToSortedCleanName(string subject)
        {
            // Picks a display name from a distinguished name. It takes the CN value up to the next
            // comma or the end, else the O value, else the OU value, with double quotes removed.
            // For example, "CN=Example Signer, O=Org" gives "Example Signer" and "O=Acme Ltd,
            // C=US" gives "Acme Ltd". Keys are found case-insensitively as substrings. No match,
            // null or empty input gives "".
            int indx = 0;
            int endx = 0;
            String sorted = "";

            try
            {
                if (subject != null && subject.Length > 0)
                {
                    sorted = "";

                    indx = subject.ToLower().IndexOf("cn=");
                    if (indx > -1)
                    {
                        endx = subject.ToLower().IndexOf(",", indx + 3);
                        if (endx <= 0)
                        {
                            endx = subject.Length;
                        }
                        if (endx > indx)
                        {
                            sorted = subject.Substring(indx + 3, endx - (indx + 3));

                            sorted = sorted.Replace(@"""", "");
                            sorted = sorted.Replace("\"", "");

                        }
                    }

                    if (sorted.Length == 0)
                    {
                        indx = subject.ToLower().IndexOf("o=");
                        if (indx < 0)
                        {
                            indx = subject.ToLower().IndexOf("ou=");
                            if (indx > -1)
                            {
                                // For "ou=" the index moves one ahead, so the shared indx + 2
                                // below skips all three characters. For example, "OU=Dev, C=US"
                                // gives indx 1, endx 6 and "Dev".
                                indx++;
                            }
                        }

                        if (indx > -1)
                        {
                            endx = subject.ToLower().IndexOf(",", indx + 1);
                            if (endx <= 0)
                            {
                                endx = subject.Length;
                            }
                            if (endx > indx)
                            {
                                sorted = subject.Substring(indx + 2, endx - (indx + 2));

                                sorted = sorted.Replace(@"""", "");
                                sorted = sorted.Replace("\"", "");

                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return sorted;
        }

        /// <summary>
        /// Joins the Program Files path with ".." without collapsing it, giving for example
        /// "C:\Program Files\.."; only Windows path resolution turns that into the drive root.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetSystemDriveString()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"..");
        }

        /// <summary>
        /// The Startup folder of all users ("" where the system has none).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetCommonStartupFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup);
        }

        /// <summary>
        /// Calls SfcIsFileProtected with a zero handle; a non-zero result means protected. A
        /// failure of the call itself, such as a missing export, gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFileProtectedBySfc(String fname)
        {
            bool retval = false;

            try
            {
                if (NativeMethods.SfcIsFileProtected(0, fname) != 0)
                {
                    retval = true;
                }
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Treats the whole lowercased string, with any %windir% removed, as the name of an
        /// environment variable. If the variable exists, its expanded value is returned; otherwise
        /// the input comes back unchanged. For example, "%windir%temp" becomes the TEMP folder,
        /// while "c:\a.exe" comes back as is. Lowercasing happens before the try, so a null
        /// argument throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ResolveFilePathProcedure(String pathstr)
        {
            String km = pathstr.ToLower();

            // fix it so we have a nice clean string to go with...
            // kind of awkward but it works
            try
            {
                km = km.Replace("%windir%", "");
                km = System.Environment.GetEnvironmentVariable(km);

                if (km != null)
                {
                    km = Environment.ExpandEnvironmentVariables(km);
                    return km;
                }
                return pathstr;
            }
            catch (Exception)
            {
                return pathstr;
            }
        }

        /// <summary>
        /// Expands every %variable% in the string; "" for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ExpandEnvironmentVariables(String path)
        {
            return path == null ? "" : Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// Reads SystemRoot from the NT CurrentVersion key, then PathName from the CurrentVersion
        /// key. If the result is not an existing folder, C:\WINDOWS is tried, and otherwise
        /// C:\WINNT is returned without being checked. Nothing is cached, so every caller reads the
        /// registry again. An exception returns whatever was read so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetWindowsInstallationDir()
        {
            String windir = "";

            try
            {
                windir = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows NT\CurrentVersion", @"SystemRoot");
                if (windir.Length == 0)
                {
                    windir = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion", @"PathName");
                }

                if (!Directory.Exists(windir))
                {
                    windir = @"C:\WINDOWS";
                    if (!Directory.Exists(windir))
                    {
                        windir = @"C:\WINNT";
                    }
                }
            }
            catch
            {
            }

            return windir;
        }

        /// <summary>
        /// Makes the same first two registry reads as GetWindowsInstallationDir. When they give no
        /// existing folder, two further registry values are tried, and C:\WINDOWS is returned
        /// unchecked as the last resort.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetWindowsSysInfoDir()
        {
            String sysinf = "";

            try
            {
                sysinf = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows NT\CurrentVersion", @"SystemRoot");
                if (sysinf.Length == 0)
                {
                    sysinf = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion", @"PathName");
                }

                if (!Directory.Exists(sysinf))
                {
                    sysinf = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Shared Tools\Msinfo\Paths", @"");
                    if (sysinf.Length == 0)
                    {
                        sysinf = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Code Store Database\Distribution Units\{36eef7db-88ad-4e81-ad49-0e313f0c35f8}", @"Installed");
                    }

                    if (!Directory.Exists(sysinf))
                    {
                        sysinf = @"C:\WINDOWS";
                    }
                }
            }
            catch
            {
            }

            return sysinf;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetProgramFilesInstallationDir()
        {
            String ProgramFilesDir = "";
            try
            {
                // if windows vista or 7
                if (OSVersion.IsAboveOrEqual(WindowsVersion.WindowsVista))
                {
                    NativeMethods.SHGetKnownFolderPath(new Guid("905e63b6-c1bf-494e-b29c-65b732d3d21a"), 0, IntPtr.Zero, out ProgramFilesDir);
                    if (!Directory.Exists(ProgramFilesDir))
                    {
                        ProgramFilesDir = "";
                    }
                }

                if (ProgramFilesDir.Length == 0)
                {
                    ProgramFilesDir = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData).ToLower().Replace(@"\local settings\application data", "");
                    Directory.Exists(ProgramFilesDir);
                }
            }
            catch
            {
            }

            return ProgramFilesDir;
        }

        /// <summary>
        /// The first three characters of the system directory, such as "C:\"; "" if that fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetWindowsInstallationDrive()
        {
            String windrive = "";

            try
            {
                windrive = Environment.SystemDirectory.Substring(0, 3);
            }
            catch
            {
                // bleh, should always be there no matter what windows version (hopefully)
            }

            return windrive;
        }

        /// <summary>
        /// Same as the two-argument form, with the WOW6432Node lookup allowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileFromClsidString(String inp)
        {
            return GetFileFromClsidString(inp, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileFromClsidString(String inp, bool isServiceThen)
        {
            String file = "";

            try
            {
                if (inp.Length > 10)
                {
                    inp = inp.Replace("!", "");
                    inp = inp.Replace("@", "");

                    file = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + inp + @"\InprocServer32", @"");

                    // if we didn't get this, then try the out of process value
                    if ((file.ToLower() == "mscoree.dll") && (RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + inp + @"\InprocServer32", @"CodeBase").Length > 0))
                    {
                        file = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + inp + @"\InprocServer32", @"CodeBase").Replace("file:///", "");
                    }
                    else if (file.ToLower() == "mscoree.dll")
                    {
                        try
                        {
                            file = System.Reflection.Assembly.GetAssembly(System.Type.GetTypeFromCLSID(new Guid(inp))).Location;
                        }
                        catch
                        {
                            // meh
                        }
                    }

                    // get past this if we haven't noticed and we are watching
                    // a .NET service...
                    if (isServiceThen == false)
                    {
                        if (Program.IsNowOperatingSystemWow64() == true)
                        {
                            String tempfile = file;

                            if (RegistryUtils.KeyExists(Microsoft.Win32.Registry.ClassesRoot, @"WOW6432Node\CLSID\" + inp + @"\InprocServer32") == true)
                            {
                                file = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"WOW6432Node\CLSID\" + inp + @"\InprocServer32", @"");

                                // if we didn't get this, then try the out of process value
                                if ((file.ToLower() == "mscoree.dll") && (RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"WOW6432Node\CLSID\" + inp + @"\InprocServer32", @"CodeBase").Length > 0))
                                {
                                    file = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"WOW6432Node\CLSID\" + inp + @"\InprocServer32", @"CodeBase").Replace("file:///", "");
                                }
                                else if (file.ToLower() == "mscoree.dll")
                                {
                                    try
                                    {
                                        file = System.Reflection.Assembly.GetAssembly(System.Type.GetTypeFromCLSID(new Guid(inp))).Location;
                                    }
                                    catch
                                    {
                                        // meh
                                    }
                                }
                            }

                            if (file.Length == 0)
                            {
                                file = tempfile;
                            }
                        }
                    }

                    if (file.Length > 0)
                    {
                        file = GetCanonicalDirectory(file, true, true);
                    }
                }
            }
            catch
            {
                // failed, meh
            }

            return file;
        }

        /// <summary>
        /// The name must contain a dot, and the first dot must not be its first character. The
        /// CLSID stored under the name is read and resolved through GetFileFromClsidString. A
        /// missing key, an empty CLSID or an error gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileFromCOMObject(String strcom)
        {
            String detect = "";

            try
            {
                // return early
                if (strcom.IndexOf(@".") < 1) { return detect; }

                if (RegistryUtils.KeyExists(Microsoft.Win32.Registry.ClassesRoot, strcom + @"\CLSID"))
                {
                    String clsid = string.Empty;
                    clsid = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, strcom + @"\CLSID", "");
                    if (clsid.Length > 0)
                    {
                        detect = GetFileFromClsidString(clsid);
                        detect = GetCanonicalDirectory(detect, true, true);
                    }
                }
            }
            catch
            {
            }

            return detect;
        }

        /// <summary>
        /// Reads the DLLPath value under Addins\&lt;name&gt;; a value starting with "*" is
        /// discarded as "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetAddInPathFromRegistry(String namez)
        {
            String svalue = "";

            try
            {
                svalue = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"Addins\" + namez + @"\DLLPath", "");

                if (svalue.IndexOf(@"*") == 0)
                {
                    svalue = "";
                }
            }
            catch
            {
            }

            return svalue;
        }

        /// <summary>
        /// Scans every CLSID key whose name is longer than 20 characters for one whose in-process
        /// server resolves to xtn. The cheap GetLastPathPart comparison runs first, so that
        /// GetFileFromClsidString, which reads more keys and canonicalizes, runs only for likely
        /// matches; the full comparison ignores case. Returns true on the first match. Reading
        /// every CLSID key makes this slow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindHeavyHandlersForExtension(String xtn)
        {
            String dname = "";
            String[] kreg;

            String getd = "";
            String getdx = "";

            try
            {
                getd = GetLastPathPart(xtn);
                getd = getd.ToLower();

                kreg = RegistryUtils.GetSubKeyNames(Microsoft.Win32.Registry.ClassesRoot, @"CLSID");
                foreach (String s in kreg)
                {
                    if (s.Length > 20)
                    {
                        dname = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + s + @"\InprocServer32", "");

                        getdx = GetLastPathPart(dname).ToLower();

                        if ((getdx == getd) && (GetFileFromClsidString(s).ToLower() == xtn.ToLower()))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Runs regsvr32 from the system directory with /s /u and the quoted path, passing 10000
        /// and true to ProcessesUtils.LaunchProcessNoRedirectWaitForExit, and returns its result. A
        /// missing regsvr32 or a launch exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeregisterCLSIDDllForDll(String value)
        {
            bool isaworker = false;

            try
            {
                String systempath = Environment.SystemDirectory + @"\regsvr32.exe";
                if (File.Exists(systempath))
                {
                    isaworker = ProcessesUtils.LaunchProcessNoRedirectWaitForExit(systempath, @"/s /u " + "\"" + value + "\"", 10000, true);
                }
            }
            catch
            {
            }

            return isaworker;
        }

        /// <summary>
        /// Same as DeregisterCLSIDDllForDll without /u, so the DLL is registered instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterCLSIDDllForDll(String value)
        {
            bool isaworker = false;

            try
            {
                String systempath = Environment.SystemDirectory + @"\regsvr32.exe";
                if (File.Exists(systempath))
                {
                    isaworker = ProcessesUtils.LaunchProcessNoRedirectWaitForExit(systempath, @"/s " + "\"" + value + "\"", 10000, true);
                }
            }
            catch
            {
            }

            return isaworker;
        }

        /// <summary>
        /// Uses the same scan and tests as FindHeavyHandlersForExtension, but collects every
        /// matching CLSID key name instead of stopping at the first. An error returns the names
        /// found so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetGlobalHandlerNames(String xtn)
        {
            List<string> outlist = new List<string>();

            String dname = "";
            String[] kreg;

            String getd = "";
            String getdx = "";

            try
            {
                getd = GetLastPathPart(xtn);
                getd = getd.ToLower();

                kreg = RegistryUtils.GetSubKeyNames(Microsoft.Win32.Registry.ClassesRoot, @"CLSID");
                foreach (String s in kreg)
                {
                    if (s.Length > 20)
                    {
                        dname = RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + s + @"\InprocServer32", "");

                        getdx = GetLastPathPart(dname).ToLower();

                        if ((getdx == getd) && (GetFileFromClsidString(s).ToLower() == xtn.ToLower()))
                        {
                            outlist.Add(s);
                        }
                    }
                }
            }
            catch
            {
            }

            return outlist;
        }

        /// <summary>
        /// Returns the text after the last occurrence of the separator it searches for. When there
        /// is none, LastIndexOf gives -1 and the whole string comes back. Null gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetLastPathPart(String path)
        {
            String part = "";

            try
            {
                int start = path.LastIndexOf("") + 1;
                int length = path.Length - start;
                part = path.Substring(start, length);
            }
            catch
            {
            }

            return part;
        }

        /// <summary>
        /// The part after the last \ or /; "" for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileName(String path)
        {
            return path == null ? "" : path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// The absolute form of the path; a path that can't be made absolute is returned as it is
        /// ("" for null).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFullPathOrFileName(String path)
        {
            try
            {
                return Path.GetFullPath(path);
            }
            catch
            {
                return path ?? "";
            }
        }

        /// <summary>
        /// The name without its last extension: "a.b.job" gives "a.b".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String RemoveExtension(String name)
        {
            int dot = name.LastIndexOf('.');
            // A dot at index 0 is not treated as an extension, so ".config" stays whole, and a
            // name with no dot is returned as is. Null throws.
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        /// <summary>
        /// Writes a gzip copy of the source to destfile, creating or overwriting it. The buffer is
        /// as large as the source, so the data usually reaches the compressor in one write. An
        /// empty source gives a zero-length buffer, so nothing is written to the compressor. The
        /// source is opened first, so a missing source leaves no destination file. Errors are
        /// swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CompressFile(String sourcefile, String destfile)
        {
            try
            {
                using (FileStream source = File.Open(sourcefile, FileMode.Open))
                {
                    using (FileStream dest = File.Create(destfile))
                    {
                        using (GZipStream gzip = new GZipStream(dest, CompressionMode.Compress))
                        {
                            byte[] buffer = new byte[source.Length];
                            int bytesRead = 0;
                            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                gzip.Write(buffer, 0, bytesRead);
                            }
                            gzip.Close();
                        }
                        source.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inflates a gzip file into destfile. The destination is created or overwritten before
        /// decompression starts, so corrupt input leaves an empty or partial destination. Output is
        /// written in chunks the size of the compressed file. Errors are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DecompressFile(String sourcefile, String destfile)
        {
            try
            {
                using (FileStream source = File.Open(sourcefile, FileMode.Open))
                {
                    using (FileStream dest = File.Create(destfile))
                    {
                        using (GZipStream gzip = new GZipStream(source, CompressionMode.Decompress))
                        {
                            byte[] buffer = new byte[source.Length];
                            int bytesRead;
                            while ((bytesRead = gzip.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                dest.Write(buffer, 0, bytesRead);
                            }
                            gzip.Close();
                        }
                        source.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lowercases the path and removes the first special folder, in a fixed order, that the
        /// path starts with; the rest is returned, starting with a backslash. The order decides
        /// which folder wins when folders nest: Startup is tried before Start Menu, Common Program
        /// Files before Program Files, and System before the Windows folder. So
        /// "C:\Windows\System32\drivers\x.sys" gives "\drivers\x.sys". The result does not say
        /// which folder was removed, and Replace removes every occurrence of the folder text. A
        /// null path throws before the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String CollapseSpecialFolderPath(String path)
        {
            String collapsed = path.ToLower();
            String folder = "";

            try
            {
                folder = Environment.GetFolderPath(Environment.SpecialFolder.Favorites).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Startup).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Recent).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.SendTo).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Templates).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Cookies).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.History).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Templates).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = ResolveFilePathProcedure(RegistryUtils.GetStringValueExpanded(Microsoft.Win32.Registry.CurrentUser, "", ""));
                if (collapsed.StartsWith(folder) && Directory.Exists(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetEnvironmentVariable("");
                if ((folder != null) && collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }

                folder = GetWindowsInstallationDir().ToLower();
                if (collapsed.StartsWith(folder))
                {
                    collapsed = collapsed.Replace(folder, "");
                    return collapsed;
                }
            }
            catch
            {
            }

            return collapsed;
        }

        /// <summary>
        /// Lowercases the path and tries a fixed series of prefixes in order. The first one the
        /// path starts with is replaced by its folder (Favorites, Program Files, System, the
        /// Windows folder, Startup) and the result returned; otherwise the lowercased path comes
        /// back. A null path throws before the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ExpandSpecialFolderPath(String path)
        {
            String expanded = path.ToLower();

            try
            {
                if (expanded.StartsWith(""))
                {
                    expanded = expanded.Replace("", Environment.GetFolderPath(Environment.SpecialFolder.Favorites).ToLower());
                    return expanded;
                }

                if (expanded.StartsWith(""))
                {
                    expanded = expanded.Replace("", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower());
                    return expanded;
                }

                if (expanded.StartsWith(""))
                {
                    expanded = expanded.Replace("", Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower());
                    return expanded;
                }

                if (expanded.StartsWith(""))
                {
                    expanded = expanded.Replace("", GetWindowsInstallationDir()).ToLower();
                    return expanded;
                }

                if (expanded.StartsWith(""))
                {
                    expanded = expanded.Replace("", Environment.GetFolderPath(Environment.SpecialFolder.Startup).ToLower());
                    return expanded;
                }
            }
            catch (Exception)
            {
            }

            return expanded;
        }

        /// <summary>
        /// Returns the version resource's product name, or the file description instead when the
        /// product name contains the text tested here and the description is not empty. A missing
        /// file gives "". A file with no product name throws on Contains and also ends as "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileProductName(String file)
        {
            if (!File.Exists(file))
            {
                return "";
            }

            String product = "";

            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                if (fvi.ProductName.Contains("") && (fvi.FileDescription.Length > 0))
                {
                    product = fvi.FileDescription;
                }
                else
                {
                    product = fvi.ProductName;
                }
            }
            catch
            {
            }

            if (product == null)
            {
                product = "";
            }

            return product;
        }

        /// <summary>
        /// The version resource's file description; "" for a missing file, a missing field or an
        /// error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileDescription(String file)
        {
            if (!File.Exists(file))
            {
                return "";
            }

            String description = "";

            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                description = fvi.FileDescription;
            }
            catch
            {
            }

            if (description == null)
            {
                description = "";
            }

            return description;
        }

        /// <summary>
        /// The version resource's company name; "" for a missing file, a missing field or an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileCompanyName(String file)
        {
            if (!File.Exists(file))
            {
                return "";
            }

            String company = "";

            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                company = fvi.CompanyName;
            }
            catch
            {
            }

            if (company == null)
            {
                company = "";
            }

            return company;
        }

        /// <summary>
        /// Length in bytes. A missing file or an error gives 0, the same as an empty file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetFileSize(String file)
        {
            long size = 0;

            try
            {
                if (!File.Exists(file))
                {
                    return 0;
                }

                FileInfo fi = new FileInfo(file);
                size = fi.Length;
            }
            catch
            {
            }

            return size;
        }

        /// <summary>
        /// The FileVersion string as stored in the version resource, which can differ from the
        /// numeric version parts; "" when it is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFileVersion(String file)
        {
            String version = "";

            try
            {
                if (!File.Exists(file))
                {
                    return "";
                }

                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                version = fvi.FileVersion;
            }
            catch
            {
            }

            if (version != null)
            {
                return version;
            }

            return "";
        }

        /// <summary>
        /// Last access time in local time. An empty name, a missing file or any error, including a
        /// null name, gives DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetFileLastAccessTime(String file)
        {
            DateTime lastaccess = DateTime.MinValue;

            try
            {
                if (file.Length == 0)
                {
                    return lastaccess;
                }

                if (!File.Exists(file))
                {
                    return lastaccess;
                }

                FileInfo fi = new FileInfo(file);
                lastaccess = fi.LastAccessTime;
            }
            catch
            {
            }

            return lastaccess;
        }

        /// <summary>
        /// Creation time in local time, with the same DateTime.MinValue results as
        /// GetFileLastAccessTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetFileCreationTime(String file)
        {
            DateTime created = DateTime.MinValue;

            try
            {
                if (file.Length == 0)
                {
                    return created;
                }

                if (!File.Exists(file))
                {
                    return created;
                }

                FileInfo fi = new FileInfo(file);
                created = fi.CreationTime;
            }
            catch
            {
            }

            return created;
        }

        /// <summary>
        /// Folder creation time in local time. An empty name, a missing folder or an error gives
        /// DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetDirectoryCreationTime(String folder)
        {
            DateTime created = DateTime.MinValue;

            try
            {
                if (folder.Length == 0)
                {
                    return created;
                }

                if (!Directory.Exists(folder))
                {
                    return created;
                }

                DirectoryInfo di = new DirectoryInfo(folder);
                created = di.CreationTime;
            }
            catch
            {
            }

            return created;
        }

        /// <summary>
        /// Lists the class keys whose names are longer than 10 characters and under which the given
        /// subkey path exists, joined with the fixed separators used here. An error returns the
        /// names found so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetSubKeysHavingKey(String subkey)
        {
            List<String> found = new List<String>();

            try
            {
                String[] kreg = RegistryUtils.GetSubKeyNames(Microsoft.Win32.Registry.ClassesRoot, "");
                foreach (String s in kreg)
                {
                    if ((s != null) && (s.Length > 10) && RegistryUtils.KeyExists(Microsoft.Win32.Registry.ClassesRoot, "" + s + "" + subkey))
                    {
                        found.Add(s);
                    }
                }
            }
            catch
            {
            }

            return found;
        }

        /// <summary>
        /// Copies from input's current position to its end in chunks of at most 4096 bytes. The
        /// buffer shrinks to input's length for small files, so an empty input gets a zero-length
        /// buffer and nothing is written. Output is not flushed, and errors propagate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyStream(FileStream input, Stream output)
        {
            long maxbuffer = 4096;
            long buffersize = input.Length < maxbuffer ? input.Length : maxbuffer;
            byte[] buffer = new byte[buffersize];
            int bytesRead = 0;

            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) != 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Returns false for folders that must be kept and true otherwise. The lowercased path is
        /// compared for exact equality only: against paths of three characters or fewer such as
        /// drive roots, the Windows folder, that folder joined with fixed subfolder names, a list
        /// of special folders and fixed paths. Folders inside those do not match, so where Program
        /// Files is "c:\program files", that folder is refused but "c:\program files\app" is
        /// allowed. An exception in any check ends the checks and gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFolderSafeToRemove(String folder)
        {
            try
            {
                String check = folder.ToLower();
                if (check.EndsWith(""))
                {
                    check = check.Substring(0, check.Length - 1);
                }

                String windir = GetWindowsInstallationDir().ToLower();

                if (check.Length <= 3)
                {
                    return false;
                }

                if (check == windir)
                {
                    return false;
                }

                Environment.SpecialFolder[] protectedfolders = new Environment.SpecialFolder[]
                {
                    Environment.SpecialFolder.System,
                    Environment.SpecialFolder.ApplicationData,
                    Environment.SpecialFolder.CommonApplicationData,
                    Environment.SpecialFolder.CommonProgramFiles,
                    Environment.SpecialFolder.Cookies,
                    Environment.SpecialFolder.Desktop,
                    Environment.SpecialFolder.DesktopDirectory,
                    Environment.SpecialFolder.Favorites,
                    Environment.SpecialFolder.History,
                    Environment.SpecialFolder.InternetCache,
                    Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolder.MyComputer,
                    Environment.SpecialFolder.Personal,
                    Environment.SpecialFolder.MyMusic,
                    Environment.SpecialFolder.MyPictures,
                    Environment.SpecialFolder.ProgramFiles,
                    Environment.SpecialFolder.Programs,
                    Environment.SpecialFolder.SendTo,
                    Environment.SpecialFolder.StartMenu,
                    Environment.SpecialFolder.Startup,
                    Environment.SpecialFolder.Templates
                };

                foreach (Environment.SpecialFolder sf in protectedfolders)
                {
                    if (check == Environment.GetFolderPath(sf).ToLower())
                    {
                        return false;
                    }
                }

                String[] windirsubfolders = new String[] { "", "", "", "", "", "", "", "", "" };
                foreach (String sub in windirsubfolders)
                {
                    if (check == windir + sub)
                    {
                        return false;
                    }
                }

                if (check == Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower() + "")
                {
                    return false;
                }

                if (check == Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower().Replace("", ""))
                {
                    return false;
                }

                String[] protectedpaths = new String[] { "", "", "", "", "", "", "" };
                foreach (String p in protectedpaths)
                {
                    if (check == p.ToLower())
                    {
                        return false;
                    }
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Applies the fixed regex replacements in order, ignoring case, then the fixed literal
        /// replacements in order. Each step sees the output of the one before, so reordering the
        /// arrays changes the results. Null text throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String NormalizeText(String text)
        {
            String[] patterns = new String[] { "", "", "", "", "", "", "" };
            String[] regexreplacements = new String[] { "", "", "", "", "", "", "" };

            for (int i = 0; i < patterns.Length; i++)
            {
                text = Regex.Replace(text, patterns[i], regexreplacements[i], RegexOptions.IgnoreCase);
            }

            String[] oldvalues = new String[] { "", "", "", "", "", "", "", "", "", "", "", "" };
            String[] newvalues = new String[] { "", "", "", "", "", "", "", "", "", "", "", "" };

            for (int i = 0; i < oldvalues.Length; i++)
            {
                text = text.Replace(oldvalues[i], newvalues[i]);
            }

            return text;
        }

        /// <summary>
        /// Sums the lengths of the files the fixed search pattern matches, including subfolders
        /// when option is SearchOption.AllDirectories, but only when fewer than 500 are found.
        /// Otherwise, and for a missing folder, it returns 0, the same as for an empty folder.
        /// Enumeration errors such as access denied propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetDirectorySize(String folder, SearchOption option)
        {
            long size = 0;

            if (!Directory.Exists(folder))
            {
                return 0;
            }

            String[] files = Directory.GetFiles(folder, "", option);
            if (files.Length < 500)
            {
                foreach (String f in files)
                {
                    FileInfo fi = new FileInfo(f);
                    size += fi.Length;
                }
            }

            return size;
        }

        /// <summary>
        /// False when the path contains the fixed text tested here, or is null; true otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsUnmarkedPath(String path)
        {
            try
            {
                if (path.Contains(""))
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a named stream of a file as text; the stream path is the file name, a separator
        /// and the stream name. The handle is opened for reading with no sharing, so the open fails
        /// while anyone else has the stream open. Up to 2000 bytes are read into a zeroed buffer,
        /// and PtrToStringAuto reads UTF-16 text from it up to the first zero character; zeroing
        /// first supplies that terminator for shorter reads. Any failure, including an empty
        /// stream, gives "". The finally block closes the handle, frees the buffer and forces a
        /// garbage collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ReadAlternateDataStream(String file, String streamname)
        {
            const uint GENERIC_READ = 0x80000000;
            const uint OPEN_EXISTING = 3;

            IntPtr handle = IntPtr.Zero;
            String content = string.Empty;
            String streampath = file + "" + streamname;
            IntPtr buffer = IntPtr.Zero;

            try
            {
                try
                {
                    handle = NativeMethods.CreateFile(streampath, GENERIC_READ, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
                    // -1 is INVALID_HANDLE_VALUE, which CreateFile returns on failure.
                    if (handle.ToInt32() != -1)
                    {
                        buffer = Marshal.AllocHGlobal(2000);
                        NativeMethods.ZeroMemory(buffer, 2000);

                        uint bytesRead;
                        bool success = NativeMethods.ReadFile(handle, buffer, 2000, out bytesRead, IntPtr.Zero);
                        if (success)
                        {
                            if (bytesRead > 0)
                            {
                                content = Marshal.PtrToStringAuto(buffer);
                            }
                            else
                            {
                                // An empty read and a failed read are both turned into exceptions,
                                // which the inner catch swallows, leaving content "".
                                throw new Exception("");
                            }
                        }
                        else
                        {
                            if (bytesRead <= 0)
                            {
                                throw new Exception("");
                            }

                            throw new Exception("");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                NativeMethods.CloseHandle(handle);
                handle = IntPtr.Zero;

                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }

                GC.Collect();
            }

            return content;
        }

        /// <summary>
        /// The target of a shortcut (.lnk), read from the file's own format: LinkInfo's local base
        /// path plus its common path suffix, else the relative path from StringData taken from
        /// the shortcut's folder. Any failure gives "". The shell is never asked, so the second
        /// argument changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetShortcutTarget(String file, bool resolve)
        {
            try
            {
                byte[] b = File.ReadAllBytes(file);
                // The file must start with its header size, 0x4C; anything else gives "". The link
                // flags sit at 0x14, and the optional sections start right after the header.
                if (BitConverter.ToInt32(b, 0) != 0x4C)
                {
                    return "";
                }

                int flags = BitConverter.ToInt32(b, 0x14);
                int pos = 0x4C;

                // HasLinkTargetIDList: a 2-byte size and the ID list, not needed for the path.
                if ((flags & 0x1) != 0)
                {
                    // For example, an ID list of size 0x14 moves pos from 0x4C to 0x4C + 2 + 0x14
                    // = 0x62.
                    pos += 2 + BitConverter.ToUInt16(b, pos);
                }

                // HasLinkInfo
                if ((flags & 0x2) != 0)
                {
                    // info marks the LinkInfo start. Its first 4 bytes are its total size, so pos
                    // jumps past it to StringData. Inside it, +4 holds the header size, +8 the
                    // flags, and the string offsets that follow are relative to info.
                    int info = pos;
                    pos += BitConverter.ToInt32(b, info);

                    // VolumeIDAndLocalBasePath
                    if ((BitConverter.ToInt32(b, info + 8) & 0x1) != 0)
                    {
                        // The Unicode offsets are there when the header is 0x24 bytes or more.
                        if (BitConverter.ToInt32(b, info + 4) >= 0x24)
                        {
                            return ReadLinkString(b, info + BitConverter.ToInt32(b, info + 0x1C), true) + ReadLinkString(b, info + BitConverter.ToInt32(b, info + 0x20), true);
                        }

                        // The local base path, whose offset is at +0x10, and the common path
                        // suffix, whose offset is at +0x18, are joined; for example, "c:\apps\"
                        // and "tool.exe" give "c:\apps\tool.exe".
                        return ReadLinkString(b, info + BitConverter.ToInt32(b, info + 0x10), false) + ReadLinkString(b, info + BitConverter.ToInt32(b, info + 0x18), false);
                    }
                }

                // StringData: a 2-byte character count before each string present; NAME_STRING
                // (HasName) comes before RELATIVE_PATH (HasRelativePath).
                int charsize = ((flags & 0x80) != 0) ? 2 : 1;
                // Skips the name string: 2 bytes of count plus count characters, so a 5-character
                // Unicode name advances pos by 12.
                if ((flags & 0x4) != 0)
                {
                    pos += 2 + BitConverter.ToUInt16(b, pos) * charsize;
                }

                if ((flags & 0x8) != 0)
                {
                    int count = BitConverter.ToUInt16(b, pos);
                    String relative = (charsize == 2) ? Encoding.Unicode.GetString(b, pos + 2, count * 2) : Encoding.Default.GetString(b, pos + 2, count);
                    // The relative path is resolved against the shortcut's own folder, so
                    // "..\bin\a.exe" in "c:\links\x.lnk" gives "c:\bin\a.exe".
                    return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), relative));
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// A zero-terminated string of a .lnk file, UTF-16 or in the system code page.
        /// </summary>
        private static String ReadLinkString(byte[] b, int start, bool unicode)
        {
            // Scans for the terminator: a zero byte, or in UTF-16 a zero pair at an even distance
            // from start. For example, the bytes 'a',0,'b',0,0,0 give end 4 and "ab". A missing
            // terminator runs off the array and throws IndexOutOfRangeException, which
            // GetShortcutTarget's catch turns into "".
            int end = start;
            if (unicode)
            {
                while (b[end] != 0 || b[end + 1] != 0)
                {
                    end += 2;
                }
                return Encoding.Unicode.GetString(b, start, end - start);
            }

            while (b[end] != 0)
            {
                end++;
            }
            return Encoding.Default.GetString(b, start, end - start);
        }
        #endregion
    }
}
