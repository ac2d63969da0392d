using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using CalnoVik.GUI;

namespace CalnoVik
{
    internal static class Program
    {
        public const string APPTITLE = "CalnoVik Security";

        /// <summary>The UI texts, looked up by key.</summary>
        public static ResourceManager AppCulture;

        /// <summary>The fonts and images the controls draw with.</summary>
        public static GUIResources oResourceManager;

        public static frmMain ofrmMain;

        /// <summary>Every caught exception is appended to this file.</summary>
        public static string LogFilePath = Path.Combine(Path.GetTempPath(), "CalnoVik.log");

        private static readonly object logLock = new object();

        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "--aseps")
            {
                // The ASEP scan on the console: every location, or the one named after --aseps.
                System.Collections.Generic.List<ASEPObject> aseps = null;
                if (args.Length > 1)
                    ASEPs.GetASEPFilePaths(args[1], ref aseps);
                else
                    aseps = ASEPs.GetAllASEPs();
                foreach (ASEPObject asep in aseps)
                    Console.WriteLine(ASEPs.GetFriendlyName(asep.ASEP) + " | " + asep.DisplayName + " | " + asep.FilePath);
                Console.WriteLine(aseps.Count + " entries");
                return;
            }
            AppCulture = new ResourceManager("CalnoVik.Properties.Strings", typeof(Program).Assembly);
            oResourceManager = new GUIResources();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ofrmMain = new frmMain();
            Application.Run(ofrmMain);
        }

        /// <summary>The culture name, as it goes into the product page's address.</summary>
        public static string GetCultureName()
        {
            return CultureInfo.CurrentUICulture.Name.Length > 0 ? CultureInfo.CurrentUICulture.Name : "en-US";
        }

        /// <summary>
        /// Appends one line to the log file. It is called from catch blocks, so it never throws
        /// and shows nothing.
        /// </summary>
        public static void LogError(string source, string message, string detail, Exception ex)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("s") + " | " + source + " | " + message + " | " + detail + " | " + ex + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        public static int GetExecutingProcessId()
        {
            return Process.GetCurrentProcess().Id;
        }

        /// <summary>True on a 64-bit Windows, where the WOW6432Node keys exist.</summary>
        public static bool IsNowOperatingSystemWow64()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
