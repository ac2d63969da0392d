using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CalnoVik.Utilities
{
    /// <summary>
    /// The Windows functions the utilities call. Off Windows each call throws
    /// DllNotFoundException or EntryPointNotFoundException, which the callers catch.
    /// </summary>
    internal static class NativeMethods
    {
        [Flags]
        public enum MoveFileFlags : uint
        {
            /// <summary>
            /// Queues the move for the next boot instead of doing it now; the file named may still
            /// be in use.
            /// </summary>
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x4
        }

        /// <summary>
        /// No named members: the bits InternetGetConnectedState writes are kept as a raw int.
        /// </summary>
        [Flags]
        public enum InternetConnectionState : int
        {
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE (-1), not zero; a valid handle must be
        /// released with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        /// <summary>
        /// The buffer is unmanaged memory the caller owns, at least numberOfBytesToRead bytes long.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ReadFile(IntPtr file, IntPtr buffer, uint numberOfBytesToRead, out uint numberOfBytesRead, IntPtr overlapped);

        /// <summary>
        /// kernel32 exports this under the name RtlZeroMemory; ZeroMemory exists only as a header
        /// macro.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
        public static extern void ZeroMemory(IntPtr destination, int length);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MoveFile(string existingFileName, string newFileName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MoveFileEx(string existingFileName, string newFileName, MoveFileFlags flags);

        /// <summary>
        /// Returns the length needed when the buffer is too small and zero on failure, so callers
        /// must check it against bufferSize.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetShortPathName(string longPath, StringBuilder shortPath, int bufferSize);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetLongPathName(string shortPath, StringBuilder longPath, uint bufferSize);

        [DllImport("sfc.dll")]
        public static extern int SfcIsFileProtected(int rpcHandle, [MarshalAs(UnmanagedType.LPWStr)] string fileName);

        /// <summary>
        /// LPStruct passes the Guid by reference; the marshaller frees the returned string with
        /// CoTaskMemFree. A failing HRESULT leaves path unusable.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid folderId, uint flags, IntPtr token, [MarshalAs(UnmanagedType.LPWStr)] out string path);

        /// <summary>
        /// reserved must be 0.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool InternetGetConnectedState(ref InternetConnectionState flags, int reserved);
    }
}
