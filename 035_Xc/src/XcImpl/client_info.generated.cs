/*
 * Reads values out of a native client-info object and deletes it. Each getter reduces the
 * XcClientInfo wrapper to its __Instance, using IntPtr.Zero for null, and calls the matching Cdecl
 * export in the nested __Internal struct. It then either returns the ulong as is, or converts the
 * returned null-terminated byte string into a managed string through UTF-8. The four string
 * getters share the same conversion: a zero pointer from the export gives null, and an empty
 * native string gives an empty managed one.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class client_info
    {
        /// <summary>
        /// Get a user's subscription *status information* as reported by the
        /// server.
        /// </summary>
        public static string XcClientInfoSubscriptionGetStatus(XcClientInfo client_info)
        {
            // A null client_info is not rejected; the export receives IntPtr.Zero.
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            var __ret = __Internal.XcClientInfoSubscriptionGetStatus(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            // __len counts bytes up to the first zero byte; __ptr moves past the terminator, but
            // only __len bytes are decoded. For a buffer of five letters and a zero, __len ends at
            // 5.
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            // The length is in bytes, not characters, so multi-byte UTF-8 sequences are decoded
            // whole; a two-byte character followed by a zero gives __len 2 and one char.
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get a client_info's subscription license status as reported by the
        /// server.
        /// </summary>
        public static string XcClientInfoSubscriptionGetLicenseStatus(XcClientInfo client_info)
        {
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            var __ret = __Internal.XcClientInfoSubscriptionGetLicenseStatus(__arg0);
            // Same zero check as the status getter: null here means the export returned no
            // pointer.
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get the smart location algorithm id stored within a user's client
        /// info.
        /// </summary>
        public static string XcClientInfoGetSmartLocationAlgorithmId(XcClientInfo client_info)
        {
            // Same pattern as the two subscription getters; only the export differs.
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            var __ret = __Internal.XcClientInfoGetSmartLocationAlgorithmId(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get the smart location algorithm version stored within a user's client
        /// info.
        /// </summary>
        public static string XcClientInfoGetSmartLocationAlgorithmVersion(XcClientInfo client_info)
        {
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            var __ret = __Internal.XcClientInfoGetSmartLocationAlgorithmVersion(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret;
            var __len = 0;
            while (*__ptr++ != 0) __len++;
            return System.Text.Encoding.UTF8.GetString((byte*)__ret, __len);
        }

        /// <summary>
        /// Get the client info's *instances last refresh time*.
        /// </summary>
        public static ulong XcClientInfoGetInstancesLastRefreshTime(XcClientInfo client_info)
        {
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            // The ulong result is returned untouched; no conversion to a date type happens here.
            var __ret = __Internal.XcClientInfoGetInstancesLastRefreshTime(__arg0);
            return __ret;
        }

        /// <summary>
        /// Delete/destroy a client info.
        /// </summary>
        public static void XcClientInfoDelete(XcClientInfo client_info)
        {
            var __arg0 = client_info is null ? IntPtr.Zero : client_info.__Instance;
            // Forwards the address only; the wrapper keeps its __Instance afterwards.
            __Internal.XcClientInfoDelete(__arg0);
        }

        public struct __Internal
        {
            /// <summary>
            /// The string getters are declared as returning IntPtr rather than string, so the
            /// marshaller neither frees nor converts the native buffer, and the manual UTF-8
            /// decoding above is used instead.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_subscription_get_status")]
            internal static extern global::System.IntPtr XcClientInfoSubscriptionGetStatus(global::System.IntPtr client_info);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_subscription_get_license_status")]
            internal static extern global::System.IntPtr XcClientInfoSubscriptionGetLicenseStatus(global::System.IntPtr client_info);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_get_smart_location_algorithm_id")]
            internal static extern global::System.IntPtr XcClientInfoGetSmartLocationAlgorithmId(global::System.IntPtr client_info);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_get_smart_location_algorithm_version")]
            internal static extern global::System.IntPtr XcClientInfoGetSmartLocationAlgorithmVersion(global::System.IntPtr client_info);

            /// <summary>
            /// Declared with a ulong return, which matches a 64-bit unsigned native result without
            /// marshalling.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_get_instances_last_refresh_time")]
            internal static extern ulong XcClientInfoGetInstancesLastRefreshTime(global::System.IntPtr client_info);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_info_delete")]
            internal static extern void XcClientInfoDelete(global::System.IntPtr client_info);
        }
    }
}
