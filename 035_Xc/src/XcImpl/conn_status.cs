/*
 * Bridges managed code to the native connection-status functions through static methods only. Each
 * public method turns an XcConnStatus wrapper into its raw pointer, passing null as IntPtr.Zero,
 * and calls the matching Cdecl export declared in the nested __Internal class. It then converts
 * the result: a byte to bool, a UTF-8 C string to a managed string, or a pointer back to an
 * XcConnStatus wrapper. The class keeps no state of its own. Duplication does read the shared
 * XcConnStatus.NativeToManagedMap, so wrappers for known addresses are reused.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class conn_status
    {
        /// <summary>
        /// Holds only the P/Invoke declarations, and every entry point takes the status pointer by
        /// value. SuppressUnmanagedCodeSecurity drops the runtime's per-call permission stack walk
        /// for these calls, so each call costs less.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_is_connected_to_vpn")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcConnStatusGetIsConnectedToVpn(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_location_name")]
            internal static extern global::System.IntPtr XcConnStatusGetLocationName(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_ip")]
            internal static extern global::System.IntPtr XcConnStatusGetIp(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_country_code")]
            internal static extern global::System.IntPtr XcConnStatusGetCountryCode(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_city")]
            internal static extern global::System.IntPtr XcConnStatusGetCity(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_isp")]
            internal static extern global::System.IntPtr XcConnStatusGetIsp(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_region")]
            internal static extern global::System.IntPtr XcConnStatusGetRegion(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_asn")]
            internal static extern global::System.IntPtr XcConnStatusGetAsn(global::System.IntPtr conn_status);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_get_connection_type")]
            internal static extern global::System.IntPtr XcConnStatusGetConnectionType(global::System.IntPtr conn_status);

            /// <summary>
            /// Returns a pointer that the managed side wraps as XcConnStatus, or zero.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_dup")]
            internal static extern global::System.IntPtr XcConnStatusDup(global::System.IntPtr conn_status);

            /// <summary>
            /// Takes the status pointer and returns nothing, so failures cannot be reported back
            /// through this signature.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_conn_status_delete")]
            internal static extern void XcConnStatusDelete(global::System.IntPtr conn_status);
        }

        /// <summary>
        /// A null wrapper becomes IntPtr.Zero rather than throwing, which leaves the native side to
        /// decide what a zero handle means. Every method below converts its argument the same way.
        /// </summary>
        public static bool XcConnStatusGetIsConnectedToVpn(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            var __ret = __Internal.XcConnStatusGetIsConnectedToVpn(__arg0);
            // The marshalled bool is returned directly, with no post-processing.
            return __ret;
        }

        public static string XcConnStatusGetLocationName(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            var __ret = __Internal.XcConnStatusGetLocationName(__arg0);
            // A zero pointer maps to null rather than to an empty string, so callers can tell "no
            // value" apart from "".
            if (__ret == IntPtr.Zero) return null;
            // Decodes bytes up to the first NUL into a new managed string. The native buffer is
            // only read here and never freed, and the returned string is an independent managed
            // copy.
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetIp(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            // Same sequence as the location name: unwrap, call, check for zero, decode as UTF-8.
            var __ret = __Internal.XcConnStatusGetIp(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetCountryCode(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            // A zero result gives null, so callers must null-check before using the code.
            var __ret = __Internal.XcConnStatusGetCountryCode(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetCity(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            var __ret = __Internal.XcConnStatusGetCity(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetIsp(global::XcImpl.XcConnStatus conn_status)
        {
            // Decoded as UTF-8, so any non-ASCII bytes in the native text are kept as characters
            // instead of being mangled.
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            var __ret = __Internal.XcConnStatusGetIsp(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetRegion(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            var __ret = __Internal.XcConnStatusGetRegion(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetAsn(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            // The value arrives as text, like the other getters, and no numeric parsing is done
            // here.
            var __ret = __Internal.XcConnStatusGetAsn(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcConnStatusGetConnectionType(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            // The connection type is returned as a decoded string, not as a numeric code or enum.
            var __ret = __Internal.XcConnStatusGetConnectionType(__arg0);
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static global::XcImpl.XcConnStatus XcConnStatusDup(global::XcImpl.XcConnStatus conn_status)
        {
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            // The address returned here decides which of the three wrapper outcomes below applies.
            var __ret = __Internal.XcConnStatusDup(__arg0);
            global::XcImpl.XcConnStatus __result0;
            // There are three outcomes. Zero gives null. An address already in
            // XcConnStatus.NativeToManagedMap returns that existing wrapper, so the caller shares
            // one object for that address. Any other address is wrapped through
            // XcConnStatus.__CreateInstance. For example, if the native call returns an address
            // registered earlier, the caller gets back that earlier object, not a second wrapper.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcConnStatus.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcConnStatus) global::XcImpl.XcConnStatus.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcConnStatus.__CreateInstance(__ret);
            // May be null, an existing shared wrapper, or a fresh one; callers cannot tell the
            // last two cases apart from the return value.
            return __result0;
        }

        public static void XcConnStatusDelete(global::XcImpl.XcConnStatus conn_status)
        {
            // The pointer goes to the native delete call unchanged. Afterward the wrapper still
            // holds the same __Instance and stays in any map it was in; nothing here clears either
            // one.
            var __arg0 = ReferenceEquals(conn_status, null) ? global::System.IntPtr.Zero : conn_status.__Instance;
            __Internal.XcConnStatusDelete(__arg0);
        }
    }
}
