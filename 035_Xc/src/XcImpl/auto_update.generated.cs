/*
 * Reads fields of a native auto-update result and deletes it. The getters reduce the XcAutoUpdateT
 * wrapper to its address, using IntPtr.Zero for null, and call a Cdecl export from the nested
 * __Internal struct. They then either return the number directly, or count the bytes up to the
 * first zero in the returned pointer and decode them as UTF-8 into a managed string.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class auto_update
    {
        /// <summary>
        /// Get the installation file's download URL in an auto-update response.
        /// </summary>
        public static string XcAutoUpdateGetInstallerUrl(XcAutoUpdateT auto_update)
        {
            var __arg0 = auto_update is null ? IntPtr.Zero : auto_update.__Instance;
            var __ret = __Internal.XcAutoUpdateGetInstallerUrl(__arg0);
            // A zero pointer from the export is reported as null, not as an empty string.
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            // The loop counts bytes before the terminator without including it; for a buffer
            // holding 'a', 'b', 'c' and then a zero byte, __len ends at 3.
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            // GetString(byte*, int) copies the bytes, so the returned string does not depend on
            // the native buffer after this line.
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get the installation file's version in an auto-update response.
        /// </summary>
        public static string XcAutoUpdateGetVersion(XcAutoUpdateT auto_update)
        {
            var __arg0 = auto_update is null ? IntPtr.Zero : auto_update.__Instance;
            var __ret = __Internal.XcAutoUpdateGetVersion(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get the length of the installation file (in bytes) indicated in an
        /// auto-update response.
        /// </summary>
        public static ulong XcAutoUpdateGetInstallerSize(XcAutoUpdateT auto_update)
        {
            // The 64-bit value comes back as is, with no conversion or check.
            var __arg0 = auto_update is null ? IntPtr.Zero : auto_update.__Instance;
            var __ret = __Internal.XcAutoUpdateGetInstallerSize(__arg0);
            return __ret;
        }

        /// <summary>
        /// Delete/destroy a struct.
        /// </summary>
        public static void XcAutoUpdateDelete(XcAutoUpdateT auto_update)
        {
            var __arg0 = auto_update is null ? IntPtr.Zero : auto_update.__Instance;
            // The wrapper is not cleared after this call; its __Instance still holds the same
            // address.
            __Internal.XcAutoUpdateDelete(__arg0);
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_auto_update_get_installer_url")]
            internal static extern global::System.IntPtr XcAutoUpdateGetInstallerUrl(global::System.IntPtr auto_update);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_auto_update_get_version")]
            internal static extern global::System.IntPtr XcAutoUpdateGetVersion(global::System.IntPtr auto_update);

            /// <summary>
            /// Returns ulong directly, so the size needs no pointer or string handling.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_auto_update_get_installer_size")]
            internal static extern ulong XcAutoUpdateGetInstallerSize(global::System.IntPtr auto_update);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_auto_update_delete")]
            internal static extern void XcAutoUpdateDelete(global::System.IntPtr auto_update);
        }
    }
}
