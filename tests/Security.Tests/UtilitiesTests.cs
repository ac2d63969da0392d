using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CalnoVik.Utilities;
using Microsoft.Win32;
using Xunit;

namespace CalnoVik.Tests
{
    /// <summary>The jobs of src/Utilities, tried on files in a temp folder and on seeded registry keys.</summary>
    [Collection("Utilities")]
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets a fresh folder, and Dispose
        /// runs after each one.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "calnovik-util-" + Guid.NewGuid().ToString("n"));
        /// <summary>
        /// The built test assembly is a real PE file and a .NET assembly.
        /// </summary>
        private static readonly string Assembly = typeof(FileSystemUtils).Assembly.Location;

        public UtilitiesTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// Errors are swallowed, so a file still held open cannot fail the test at clean-up.
        /// </summary>
        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        private string MakeFile(string name, byte[] bytes)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private string MakeFile(string name, string text) { return MakeFile(name, Encoding.ASCII.GetBytes(text)); }

        /// <summary>
        /// The fixed seed gives the same bytes every run.
        /// </summary>
        private static byte[] RandomBytes(int n) { byte[] b = new byte[n]; new Random(7).NextBytes(b); return b; }

        // Hashes of "abc" as md5sum, sha1sum, sha256sum and sha512sum print them.
        [Theory]
        [InlineData("md5", "900150983cd24fb0d6963f7d28e17f72")]
        [InlineData("sha1", "a9993e364706816aba3e25717850c26c9cd0d89d")]
        [InlineData("sha256", "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad")]
        [InlineData("sha512", "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f")]
        public void FileHashesMatchTheCoreutilsToolsAndAMissingFileGivesEmpty(string algorithm, string expected)
        {
            // Method groups have no type of their own; the one cast gives the conditional its
            // delegate type.
            Func<string, string> hash = algorithm == "md5" ? FileSystemUtils.GetQMD5HashFromFile
                : algorithm == "sha1" ? FileSystemUtils.GetSHA1HashFromFile
                : algorithm == "sha256" ? (Func<string, string>)FileSystemUtils.GetSHA256HashFromFile
                : FileSystemUtils.GetSHA512HashFromFile;
            string file = MakeFile("abc.txt", "abc");
            Assert.Equal(expected, hash(file));
            Assert.Equal("", hash(Path.Combine(dir, "missing.txt")));
        }

        [Fact]
        public void PEAndDotNetDetection()
        {
            // Plain text long enough to reach every header offset but with no MZ signature.
            string text = MakeFile("a.txt", new string('x', 2048));
            Assert.True(FileSystemUtils.IsPEFormat(Assembly));
            Assert.True(FileSystemUtils.IsDotNetAssembly(Assembly));
            Assert.False(FileSystemUtils.IsPEFormat(text));
            Assert.False(FileSystemUtils.IsDotNetAssembly(text));
        }

        // IsDotNetAssembly tests the CLR header's address (data directory 14). The same assembly
        // with that address cleared, its size left, is native code.
        [Fact]
        public void IsDotNetAssemblyReadsTheClrDirectoryEntryItself()
        {
            byte[] pe = File.ReadAllBytes(Assembly);
            // e_lfanew at 0x3C points to "PE\0\0"; 4 signature bytes plus the 20-byte file header
            // reach the optional header.
            int optionalHeader = BitConverter.ToInt32(pe, 0x3C) + 24;
            // Magic 0x20B marks PE32+, whose data directories start at 0x70, against 0x60 for
            // PE32. Entries are 8 bytes each (address, size), so entry 14 starts 112 bytes
            // further.
            int clr = optionalHeader + (BitConverter.ToUInt16(pe, optionalHeader) == 0x20B ? 0x70 : 0x60) + 14 * 8;
            // Only the 4 address bytes are cleared; the size stays.
            Array.Clear(pe, clr, 4);
            Assert.False(FileSystemUtils.IsDotNetAssembly(MakeFile("pe.dll", pe)));
        }

