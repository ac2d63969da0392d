using CalnoVik;
using CalnoVik.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Made input for the ASEP scan: files in a temp folder, the user folders and the Task
    /// Scheduler stand-in pointed at it, keys in Mono's registry. All of it is undone at the end.
    /// </summary>
    public sealed class AsepsInput : IDisposable
    {
        /// <summary>
        /// A name of its own per run, so a run cannot meet files left by another; Dispose deletes
        /// the whole folder.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "cnvaseps" + Guid.NewGuid().ToString("N"));
        private readonly List<Action> undo = new List<Action>();

        public string Bin(string name) => Path.Combine(Root, "bin", name);
        public string AppData => Path.Combine(Root, "appdata");

        public AsepsInput()
        {
            string local = Path.Combine(Root, "local"), ext = "appdata/Mozilla/Firefox/Profiles/t.default/extensions/";
            string chrome = "local/Google/Chrome/User Data/Default/";
            // Old values are taken before any is changed; restoring a null removes the variable
            // again.
            foreach (string v in new[] { "APPDATA", "XDG_CONFIG_HOME", "XDG_DATA_HOME", "TASKSCHEDULER_FOLDER" })
            {
                string old = Environment.GetEnvironmentVariable(v);
                undo.Add(() => Environment.SetEnvironmentVariable(v, old));
            }
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            // Under Mono the roaming and local user folders come from XDG_CONFIG_HOME and
            // XDG_DATA_HOME, so these point into Root too.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            Environment.SetEnvironmentVariable("TASKSCHEDULER_FOLDER", Path.Combine(Root, "tasks"));
            // Every program an entry names exists except ghost.exe, so the missing-file rule can
            // be tried on that entry alone.
            foreach (string f in new[] { "runprog.exe", "notepad.exe", "notify.dll", "mozext.xpi", "chrome.crx", "taskprog.exe", "bootprog.exe", "offprog.exe", "stub.exe", "server.dll", "cmdopen.exe" })
                Write("bin/" + f, "x");
            Write("appdata/Microsoft/Windows/Start Menu/Programs/Startup/startupprog.exe", "x");
            // IsRelative=1 puts the profile at Profiles/t.default under the Firefox folder, where
            // the extension files below are written.
            Write("appdata/Mozilla/Firefox/profiles.ini", "[Profile0]\nName=default\nIsRelative=1\nPath=Profiles/t.default\nDefault=1\n");
            Write(ext + "loose.xpi", "x");
            Write(ext + "addon@example.org/install.rdf", AsepsTests.Rdf("<em:id>addon@example.org</em:id><em:name>Example Add-on</em:name>"));
            // A manifest with no em:name: the listing falls back to the id.
            Write(ext + "noname@example.org/install.rdf", AsepsTests.Rdf("<em:id>noname@example.org</em:id>"));
            // State 1 and 0 read as Enabled and Disabled; path names the version folder under
            // Extensions that holds _metadata.
            Write(chrome + "Preferences", "{\"extensions\": {\"settings\": {\"a\": {\"path\": \"good/1.0\", \"state\": 1}, \"b\": {\"path\": \"off/2.0\", \"state\": 0}}}}");
            Write(chrome + "Extensions/good/1.0/_metadata/verified_contents.json", "[{\"name\": \"Good Extension\", \"api\":[\"storage\",\"tabs\"], \"x\": 1}]");
            Write(chrome + "Extensions/off/2.0/_metadata/verified_contents.json", "[{\"name\": \"Off Extension\", \"x\": 1}]");
            // One task sits in a subfolder; the disabled one must never be listed.
            Task("Daily Job", "taskprog.exe", "<CalendarTrigger/>", true);
            Task("Sub/At Boot", "bootprog.exe", "<BootTrigger/>", true);
            Task("Switched Off", "offprog.exe", "<LogonTrigger/>", false);
            Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Run", "CnvAsepRun", "\"" + Bin("runprog.exe") + "\"");
            // ghost.exe is never written.
            Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Run", "CnvAsepGhost", Bin("ghost.exe"));
            Set(Registry.LocalMachine, @"SOFTWARE\Mozilla\Firefox\Extensions\cnvasep@moz.org", "", Bin("mozext.xpi"));
            Set(Registry.LocalMachine, @"SOFTWARE\Google\Chrome\Extensions\cnvasepchrome", "path", Bin("chrome.crx"));
            Set(Registry.ClassesRoot, @"cnvasepfile\shell\open\command", "", Bin("notepad.exe"));
            Set(Registry.ClassesRoot, @"cmdfile\shell\open\command", "", Bin("cmdopen.exe"));
            // Here the DLL path is the value name, not the data.
            Set(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\Notify", Bin("notify.dll"), "x");
            Set(Registry.LocalMachine, @"SOFTWARE\Microsoft\Active Setup\Installed Components\{cnvasep}", "StubPath", Bin("stub.exe"));
            Set(Registry.ClassesRoot, @"CLSID\{cnvasep-clsid}", "", Bin("server.dll"));
        }

        private void Write(string relative, string text)
        {
            string path = Path.Combine(Root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>A task file as Windows keeps it (UTF-16), running one program.</summary>
        private void Task(string name, string program, string trigger, bool enabled)
        {
            // Write creates the folder, Sub included; the text then goes in as UTF-16 to match the
            // encoding it declares, or it would not load as XML.
            Write("tasks/" + name, "");
            File.WriteAllText(Path.Combine(Root, "tasks", name), "<?xml version=\"1.0\" encoding=\"UTF-16\"?><Task xmlns=\"http://schemas.microsoft.com/windows/2004/02/mit/task\"><Triggers>"
                + trigger + "</Triggers><Settings><Enabled>" + (enabled ? "true" : "false") + "</Enabled></Settings><Actions><Exec><Command>" + Bin(program) + "</Command></Exec></Actions></Task>", Encoding.Unicode);
        }

        /// <summary>Sets a value; the undo removes it and then the keys it had to create, deepest
        /// first, while nothing else is in them.</summary>
        private void Set(RegistryKey hive, string path, string name, string value)
        {
            // Finds the first key on the path that is missing now. Example: with
            // Software\Microsoft present and nothing under it, top is Software\Microsoft\Windows.
            // Null when the whole path exists, and then the undo removes only the value.
            string[] parts = path.Split('\\');
            string top = null;
            for (int i = 1; i <= parts.Length && top == null; i++)
                using (RegistryKey k = hive.OpenSubKey(string.Join(@"\", parts, 0, i)))
                    if (k == null)
                        top = string.Join(@"\", parts, 0, i);
            using (RegistryKey k = hive.CreateSubKey(path))
                k.SetValue(name, value);
            undo.Add(() =>
            {
                using (RegistryKey k = hive.OpenSubKey(path, true))
                    k.DeleteValue(name, false);
                // Cuts one segment off per step, from path up to top; p == top gives "" and ends
                // the loop right after top.
                for (string p = path; top != null && p.Length >= top.Length; p = p == top ? "" : p.Substring(0, p.LastIndexOf('\\')))
                {
                    using (RegistryKey k = hive.OpenSubKey(p))
                        if (k.SubKeyCount + k.ValueCount > 0)
                            break;
                    hive.DeleteSubKey(p, false);
                }
            });
        }

        public void Dispose()
        {
            // Reverse order: when two entries share keys, the later one gives up only its value,
            // and the earlier one, which created the keys, finds them empty and deletes them.
            for (int i = undo.Count - 1; i >= 0; i--)
                undo[i]();
            // The registry is undone first; the files go last.
            Directory.Delete(Root, true);
        }
    }

    // The input sets process-wide environment variables (XDG_CONFIG_HOME too, which UtilitiesTests
    // also sets) and registry keys: this collection runs alone, after the parallel ones.
    [CollectionDefinition("Aseps", DisableParallelization = true)]
    public sealed class AsepsCollection : ICollectionFixture<AsepsInput>
    {
    }

    [Collection("Aseps")]
    public class AsepsTests
    {
        private readonly AsepsInput input;

        public AsepsTests(AsepsInput input)
        {
            this.input = input;
        }

        public static string Rdf(string tags) => "<?xml version=\"1.0\"?><RDF xmlns:em=\"http://www.mozilla.org/2004/em-rdf#\"><Description>" + tags + "</Description></RDF>";

        /// <summary>
        /// The finally puts the console back even when Main throws. Blank lines are dropped, so the
        /// count is the last line.
        /// </summary>
        private static string[] Start(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static List<ASEPObject> Scan(string location)
        {
            // Starts null; the scanner creates and fills the list.
            List<ASEPObject> aseps = null;
            ASEPs.GetASEPFilePaths(location, ref aseps);
            return aseps;
        }

        [Fact]
        public void AsepsPrintsTheEntriesOfEveryLocationThenTheCount()
        {
            string[] lines = Start("--aseps");
            foreach (string entry in new[] { "| loose.xpi |", "| Example Add-on |", "| noname@example.org |", "| cnvasep@moz.org |", "| cnvasepchrome |",
                "| Good Extension |", "| Off Extension |", "startupprog.exe |", "| CnvAsepRun |", "| cnvasepfile |", "notify.dll |", "| Daily Job |", "| At Boot |" })
                Assert.Contains(lines, l => l.Contains(entry));
            Assert.DoesNotContain(lines, l => l.Contains("Switched Off"));
            // Every line but the last is one entry, and the last one is "N entries".
            Assert.Equal((lines.Length - 1) + " entries", lines.Last());
        }

        [Fact]
        public void AsepsWithALocationRunsThatLocationAlone()
        {
            // Only the enabled task with a boot trigger counts: Daily Job runs on a calendar and
            // Switched Off is disabled.
            Assert.Equal(new[] { " | At Boot | " + input.Bin("bootprog.exe"), "1 entries" }, Start("--aseps", "ScheduledTasksStartups"));
        }

        [Fact]
        public void AnEntryWhoseFileIsMissingIsNotListed()
        {
            string[] lines = Start("--aseps", ASEPs.ASEP_StartupFilesRegistryHLMRun);
            Assert.Contains(lines, l => l.Contains("CnvAsepRun"));
            Assert.DoesNotContain(lines, l => l.Contains("CnvAsepGhost"));
        }

        [Theory]
        [InlineData("ActiveXInstalls", "stub.exe")]
        [InlineData("AutomationObjects", "server.dll")]
        [InlineData("startupfilesuser", null)]
        public void TheDispatcherRunsOnlyTheLocationWhoseConstantEqualsThePath(string location, string file)
        {
            List<ASEPObject> aseps = Scan(location);
            // startupfilesuser runs no scanner, so nothing is listed, although the startup folder
            // holds a file.
            Assert.Equal(file == null ? 0 : 1, aseps.Count(a => a.FilePath.EndsWith(file ?? "")));
            // All entries of one location carry the same ASEP name.
            Assert.Equal(file == null ? 0 : 1, aseps.Select(a => a.ASEP).Distinct().Count());
        }

        [Fact]
        public void ScannersKeepOnlyTheFileTheFilterNames()
        {
            List<ASEPObject> aseps = null;
            string loose = Path.Combine(input.AppData, "Mozilla/Firefox/Profiles/t.default/extensions/loose.xpi");
            // A filter may be the file's QMD5 hash as well as its name.
            Assert.EndsWith("/loose.xpi", ASEPs.GetMozillaExtensionsFilePaths(FileSystemUtils.GetQMD5HashFromFile(loose), ref aseps).Single());
            Assert.Equal(new[] { input.Bin("runprog.exe") }, ASEPs.GetStartupRegistryHLMRunFilePaths("runprog.exe", ref aseps));
            // Name filters are case-sensitive.
            Assert.Empty(ASEPs.GetStartupRegistryHLMRunFilePaths("RUNPROG.EXE", ref aseps));
            Assert.Equal(new[] { input.Bin("cmdopen.exe") }, ASEPs.GetEnumerationShellOpenCommandFile("cmdopen.exe", ref aseps));
            string startup = FileSystemUtils.GetFilenamesInFolder(Path.Combine(input.AppData, @"Microsoft\Windows\Start Menu\Programs\Startup")).Single();
            Assert.Single(ASEPs.GetStartupUserFilePaths(FileSystemUtils.GetFullPathOrFileName(startup), ref aseps));
            // Another file with the same name does not match.
            Assert.Empty(ASEPs.GetStartupUserFilePaths(input.Bin("startupprog.exe"), ref aseps));
        }

        [Fact]
        public void ChromeExtensionsComeFromTheRegistryAndPreferencesWithTheirState()
        {
            List<ASEPObject> aseps = Scan(ASEPs.ASEP_GoogleChromeExtensions);
            // The registry entry comes first, then the Preferences ones in the order they are
            // written there.
            Assert.Equal(new[] { "cnvasepchrome", "Good Extension", "Off Extension" }, aseps.Select(a => a.DisplayName));
            Assert.Equal("Enabled Enabled Disabled", string.Join(" ", aseps.Select(a => a.State)));
            // ExtraData2 is the inner text of the api array.
            Assert.Equal("\"storage\",\"tabs\"", aseps[1].ExtraData2);
        }

        [Theory]
        [InlineData("<em:id>a@b.org</em:id><em:name>Add</em:name><em:description>Does it</em:description><em:creator>Maker</em:creator>", "Add", "a@b.org", "Does it", "Maker")]
        [InlineData("&#60;em&#58;id&#62;e@b.org&#60;/em&#58;id&#62; &#60;em&#58;name&#62;Esc&#60;/em&#58;name&#62; &#60;em&#58;creator&#62;Me&#60;/em&#58;creator&#62;", "Esc", "e@b.org", "", "Me")]
        [InlineData("<em:id>only@b.org</em:id><em:description>A &#38; B</em:description>", "", "only@b.org", "A &#38; B", "")]
        public void TheManifestGivesTheWholeNameIdDescriptionAndCreator(string tags, string name, string id, string description, string creator)
        {
            // A file of its own per row, since Root is shared by the whole collection.
            string rdf = Path.Combine(input.Root, Guid.NewGuid().ToString("N") + ".rdf");
            File.WriteAllText(rdf, Rdf(tags));
            ASEPs.GetDisplayNameMozillaFireFoxExtensions(rdf, out string n, out string i, out string d, out string c);
            Assert.Equal(new[] { name, id, description, creator }, new[] { n, i, d, c });
        }
    }
}
