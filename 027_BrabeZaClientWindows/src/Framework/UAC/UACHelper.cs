/*
 * Reports whether the current process runs with an elevated token. The process token is opened for
 * query access and held in a SafeTokenHandle, a buffer sized to TOKEN_ELEVATION is allocated in
 * unmanaged memory, GetTokenInformation fills it for TokenElevation, and a non-zero
 * TokenIsElevated means elevated. Each failing Win32 call throws a Win32Exception built from the
 * last Win32 error, and the finally block closes the handle and frees the buffer on every path.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace BrabeZa.Client.Windows.Framework.UAC
{
    /// <summary>
    /// Handle wrapper that calls CloseHandle when released; 0 and -1 count as invalid handles, so
    /// those are never closed.
    /// </summary>
    internal class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// The parameterless constructor lets the interop marshaler create the handle for an out
        /// parameter.
        /// </summary>
        private SafeTokenHandle()
            : base(true) {}

        internal SafeTokenHandle(IntPtr handle)
            : base(true)
        {
            base.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return CloseHandle(base.handle);
        }
    }

    internal static class UACHelper
    {
        /// <summary>
        /// TOKEN_QUERY access right, the only access the elevation query needs.
        /// </summary>
        private const uint TokenQuery = 8;

        internal static bool IsProcessElevated()
        {
            bool elevated = false;
            SafeTokenHandle safeTokenHandle = null;
            int outToken = 0;
            IntPtr listPtr = IntPtr.Zero;
            try
            {
                if (!NativeMethods.OpenProcessToken(Process.GetCurrentProcess().Handle, TokenQuery, out safeTokenHandle))
                    throw new Win32Exception();
                // outToken first holds the buffer size passed in, then receives the length written
                // back by GetTokenInformation.
                outToken = Marshal.SizeOf(typeof(TOKEN_ELEVATION));
                listPtr = Marshal.AllocHGlobal(outToken);
                if (listPtr == IntPtr.Zero)
                    throw new Win32Exception();
                if (!NativeMethods.GetTokenInformation(safeTokenHandle, TOKEN_INFORMATION_CLASS.TokenElevation, listPtr, outToken, out outToken))
                    throw new Win32Exception();
                // The unmanaged bytes are copied into a TOKEN_ELEVATION struct; any non-zero value
                // counts as elevated.
                elevated = (((TOKEN_ELEVATION)Marshal.PtrToStructure(listPtr, typeof(TOKEN_ELEVATION))).TokenIsElevated != 0);
            }
            finally
            {
                if (safeTokenHandle != null)
                {
                    safeTokenHandle.Close();
                    safeTokenHandle = null;
                }
                if (listPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(listPtr);
                    listPtr = IntPtr.Zero;
                    outToken = 0;
                }
            }
            return elevated;
        }
    }
}
