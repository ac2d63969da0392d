/*
 * Scans several autostart locations (registry subkeys and values, and the Task Scheduler folder
 * tree), turns each entry into a file path, and returns the lowercased paths of files that exist
 * and pass an optional file-name filter. When the caller passes a non-null asepObjects list, each
 * kept path also gets an ASEPObject with a location label, display name, ID and extra data. Some
 * overloads also collect entries whose file is absent into a caller-supplied list. Shorter
 * overloads chain to the fullest one with an empty filter and null lists, so they return paths
 * only. Each scanner catches exceptions around its whole walk, logs them, and returns the paths
 * gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using CalnoVik.Utilities;

namespace CalnoVik
{
internal sealed partial class ASEPs
{
	/// <summary>
	/// Enumerates subkeys of one ClassesRoot key and reads a value under a child key of each subkey
	/// as the server path. The asepObjects list is passed by ref, but only its contents are
	/// changed. Passing null means no ASEPObjects are built.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetPROTOCOLSFiltersFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<string> paths = new List<string>();
		try
		{
			string[] subKeyNames = RegistryUtils.GetSubKeyNames(Registry.ClassesRoot, StringProtection.StringTable.Get(117362));
			foreach (string entryName in subKeyNames)
			{
				if (entryName == null)
				{
					continue;
				}
				string serverPath = RegistryUtils.GetValue(Registry.ClassesRoot, StringProtection.StringTable.Get(117422) + entryName + StringProtection.StringTable.Get(117484), StringProtection.StringTable.Get(117492));
				// Values of 10 characters or fewer are dropped before expansion. A 10-character
				// value is skipped and an 11-character one goes on to the file check.
				if (serverPath.Length <= 10)
				{
					continue;
				}
				string filePath = FileSystemUtils.ExpandEnvironmentVariables(serverPath);
				// An empty filter accepts every existing file. Otherwise the file name from
				// FileSystemUtils.GetFileName must equal the filter under ordinal ==, so case must
				// match, and the filter is compared only against the name, never the directory.
				if (File.Exists(filePath) && ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0))
				{
					// Nothing is deduplicated: a file registered under two subkeys appears twice,
					// once per subkey.
					paths.Add(filePath.ToLower());
					if (asepObjects != null)
					{
						ASEPObject asepObject = new ASEPObject();
						asepObject.ASEP = StringProtection.StringTable.Get(117506);
						asepObject.FilePath = filePath.ToLower();
						asepObject.DisplayName = entryName;
						// The ID comes from a second registry read under a different path built
						// from the same subkey name, and ExtraData1 stores its MD5 hash.
						asepObject.ASEPID = RegistryUtils.GetValue(Registry.ClassesRoot, StringProtection.StringTable.Get(117562) + entryName + StringProtection.StringTable.Get(117624), StringProtection.StringTable.Get(117632));
						asepObject.ExtraData1 = StringUtils.GetMd5Hash(asepObject.ASEPID);
						asepObject.ExtraData2 = "";
						asepObjects.Add(asepObject);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// An exception here ends the scan of the remaining subkeys, but paths already added
			// are still returned.
			Program.LogError(StringProtection.StringTable.Get(117646), StringProtection.StringTable.Get(117660), StringProtection.StringTable.Get(117722), ex);
		}
		return paths;
	}

	/// <summary>
	/// Paths-only entry point: it passes an empty filter, so every existing file is kept, and a
	/// null list, so no ASEPObjects are built.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetWindowsFirewallFilesFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetWindowsFirewallFilesFilePaths("", ref aSEPObjectList);
	}

	/// <summary>
	/// Passes a null missing list, so entries whose file is absent are silently skipped.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetWindowsFirewallFilesFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<ResourceObjectRegistryValue> resourceObjectRegistryValueList = null;
		return GetWindowsFirewallFilesFilePaths(fileFilter, ref asepObjects, ref resourceObjectRegistryValueList);
	}

	/// <summary>
	/// Reads the value names, not the value data, under two LocalMachine keys and treats each name
	/// as the file path. The value data is kept only as ExtraData1, and in the missing-entry record
	/// when the file is absent.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetWindowsFirewallFilesFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> missingEntries)
	{
		List<string> paths = new List<string>();
		try
		{
			List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(117740)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(117884)));
			foreach (KeyValuePair<RegistryKey, string> item in locations)
			{
				RegistryKey key = item.Key;
				string value = item.Value;
				string[] array = RegistryUtils.GetValueNames(key, value);
				foreach (string valueName in array)
				{
					if (valueName == null)
					{
						continue;
					}
					// The value name itself is the path here, so environment variables are
					// expanded on the name.
					string filePath = FileSystemUtils.ExpandEnvironmentVariables(valueName);
					// Only a file that does not exist reaches the else branch. An existing file
					// that fails the filter is neither returned nor reported missing.
					if (File.Exists(filePath))
					{
						if ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0)
						{
							paths.Add(filePath.ToLower());
							if (asepObjects != null)
							{
								ASEPObject asepObject = new ASEPObject();
								asepObject.ASEP = StringProtection.StringTable.Get(118052);
								asepObject.FilePath = filePath.ToLower();
								asepObject.DisplayName = valueName;
								// The ID is the MD5 hash of the unexpanded value name, so two
								// names that expand to the same file still get different IDs.
								asepObject.ASEPID = StringUtils.GetMd5Hash(valueName);
								asepObject.ExtraData1 = RegistryUtils.GetValue(key, value, valueName);
								asepObject.ExtraData2 = "";
								asepObjects.Add(asepObject);
							}
						}
					}
					else
					{
						missingEntries?.Add(new ResourceObjectRegistryValue(key, value, valueName, RegistryUtils.GetValue(key, value, valueName)));
					}
				}
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(118094), StringProtection.StringTable.Get(118108), StringProtection.StringTable.Get(118156), ex);
		}
		return paths;
	}

	/// <summary>
	/// Paths-only overload: it uses an empty filter and a null object list.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetScheduledTasksFilePaths("", ref aSEPObjectList);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<string> missingTasks = null;
		return GetScheduledTasksFilePaths(fileFilter, ref asepObjects, ref missingTasks);
	}

	/// <summary>
	/// The TaskService is opened once and disposed by the using block after the whole recursive
	/// walk returns, so no task is read after disposal.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<string> missingTasks)
	{
		List<string> result = new List<string>();
		try
		{
			using (TaskService taskService = new TaskService())
			{
				result.AddRange(GetFolderTasks(taskService.RootFolder, fileFilter, ref asepObjects, ref missingTasks, startupTriggeredOnly: false));
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(118174), StringProtection.StringTable.Get(118188), StringProtection.StringTable.Get(118226), ex);
		}
		return result;
	}

	/// <summary>
	/// Recursively visits a folder's tasks and then its subfolders, appending each subfolder's
	/// paths after the folder's own. The asepObjects and missingTasks references are passed down
	/// unchanged, so every level appends to the same caller lists. Each task is kept only if its
	/// state is not Disabled, its settings are enabled, and its name differs from one fixed string;
	/// in startup mode it also needs an enabled boot or logon trigger.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetFolderTasks(TaskFolder folder, string fileFilter, ref List<ASEPObject> asepObjects, ref List<string> missingTasks, bool startupTriggeredOnly)
	{
		List<string> paths = new List<string>();
		try
		{
			foreach (Microsoft.Win32.TaskScheduler.Task task in folder.Tasks)
			{
				// The else-if chain stops at the first failing check. Every check has the same
				// effect of excluding the task.
				bool include = true;
				if (task.State == TaskState.Disabled)
				{
					include = false;
				}
				else if (!task.Definition.Settings.Enabled)
				{
					include = false;
				}
				else if (task.Name == StringProtection.StringTable.Get(118244))
				{
					include = false;
				}
				try
				{
					// In startup mode, a task that passed the checks above is kept only if at
					// least one enabled trigger fires at boot or logon.
					if (startupTriggeredOnly && include)
					{
						include = false;
						if (task.Definition.Triggers != null && task.Definition.Triggers.Count > 0)
						{
							foreach (Microsoft.Win32.TaskScheduler.Trigger trigger in task.Definition.Triggers)
							{
								if (trigger.Enabled && (trigger.TriggerType == TaskTriggerType.Boot || trigger.TriggerType == TaskTriggerType.Logon))
								{
									include = true;
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Program.LogError(StringProtection.StringTable.Get(118290), StringProtection.StringTable.Get(118304), StringProtection.StringTable.Get(118354), ex);
				}
				// A task with no action collection has nothing to resolve to a file and is
				// skipped.
				if (!include || task.Definition.Actions == null)
				{
					continue;
				}
				// The path comes from parsing the action collection's string form. The same string
				// is stored as the action text of the ResourceObjectTaskScheduler.
				string actions = task.Definition.Actions.ToString();
				FileSystemUtils.GetPathFromCommandString(actions, out string filePath, out _);
				// triggerType stays empty unless the first trigger exists and is enabled. Only
				// trigger 0 is checked here, unlike the startup filter, which scans every trigger.
				string triggerType = "";
				if (File.Exists(filePath) && ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0))
				{
					paths.Add(filePath.ToLower());
					if (asepObjects != null)
					{
						try
						{
							if (task.Definition.Triggers != null && task.Definition.Triggers.Count > 0)
							{
								Microsoft.Win32.TaskScheduler.Trigger firstTrigger = task.Definition.Triggers[0];
								if (firstTrigger.Enabled)
								{
									triggerType = firstTrigger.TriggerType.ToString();
								}
							}
						}
						catch (Exception ex2)
						{
							Program.LogError(StringProtection.StringTable.Get(118380), StringProtection.StringTable.Get(118394), StringProtection.StringTable.Get(118444), ex2);
						}
						// Built from the task path, name, action text, last and next run times,
						// and trigger type. Only its Trigger and TriggerDisplay values are copied
						// into the ASEPObject below.
						ResourceObjectTaskScheduler resourceObjectTaskScheduler = new ResourceObjectTaskScheduler(task.Path, task.Name, actions, task.LastRunTime, task.NextRunTime, triggerType);
						ASEPObject asepObject = new ASEPObject();
						// The label depends on the mode, so the same task found by the regular and
						// the startup scans is recorded under two different labels.
						asepObject.ASEP = (startupTriggeredOnly ? StringProtection.StringTable.Get(118496) : StringProtection.StringTable.Get(118464));
						asepObject.FilePath = filePath.ToLower();
						asepObject.DisplayName = task.Name;
						// When the task name ends with a fixed suffix (compared
						// case-insensitively), RemoveExtension strips it from the display name
						// only; the ASEPID keeps the full task path.
						if (asepObject.DisplayName.EndsWith(StringProtection.StringTable.Get(118544), StringComparison.OrdinalIgnoreCase))
						{
							asepObject.DisplayName = FileSystemUtils.RemoveExtension(asepObject.DisplayName);
						}
						asepObject.ASEPID = task.Path;
						asepObject.ExtraData1 = ((!string.IsNullOrEmpty(resourceObjectTaskScheduler.Trigger)) ? resourceObjectTaskScheduler.Trigger : "");
						asepObject.ExtraData2 = ((!string.IsNullOrEmpty(resourceObjectTaskScheduler.TriggerDisplay)) ? resourceObjectTaskScheduler.TriggerDisplay : "");
						asepObjects.Add(asepObject);
					}
				}
			}
			// Each recursive call has its own outer try, so a failure inside one subfolder is
			// logged there and its siblings are still visited. A failure in this folder's own task
			// loop stops the walk before any subfolder is visited.
			if (folder.SubFolders != null)
			{
				foreach (TaskFolder subFolder in folder.SubFolders)
				{
					paths.AddRange(GetFolderTasks(subFolder, fileFilter, ref asepObjects, ref missingTasks, startupTriggeredOnly));
				}
			}
		}
		catch (Exception ex3)
		{
			Program.LogError(StringProtection.StringTable.Get(118556), StringProtection.StringTable.Get(118570), StringProtection.StringTable.Get(118620), ex3);
		}
		return paths;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksStartupsFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetScheduledTasksStartupsFilePaths("", ref aSEPObjectList);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksStartupsFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<string> missingTasks = null;
		return GetScheduledTasksStartupsFilePaths(fileFilter, ref asepObjects, ref missingTasks);
	}

	/// <summary>
	/// Uses the same recursive walk as the non-startup scan; only the startup flag passed to
	/// GetFolderTasks differs.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetScheduledTasksStartupsFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<string> missingTasks)
	{
		List<string> result = new List<string>();
		try
		{
			using (TaskService taskService = new TaskService())
			{
				// Same walk as GetScheduledTasksFilePaths, but keeps only tasks with an enabled boot or
				// logon trigger, and records them under a different ASEP label.
				result.AddRange(GetFolderTasks(taskService.RootFolder, fileFilter, ref asepObjects, ref missingTasks, startupTriggeredOnly: true));
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(118638), StringProtection.StringTable.Get(118652), StringProtection.StringTable.Get(118706), ex);
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetContextMenuHandlersFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetContextMenuHandlersFilePaths("", ref aSEPObjectList);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetContextMenuHandlersFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<ResourceObjectRegistryKey> missingKeys = null;
		return GetContextMenuHandlersFilePaths(fileFilter, ref asepObjects, ref missingKeys);
	}

	/// <summary>
	/// Enumerates subkeys under three locations. If a subkey name both starts and ends with two
	/// fixed markers, the name itself is the registered string; otherwise a value is read from that
	/// subkey. The string is then resolved to a file, and an absent file is recorded as the subkey
	/// path, not as a value.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetContextMenuHandlersFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryKey> missingKeys)
	{
		List<string> result = new List<string>();
		try
		{
			List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.ClassesRoot, StringProtection.StringTable.Get(118724)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(118786)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(118920)));
			foreach (KeyValuePair<RegistryKey, string> item in locations)
			{
				RegistryKey key = item.Key;
				string value = item.Value;
				string[] array = RegistryUtils.GetSubKeyNames(key, value);
				foreach (string subKeyName in array)
				{
					if (subKeyName == null)
					{
						continue;
					}
					string path = "";
					if (subKeyName.StartsWith(StringProtection.StringTable.Get(119078)) && subKeyName.EndsWith(StringProtection.StringTable.Get(119084)))
					{
						path = subKeyName;
					}
					else
					{
						path = RegistryUtils.GetValue(key, value + StringProtection.StringTable.Get(119090) + subKeyName, "");
					}
					// The same 10-character minimum as the protocol scan applies, whether the
					// string came from the subkey name or from the registry value.
					if (path.Length <= 10)
					{
						continue;
					}
					// GetCanonicalDirectory is used here instead of ExpandEnvironmentVariables, so
					// registered values that are not plain paths can still map to a file.
					string filePath = FileSystemUtils.GetCanonicalDirectory(path, true);
					// GetCanonicalDirectory is called with true as its second argument.
					if (File.Exists(filePath) && ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0))
					{
						result.Add(filePath.ToLower());
						if (asepObjects != null)
						{
							ASEPObject asepObject = new ASEPObject();
							asepObject.ASEP = StringProtection.StringTable.Get(119096);
							asepObject.FilePath = filePath.ToLower();
							asepObject.DisplayName = subKeyName;
							// The ID is the unresolved registered string, and ExtraData1 holds its
							// MD5 hash.
							asepObject.ASEPID = path;
							asepObject.ExtraData1 = StringUtils.GetMd5Hash(path);
							asepObject.ExtraData2 = "";
							asepObjects.Add(asepObject);
						}
					}
					else if (!File.Exists(filePath))
					{
						missingKeys?.Add(new ResourceObjectRegistryKey(key, value + StringProtection.StringTable.Get(119090) + subKeyName));
					}
				}
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(119138), StringProtection.StringTable.Get(119152), StringProtection.StringTable.Get(119200), ex);
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetPoliciesExplorerRunFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetPoliciesExplorerRunFilePaths("", ref aSEPObjectList);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetPoliciesExplorerRunFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<ResourceObjectRegistryValue> missingEntries = null;
		return GetPoliciesExplorerRunFilePaths(fileFilter, ref asepObjects, ref missingEntries);
	}

	/// <summary>
	/// Reads value data under two CurrentUser and two LocalMachine keys, treating each as a command
	/// string whose executable path is extracted. Absent files are recorded with their key,
	/// subpath, value name and raw data.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetPoliciesExplorerRunFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryValue> missingEntries)
	{
		List<string> paths = new List<string>();
		try
		{
			List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(119218)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.CurrentUser, StringProtection.StringTable.Get(119348)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(119502)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(119632)));
			foreach (KeyValuePair<RegistryKey, string> item in locations)
			{
				RegistryKey key = item.Key;
				string value = item.Value;
				string[] array = RegistryUtils.GetValueNames(key, value);
				foreach (string valueName in array)
				{
					if (valueName == null)
					{
						continue;
					}
					string filePath = RegistryUtils.GetValue(key, value, valueName);
					// Values of one character or less are skipped; a 2-character value still goes
					// on to command parsing.
					if (filePath.Length <= 1)
					{
						continue;
					}
					FileSystemUtils.GetPathFromCommandString(filePath, out filePath, out _);
					if (File.Exists(filePath))
					{
						if ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0)
						{
							paths.Add(filePath.ToLower());
							if (asepObjects != null)
							{
								ASEPObject asepObject = new ASEPObject();
								asepObject.ASEP = StringProtection.StringTable.Get(119786);
								asepObject.FilePath = filePath.ToLower();
								asepObject.DisplayName = valueName;
								asepObject.ASEPID = "";
								asepObject.ExtraData1 = RegistryUtils.GetValue(key, value, valueName);
								// ExtraData2 holds the name of the root key, which tells apart
								// identical entries found under the user and the machine
								// locations. The ASEPID is left empty.
								asepObject.ExtraData2 = key.Name;
								asepObjects.Add(asepObject);
							}
						}
					}
					else
					{
						missingEntries?.Add(new ResourceObjectRegistryValue(key, value, valueName, RegistryUtils.GetValue(key, value, valueName)));
					}
				}
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(119828), StringProtection.StringTable.Get(119842), StringProtection.StringTable.Get(119890), ex);
		}
		return paths;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetIEActiveXObjectsFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetIEActiveXObjectsFilePaths("", ref aSEPObjectList);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetIEActiveXObjectsFilePaths(string fileFilter, ref List<ASEPObject> asepObjects)
	{
		List<ResourceObjectRegistryKey> missingKeys = null;
		return GetIEActiveXObjectsFilePaths(fileFilter, ref asepObjects, ref missingKeys);
	}

	/// <summary>
	/// Enumerates subkeys under two LocalMachine keys, reads one named value from each subkey, and
	/// extracts a path from it as a command string. Absent files are recorded as the subkey path.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetIEActiveXObjectsFilePaths(string fileFilter, ref List<ASEPObject> asepObjects, ref List<ResourceObjectRegistryKey> missingKeys)
	{
		List<string> paths = new List<string>();
		try
		{
			List<KeyValuePair<RegistryKey, string>> locations = new List<KeyValuePair<RegistryKey, string>>();
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(119908)));
			locations.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, StringProtection.StringTable.Get(120032)));
			foreach (KeyValuePair<RegistryKey, string> item in locations)
			{
				RegistryKey key = item.Key;
				string value = item.Value;
				string[] array = RegistryUtils.GetSubKeyNames(key, value);
				foreach (string subKeyName in array)
				{
					if (subKeyName == null)
					{
						continue;
					}
					string registeredPath = RegistryUtils.GetValue(key, value + StringProtection.StringTable.Get(120180) + subKeyName, StringProtection.StringTable.Get(120186));
					// The same one-character minimum as the policy scan applies before command
					// parsing.
					if (registeredPath.Length <= 1)
					{
						continue;
					}
					FileSystemUtils.GetPathFromCommandString(registeredPath, out string filePath, out _);
					if (File.Exists(filePath))
					{
						if ((fileFilter.Length > 0 && FileSystemUtils.GetFileName(filePath) == fileFilter) || fileFilter.Length == 0)
						{
							paths.Add(filePath.ToLower());
							if (asepObjects != null)
							{
								// Only the label, path and subkey name are filled in; the ID and
								// both extra fields stay empty, so entries are identified by path
								// and subkey name alone.
								ASEPObject asepObject = new ASEPObject();
								asepObject.ASEP = StringProtection.StringTable.Get(120204);
								asepObject.FilePath = filePath.ToLower();
								asepObject.DisplayName = subKeyName;
								asepObject.ASEPID = "";
								asepObject.ExtraData1 = "";
								asepObject.ExtraData2 = "";
								asepObjects.Add(asepObject);
							}
						}
					}
					else
					{
						missingKeys?.Add(new ResourceObjectRegistryKey(key, value + StringProtection.StringTable.Get(120244) + subKeyName));
					}
				}
			}
		}
		catch (Exception ex)
		{
			Program.LogError(StringProtection.StringTable.Get(120250), StringProtection.StringTable.Get(120264), StringProtection.StringTable.Get(120308), ex);
		}
		return paths;
	}

	/// <summary>
	/// Paths-only overload: it passes an empty filter and a null object list to the fuller
	/// overload.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static List<string> GetStartupRegistryHLMRunServicesFilePaths()
	{
		List<ASEPObject> aSEPObjectList = null;
		return GetStartupRegistryHLMRunServicesFilePaths("", ref aSEPObjectList);
	}
}
}
