namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class speed_test_endpoint_list
    {

        /// <summary>Returns the number of speed test endpoints in the provided endpoint list.</summary>
        /// <remarks>Line 26, 19-col 108, Header: xc_speed_test_endpoint_list.h</remarks>
        ///   <paramref name="endpoint_list">An endpoint list returned from xc_account_manager_get_speed_test_endpoints or xc_speed_test_endpoint_list_create.</paramref>
        /// <returns>The size of the endpoint list.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe ulong XcSpeedTestEndpointListGetCount(XcImpl.XcSpeedTestEndpointList endpoint_list)
        {
            // A null wrapper is passed on as IntPtr.Zero, though the native side declares this
            // argument nonnull, so callers must not pass null here.
            var __endpoint_list = endpoint_list == null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            var __ret = __Internal.XcSpeedTestEndpointListGetCount(__endpoint_list);
            return __ret;
        }

        /// <summary>Return a deep copy of the speed test endpoint at the specified index.</summary>
        /// <remarks>Line 35, 19-col 114, Header: xc_speed_test_endpoint_list.h</remarks>
        ///   <paramref name="endpoint_list">An endpoint list returned from xc_account_manager_get_speed_test_endpoints or xc_speed_test_endpoint_list_create.</paramref>
        ///   <paramref name="index">The index of the endpoint to copy. The valid range is [0, xc_speed_test_endpoint_list_get_count()).</paramref>
        /// <returns>A new deep copy of the endpoint list item at the specified index.</returns>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe XcImpl.XcSpeedTestEndpoint XcSpeedTestEndpointListCopyItemAtIndex(XcImpl.XcSpeedTestEndpointList endpoint_list, ulong index)
        {
            var __endpoint_list = endpoint_list == null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            // The native call returns a new deep copy, so the wrapper produced below refers to
            // memory that the caller must free through the endpoint API.
            var __ret = __Internal.XcSpeedTestEndpointListCopyItemAtIndex(__endpoint_list, index);
            XcImpl.XcSpeedTestEndpoint __result0;
            // Zero from native maps to null; an address already in NativeToManagedMap reuses that
            // wrapper, so each native address keeps one managed identity.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (XcImpl.XcSpeedTestEndpoint.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (XcImpl.XcSpeedTestEndpoint) XcImpl.XcSpeedTestEndpoint.NativeToManagedMap[__ret];
            else __result0 = XcImpl.XcSpeedTestEndpoint.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>Free memory allocated for an endpoint list that was returned from xc_account_manager_get_speed_test_endpoints or xc_speed_test_endpoint_list_create.</summary>
        /// <remarks>Line 46, 19-col 66, Header: xc_speed_test_endpoint_list.h</remarks>
        ///   <paramref name="endpoint_list">An endpoint list returned from xc_account_manager_get_speed_test_endpoints or xc_speed_test_endpoint_list_create.</paramref>
        /// __attribute__((nonnull(1))) XC_EXPORT
        public static unsafe void XcSpeedTestEndpointListDelete(XcImpl.XcSpeedTestEndpointList endpoint_list)
        {
            // After this call the list's native memory is gone, so the wrapper's __Instance must
            // not be passed to any other call.
            var __endpoint_list = endpoint_list == null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            __Internal.XcSpeedTestEndpointListDelete(__endpoint_list);
        }

        /// <summary>
        /// Raw entry points with Cdecl convention; the IntPtr arguments must be live native
        /// handles, since nothing here checks them.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_list_get_count")]
            internal static extern ulong XcSpeedTestEndpointListGetCount(global::System.IntPtr endpoint_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcSpeedTestEndpointListCopyItemAtIndex(global::System.IntPtr endpoint_list, ulong index);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_speed_test_endpoint_list_delete")]
            internal static extern void XcSpeedTestEndpointListDelete(global::System.IntPtr endpoint_list);
        }
    }
}
