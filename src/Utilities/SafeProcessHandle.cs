/*
 * Wraps a native process handle so the runtime releases it through NativeMethods.CloseHandle when
 * disposed or finalized. The private parameterless constructor starts with a zero handle that only
 * interop marshaling fills in.
 */
namespace CalnoVik.Utilities
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Runtime.ConstrainedExecution;
    using Microsoft.Win32.SafeHandles;

    public sealed class SafeProcessHandle : SafeHandle
    {
        private SafeProcessHandle() : base(IntPtr.Zero, true) { }

        public override bool IsInvalid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only zero counts as invalid, so a value of -1 would still reach CloseHandle on
                // release.
                return handle == System.IntPtr.Zero;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }
}
