namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class fenvelix
    {
        /// <summary>
        /// Returns the native version string decoded as UTF-8, or null when the library returns a
        /// null pointer.
        /// </summary>
        public static string FenvelixVersion()
        {
            // The returned pointer is only read here and is never passed to XcFree by this
            // wrapper.
            var __ret = __Internal.FenvelixVersion();
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            // Counts bytes up to the first zero terminator, so a string with an embedded zero is
            // cut short at that point.
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Free memory that was allocated by `fenvelix`.
        ///
        /// This function must be used to free the memory of pointers and
        /// strings that
        /// have been returned by `fenvelix`. If this function is not used, the
        /// memory
        /// is considered leaked.
        /// Once the memory has been freed, its content must not be accessed
        /// anymore
        /// through the freed pointer.
        /// </summary>
        public static void XcFree(IntPtr pointer)
        {
            // Hand this only pointers that came from the same native library, and never free the
            // same pointer twice.
            __Internal.XcFree(pointer);
        }

        public struct __Internal
        {
            /// <summary>
            /// Every import uses Cdecl, so the native exports must follow the C calling convention.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="fenvelix_version")]
            internal static extern global::System.IntPtr FenvelixVersion();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_free")]
            internal static extern void XcFree(global::System.IntPtr pointer);
        }
    }
}
