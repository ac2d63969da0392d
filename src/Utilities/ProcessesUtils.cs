using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace CalnoVik.Utilities
{
    internal sealed class ProcessesUtils
    {
        /// <summary>Opens a file or web address, through the shell when useShellExecute is set.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartProcess(string fileOrUrl, bool useShellExecute)
        {
            // Mono's shell execute finds no opener off Windows, so there the desktop's opener
            // (xdg-open) is handed the file or address.
            ProcessStartInfo info = useShellExecute && Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + fileOrUrl + "\"") { UseShellExecute = false }
                : new ProcessStartInfo(fileOrUrl) { UseShellExecute = useShellExecute };
            using (Process.Start(info)) { }
        }

        /// <summary>Starts a program; a program that can't start throws to the caller.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunProcess(string file, string arguments, ProcessWindowStyle windowStyle)
        {
            using (Process.Start(new ProcessStartInfo(file, arguments) { WindowStyle = windowStyle, UseShellExecute = false })) { }
        }

        /// <summary>
        /// Runs a program and waits up to timeoutMs for it. True when it ended in time with exit
        /// code 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LaunchProcessNoRedirectWaitForExit(string file, string arguments, int timeoutMs, bool hidden)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, CreateNoWindow = hidden };
                if (hidden)
                    info.WindowStyle = ProcessWindowStyle.Hidden;
                using (Process process = Process.Start(info))
                {
                    return process.WaitForExit(timeoutMs) && process.ExitCode == 0;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The ids of the processes that run the file or have it loaded as a module.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<int> GetProcessUsingFile(string file)
        {
            List<int> pids = new List<int>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    foreach (ProcessModule module in process.Modules)
                    {
                        if (string.Equals(module.FileName, file, StringComparison.OrdinalIgnoreCase))
                        {
                            pids.Add(process.Id);
                            break;
                        }
                    }
                }
                catch
                {
                    // A process that exited or that can't be read is passed over.
                }
                finally
                {
                    process.Dispose();
                }
            }
            return pids;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool KillProcessId(int pid)
        {
            try
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    process.Kill();
                    return process.WaitForExit(5000);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Ends every other process that uses the file.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KillProcessesUsingThisFile(string file)
        {
            foreach (int pid in GetProcessUsingFile(file))
            {
                if (pid != Program.GetExecutingProcessId())
                    KillProcessId(pid);
            }
        }
    }
}
