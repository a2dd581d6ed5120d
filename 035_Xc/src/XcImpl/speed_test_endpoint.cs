/*
 * Reads the IP text and the location id of a native speed-test endpoint, and deletes the endpoint.
 * XcSpeedTestEndpoint holds the native address, and speed_test_endpoint passes that address to the
 * libfenvelix.dll exports. The IP comes back as UTF-8 text copied into a managed string, and the
 * location id comes back as an unsigned 64-bit number. The two getters show a missing value
 * differently: the IP getter maps a zero pointer to null, while the id getter has no such case and
 * returns whatever number the native side gives.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class XcSpeedTestEndpoint
    {
        /// <summary>
        /// Keyed by native address. Only the by-value constructor writes here, and the indexer
        /// assignment replaces any earlier wrapper for the same address.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSpeedTestEndpoint> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSpeedTestEndpoint>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcSpeedTestEndpoint __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSpeedTestEndpoint((XcSpeedTestEndpoint.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcSpeedTestEndpoint __CreateInstance(global::XcImpl.XcSpeedTestEndpoint.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSpeedTestEndpoint(native, skipVTables);
        }

        /// <summary>
        /// Copies the struct into unmanaged memory so that native calls get a fixed address that
        /// the garbage collector will not move.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcSpeedTestEndpoint.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcSpeedTestEndpoint.__Internal));
            *((global::XcImpl.XcSpeedTestEndpoint.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcSpeedTestEndpoint(global::XcImpl.XcSpeedTestEndpoint.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // The flag is true only when __CopyValue allocated the memory behind __Instance.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance at IntPtr.Zero instead of throwing.
        /// </summary>
        protected XcSpeedTestEndpoint(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }

    unsafe public class speed_test_endpoint
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_get_ip")]
            internal static extern global::System.IntPtr XcSpeedTestEndpointGetIp(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_get_location_id")]
            internal static extern ulong XcSpeedTestEndpointGetLocationId(global::System.IntPtr endpoint);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_delete")]
            internal static extern void XcSpeedTestEndpointDelete(global::System.IntPtr endpoint);
        }

        public static string XcSpeedTestEndpointGetIp(global::XcImpl.XcSpeedTestEndpoint endpoint)
        {
            // A null endpoint becomes IntPtr.Zero; what the native side does with that pointer is
            // decided there.
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            var __ret = __Internal.XcSpeedTestEndpointGetIp(__arg0);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        public static ulong XcSpeedTestEndpointGetLocationId(global::XcImpl.XcSpeedTestEndpoint endpoint)
        {
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            // The ulong is returned as is, with no null or sentinel mapping, so a zero pointer in
            // still produces some number.
            var __ret = __Internal.XcSpeedTestEndpointGetLocationId(__arg0);
            return __ret;
        }

        public static void XcSpeedTestEndpointDelete(global::XcImpl.XcSpeedTestEndpoint endpoint)
        {
            // Only the address is passed; the wrapper and any map entry for it stay in place.
            var __arg0 = endpoint is null ? global::System.IntPtr.Zero : endpoint.__Instance;
            __Internal.XcSpeedTestEndpointDelete(__arg0);
        }
    }
}
