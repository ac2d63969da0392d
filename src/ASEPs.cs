/*
 * Collects autostart entries by category. Each public string constant is a category key, and the
 * dispatcher compares a caller's key against those constants to decide which collectors run. An
 * empty key runs every branch in a fixed order, and a key equal to one constant runs only the
 * matching branch. Every collector gets the same user SID string and the same shared list of
 * ASEPObject records, passed by reference. Each collector appends its records to that list and
 * returns path strings, which the dispatcher joins into one list. The public wrappers only set one
 * of the two filter arguments to the empty string and forward the call.
 */
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

using System.Security.Principal;

namespace CalnoVik
{
    /// <summary>Includes bindings for all ASEPs</summary>
    internal sealed partial class ASEPs
    {
        /// <summary>
        /// These constants are the keys a caller passes as the path argument of
        /// GetAllASEPsFilePaths. The match there uses ordinary string equality, which is ordinal
        /// and case-sensitive, so "services" selects nothing and the call returns an empty list.
        /// </summary>
        public const string ASEP_Services = "Services";
        public const string ASEP_Drivers = "Drivers";
        public const string ASEP_StartupFilesUser = "StartupFilesUser";
        public const string ASEP_StartupFilesAllUsers = "StartupFilesAllUsers";
        public const string ASEP_StartupFilesRegistryHLMRun = "StartupFilesRegistryHLMRun";
        public const string ASEP_StartupFilesRegistryHLMRunOnce = "StartupFilesRegistryHLMRunOnce";
        public const string ASEP_StartupFilesRegistryHLMRunOnceSetup = "StartupFilesRegistryHLMRunOnceSetup";
        public const string ASEP_StartupFilesRegistryHLMRunOnceEx = "StartupFilesRegistryHLMRunOnceEx";
        public const string ASEP_StartupFilesRegistryHLMRunServices = "StartupFilesRegistryHLMRunServices";
        public const string ASEP_StartupFilesRegistryHLMRunServicesOnce = "StartupFilesRegistryHLMRunServicesOnce";
        public const string ASEP_StartupFilesRegistryHCURun = "StartupFilesRegistryHCURun";
        public const string ASEP_StartupFilesRegistryHCURunOnce = "StartupFilesRegistryHCURunOnce";
        public const string ASEP_StartupFilesRegistryHCURunOnceSetup = "StartupFilesRegistryHCURunOnceSetup";
        public const string ASEP_StartupFilesRegistryHCURunOnceEx = "StartupFilesRegistryHCURunOnceEx";
        public const string ASEP_StartupFilesRegistryHCURunServices = "StartupFilesRegistryHCURunServices";

        /// <summary>
        /// Each value is its identifier without the ASEP_ prefix, so a key can be read straight off
        /// the constant's name. Changing a value changes what callers must pass, while renaming
        /// only the identifier does not.
        /// </summary>
        public const string ASEP_IEBHOs = "IEBHOs";
        public const string ASEP_IEToolbars = "IEToolbars";
        public const string ASEP_IEExtensions = "IEExtensions";
        public const string ASEP_IEExplorerBars = "IEExplorerBars";
        public const string ASEP_IEPluginExtensions = "IEPluginExtensions";
        public const string ASEP_IEPlugins = "IEPlugins";

        public const string ASEP_IEShellBrowsers = "IEShellBrowsers";
        public const string ASEP_IEWebBrowsers = "IEWebBrowsers";
        public const string ASEP_IEURLSearchHooks = "IEURLSearchHooks";
        public const string ASEP_IEActiveXObjects = "IEActiveXObjects";
        public const string ASEP_ShellExecuteHooks = "ShellExecuteHooks";
        public const string ASEP_AppInitDLLs = "AppInitDLLs";
        public const string ASEP_ShellServiceObjectDelayLoads = "ShellServiceObjectDelayLoads";
        public const string ASEP_ActiveXInstalls = "ActiveXInstalls";
        public const string ASEP_ShellOpenCommands = "ShellOpenCommands";

