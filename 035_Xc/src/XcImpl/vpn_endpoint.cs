/*
 * Gives managed code access to a native VPN endpoint. XcVpnEndpoint is a thin wrapper that holds
 * the native address, and the static vpn_endpoint methods read from it through Cdecl imports in
 * their nested __Internal struct. Get methods turn the returned char pointer into a managed string
 * with PtrToStringUTF8. The Copy methods for config, shared secret, description and option return
 * the raw sbyte pointer unconverted. XcVpnEndpointCopyCredentials reuses a registered credentials
 * wrapper when one exists and otherwise wraps the pointer anew. A null endpoint is always sent as
 * IntPtr.Zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __IntPtr = global::System.IntPtr;

namespace XcImpl
{
    /// <summary>
    /// __Instance is the native address, and NativeToManagedMap is a process-wide lookup from
    /// address to wrapper, shared by all threads.
    /// </summary>
    public unsafe class XcVpnEndpoint
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        public struct __Internal
        {
        }

        public __IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Entries are added only by the private constructor that takes __Internal, not when a raw
        /// pointer is wrapped.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpoint> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpoint>();

        protected bool __ownsNativeInstance;

        /// <summary>
        /// Wraps an existing pointer without copying or registering it, so two calls with the same
        /// address give two distinct wrapper objects.
        /// </summary>
        internal static XcVpnEndpoint __CreateInstance(__IntPtr native, bool skipVTables = false)
        {
            return new XcVpnEndpoint(native.ToPointer(), skipVTables);
        }

        internal static XcVpnEndpoint __CreateInstance(__Internal native, bool skipVTables = false)
        {
            return new XcVpnEndpoint(native, skipVTables);
        }

        /// <summary>
        /// Copies the four-byte __Internal value into newly allocated unmanaged memory; the new
        /// wrapper points at that copy, not at the caller's value.
        /// </summary>
        private static void* __CopyValue(__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(__Internal));
            *(__Internal*) ret = native;
            return ret.ToPointer();
        }

        /// <summary>
        /// The chained constructor runs first and sets __Instance to the copy, so the map key below
        /// is the address of the new allocation.
        /// </summary>
        private XcVpnEndpoint(__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcVpnEndpoint(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance as IntPtr.Zero, which the static methods then pass
            // to native code as is.
            if (native == null)
                return;
            __Instance = new __IntPtr(native);
        }
    }

    /// <summary>
    /// Stateless holder for the endpoint accessors; each method takes the wrapper, not a raw
    /// pointer.
    /// </summary>
    public unsafe class vpn_endpoint
    {
        public static string XcVpnEndpointGetLocationName(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The native call returns a pointer to a UTF-8 string.
            var __ret = __Internal.XcVpnEndpointGetLocationName((__IntPtr) __arg0);
            // PtrToStringUTF8 copies bytes up to the first zero into a managed string and returns
            // null for IntPtr.Zero. The native buffer is not freed here.
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        public static string XcVpnEndpointGetHost(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            var __ret = __Internal.XcVpnEndpointGetHost((__IntPtr) __arg0);
            // Same conversion as the location name: a null native pointer becomes a null string.
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        public static string XcVpnEndpointGetIp(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            var __ret = __Internal.XcVpnEndpointGetIp((__IntPtr) __arg0);
            // The IP comes back as text, not as a parsed address, so callers that need an
            // IPAddress must parse it.
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        public static ushort XcVpnEndpointGetPort(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The port is an unsigned 16-bit value in the range 0 to 65535, so it needs no range
            // check.
            var __ret = __Internal.XcVpnEndpointGetPort((__IntPtr) __arg0);
            return __ret;
        }

        public static XcVpnProtocolT XcVpnEndpointGetProtocol(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The enum is returned by value straight from native code. A native value with no
            // matching XcVpnProtocolT member still converts, as an unnamed enum value.
            var __ret = __Internal.XcVpnEndpointGetProtocol((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Returns the ObfsMethodName, which is used when connecting to Profile VPN.</para>
        /// </summary>
        public static string XcVpnEndpointGetObfsMethodName(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // Converted like the other get methods, so an absent name arrives as null.
            var __ret = __Internal.XcVpnEndpointGetObfsMethodName((__IntPtr) __arg0);
            var __retString = Marshal.PtrToStringUTF8(__ret);
            return __retString;
        }

        /// <summary>
        /// <para>Returns the config JSON-string, which are later used to connect Profile</para>
        /// <para>VPN.</para>
        /// </summary>
        public static sbyte* XcVpnEndpointCopyConfig(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The sbyte pointer is returned as is. This wrapper neither decodes the JSON nor frees
            // the buffer, so both are left to the caller.
            var __ret = __Internal.XcVpnEndpointCopyConfig((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Returns the shared secret, which is used to connect Profile VPN.</para>
        /// </summary>
        public static sbyte* XcVpnEndpointCopySharedSecret(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // Returned unconverted like the config, so the secret bytes stay in unmanaged memory
            // under the caller's control.
            var __ret = __Internal.XcVpnEndpointCopySharedSecret((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Returns the endpoint description.</para>
        /// </summary>
        public static sbyte* XcVpnEndpointCopyDescription(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // Same raw-pointer contract as the other Copy methods.
            var __ret = __Internal.XcVpnEndpointCopyDescription((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Returns the credentials, required to connect IPSec and IKEv2 VPN, or</para>
        /// <para>none if non-IPSec/IKEv2 VPN.</para>
        /// </summary>
        public static global::XcImpl.XcVpnEndpointCredentials XcVpnEndpointCopyCredentials(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            var __ret = __Internal.XcVpnEndpointCopyCredentials((__IntPtr) __arg0);
            global::XcImpl.XcVpnEndpointCredentials __result0;
            // A zero pointer gives null. Otherwise a wrapper already registered for that address
            // is reused before a new one is made. Example: if the map holds an entry for address A
            // and native code returns A, that object comes back. For an unregistered address B,
            // __CreateInstance builds a new wrapper that is not added to the map.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcVpnEndpointCredentials.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcVpnEndpointCredentials) global::XcImpl.XcVpnEndpointCredentials.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcVpnEndpointCredentials.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Returns the value of the specified option, or NULL if the option is</para>
        /// <para>unknown.</para>
        /// </summary>
        public static sbyte* XcVpnEndpointCopyOption(XcVpnEndpoint endpoint, string option)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The option name is sent as UTF-8. No exception is raised here, so check the returned
            // pointer against null.
            var __ret = __Internal.XcVpnEndpointCopyOption((__IntPtr) __arg0, option);
            return __ret;
        }

        /// <summary>
        /// <para>Compares two VPN endpoints.</para>
        /// </summary>
        public static bool XcVpnEndpointAreEqual(XcVpnEndpoint endpoint1, XcVpnEndpoint endpoint2)
        {
            var __arg0 = endpoint1 is null ? global::System.IntPtr.Zero : endpoint1.__Instance;
            var __arg1 = endpoint2 is null ? global::System.IntPtr.Zero : endpoint2.__Instance;
            // Both arguments go through the same null-to-IntPtr.Zero mapping, so comparing two
            // null wrappers passes two zero addresses. The result is read as a one-byte bool.
            var __ret = __Internal.XcVpnEndpointAreEqual((__IntPtr) __arg0, (__IntPtr) __arg1);
            return __ret;
        }

        /// <summary>
        /// <para>Returns a hashcode for the VPN endpoint, which can be used for</para>
        /// <para>comparisons.</para>
        /// </summary>
        public static int XcVpnEndpointHashCode(XcVpnEndpoint ep)
        {
            var __arg0 = ep is null ? global::System.IntPtr.Zero : ep.__Instance;
            // The int comes straight from native code. The wrapper class shown here overrides
            // neither GetHashCode nor Equals, so value comparison goes through this method and
            // XcVpnEndpointAreEqual.
            var __ret = __Internal.XcVpnEndpointHashCode((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Deletes a VPN endpoint data structure.</para>
        /// </summary>
        public static void XcVpnEndpointDelete(XcVpnEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The wrapper keeps its __Instance after this call, and any map entry for it remains.
            __Internal.XcVpnEndpointDelete((__IntPtr) __arg0);
        }

        /// <summary>
        /// Entry points are bound by their EntryPoint names in libxvclient.dll. A name the library
        /// lacks fails with EntryPointNotFoundException on first call, not when the type loads.
        /// </summary>
        public struct __Internal
        {
            /// <summary>
            /// Declared as IntPtr instead of string so the marshaller does not try to free the
            /// native buffer; the public method does the conversion.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_location_name")]
            internal static extern global::System.IntPtr XcVpnEndpointGetLocationName(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_host")]
            internal static extern global::System.IntPtr XcVpnEndpointGetHost(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_ip")]
            internal static extern global::System.IntPtr XcVpnEndpointGetIp(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_port")]
            internal static extern ushort XcVpnEndpointGetPort(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_protocol")]
            internal static extern global::XcImpl.XcVpnProtocolT XcVpnEndpointGetProtocol(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_get_obfs_method_name")]
            internal static extern global::System.IntPtr XcVpnEndpointGetObfsMethodName(global::System.IntPtr endpoint);

            /// <summary>
            /// Declared as sbyte* so the pointer reaches the caller unchanged, with no copy or free
            /// by the marshaller.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_copy_config")]
            internal static extern sbyte* XcVpnEndpointCopyConfig(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_copy_shared_secret")]
            internal static extern sbyte* XcVpnEndpointCopySharedSecret(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_copy_description")]
            internal static extern sbyte* XcVpnEndpointCopyDescription(global::System.IntPtr endpoint);

            /// <summary>
            /// Returns the raw credentials address, which the public method turns into a wrapper or
            /// null.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_copy_credentials")]
            internal static extern global::System.IntPtr XcVpnEndpointCopyCredentials(global::System.IntPtr endpoint);

            /// <summary>
            /// The option name is marshalled to UTF-8 only for the duration of the call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_copy_option")]
            internal static extern sbyte* XcVpnEndpointCopyOption(global::System.IntPtr endpoint, [MarshalAs(UnmanagedType.LPUTF8Str)] string option);

            /// <summary>
            /// I1 reads the result as a single byte.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_are_equal")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcVpnEndpointAreEqual(global::System.IntPtr endpoint1, global::System.IntPtr endpoint2);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_hash_code")]
            internal static extern int XcVpnEndpointHashCode(global::System.IntPtr ep);

            /// <summary>
            /// Takes only the handle and returns nothing.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_delete")]
            internal static extern void XcVpnEndpointDelete(global::System.IntPtr endpoint);
        }
    }
}
