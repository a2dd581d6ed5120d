/*
 * Wraps native VPN endpoint credentials. XcVpnEndpointCredentials holds the native address and a
 * pointer-to-wrapper map that XcVpnEndpointCopyCredentials checks before creating a wrapper.
 * vpn_endpoint_credentials reads the username and password and deletes the structure through three
 * Cdecl imports. Both strings are copied into managed strings, and a null native pointer becomes
 * null.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __IntPtr = global::System.IntPtr;

namespace XcImpl
{
    /// <summary>
    /// XcVpnEndpointCopyCredentials produces these, reusing one from the map when its address is
    /// registered.
    /// </summary>
    public unsafe class XcVpnEndpointCredentials
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        public struct __Internal
        {
        }

        public __IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Keyed by native address; filled only by the private __Internal constructor.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpointCredentials> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpointCredentials>();

        protected bool __ownsNativeInstance;

        internal static XcVpnEndpointCredentials __CreateInstance(__IntPtr native, bool skipVTables = false)
        {
            return new XcVpnEndpointCredentials(native.ToPointer(), skipVTables);
        }

        internal static XcVpnEndpointCredentials __CreateInstance(__Internal native, bool skipVTables = false)
        {
            return new XcVpnEndpointCredentials(native, skipVTables);
        }

        private static void* __CopyValue(__Internal native)
        {
            // Allocates sizeof(__Internal), which is four bytes because of Size = 4, and copies
            // the value in.
            var ret = Marshal.AllocHGlobal(sizeof(__Internal));
            *(__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcVpnEndpointCredentials(__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcVpnEndpointCredentials(void* native, bool skipVTables = false)
        {
            // A null pointer yields a wrapper whose __Instance stays IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new __IntPtr(native);
        }
    }

    public unsafe class vpn_endpoint_credentials
    {
        /// <summary>
        /// <para>Deletes a VPN Endpoint Credentials data structure.</para>
        /// </summary>
        public static void XcVpnEndpointCredentialsDelete(XcVpnEndpointCredentials credentials)
        {
            var __arg0 = credentials is null ? global::System.IntPtr.Zero : credentials.__Instance;
            // The wrapper object is not changed, so its __Instance still holds the same address
            // after this call.
            __Internal.XcVpnEndpointCredentialsDelete((__IntPtr) __arg0);
        }

        /// <summary>
        /// <para>Gets the username from credentials.</para>
        /// </summary>
        public static string XcVpnEndpointCredentialsGetUsername(XcVpnEndpointCredentials credentials)
        {
            var __arg0 = credentials is null ? global::System.IntPtr.Zero : credentials.__Instance;
            var __ret = __Internal.XcVpnEndpointCredentialsGetUsername((__IntPtr) __arg0);
            // The username is copied into a managed string, which stays valid after the
            // credentials are deleted.
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        /// <summary>
        /// <para>Gets the password from credentials.</para>
        /// </summary>
        public static string XcVpnEndpointCredentialsGetPassword(XcVpnEndpointCredentials credentials)
        {
            var __arg0 = credentials is null ? global::System.IntPtr.Zero : credentials.__Instance;
            var __ret = __Internal.XcVpnEndpointCredentialsGetPassword((__IntPtr) __arg0);
            // Same conversion as the username: a null native pointer gives null.
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_credentials_delete")]
            internal static extern void XcVpnEndpointCredentialsDelete(global::System.IntPtr credentials);

            /// <summary>
            /// The IntPtr return keeps the marshaller from freeing the native string.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_credentials_get_username")]
            internal static extern global::System.IntPtr XcVpnEndpointCredentialsGetUsername(global::System.IntPtr credentials);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_credentials_get_password")]
            internal static extern global::System.IntPtr XcVpnEndpointCredentialsGetPassword(global::System.IntPtr credentials);
        }
    }
}
