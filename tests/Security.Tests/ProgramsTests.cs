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

// The installed-programs window, as Program.Main joins it, over Uninstall keys seeded into Mono's
// registry (unique subkey names, removed afterwards). Run under Xvfb.
[Collection("Programs")]
public class ProgramsTests : IDisposable
{
    const string Uninstall = ctlFeature_Programs.UninstallKeyPath;
    readonly List<Tuple<RegistryKey, string>> seeded = new List<Tuple<RegistryKey, string>>();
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
        if (Program.ofrmMain != null)
            Program.ofrmMain.Dispose();
        Program.ofrmMain = null;
        foreach (var key in seeded)
            key.Item1.DeleteSubKeyTree(key.Item2, false);
        Directory.Delete(dir, true);
    }

    /// <summary>Seeds an Uninstall subkey with the given name/value pairs; returns its name.</summary>
    string Seed(RegistryKey hive, string keyPath, params object[] values)
    {
        string name = "cnvtest-" + Guid.NewGuid().ToString("N");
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

    static void Pump(Func<bool> until)
    {
        for (DateTime end = DateTime.Now.AddSeconds(10); !until() && DateTime.Now < end; Thread.Sleep(10))
            Application.DoEvents();
    }

    /// <summary>Answers the message boxes shown from now on, in turn; returns their captions.</summary>
    static List<string> Answer(params DialogResult[] answers)
    {
        var captions = new List<string>();
        var answered = new HashSet<Form>();
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && !answered.Contains(f));
            if (box == null)
                return;
            answered.Add(box);
            captions.Add(box.Text);
            box.DialogResult = answers[captions.Count - 1];
            if (captions.Count == answers.Length)
                timer.Dispose();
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
}