        [Theory]
        [InlineData(new byte[] { 0x4D, 0x53, 0x43, 0x46, 0, 0 }, true)]             // cab
        [InlineData(new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0 }, true)]          // zip / OOXML
        [InlineData(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }, true)] // OLE
        [InlineData(new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07, 0x00 }, true)] // rar
        [InlineData(new byte[] { 0x50, 0x4B, 0x30, 0x30, 0x50, 0x4B, 0x03, 0x04 }, true)] // spanned zip
        [InlineData(new byte[] { 0x68, 0x65, 0x6C, 0x6C, 0x6F, 0x0A }, false)]      // text
        public void OfficeOleZipAndRarDetectionFromTheHeader(byte[] header, bool expected)
        {
            Assert.Equal(expected, FileSystemUtils.IsOfficeDoc(MakeFile("doc.bin", header)));
        }

        [Fact]
        public void EntropyFlagsRandomBytesAsEncryptedButNotText()
        {
            string enctype;
            double entropy;
            // 64 KiB of random bytes comes close to 8 bits of entropy per byte.
            Assert.True(FileSystemUtils.IsFileEncrypted(MakeFile("r.bin", RandomBytes(65536)), out enctype, out entropy));
            Assert.True(entropy > 7.8 && enctype.StartsWith("encrypted"));
            // A short repeated phrase uses few distinct bytes, which keeps the entropy under 5.
            Assert.False(FileSystemUtils.IsFileEncrypted(MakeFile("t.txt", string.Concat(Enumerable.Repeat("plain text, ", 2000))), out enctype, out entropy));
            Assert.True(entropy < 5 && enctype == "");
        }

        [Fact]
        public void CommandLineWithQuotesArgumentsAndVariablesGivesTheExistingPath()
        {
            string variable = "calnovik_util_" + Guid.NewGuid().ToString("n");
            Environment.SetEnvironmentVariable(variable, dir);
            try
            {
                string exe = MakeFile("app.exe", "x");
                string path, args;
                // The variable and the capital in App.exe are resolved; the arguments are what
                // follows the closing quote.
                FileSystemUtils.GetPathFromCommandString("\"%" + variable + "%\\App.exe\" /S --quiet", out path, out args);
                Assert.True(File.Exists(path), path);
                // The result comes back in lower case with backslashes, so both sides are brought
                // to one form.
                Assert.Equal(exe.ToLower(), path.Replace('\\', Path.DirectorySeparatorChar));
                Assert.Equal("/S --quiet", args);
                // With no program path, the text after the leading switch becomes the arguments.
                FileSystemUtils.GetPathFromCommandString("/c del x.txt", out path, out args);
                Assert.Equal("del x.txt", args);
                // Nothing that exists: the seed comes back as it was.
                Assert.Equal("\"%" + variable + "%\\none.exe\" /s", FileSystemUtils.GetCanonicalDirectory("\"%" + variable + "%\\none.exe\" /s"));
            }
            finally
            {
                Environment.SetEnvironmentVariable(variable, null);
            }
        }

        // %systemdrive% is the drive, not the Windows folder; %systemroot% and %windir% are the
        // Windows folder alike.
        [Fact]
        public void DoPathsEqualPutsTheDriveForSystemDriveAndTheWindowsFolderForSystemRoot()
        {
            // The drive is trimmed of its trailing backslash, so "C:\" becomes "C:" and joins
            // @"\app" with one separator.
            string drive = FileSystemUtils.GetWindowsInstallationDrive().TrimEnd('\\');
            Assert.True(FileSystemUtils.DoPathsEqual(@"%systemdrive%\app\x.exe", drive + @"\app\x.exe", false));
            Assert.True(FileSystemUtils.DoPathsEqual(@"%systemroot%\system32\x.dll", @"%windir%\system32\x.dll", false));
        }

        // A path inside an archive comes back as the archive; a bare program name is looked up in
        // the user's App Paths too.
        [Fact]
        public void CanonicalDirectoryCutsBackToTheArchiveAndReadsTheUsersAppPaths()
        {
            string zip = MakeFile("sub/pkg.zip", "x");
            // pkg.zip exists as a file, so everything after it is dropped.
            Assert.Equal(zip.ToLower(), FileSystemUtils.GetCanonicalDirectory(dir + @"\sub\pkg.zip\a.txt").Replace('\\', '/'));

            const string appPaths = @"Software\Microsoft\Windows\CurrentVersion\App Paths";
            string name = "cnvtool" + Guid.NewGuid().ToString("n") + ".exe";
            // The first key in the chain that is missing now, deleted with everything under it
            // afterwards. Null when all exist; then only the new subkey goes.
            string made = new[] { @"Software\Microsoft", @"Software\Microsoft\Windows", @"Software\Microsoft\Windows\CurrentVersion", appPaths }.FirstOrDefault(k => { using (RegistryKey key = Registry.CurrentUser.OpenSubKey(k)) return key == null; });
            string exe = MakeFile("tool.exe", "x");
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(appPaths + @"\" + name))
                    key.SetValue("", exe);
                // A bare name with no folder is resolved through the default value of its App
                // Paths key.
                Assert.Equal(exe, FileSystemUtils.GetCanonicalDirectory(name));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(made ?? appPaths + @"\" + name, false);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CopyAndSyncOfAFolderTree(bool sync)
        {
            string source = Path.Combine(dir, "src"), dest = Path.Combine(dir, "dest");
            MakeFile(@"src/a.txt", "a");
            MakeFile(@"src/sub/b.txt", "b");
            // stale.txt exists only in the destination.
            MakeFile(@"dest/stale.txt", "old");
            if (sync)
                FileSystemUtils.copyAllToAndSyncAlongTheWayBaby(source, dest, false);
            else
                FileSystemUtils.copyAllToAndSyncAlongTheWayBaby2(source, dest, false);
            Assert.Equal("a", File.ReadAllText(Path.Combine(dest, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dest, "sub", "b.txt")));
            // Only the sync removes what the source no longer has.
            Assert.Equal(!sync, File.Exists(Path.Combine(dest, "stale.txt")));
        }

        [Fact]
        public void CompressThenDecompressGivesTheSameBytes()
        {
            byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("compress me ", 5000)));
            string gz = Path.Combine(dir, "f.gz"), back = Path.Combine(dir, "back.txt");
            FileSystemUtils.CompressFile(MakeFile("f.txt", data), gz);
            // Text this repetitive shrinks to well under a tenth of its size.
            Assert.True(new FileInfo(gz).Length < data.Length / 10);
            FileSystemUtils.DecompressFile(gz, back);
            Assert.Equal(data, File.ReadAllBytes(back));
        }

        [Fact]
        public void DeletesAFileAndAFolderTree()
        {
            string file = MakeFile("gone.txt", "x");
            // Read-only, so the delete has to succeed despite the attribute.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.True(FileSystemUtils.deleteFileHard(file, false));
            Assert.False(File.Exists(file));
            // Deleting a file that is already gone also returns true.
            Assert.True(FileSystemUtils.deleteFileHard(file, false));

            string tree = Path.Combine(dir, "tree");
            MakeFile(@"tree/a.txt", "a");
            MakeFile(@"tree/sub/deeper/b.txt", "b");
            FileSystemUtils.deleteFolderHard(tree, true);
            Assert.False(Directory.Exists(tree));
        }

        [Fact]
        public void FileVersionSizeAndTimes()
        {
            string missing = Path.Combine(dir, "missing.dll");
            Assert.Equal(FileVersionInfo.GetVersionInfo(Assembly).FileVersion, FileSystemUtils.GetFileVersion(Assembly));
            Assert.NotEqual("", FileSystemUtils.GetFileVersion(Assembly));
            Assert.Equal("", FileSystemUtils.GetFileVersion(missing));
            Assert.Equal(new FileInfo(Assembly).Length, FileSystemUtils.GetFileSize(Assembly));
            // A missing file gives 0 for its size and DateTime.MinValue for its times.
            Assert.Equal(0, FileSystemUtils.GetFileSize(missing));
            Assert.Equal(File.GetCreationTime(Assembly), FileSystemUtils.GetFileCreationTime(Assembly));
            Assert.Equal(DateTime.MinValue, FileSystemUtils.GetFileLastAccessTime(missing));
            Assert.Equal(Directory.GetCreationTime(dir), FileSystemUtils.GetDirectoryCreationTime(dir));
        }

        private static void Run(string tool, string args, string folder)
        {
            // Standard input is redirected as well, so a tool cannot wait on the console.
            ProcessStartInfo info = new ProcessStartInfo(tool, args) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true };
            // Output is read to the end before WaitForExit, since a full pipe would stop the tool
            // from exiting.
            using (Process p = Process.Start(info)) { p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
        }

        // A copy of the assembly signed with Mono's makecert/cert2spc/signcode: the name is the
        // subject's CN, or its OU when there is no CN and no O. An unsigned file has none.
        [Theory]
        [InlineData("O=Acme Ltd, CN=Test Signer", "Test Signer")]
        [InlineData("OU=Unit X, C=US", "Unit X")]
        [InlineData("CN=Solo Signer", "Solo Signer")]
        public void CertificateNameOfASignedFileAndNoneForAnUnsignedOne(string subject, string expected)
        {
            // The unsigned original gives "" before any signing.
            Assert.Equal("", FileSystemUtils.GetCertificateForFile(Assembly));
            string signed = Path.Combine(dir, "signed.dll");
            File.Copy(Assembly, signed);
            // -r makes the certificate self-signed, with its private key in k.pvk.
            Run("makecert", "-n \"" + subject + "\" -r -sv k.pvk c.cer", dir);
            // signcode takes the certificate as an SPC file.
            Run("cert2spc", "c.cer c.spc", dir);
            Run("signcode", "-spc c.spc -v k.pvk -a sha1 signed.dll", dir);
            Assert.Equal(expected, FileSystemUtils.GetCertificateForFile(signed));
        }

        [Fact]
        public void FileLockAndAccessChecks()
        {
            string file = MakeFile("lock.txt", "x");
            Assert.False(FileSystemUtils.IsFileLocked(file));
            Assert.True(FileSystemUtils.DoesFileHaveAccess(file, FileAccess.Read));
            Assert.False(FileSystemUtils.DoesFileHaveAccess(Path.Combine(dir, "missing.txt"), FileAccess.Read));
            // FileShare.None: no other open of the file succeeds while this stream lives.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.True(FileSystemUtils.IsFileLocked(file));
            }
            // A whole read lets go of its file.
            Assert.Equal(new byte[] { (byte)'x' }, FileSystemUtils.ReadAllBytesFromFile(file));
            Assert.False(FileSystemUtils.IsFileLocked(file));
        }

        // The Windows folder comes from HKLM's SystemRoot; %systemroot%\ and %windir%\ stand
        // for that folder and its separator.
        [Theory]
        [InlineData(@"%systemroot%\system32\x.dll")]
        [InlineData(@"%windir%\system32\x.dll")]
        public void CanonicalDirectoryPutsTheWindowsFolderFromTheRegistry(string seed)
        {
            const string nt = @"Software\Microsoft\Windows NT\CurrentVersion";
            // The first key of the path that is missing now goes again afterwards, while nothing
            // else has been put in it; a SystemRoot there before is put back.
            string made = new[] { @"Software\Microsoft", @"Software\Microsoft\Windows NT", nt }.FirstOrDefault(k => { using (RegistryKey key = Registry.LocalMachine.OpenSubKey(k)) return key == null; });
            // Null when the value or the key is missing; a null here means the value is deleted
            // afterwards instead of restored.
            object old = Registry.GetValue(Registry.LocalMachine.Name + @"\" + nt, "SystemRoot", null);
            string windows = Path.Combine(dir, "windows");
            string dll = MakeFile(@"windows/system32/x.dll", "x");
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(nt))
                    key.SetValue("SystemRoot", windows);
                Assert.Equal(windows, FileSystemUtils.GetWindowsInstallationDir());
                Assert.Equal(dll.ToLower(), FileSystemUtils.GetCanonicalDirectory(seed).Replace('\\', Path.DirectorySeparatorChar));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(nt, true))
                    if (old != null) key.SetValue("SystemRoot", old); else key.DeleteValue("SystemRoot", false);
                if (made != null && Empty(made))
                    Registry.LocalMachine.DeleteSubKeyTree(made, false);
            }
        }

        /// <summary>
        /// Empty only if the key and every key below it hold no values, so values put there by
        /// others are never deleted.
        /// </summary>
        private static bool Empty(string path)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                return key.ValueCount == 0 && key.GetSubKeyNames().All(name => Empty(path + @"\" + name));
        }

        // The unit texts are hidden strings (""), so only the numbers show: years, months, days.
        [Theory]
        [InlineData(400, "116")]
        [InlineData(363, "123")]
        public void FormatAgeSplitsYearsFrom364Days(int days, string expected)
        {
            Assert.Equal(expected, StringUtils.FormatAge(TimeSpan.FromDays(days)));
        }

        [Fact]
        public void XmlCheckReadsTheText()
        {
            Assert.True(StringUtils.IsXmlString("<a><b/></a>"));
            Assert.False(StringUtils.IsXmlString("plain text"));
        }

        [Fact]
        public void PostSendsEncodedFieldsAndTheCountersAddUpEveryInterface()
        {
            // The native connection query is missing here, which counts as not connected.
            Assert.False(NetUtils.IsConnectedToNetwork());
            // Summed over every interface. The value read must lie between the sums read before
            // and after, since traffic can arrive in between.
            Func<long> received = () => NetworkInterface.GetAllNetworkInterfaces().Sum(n => n.GetIPv4Statistics().BytesReceived);
            long before = received();
            NetUtils.GetNetworkByteCounts(out long sent, out long got);
            Assert.InRange(got, before, received());

            // Port 0 lets the OS pick a free port; the listener stops so HttpListener can take
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            try
            {
                Task<string> body = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    string text = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();
                    return text;
                });
                NetUtils.GetPOST(new Uri(url), new Dictionary<string, string> { { "q", "a&b=c d" }, { "n", "\u00e9" } }, 5000);
                // A bounded wait, so a lost request fails the test instead of hanging it.
                Assert.True(((IAsyncResult)body).AsyncWaitHandle.WaitOne(10000), "no request came");
                // Form encoding: & and = are escaped, a space becomes +, and é is sent as its
                // UTF-8 bytes C3 A9. The fields keep the order they were added in.
                Assert.Equal("q=a%26b%3Dc+d&n=%C3%A9", body.Result);
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void WebClientExAppliesItsTimeout()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // The connection waits in the listener's backlog and is never answered.
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // 300 ms, far below the 10-second wait below.
                Task<string> download = Task.Run(() => new WebClientEx { Timeout = 300 }.DownloadString("http://127.0.0.1:" + port + "/"));
                Assert.True(((IAsyncResult)download).AsyncWaitHandle.WaitOne(10000), "the request outlived its timeout");
                // The task wraps the failure in an AggregateException; the WebException is its
                // inner exception.
                WebException error = Assert.IsType<WebException>(download.Exception.InnerException);
                Assert.Equal(WebExceptionStatus.Timeout, error.Status);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