        public const string ASEP_PROTOCOLSFilters = "PROTOCOLSFilters";
        public const string ASEP_PROTOCOLSHandlers = "PROTOCOLSHandlers";
        public const string ASEP_PROTOCOLSNameSpaceHandlers = "PROTOCOLSNameSpaceHandlers";

        public const string ASEP_SharedTaskScheduler = "SharedTaskScheduler";
        public const string ASEP_ScheduledTasks = "ScheduledTasks";
        public const string ASEP_ScheduledTasksStartups = "ScheduledTasksStartups";
        public const string ASEP_ContextMenuHandlers = "ContextMenuHandlers";

        public const string ASEP_PoliciesExplorerRun = "PoliciesExplorerRun";


        /// <summary>
        /// A key yields results only if an if test in GetAllASEPsFilePaths checks for it. A key
        /// with no such test falls through every branch, returns an empty path list and leaves
        /// aseps unchanged.
        /// </summary>
        public const string ASEP_StartupFilesUserInitKey = "StartupFilesUserInitKey";
        public const string ASEP_StartupFilesWinlogonShell = "StartupFilesWinlogonShell";
        public const string ASEP_StartupFilesNotify = "StartupFilesNotify";
        public const string ASEP_StartupFilesWindowsLoadKey = "StartupFilesWindowsLoadKey";

        public const string ASEP_WinsockLSPs = "WinsockLSPs";
        public const string ASEP_WindowsFirewallFiles = "WindowsFirewallFiles";

        public const string ASEP_SearchHandlers = "SearchHandlers";
        public const string ASEP_AutoplayHandlers = "AutoplayHandlers";

        public const string ASEP_IEMenuExts = "IEMenuExts";
        public const string ASEP_IEURLs = "IEURLs";
        public const string ASEP_Scrnsaves = "Scrnsaves";
        public const string ASEP_Wallpapers = "Wallpapers";

        public const string ASEP_DataHandlers = "DataHandlers";
        public const string ASEP_CopyHookHandlers = "CopyHookHandlers";
        public const string ASEP_ShellIconHandlers = "ShellIconHandlers";
        public const string ASEP_ApprovedShellExtensions = "ApprovedShellExtensions";

        public const string ASEP_PoliciesScripts = "PoliciesScripts";

        public const string ASEP_BootExecuteLoaders = "BootExecuteLoaders";
        public const string ASEP_CommandProcessorAutoruns = "CommandProcessorAutoruns";
        public const string ASEP_WinlogonGPExtensions = "WinlogonGPExtensions";
        public const string ASEP_WinstartBATs = "WinstartBATs";
        public const string ASEP_WinlogonPoliciesUIHosts = "WinlogonPoliciesUIHosts";
        public const string ASEP_WinlogonPoliciesSystem = "WinlogonPoliciesSystem";
        public const string ASEP_WinlogonPoliciesVmApplet = "WinlogonPoliciesVmApplet";
        public const string ASEP_WinlogonPoliciesTaskman = "WinlogonPoliciesTaskman";
        public const string ASEP_ImageFileExecutionOptions = "ImageFileExecutionOptions";
        public const string ASEP_ControlWOWcmdline = "ControlWOWcmdline";
        public const string ASEP_ControlWOWWOWcmdline = "ControlWOWWOWcmdline";
        public const string ASEP_SessionManagerKnownDlls = "SessionManagerKnownDlls";
        public const string ASEP_SafeBootAlternateShell = "SafeBootAlternateShell";
        public const string ASEP_AccessibilityUtilityManager = "AccessibilityUtilityManager";
        public const string ASEP_ColumnHandlers = "ColumnHandlers";
        public const string ASEP_PropertySheetHandlers = "PropertySheetHandlers";

        public const string ASEP_PolicyFiles = "PolicyFiles";

