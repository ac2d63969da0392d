using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using CalnoVik;
using CalnoVik.GUI;
using CalnoVik.Utilities;
using Microsoft.Win32;
using Xunit;

// The test classes share the process's registry, environment (PATH among it) and Program's
// statics, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The installed-programs window, as Program.Main joins it, over Uninstall keys seeded into Mono's
// registry (unique subkey names, removed afterwards). Run under Xvfb.
[Collection("Programs")]
public class ProgramsTests : IDisposable
{
    const string Uninstall = ctlFeature_Programs.UninstallKeyPath;
    readonly List<Tuple<RegistryKey, string>> seeded = new List<Tuple<RegistryKey, string>>();
    readonly List<Tuple<RegistryKey, string>> made = new List<Tuple<RegistryKey, string>>();
    // Lower case: the uninstall command's path goes through GetCanonicalDirectory, which lowers it.
    readonly string dir = Path.Combine(Path.GetTempPath(), "calnovik-" + Guid.NewGuid().ToString("N"));

    public ProgramsTests()
    {
        Directory.CreateDirectory(dir);
        Program.AppCulture = new ResourceManager("CalnoVik.Properties.Strings", typeof(Program).Assembly);
        Program.oResourceManager = new GUIResources();
        Program.LogFilePath = Path.Combine(dir, "log.txt");
    }

    public void Dispose()
    {
        answerer?.Dispose();
        if (Program.ofrmMain != null)
            Program.ofrmMain.Dispose();
        Program.ofrmMain = null;
        foreach (var key in seeded)
            key.Item1.DeleteSubKeyTree(key.Item2, false);
        // Parent keys the seeding made go too, while nothing else has been put under them.
        foreach (var key in made)
            using (RegistryKey k = key.Item1.OpenSubKey(key.Item2))
                if (k != null && IsEmpty(k))
                    key.Item1.DeleteSubKeyTree(key.Item2, false);
        Directory.Delete(dir, true);
    }

    static bool IsEmpty(RegistryKey key)
    {
        return key.ValueCount == 0 && key.GetSubKeyNames().All(name => { using (RegistryKey sub = key.OpenSubKey(name)) return IsEmpty(sub); });
    }

