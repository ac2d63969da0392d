using CalnoVik.Utilities;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace CalnoVik
{
    /// <summary>
    /// One installed program, read from its subkey of an Uninstall key. Text fields are "" when the
    /// value is absent; InstallDate is DateTime.MinValue when unknown; EstimatedSize is in KB.
    /// </summary>
    public sealed class ProgramObject
    {
        public string DisplayName;
        public string Publisher;
        public string DisplayVersion;
        public DateTime InstallDate;
        public long EstimatedSize;
        public string UninstallFilePath;
        public string UninstallArguments;
        public int DataRating;
        public bool DataShouldRemove;
        public int DataPercentRemove;

        private string productKey;
        private string displayIcon;
        private Image programIcon;
        private bool programIconRead;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ProgramObject(RegistryKey hive, string source, string keyPath, string productKey)
        {
            string subKey = keyPath + @"\" + productKey;
            this.productKey = productKey;
            this.DisplayName = RegistryUtils.GetValue(hive, subKey, "DisplayName");
            this.Publisher = RegistryUtils.GetValue(hive, subKey, "Publisher");
            this.DisplayVersion = RegistryUtils.GetValue(hive, subKey, "DisplayVersion");
            this.displayIcon = RegistryUtils.GetValue(hive, subKey, "DisplayIcon");
            // InstallDate is kept as yyyyMMdd; any other text leaves DateTime.MinValue.
            DateTime.TryParseExact(RegistryUtils.GetValue(hive, subKey, "InstallDate"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out this.InstallDate);
            long.TryParse(RegistryUtils.GetValue(hive, subKey, "EstimatedSize"), out this.EstimatedSize);
            string uninstallString = RegistryUtils.GetValue(hive, subKey, "UninstallString");
            FileSystemUtils.GetPathFromCommandString(uninstallString, out this.UninstallFilePath, out this.UninstallArguments);
            this.DataRating = Ratings.GetRating(this.DisplayName);
            // Computed once: the score has a random part, so it must not change between paints.
            this.DataPercentRemove = Ratings.GetRemovalScore(this.DataRating, source, this.DisplayName, this.Publisher, uninstallString);
        }

        /// <summary>The Uninstall subkey name, which identifies the program.</summary>
        public string GetProductKey()
        {
            return productKey;
        }

        /// <summary>The icon of the file DisplayIcon names ("path" or "path,index"), or null.</summary>
        public Image ProgramIcon
        {
            get
            {
                if (!programIconRead)
                {
                    programIconRead = true;
                    try
                    {
                        programIcon = Icon.ExtractAssociatedIcon(displayIcon.Split(',')[0].Trim('"')).ToBitmap();
                    }
                    catch
                    {
                    }
                }
                return programIcon;
            }
        }
    }
}