        public const string ASEP_PoliciesSystemShell = "PoliciesSystemShell";
        public const string ASEP_MSOfficeAddIns = "MSOfficeAddIns";
        public const string ASEP_InstallerAssemblies = "InstallerAssemblies";
        public const string ASEP_SYSTEMSetupCmdLine = "SYSTEMSetupCmdLine";
        public const string ASEP_MIMEDatabaseContentTypes = "MIMEDatabaseContentTypes";
        public const string ASEP_ExplorerFileExts = "ExplorerFileExts";
        public const string ASEP_SystemINI = "SystemINI";
        public const string ASEP_AutoexecBAT = "AutoexecBAT";
        public const string ASEP_AutoexecNT = "AutoexecNT";

        public const string ASEP_IniFileMappingsSystemINI = "IniFileMappingsSystemINI";
        public const string ASEP_IOfficeAntiVirusPlugins = "IOfficeAntiVirusPlugins";
        public const string ASEP_SafeforScriptingControls = "SafeforScriptingControls";
        public const string ASEP_SafeforInitializingControls = "SafeforInitializingControls";
        public const string ASEP_AutomationObjects = "AutomationObjects";
        public const string ASEP_IELowRegistryExtensions = "IELowRegistryExtensions";
        public const string ASEP_SecurityProviders = "SecurityProviders";
        public const string ASEP_AuthenticationPackages = "AuthenticationPackages";
        public const string ASEP_NotificationPackages = "NotificationPackages";
        public const string ASEP_SecurityPackages = "SecurityPackages";
        public const string ASEP_CredentialProviders = "CredentialProviders";
        public const string ASEP_CredentialProviderFilters = "CredentialProviderFilters";
        public const string ASEP_PLAPProviders = "PLAPProviders";
        public const string ASEP_BootVerificationProgram = "BootVerificationProgram";
        public const string ASEP_SetupExecuteLoader = "SetupExecuteLoader";
        public const string ASEP_SessionManagerExecute = "SessionManagerExecute";

        
        /// <summary>
        /// These four browser keys are tested last in the dispatcher, so in a full run their paths
        /// come at the end of the returned list.
        /// </summary>
        public const string ASEP_GoogleChromeExtensions = "GoogleChromeExtensions";
        public const string ASEP_GoogleChromePlugins = "GoogleChromePlugins";
        public const string ASEP_MozillaPlugins = "MozillaPlugins";
        public const string ASEP_MozillaExtensions = "MozillaExtensions";

        

        /// <summary>
        /// NoInlining tells the JIT to keep this method as a separate call instead of merging its
        /// body into callers, so it appears as its own frame in stack traces and profilers. The
        /// same attribute is on each public entry point here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ASEPObject> GetAllASEPs()
        {
            // The list is passed by ref, so the records each collector appends end up in this
            // local. The path list that the dispatcher returns is discarded here, and only the
            // records come back to the caller.
            var aseps = new List<ASEPObject>();
            // The empty SID is forwarded unchanged to every collector, and the empty key passes
            // every branch test, so all categories are gathered in dispatcher order.
            GetAllASEPsFilePaths("", "", ref aseps);
            return aseps;
        }

        /// <summary>
        /// Runs only the category whose constant equals path, with an empty SID. For example, path
        /// = ASEP_ScheduledTasks passes just that one test, so the result holds only what
        /// GetScheduledTasksFilePaths returned. Records still go into the caller's aseps, after
        /// anything already in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetASEPFilePaths(string path, ref List<ASEPObject> aseps) => GetAllASEPsFilePaths("", path, ref aseps);

        /// <summary>
        /// Unlike GetASEPFilePaths, the key here is empty, so all categories run and userSID goes
        /// to each collector. Nothing here checks the SID's format or whether it is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetAllASEPsFilePathsForUser(string userSID, ref List<ASEPObject> aseps) => GetAllASEPsFilePaths(userSID, "", ref aseps);