    /// <summary>Seeds an Uninstall subkey with the given name/value pairs; returns its name.</summary>
    string Seed(RegistryKey hive, string keyPath, params object[] values)
    {
        string name = "cnvtest " + Guid.NewGuid().ToString("N");
        string parent = "";
        foreach (string part in keyPath.Split('\\'))
        {
            parent += (parent.Length > 0 ? @"\" : "") + part;
            using (RegistryKey k = hive.OpenSubKey(parent))
                if (k == null)
                {
                    made.Add(Tuple.Create(hive, parent));
                    break;
                }
        }
        seeded.Add(Tuple.Create(hive, keyPath + @"\" + name));
        using (RegistryKey key = hive.CreateSubKey(keyPath + @"\" + name))
            for (int i = 0; i < values.Length; i += 2)
                key.SetValue((string)values[i], values[i + 1]);
        return name;
    }

    /// <summary>A shell script named like a Windows uninstaller that writes its arguments to "ran".</summary>
    string Script(string name, string body)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x " + path).WaitForExit();
        return path;
    }

    static ctlFeature_Programs Window()
    {
        Program.ofrmMain = new frmMain();
        return (ctlFeature_Programs)Program.ofrmMain.LoadedFeatureControl;
    }

    static ctlFeature_Programs_Program Row(ctlFeature_Programs list, string key)
    {
        return list.Rows.Single(r => r.Key == key).Value;
    }

    static void Raise(Control control, string onEvent, EventArgs e)
    {
        typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    static void Click(ctlFeature_Programs_Program row)
    {
        Raise(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 20, 0));
    }

    static void Pump(Func<bool> until, double seconds = 10)
    {
        for (DateTime end = DateTime.Now.AddSeconds(seconds); !until() && DateTime.Now < end; Thread.Sleep(10))
            Application.DoEvents();
    }

    /// <summary>
    /// Answers the message boxes shown from now on with the answers in turn (any further box with
    /// Cancel, so none is left open); returns their captions.
    /// </summary>
    static System.Windows.Forms.Timer answerer;

    static List<string> Answer(params DialogResult[] answers)
    {
        var captions = new List<string>();
        var answered = new HashSet<Form>();
        answerer?.Dispose();
        var timer = answerer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && !answered.Contains(f));
            if (box == null)
                return;
            answered.Add(box);
            captions.Add(box.Text);
            box.DialogResult = captions.Count <= answers.Length ? answers[captions.Count - 1] : DialogResult.Cancel;
        };
        timer.Start();
        return captions;
    }

    /// <summary>The row as its paint handler draws it.</summary>
    static Bitmap Render(Control row)
    {
        var bitmap = new Bitmap(row.Width, row.Height);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            Raise(row, "OnPaint", new PaintEventArgs(g, row.ClientRectangle));
        }
        return bitmap;
    }

    static Bitmap Solid(Color color)
    {
        var bitmap = new Bitmap(12, 12);
        using (Graphics g = Graphics.FromImage(bitmap))
            g.Clear(color);
        return bitmap;
    }

    /// <summary>The right end of the text drawn in the box (dark pixels), or -1 when there is none.</summary>
    static int InkEnd(Bitmap bitmap, int x0, int x1, int y0, int y1)
    {
        for (int x = x1 - 1; x >= x0; x--)
            for (int y = y0; y < y1; y++)
                if (bitmap.GetPixel(x, y).R < 160)
                    return x;
        return -1;
    }

    [Fact]
    public void Window_lists_seeded_programs_with_stars_and_removal_bar()
    {
        string sevenZip = Seed(Registry.LocalMachine, Uninstall, "DisplayName", "7-Zip", "Publisher", "Igor Pavlov");
        string lync = Seed(Registry.LocalMachine, ctlFeature_Programs.UninstallKeyPathWow64, "DisplayName", "Lync 2010 MUI (Finnish) 4.0.7577.0");
        string tools = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Workstation Helper Tools", "Publisher", "VMware, Inc.");
        string nameless = Seed(Registry.LocalMachine, Uninstall, "Publisher", "Nobody");

        // The star images are blank placeholders, so lit and unlit stars are told apart by images
        // of the test's own.
        typeof(GUIResources).GetField("Bitmap_star_on").SetValue(Program.oResourceManager, Solid(Color.FromArgb(255, 200, 0)));
        typeof(GUIResources).GetField("Bitmap_star_off").SetValue(Program.oResourceManager, Solid(Color.FromArgb(221, 221, 221)));
        var list = Window();

        Assert.DoesNotContain(list.Rows, r => r.Key == nameless);
        // rating 5: five lit stars, green bar; rating 2: two stars, orange; unrated, publisher
        // rule clamped to 92: no star, red.
        foreach (var expected in new[] { Tuple.Create(sevenZip, 5, Color.FromArgb(138, 197, 62)), Tuple.Create(lync, 2, Color.FromArgb(255, 174, 32)), Tuple.Create(tools, 0, Color.FromArgb(229, 20, 0)) })
        {
            var row = Row(list, expected.Item1);
            Assert.Equal(40, row.Height);
            Bitmap bitmap = Render(row);
            Assert.Equal(expected.Item3.ToArgb(), bitmap.GetPixel(row.Width - 110, 20).ToArgb());
            for (int star = 0; star < 5; star++)
                Assert.Equal(star < expected.Item2 ? 255 : 221, bitmap.GetPixel(row.Width - 190 + 14 * star + 5, 17).R);
            Assert.True(InkEnd(bitmap, 42, row.Width - 240, 0, 40) > 60);
        }
    }

    [Fact]
    public void Click_expands_a_row_and_collapses_the_open_one()
    {
        string firstKey = Seed(Registry.LocalMachine, Uninstall, "DisplayName", "First Tool");
        string secondKey = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Second Tool");
        var list = Window();
        var first = Row(list, firstKey);
        var second = Row(list, secondKey);

        Click(first);
        Assert.True(first.IsExpanded);
        Assert.Equal(100, first.Height);
        Assert.Equal(new[] { "Details", "Uninstall" }, first.Controls.Cast<Control>().Select(c => c.Text).OrderBy(t => t));
        Click(second);
        Assert.True(second.IsExpanded);
        Assert.False(first.IsExpanded);
        Assert.Equal(40, first.Height);
        Click(second);
        Assert.False(second.IsExpanded);
        Assert.Equal(40, second.Height);
    }

    [Fact]
    public void Uninstall_asks_then_animates_the_row_away_and_runs_the_command()
    {
        string command = Script("remove.exe", "echo \"$@\" > " + dir + "/ran");
        string key = Seed(Registry.LocalMachine, Uninstall, "DisplayName", "Paint Tool", "UninstallString", "\"" + command + "\" /S --all");
        var row = Row(Window(), key);
        Program.ofrmMain.Show();
        Click(row);
        Control uninstall = row.Controls["cmdUninstall"];

        List<string> boxes = Answer(DialogResult.No);
        Raise(uninstall, "OnClick", EventArgs.Empty);
        Assert.Equal(new[] { "Confirm" }, boxes);
        Pump(() => !row.Visible, 0.5);
        Assert.True(row.Visible);
        Assert.Equal(100, row.Height);
        Assert.False(File.Exists(dir + "/ran"));

        boxes = Answer(DialogResult.Yes);
        Raise(uninstall, "OnClick", EventArgs.Empty);
        Assert.Equal(new[] { "Confirm" }, boxes);
        Pump(() => !row.Visible && File.Exists(dir + "/ran"));
        Assert.False(row.Visible);
        Assert.True(row.Height < 40);
        Assert.Equal("/S --all", File.ReadAllText(dir + "/ran").Trim());
        // The removal is reported only when this says the internet is there; under Mono it can't.
        Assert.False(NetUtils.IsConnectedToNetwork());
    }

    [Fact]
    public void Details_opens_the_product_page()
    {
        // The desktop's opener is a recorder here, so nothing leaves the machine.
        Script("xdg-open", "echo \"$@\" > " + dir + "/opened");
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            string key = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Paint Tool", "Publisher", "Acme & Co");
            var row = Row(Window(), key);
            Click(row);
            Raise(row.Controls["cmdDetails"], "OnClick", EventArgs.Empty);
            Pump(() => File.Exists(dir + "/opened"));
            // Key, name and publisher go in encoded; the separators before them are hidden strings, blank here.
            Assert.Equal("http://calnovik.com/" + key.Replace(" ", "%20") + "-" + Program.GetCultureName() + ".aspxPaint%20ToolAcme%20%26%20Co", File.ReadAllText(dir + "/opened").Trim());
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    [Fact]
    public void Uninstall_command_that_cannot_start_shows_the_message()
    {
        string key = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Paint Tool", "UninstallString", dir + "/missing.exe /S");
        var row = Row(Window(), key);
        Program.ofrmMain.Show();
        Click(row);
        List<string> boxes = Answer(DialogResult.Yes, DialogResult.OK);
        Raise(row.Controls["cmdUninstall"], "OnClick", EventArgs.Empty);
        Assert.Equal(new[] { "Confirm", "Alert" }, boxes);
        // The row is back as it was before the click, and stays once the removal animation's time is over.
        Pump(() => !row.Visible, 0.5);
        Assert.True(row.Visible);
        Assert.Equal(100, row.Height);
    }

    [Theory]
    [InlineData("7-ZIP", "", 5, 1, 9)]
    [InlineData("Dell command", "", 4, 9, 18)]
    [InlineData("HP On Demand", "", 3, 26, 35)]
    [InlineData("Lync 2010 MUI (Finnish) 4.0.7577.0", "", 2, 61, 70)]
    [InlineData("AuthXPlus", "", 1, 74, 83)]
    [InlineData("Some Tool", "Nobody", 0, 1, 9)]
    [InlineData("Intel Graphics", "", 0, 10, 10)]
    [InlineData("Workstation Helper Tools", "VMware, Inc.", 0, 92, 92)]
    public void Ratings_give_bands_name_and_publisher_rules_and_clamp(string name, string publisher, int rating, int min, int max)
    {
        Assert.Equal(rating, Ratings.GetRating(name));
        Assert.InRange(Ratings.GetRemovalScore(rating, "HKLM", name, publisher, ""), min, max);
    }

    [Theory]
    [InlineData("Publisher:ACME Inc", 30000, false, 2)]
    [InlineData("Zed Soft", 0, true, 1)]
    [InlineData("Zed Soft", 30000, true, 1)]
    public void Publisher_goes_after_the_name_or_into_the_details(string publisher, int sizeKB, bool appended, int detailLines)
    {
        // Appended when the name lacks it ("Publisher:", "Inc" and case aside); then a detail line
        // only for programs under 20000 KB, whose size line is left out. Not appended: a detail
        // line, and the size line over 20000 KB.
        string plain = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Acme Tool");
        string key = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Acme Tool", "Publisher", publisher, "EstimatedSize", sizeKB);
        var list = Window();
        var row = Row(list, key);
        int nameEnd = InkEnd(Render(Row(list, plain)), 42, row.Width - 240, 0, 40);
        Assert.Equal(appended, InkEnd(Render(row), 42, row.Width - 240, 0, 40) > nameEnd + 10);
        Click(row);
        Bitmap expanded = Render(row);
        Assert.Equal(detailLines, Enumerable.Range(0, 3).Count(line => InkEnd(expanded, 42, row.Width - 240, 38 + 18 * line, 52 + 18 * line) >= 0));
    }

    [Fact]
    public void Uninstall_subkey_values_fill_the_program()
    {
        string command = Script("remove.exe", "");
        string full = Seed(Registry.LocalMachine, Uninstall, "DisplayName", "Paint Tool", "Publisher", "Acme", "DisplayVersion", "2.1", "InstallDate", "20230115", "EstimatedSize", 30000, "UninstallString", "\"" + command + "\"");
        string bare = Seed(Registry.CurrentUser, Uninstall, "DisplayName", "Bare Tool", "InstallDate", "15/01/2023");
        List<ProgramObject> programs = ctlFeature_Programs.GetInstalledPrograms();

        ProgramObject program = programs.Single(p => p.GetProductKey() == full);
        Assert.Equal(new object[] { "Paint Tool", "Acme", "2.1", new DateTime(2023, 1, 15), 30000L, command, "" },
            new object[] { program.DisplayName, program.Publisher, program.DisplayVersion, program.InstallDate, program.EstimatedSize, program.UninstallFilePath, program.UninstallArguments });
        program = programs.Single(p => p.GetProductKey() == bare);
        Assert.Equal(new object[] { "", "", DateTime.MinValue, 0L, "", "" },
            new object[] { program.Publisher, program.DisplayVersion, program.InstallDate, program.EstimatedSize, program.UninstallFilePath, program.UninstallArguments });
    }
}
