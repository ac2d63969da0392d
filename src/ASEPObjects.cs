using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CalnoVik
{
    /// <summary>
    /// One autostart entry as a scanner found it. Fields stay public for the serializer, as in
    /// ResourceObjects.cs.
    /// </summary>
    [Serializable]
    public sealed class ASEPObject
    {
        /// <summary>Enabled comes first, so an entry no scanner marks stays enabled.</summary>
        public enum States
        {
            Enabled,
            Disabled
        }

        public string ASEP;
        public string FilePath;
        public string DisplayName;
        public string ASEPID;
        public string ExtraData1;
        public string ExtraData2;
        public string ParentProcess;
        public States State;
        public List<ResourceObjectChromeExtension> ResourceObjectChromeExtensions;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ASEPObject()
		{
			// Strings start as "" so callers can check Length; the list is ready for Add.
			this.ASEP = "";
			this.FilePath = "";
			this.DisplayName = "";
			this.ASEPID = "";
			this.ExtraData1 = "";
			this.ExtraData2 = "";
			this.ParentProcess = "";
			this.ResourceObjectChromeExtensions = new List<ResourceObjectChromeExtension>();
		}
	}

    /// <summary>A registry value, kept to identify or restore it. The hive is kept by name, since a RegistryKey is not serializable.</summary>
    [Serializable]
    public sealed class ResourceObjectRegistryValue
    {
        public string Hive;
        public string KeyPath;
        public string ValueName;
        public string ValueData;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectRegistryValue(RegistryKey Hive, string KeyPath, string ValueName, string ValueData)
		{
			this.Hive = Hive.Name;
			this.KeyPath = KeyPath;
			this.ValueName = ValueName;
			this.ValueData = ValueData;
		}
	}

    /// <summary>A registry key, addressed by its hive name and full subkey path.</summary>
    [Serializable]
    public sealed class ResourceObjectRegistryKey
    {
        public string Hive;
        public string KeyPath;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectRegistryKey(RegistryKey Hive, string KeyPath)
		{
			this.Hive = Hive.Name;
			this.KeyPath = KeyPath;
		}
	}

    [Serializable]
    public sealed class ResourceObjectTaskScheduler
    {
        public string Path;
        public string Name;
        public string Actions;
        public DateTime LastRunTime;
        public DateTime NextRunTime;
        /// <summary>The type of the task's first enabled trigger, "" when there is none.</summary>
        public string Trigger;
        /// <summary>The trigger with the next run time when the service knows one.</summary>
        public string TriggerDisplay;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectTaskScheduler(string Path, string Name, string Actions, DateTime LastRunTime, DateTime NextRunTime, string Trigger)
		{
			this.Path = Path;
			this.Name = Name;
			this.Actions = Actions;
			this.LastRunTime = LastRunTime;
			this.NextRunTime = NextRunTime;
			this.Trigger = Trigger;
			this.TriggerDisplay = NextRunTime > DateTime.MinValue ? Trigger + ", next run " + NextRunTime.ToString("g") : Trigger;
		}
	}

    /// <summary>A Chrome extension as its Preferences "path" entry names it.</summary>
    [Serializable]
    public sealed class ResourceObjectChromeExtension
    {
        public string Path;
        public string Name;
        public string FilePath;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectChromeExtension(string Path, string Name, string FilePath)
		{
			this.Path = Path;
			this.Name = Name;
			this.FilePath = FilePath;
		}
	}

    /// <summary>The ASEP labels of the enumeration scanners.</summary>
    internal static class ResourceObject
    {
        public const string ASEPUSERINITLOGONENTRY = ASEPs.ASEP_StartupFilesUserInitKey;
        public const string ASEPAPPINITDLL = ASEPs.ASEP_AppInitDLLs;
        public const string ASEPINSTALLEDCOMPONENTS = "InstalledComponents";
        public const string ASEPRUN = "Run";
        public const string ASEPSHELLOPEN = ASEPs.ASEP_ShellOpenCommands;
        public const string ASEPACTIVESETUP = "ActiveSetup";
        public const string ASEPCLASSESFILE = "ClassesFile";
    }

    internal static class ASEP
    {
        /// <summary>
        /// The locations the scanners of ASEPs.ChromeAndStartupFolders.cs label their entries with.
        /// </summary>
        public enum Locations
        {
            ASEP_AppInit_DLLs_Enum,
            ASEP_Winlogon_Notification_Prog_DLL_Enum,
            ASEP_Startup_Path_Current_User_Enum,
            ASEP_Startup_Path_All_Users_Enum,
            ASEP_Tasks_Windows_Enum,
            ASEP_Tasks_Windows_System32_Tasks_Enum,
            ASEP_Chrome_Installed_Extensions_Enum,
            ASEP_Chrome_Desktop_Shortcut_Enum
        }

        /// <summary>A printable name: "ASEP_Startup_Path_All_Users_Enum" gives "Startup Path All Users".</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetASEPExportName(Locations location)
        {
            string name = location.ToString();
            return name.Substring(5, name.Length - 10).Replace('_', ' ');
        }
    }

    internal static class Messages
    {
        public const string AsepFind = "An error occured while searching for ASEPs in ";
        public const string ChromeExtensionFileRead = "An error occured while reading a Chrome extension's file";
    }
}