        /// <summary>
        /// Returns the joined path lists from the selected collectors. The record list goes through
        /// each collector by ref, so all of them append to one shared list. Neither argument is
        /// trimmed or case-folded before comparison. A null path equals neither "" nor any
        /// constant, so no branch runs and an empty list comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetAllASEPsFilePaths(string userSID, string path, ref List<ASEPObject> aseps)
        {
            // Because aseps is a ref parameter, a caller that passes a null variable gets it set
            // to this new list. The records are therefore not lost, and the collectors never
            // receive null from this method.
            if (aseps == null)
                aseps = new List<ASEPObject>();

            // Paths are appended in branch order with AddRange, which keeps duplicates. If two
            // collectors report the same file, it appears twice in the result.
            var combinedPaths = new List<string>();
            // The whole dispatch sits in one try, so an exception from any collector stops all
            // later branches. The empty catch below discards it, and the method returns the paths
            // gathered up to that point, while aseps keeps the records already appended.
            try
            {
                // Every test has the same shape: an empty key lets the branch run, and otherwise
                // only the branch whose constant equals path runs. The branches are separate ifs,
                // not else-ifs, which is what lets an empty key pass through all of them.
                if (path == "" || path == ASEP_Services)
                    combinedPaths.AddRange(GetServicesFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesUser)
                    combinedPaths.AddRange(GetStartupUserFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesAllUsers)
                    combinedPaths.AddRange(GetStartupCommonFilePaths(userSID, ref aseps));
                // The HLM branches all run before the HCU branches, so in a full run their paths
                // come first in the combined list.
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRun)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRunOnce)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunOnceFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRunOnceSetup)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunOnceSetupFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRunOnceEx)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunOnceExFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRunServices)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunServicesFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHLMRunServicesOnce)
                    combinedPaths.AddRange(GetStartupRegistryHLMRunServicesOnceFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHCURun)
                    combinedPaths.AddRange(GetStartupRegistryHCURunFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHCURunOnce)
                    combinedPaths.AddRange(GetStartupRegistryHCURunOnceFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHCURunOnceSetup)
                    combinedPaths.AddRange(GetStartupRegistryHCURunOnceSetupFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHCURunOnceEx)
                    combinedPaths.AddRange(GetStartupRegistryHCURunOnceExFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_StartupFilesRegistryHCURunServices)
                    combinedPaths.AddRange(GetStartupRegistryHCURunServicesFilePaths(userSID, ref aseps));

                // The scheduled task collectors run between the startup registry group and the IE
                // group. Their position only affects the order of the joined lists and how much
                // work is lost if an earlier collector throws.
                if (path == "" || path == ASEP_ScheduledTasks)
                    combinedPaths.AddRange(GetScheduledTasksFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ScheduledTasksStartups)
                    combinedPaths.AddRange(GetScheduledTasksStartupsFilePaths(userSID, ref aseps));

                // For the IE categories, userSID is passed the same way as everywhere else. Any
                // per-user handling is up to each collector, not this dispatcher.
                if (path == "" || path == ASEP_IEBHOs)
                    combinedPaths.AddRange(GetIEBHOsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEToolbars)
                    combinedPaths.AddRange(GetIEToolbarsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEExtensions)
                    combinedPaths.AddRange(GetIEExtensionsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEExplorerBars)
                    combinedPaths.AddRange(GetIEExplorerBarsFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_IEShellBrowsers)
                    combinedPaths.AddRange(GetIEShellBrowsersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEWebBrowsers)
                    combinedPaths.AddRange(GetIEWebBrowsersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEURLSearchHooks)
                    combinedPaths.AddRange(GetIEURLSearchHooksFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_IEActiveXObjects)
                    combinedPaths.AddRange(GetIEActiveXObjectsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ShellExecuteHooks)
                    combinedPaths.AddRange(GetShellExecuteHooksFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ShellServiceObjectDelayLoads)
                    combinedPaths.AddRange(GetShellServiceObjectDelayLoadsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ActiveXInstalls)
                    combinedPaths.AddRange(GetActiveXInstallsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ShellOpenCommands)
                    combinedPaths.AddRange(GetShellOpenCommandsFilePaths(userSID, ref aseps));

                // The three PROTOCOLS keys differ only in their suffixes, so a key with a typo in
                // the suffix matches none of them and silently returns nothing.
                if (path == "" || path == ASEP_PROTOCOLSFilters)
                    combinedPaths.AddRange(GetPROTOCOLSFiltersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_PROTOCOLSHandlers)
                    combinedPaths.AddRange(GetPROTOCOLSHandlersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_PROTOCOLSNameSpaceHandlers)
                    combinedPaths.AddRange(GetPROTOCOLSNameSpaceHandlersFilePaths(userSID, ref aseps));

                // Both SharedTaskScheduler and ContextMenuHandlers go through the same shared
                // aseps list, so records keep the order in which their collectors ran.
                if (path == "" || path == ASEP_SharedTaskScheduler)
                    combinedPaths.AddRange(GetSharedTaskSchedulerFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ContextMenuHandlers)
                    combinedPaths.AddRange(GetContextMenuHandlersFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_PoliciesExplorerRun)
                    combinedPaths.AddRange(GetPoliciesExplorerRunFilePaths(userSID, ref aseps));


                if (path == "" || path == ASEP_StartupFilesNotify)
                    combinedPaths.AddRange(GetStartupNotifyFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_WindowsFirewallFiles)
                    combinedPaths.AddRange(GetWindowsFirewallFilesFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_AutoplayHandlers)
                    combinedPaths.AddRange(GetAutoplayHandlersFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_IEMenuExts)
                    combinedPaths.AddRange(GetIEMenuExtsFilePaths(userSID, ref aseps));


                if (path == "" || path == ASEP_DataHandlers)
                    combinedPaths.AddRange(GetDataHandlersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_CopyHookHandlers)
                    combinedPaths.AddRange(GetCopyHookHandlersFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_ApprovedShellExtensions)
                    combinedPaths.AddRange(GetApprovedShellExtensionsFilePaths(userSID, ref aseps));

                // Each Winlogon policy key has its own separate test, so selecting one of them
                // does not pull in its neighbours.
                if (path == "" || path == ASEP_WinlogonPoliciesUIHosts)
                    combinedPaths.AddRange(GetWinlogonPoliciesUIHostsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_WinlogonPoliciesVmApplet)
                    combinedPaths.AddRange(GetWinlogonPoliciesVmAppletFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_AccessibilityUtilityManager)
                    combinedPaths.AddRange(GetAccessibilityUtilityManagerFilePaths(userSID, ref aseps));

                if (path == "" || path == ASEP_AutomationObjects)
                    combinedPaths.AddRange(GetAutomationObjectsFilePaths(userSID, ref aseps));

                // The browser collectors run last. In a full run, an exception in any earlier
                // collector means none of these run.
                if (path == "" || path == ASEP_GoogleChromeExtensions)
                    combinedPaths.AddRange(GetGoogleChromeExtensionsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_GoogleChromePlugins)
                    combinedPaths.AddRange(GetGoogleChromePluginsFilePaths(userSID, ref aseps));
                if (path == "" || path == ASEP_MozillaPlugins)
                    combinedPaths.AddRange(GetMozillaPluginsFilePaths(userSID, ref aseps));
                // This is the final branch. When it runs and returns normally, combinedPaths holds
                // every selected category's paths in the order the tests appear above.
                if (path == "" || path == ASEP_MozillaExtensions)
                    combinedPaths.AddRange(GetMozillaExtensionsFilePaths(userSID, ref aseps));
                
            }
            catch { }

            // Whether the dispatch finished or an exception was swallowed, this is a new list that
            // belongs to the caller. An empty list can mean no category matched, the selected
            // collectors found nothing, or the first selected collector threw.
            return combinedPaths;
        }
    }
}
