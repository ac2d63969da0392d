using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalnoVik.Utilities;
using Microsoft.Win32;

namespace CalnoVik
{
    /// <summary>
    /// The installed-programs list: one collapsed row for each Uninstall subkey that has a
    /// DisplayName, under HKLM, HKLM's Wow6432Node and HKCU.
    /// </summary>
    public class ctlFeature_Programs : UserControl
    {
        internal const string UninstallKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        internal const string UninstallKeyPathWow64 = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>Each row with its program's product key, in list order.</summary>
        internal readonly List<KeyValuePair<string, ctlFeature_Programs_Program>> Rows = new List<KeyValuePair<string, ctlFeature_Programs_Program>>();

        public ctlFeature_Programs()
        {
            this.AutoScroll = true;
            this.BackColor = Color.White;
            foreach (ProgramObject oProgramObject in GetInstalledPrograms())
            {
                ctlFeature_Programs_Program row = new ctlFeature_Programs_Program(oProgramObject);
                row.Dock = DockStyle.Top;
                row.CollapseProgram();
                this.Controls.Add(row);
                // Docked rows stack from the back of the z-order, so each new row goes to the front
                // to sit below the ones before it.
                row.BringToFront();
                Rows.Add(new KeyValuePair<string, ctlFeature_Programs_Program>(oProgramObject.GetProductKey(), row));
            }
        }

        internal static List<ProgramObject> GetInstalledPrograms()
        {
            List<ProgramObject> programs = new List<ProgramObject>();
            AddPrograms(programs, Registry.LocalMachine, "HKLM", UninstallKeyPath);
            AddPrograms(programs, Registry.LocalMachine, "HKLM", UninstallKeyPathWow64);
            AddPrograms(programs, Registry.CurrentUser, "HKCU", UninstallKeyPath);
            return programs;
        }

        private static void AddPrograms(List<ProgramObject> programs, RegistryKey hive, string source, string keyPath)
        {
            foreach (string productKey in RegistryUtils.GetSubKeyNames(hive, keyPath))
            {
                if (RegistryUtils.GetValue(hive, keyPath + @"\" + productKey, "DisplayName").Length > 0)
                {
                    programs.Add(new ProgramObject(hive, source, keyPath, productKey));
                }
            }
        }

        /// <summary>Collapses every expanded row but those of the given program.</summary>
        public void CollapseOtherPrograms(string productKey)
        {
            foreach (KeyValuePair<string, ctlFeature_Programs_Program> row in Rows)
            {
                if (row.Key != productKey && row.Value.IsExpanded)
                {
                    row.Value.CollapseProgram();
                }
            }
        }
    }
}
