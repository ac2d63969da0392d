/*
 * Wraps a native handle that is closed through NativeMethods.CloseHandle on disposal or
 * finalization, with zero and minus one both treated as invalid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace CalnoVik.Utilities
{
    public class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SafeTokenHandle() : base(true) { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SafeTokenHandle(IntPtr handle) :
            base(true)
        {
            // An already opened handle is stored here, and because ownsHandle is true this wrapper
            // closes it on release.
            SetHandle(handle);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }
}
