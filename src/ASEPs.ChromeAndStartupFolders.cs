/*
 * Finds files that can start automatically, from HKCR\CLSID default values, Winlogon Notify value
 * names, the per-user and all-users Startup folders, two task folders, and Chrome's extension
 * registry keys and Default\Preferences file. Each finder expands or normalises every candidate
 * and keeps only files that exist. Given a non-empty program path, it also keeps only files whose
 * full path equals it. Hits are returned lower-cased, and when the caller passes a list, one
 * tagged ASEPObject per hit is appended too. Parameterless overloads pass an empty filter and a
 * null list. Exceptions are logged under a finder-specific id, and paths gathered before them are
 * still returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using CalnoVik.Utilities;
using static CalnoVik.ASEP.Locations;


namespace CalnoVik
{
	internal sealed partial class ASEPs
	{
		/// <summary>
		/// Collects files named by HKCR\CLSID entries: the default value of each subkey, braced or
		/// not, is taken as the path. Returns lower-cased paths,
		/// and when resourceObjectList is not null also appends one ASEPObject per hit.
		/// </summary>
		public static List<string> GetAutomationObjectsFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			// Filled in scan order and never de-duplicated; it is returned as it stands even when
			// the loop is cut short by an exception.
			List<string> aseps = new List<string>();

			try
			{
				string[] clsidSubkeys;
				string clsidPath = "";
				string filePath = "";

				// Every subkey name under HKCR\CLSID is examined; if any call inside the loop
				// throws, the whole scan ends there and the catch below logs it.
				clsidSubkeys = RegistryUtils.GetSubKeyNames(Registry.ClassesRoot, @"CLSID");
				foreach (string clsidSubkey in clsidSubkeys)
				{
					if (clsidSubkey != null)
					{
						if (clsidSubkey.StartsWith("{") && clsidSubkey.EndsWith("}"))
						{
							clsidPath = clsidSubkey;
							clsidPath = RegistryUtils.GetValue(Registry.ClassesRoot, @"" + @"CLSID" + @"\" + clsidPath, "");
						}
						else
						{
							clsidPath = RegistryUtils.GetValue(Registry.ClassesRoot, @"" + @"CLSID" + @"\" + clsidSubkey, "");
						}

						// Values of ten characters or fewer are skipped.
						if (clsidPath.Length > 10)
						{
							// Check file exists.
							filePath = FileSystemUtils.ExpandEnvironmentVariables(clsidPath);
							// Expansion runs before the existence check, so a value such as
							// %SystemRoot%\x.dll is tested as the expanded path.
							if (File.Exists(filePath))
							{
								// The filter compares GetFullPathOrFileName of the hit with
								// restrictToProgramFullPath by ordinal, case-sensitive string
								// equality, so the caller must pass the same normalised form; an
								// empty filter accepts every existing file.
								if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(filePath) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
								{
									// Lower-casing happens after the filter, so the comparison
									// above still sees the original casing.
									aseps.Add(filePath.ToLower());

									if (resourceObjectList != null)
									{
										ASEPObject resourceObject = new ASEPObject();
										
										resourceObject.ASEP = ASEP_AppInit_DLLs_Enum.ToString();
										resourceObject.FilePath = filePath.ToLower();
										// The CLSID key name becomes the display name and the raw,
										// unexpanded default value is kept as the ID, so the entry
										// can be traced back to its registry value.
										resourceObject.DisplayName = clsidSubkey;
										resourceObject.ASEPID = clsidPath;
										resourceObject.ExtraData1 = "";
										resourceObject.ExtraData2 = "";

										resourceObjectList.Add(resourceObject);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_AppInit_DLLs_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_AppInit_DLLs_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetStartupNotifyFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetStartupNotifyFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetStartupNotifyFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				List<KeyValuePair<RegistryKey, string>> rootKeysWithPaths = new List<KeyValuePair<RegistryKey, string>>();
				// The native and Wow6432Node views of Winlogon\Notify are scanned in that order; a
				// file named under both keys is reported twice.
				rootKeysWithPaths.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"" + @"SOFTWARE" + @"\" + @"Microsoft" + @"\" + @"Windows NT" + @"\" + @"CurrentVersion" + @"\" + @"Winlogon" + @"\" + @"Notify"));
				rootKeysWithPaths.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"" + @"SOFTWARE" + @"\" + @"Wow6432Node" + @"\" + @"Microsoft" + @"\" + @"Windows NT" + @"\" + @"CurrentVersion" + @"\" + @"Winlogon" + @"\" + @"Notify"));

				RegistryKey rootKey;
				string rootKeyPath;
				string[] valueNames;
				string path1 = "";
				ASEPObject resourceObject;

				foreach (KeyValuePair<RegistryKey, string> rootKeyWithPath in rootKeysWithPaths)
				{
					rootKey = rootKeyWithPath.Key;
					rootKeyPath = rootKeyWithPath.Value;
					valueNames = RegistryUtils.GetValueNames(rootKey, rootKeyPath);

					foreach (string valueName in valueNames)
					{
						if (valueName != null)
						{
							// Here the value names themselves are treated as file paths; the value
							// data is read only when an object is built, for ASEPID.
							path1 = FileSystemUtils.ExpandEnvironmentVariables(valueName);
							if (File.Exists(path1))
                            {
								// Without inner parentheses this still groups as (filtered and
								// matching) or unfiltered, because && binds tighter than ||.
								if (restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path1) == restrictToProgramFullPath || restrictToProgramFullPath.Length == 0)
								{
									aseps.Add(path1.ToLower());

									if (resourceObjectList != null)
									{
										resourceObject = new ASEPObject();
										
										resourceObject.ASEP = ASEP_Winlogon_Notification_Prog_DLL_Enum.ToString();
										resourceObject.FilePath = path1.ToLower();
										resourceObject.DisplayName = valueName;
										resourceObject.ASEPID = RegistryUtils.GetValue(rootKey, rootKeyPath, valueName);
										resourceObject.ExtraData1 = "";
										resourceObject.ExtraData2 = "";

										resourceObjectList.Add(resourceObject);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Winlogon_Notification_Prog_DLL_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Winlogon_Notification_Prog_DLL_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetStartupUserFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetStartupUserFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetStartupUserFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// Get the current user startup folder path
				string path1 = @"" + @"%APPDATA%" + @"" + @"\" + @"Microsoft" + @"\" + @"Windows" + @"\" + @"Start Menu" + @"\" + @"Programs" + @"" + @"\" + @"Startup" + @"";
				string path2;

				// Each entry returned for the folder is expanded again before the existence check,
				// and entries of ten characters or fewer are skipped.
				foreach (string filepath in FileSystemUtils.GetFilenamesInFolder(path1))
				{
					if (filepath.Length > 10)
					{
						// Check file exists.
						path2 = FileSystemUtils.ExpandEnvironmentVariables(filepath);
						if (File.Exists(path2))
						{
							if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path2) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
							{
								aseps.Add(path2.ToLower());

								if (resourceObjectList != null)
								{
									ASEPObject resourceObject = new ASEPObject();

									resourceObject.ASEP = ASEP_Startup_Path_Current_User_Enum.ToString();
									resourceObject.FilePath = path2.ToLower();
									resourceObject.DisplayName = filepath;
									// ASEPID joins the entry and the unexpanded folder string in
									// the form entry;folder, and ExtraData1 repeats the folder
									// alone.
									resourceObject.ASEPID = @"" + filepath + @"" + @";" + @"" + path1 + @"";
									resourceObject.ExtraData1 = path1;
									resourceObject.ExtraData2 = "";

									resourceObjectList.Add(resourceObject);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Startup_Path_Current_User_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Startup_Path_Current_User_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetStartupCommonFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetStartupCommonFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetStartupCommonFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// The folder string keeps %ALLUSERSPROFILE% unexpanded when handed to
				// GetFilenamesInFolder, and the same text goes into ASEPID and ExtraData1.
				string path1 = @"" + @"%ALLUSERSPROFILE%" + @"" + @"\" + @"Start Menu" + @"\" + @"Programs" + @"" + @"\" + @"Startup" + @"";
				string path2;

				foreach (string filepath in FileSystemUtils.GetFilenamesInFolder(path1))
				{
					if (filepath.Length > 10)
					{
						path2 = FileSystemUtils.ExpandEnvironmentVariables(filepath);
						if (File.Exists(path2))
						{
							if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path2) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
							{
								aseps.Add(path2.ToLower());

								if (resourceObjectList != null)
								{
									ASEPObject resourceObject = new ASEPObject();
									
									resourceObject.ASEP = ASEP_Startup_Path_All_Users_Enum.ToString();
									resourceObject.FilePath = path2.ToLower();
									resourceObject.DisplayName = filepath;
									resourceObject.ASEPID = @"" + filepath + @"" + @";" + @"" + path1 + @"";
									resourceObject.ExtraData1 = path1;
									resourceObject.ExtraData2 = "";

									resourceObjectList.Add(resourceObject);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Startup_Path_All_Users_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Startup_Path_All_Users_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetSharedTaskSchedulerFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetSharedTaskSchedulerFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetSharedTaskSchedulerFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// The drive letter is fixed to C:, so a Windows folder on any other drive is not
				// scanned.
				string path1 = @"" + @"C:" + @"" + @"\" + @"Windows" + @"\" + @"Tasks" + @"";
				List<string> filenames = FileSystemUtils.GetFilenamesInFolder(path1);
				string path2;

				foreach (string filepath in filenames)
				{
					if (filepath.Length > 10)
					{
						path2 = FileSystemUtils.ExpandEnvironmentVariables(filepath);
						if (File.Exists(path2))
						{
							if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path2) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
							{
								aseps.Add(path2.ToLower());

								if (resourceObjectList != null)
								{
									ASEPObject resourceObject = new ASEPObject();
									
									resourceObject.ASEP = ASEP_Tasks_Windows_Enum.ToString();
									resourceObject.FilePath = path2.ToLower();
									resourceObject.DisplayName = filepath;
									resourceObject.ASEPID = @"" + filepath + @"" + @";" + @"" + path1 + @"";
									resourceObject.ExtraData1 = path1;
									resourceObject.ExtraData2 = "";

									resourceObjectList.Add(resourceObject);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Tasks_Windows_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Tasks_Windows_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> ASEP_Tasks_Windows_System32_Tasks()
		{
			List<ASEPObject> resourceObjectList = null;
			return ASEP_Tasks_Windows_System32_Tasks("", ref resourceObjectList);
		}

		public static List<string> ASEP_Tasks_Windows_System32_Tasks(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// Same walk as the Windows\Tasks finder, over System32\Tasks with its own category
				// tag and log id.
				string path1 = @"" + @"C:" + @"" + @"\" + @"Windows" + @"\" + @"System32" + @"\" + @"Tasks" + @"";
				List<string> filenames = FileSystemUtils.GetFilenamesInFolder(path1);
				string path2;

				foreach (string filepath in filenames)
				{
					if (filepath.Length > 10)
					{
						path2 = FileSystemUtils.ExpandEnvironmentVariables(filepath);
						if (File.Exists(path2))
						{
							if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path2) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
							{
								aseps.Add(path2.ToLower());

								if (resourceObjectList != null)
								{
									ASEPObject resourceObject = new ASEPObject();
									
									resourceObject.ASEP = ASEP_Tasks_Windows_System32_Tasks_Enum.ToString();
									resourceObject.FilePath = path2.ToLower();
									resourceObject.DisplayName = filepath;
									resourceObject.ASEPID = @"" + filepath + @"" + @";" + @"" + path1 + @"";
									resourceObject.ExtraData1 = path1;
									resourceObject.ExtraData2 = "";

									resourceObjectList.Add(resourceObject);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Tasks_Windows_System32_Tasks_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Tasks_Windows_System32_Tasks_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetGoogleChromeExtensionsFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetGoogleChromeExtensionsFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetGoogleChromeExtensionsFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// Installed Chrome Extensions can be in 1) registry keys (though unclear if still used), and/or 2) a file in the user profile, and maybe 3) Sync Data.

				// Get the installed extensions from the registry.
				List<KeyValuePair<RegistryKey, string>> rootKeysWithPaths = new List<KeyValuePair<RegistryKey, string>>();
				// Each subkey name under Google\Chrome\Extensions, native view first and then
				// Wow6432Node, is taken as an extension id.
				rootKeysWithPaths.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"" + @"SOFTWARE" + @"\" + @"Google" + @"\" + @"Chrome" + @"\" + @"Extensions"));
				rootKeysWithPaths.Add(new KeyValuePair<RegistryKey, string>(Registry.LocalMachine, @"" + @"SOFTWARE" + @"\" + @"Wow6432Node" + @"\" + @"Google" + @"\" + @"Chrome" + @"\" + @"Extensions"));

				RegistryKey rootKey;
				string rootKeyPath;
				string[] subKeyNames;
				string path1;
				ASEPObject registryResourceObject;

				foreach (KeyValuePair<RegistryKey, string> rootKeyWithPath in rootKeysWithPaths)
				{
					rootKey = rootKeyWithPath.Key;
					rootKeyPath = rootKeyWithPath.Value;
					subKeyNames = RegistryUtils.GetSubKeyNames(rootKey, rootKeyPath);

					foreach (string extensionId in subKeyNames)
					{
						if (extensionId != null)
						{
							// The subkey's path value names the file; doubled backslashes are
							// collapsed before normalising, so C:\\ext\\a.crx becomes
							// C:\ext\a.crx.
							path1 = RegistryUtils.GetValue(rootKey, rootKeyPath + @"\" + extensionId, @"path");
							path1 = FileSystemUtils.GetFullPathOrFileName(path1.Replace(@"\\", @"\"));

							if (File.Exists(path1))
							{
								if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(path1) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
								{
									aseps.Add(path1.ToLower());

									if (resourceObjectList != null)
									{
										registryResourceObject = new ASEPObject();

										registryResourceObject.ASEP = ASEP_Chrome_Installed_Extensions_Enum.ToString();
										registryResourceObject.FilePath = path1.ToLower();
										// Registry hits show the extension id as display name and
										// leave ID and extra data empty.
										registryResourceObject.DisplayName = extensionId;
										registryResourceObject.ASEPID = "";
										registryResourceObject.ExtraData1 = "";
										registryResourceObject.ExtraData2 = "";
										// ParentProcess ties the entry to the Chrome executable
										// path.
										registryResourceObject.ParentProcess = WebBrowserUtils.filePathGoogleChrome();

										resourceObjectList.Add(registryResourceObject);
									}
								}
							}
						}
					}
				}

				// Get the installed extensions from the filesystem.
				{
					// The Chrome preferences file for the user seems to always exist...
					var chromePreferencesFilepath = Path.Combine(WebBrowserUtils.pathGoogleChromeUserData(), @"Default\Preferences");
					// Only the Default profile's Preferences file is read.
					if (File.Exists(chromePreferencesFilepath))
					{
						string jsonFileContents = FileSystemUtils.ReadWritableFileTo(chromePreferencesFilepath);
						// A case-sensitive substring test on the whole file gates the regex scan.
						if (jsonFileContents.Contains("extensions"))
						{
							// Captures the text between quotes after a "path" key; the match is
							// case-insensitive and stops at the first double quote. A "state" key
							// right after it (0 for a disabled extension) is captured as ENABLED.
							MatchCollection matches = Regex.Matches(jsonFileContents, @"""path"": ""(?<PATH>[^""]+)""(?:,\s*""state"": (?<ENABLED>\d))?", RegexOptions.IgnoreCase);
							
							if (matches != null)
							{
								foreach (Match match in matches)
								{
									if (match.Success && match.Groups["PATH"] != null)
									{
										string filepath = match.Groups["PATH"].Value;
										// A PATH of abc/1.0_0 becomes
										// abc\1.0_0\_metadata\verified_contents.json under the
										// user data Default\Extensions folder, and the final
										// replace collapses doubled backslashes left by the joins;
										// a rooted PATH makes Path.Combine drop the Extensions
										// prefix, so the absolute path is used as is.
										string filepathResolved = Path.Combine(Path.Combine(WebBrowserUtils.pathGoogleChromeUserData(), @"Default\Extensions\"), Path.Combine(filepath.Replace(@"/", @"\"), @"_metadata\verified_contents.json")).Replace(@"\\", @"\");

										// An extension counts only when its verified_contents.json
										// exists; entries without it are skipped.
										if (File.Exists(filepathResolved))
										{
											if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(filepathResolved) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
											{
												aseps.Add(filepathResolved.ToLower());

												if (resourceObjectList != null)
												{
													string extensionName = "";
													string persistentEnabled = "";
													string persistentRuntimeAllowed = "";
													string permissionsString = "";

													// Reads the resolved file by plain index searches;
													// only the name and the permissions text are stored
													// on the object below.
													ParseExtensionChromePreferencesFile(filepathResolved, out extensionName, out persistentEnabled, out persistentRuntimeAllowed, out permissionsString);

													ASEPObject resourceObject = new ASEPObject();
													
													//Make sure to put reasonable defaults and identification for the ASEPObject so displays well in the UI list.
													resourceObject.ASEP = ASEP_Chrome_Installed_Extensions_Enum.ToString();
													resourceObject.FilePath = filepathResolved.ToLower();
													resourceObject.DisplayName = extensionName;
													// ASEPID keeps the resolved path in its original
													// case while FilePath is lower-cased; ExtraData1
													// keeps the raw PATH text from Preferences.
													resourceObject.ASEPID = @"" + filepathResolved + @"";
													resourceObject.ExtraData1 = filepath;
													resourceObject.ExtraData2 = permissionsString;

													// Set initial state: ENABLED is "" when no state follows the path.
													if (match.Groups["ENABLED"] != null && match.Groups["ENABLED"].Value == @"0")
													{
														// Only a captured 0 changes the state; any other
														// digit leaves the ASEPObject's default state.
														resourceObject.State = ASEPObject.States.Disabled;
													}

													// Instead of overriding ResourceObject.FilePath with meaningless file name, add new dependent Resource Object then convert to list.
													resourceObject.ResourceObjectChromeExtensions.Add(new ResourceObjectChromeExtension(filepath, extensionName, filepathResolved));

													resourceObject.ParentProcess = WebBrowserUtils.filePathGoogleChrome();									

													resourceObjectList.Add(resourceObject);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Chrome_Installed_Extensions_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Chrome_Installed_Extensions_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static void ParseExtensionChromePreferencesFile(string chromePreferencesFilepath, out string extensionName, out string persistentEnabled, out string persistentRuntimeAllowed, out string permissionsString)
		{
			// All outputs start empty, so a key that is not found, or a read that fails, leaves
			// its output as an empty string.
			extensionName = "";
			persistentEnabled = "";
			persistentRuntimeAllowed = "";
			permissionsString = "";

			try
			{
				if (File.Exists(chromePreferencesFilepath))
				{
					string jsonFileContents = FileSystemUtils.ReadWritableFileTo(chromePreferencesFilepath);
					if (jsonFileContents.Length > 0)
					{
						// The search is case-insensitive and takes the first occurrence; a key at
						// index 0 counts as not found because of the > 0 test.
						int startIdx = jsonFileContents.IndexOf(@"""name"": """, StringComparison.CurrentCultureIgnoreCase);

						if (startIdx > 0)
						{
							// 9 is the length of the key text with its colon, space and opening
							// quote, so startIdx lands on the value: a key at 100 gives 109, and a
							// closing quote at 113 yields the four-character name.
							startIdx += 9;
							int endIdx = jsonFileContents.IndexOf(@"""", startIdx + 1);
							if (endIdx > startIdx)
							{
								extensionName = jsonFileContents.Substring(startIdx, endIdx - startIdx);
							}
						}

						startIdx = jsonFileContents.IndexOf(@"""persistent"":", StringComparison.CurrentCultureIgnoreCase);

						if (startIdx > 0)
						{
							// 13 is the length of the persistent key with its colon; the value
							// runs to the next comma and keeps any leading space, so "persistent":
							// true, yields " true".
							startIdx += 13;
							int enabledEndIdx = jsonFileContents.IndexOf(",", startIdx + 1);
							if (enabledEndIdx > startIdx)
							{
								persistentEnabled = jsonFileContents.Substring(startIdx, enabledEndIdx - startIdx);
							}
						}

						startIdx = jsonFileContents.IndexOf(@"""runtime_allowed"":", StringComparison.CurrentCultureIgnoreCase);

						if (startIdx > 0)
						{
							// 18 is the length of the runtime_allowed key with its colon, read up
							// to the next comma the same way.
							startIdx += 18;
							int runtimeEndIdx = jsonFileContents.IndexOf(",", startIdx + 1);
							if (runtimeEndIdx > startIdx)
							{
								persistentRuntimeAllowed = jsonFileContents.Substring(startIdx, runtimeEndIdx - startIdx);
							}
						}

						// The key must appear exactly as "api":[ with no space before the bracket.
						startIdx = jsonFileContents.IndexOf(@"""api"":[", StringComparison.CurrentCultureIgnoreCase);

						if (startIdx > 0)
						{
							// 7 skips the key and the bracket; text up to the first ] is kept with
							// its quotes, so ["storage","tabs"] yields "storage","tabs".
							startIdx += 7;
							int permissionsEndIdx = jsonFileContents.IndexOf("]", startIdx);
							if (permissionsEndIdx > startIdx)
							{
								permissionsString = jsonFileContents.Substring(startIdx, permissionsEndIdx - startIdx);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The failing file path is logged as context; outputs keep whatever was set before
				// the exception.
				Program.LogError("ParseExtensionChromePreferencesFile_1", Messages.ChromeExtensionFileRead, @"" + "\r\n\r\nContext Info:\r\n" + "filepath: " + chromePreferencesFilepath, ex);
			}
		}

		public static List<string> GetGoogleChromePluginsFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			return GetGoogleChromePluginsFilePaths("", ref resourceObjectList);
		}

		public static List<string> GetGoogleChromePluginsFilePaths(string restrictToProgramFullPath, ref List<ASEPObject> resourceObjectList)
		{
			List<string> aseps = new List<string>();

			try
			{
				// Same Preferences file as the extension finder, scanned with a simpler pattern
				// that captures no state.
				string chromePreferencesFilepath = Path.Combine(WebBrowserUtils.pathGoogleChromeUserData(), @"Default\Preferences");

				if (File.Exists(chromePreferencesFilepath))
				{
					string jsonFileContents = FileSystemUtils.ReadWritableFileTo(chromePreferencesFilepath);
					if (jsonFileContents.Contains("extensions"))
					{
						// Every "path" value in the file is captured, whatever section of the JSON
						// it sits in.
						MatchCollection matches = Regex.Matches(jsonFileContents, @"""path"": ""(?<PATH>[^""]+)""", RegexOptions.IgnoreCase);
						
						if (matches != null)
						{
							string filepathResolved;
							ASEPObject resourceObject;

							foreach (Match match in matches)
							{
								if (match.Success && match.Groups["PATH"] != null)
								{
									// JSON escapes backslashes as \\, so collapsing them turns
									// C:\\x\\p.dll into C:\x\p.dll; the result is checked
									// directly, not joined to any folder.
									filepathResolved = match.Groups["PATH"].Value.Replace(@"\\", @"\");

									if (File.Exists(filepathResolved))
									{
										if ((restrictToProgramFullPath.Length > 0 && FileSystemUtils.GetFullPathOrFileName(filepathResolved) == restrictToProgramFullPath) || (restrictToProgramFullPath.Length == 0))
										{
											aseps.Add(filepathResolved.ToLower());

											if (resourceObjectList != null)
											{
												resourceObject = new ASEPObject();
												
												resourceObject.ASEP = ASEP_Chrome_Desktop_Shortcut_Enum.ToString();
												resourceObject.FilePath = filepathResolved.ToLower();
												// DisplayName is only the file name part of the
												// resolved path.
												resourceObject.DisplayName = FileSystemUtils.GetFileName(filepathResolved);
												resourceObject.ASEPID = "";
												resourceObject.ExtraData1 = "";
												resourceObject.ExtraData2 = "";
												resourceObject.ParentProcess = WebBrowserUtils.filePathGoogleChrome();

												resourceObjectList.Add(resourceObject);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogError("ASEP_Chrome_Desktop_Shortcut_1", Messages.AsepFind + ASEP.GetASEPExportName(ASEP_Chrome_Desktop_Shortcut_Enum), Program.LogFilePath, ex);
			}
			return aseps;
		}

		public static List<string> GetMozillaPluginsFilePaths()
		{
			List<ASEPObject> resourceObjectList = null;
			// Passes an empty filter and a null list, so the overload only collects paths.
			return GetMozillaPluginsFilePaths("", ref resourceObjectList);
		}
	}
}
