/*
 * Lets managed code walk a native VPN endpoint list. vpn_endpoint_list reports the item count,
 * copies one item at a time into an XcVpnEndpoint wrapper, and deletes the list. A walk asks for
 * the count, then calls XcVpnEndpointListCopyItemAtIndex for each index from zero up to but not
 * including it. Endpoints copied out are separate wrappers with their own XcVpnEndpointDelete,
 * apart from the list handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __IntPtr = global::System.IntPtr;

namespace XcImpl
{
    /// <summary>
    /// Uses the same handle-wrapper pattern; its map and constructors behave as in the endpoint
    /// wrapper.
    /// </summary>
    public unsafe class XcVpnEndpointList
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        public struct __Internal
        {
        }

        public __IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Filled only by the __Internal constructor.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpointList> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcVpnEndpointList>();

        protected bool __ownsNativeInstance;

        internal static XcVpnEndpointList __CreateInstance(__IntPtr native, bool skipVTables = false)
        {
            return new XcVpnEndpointList(native.ToPointer(), skipVTables);
        }

        internal static XcVpnEndpointList __CreateInstance(__Internal native, bool skipVTables = false)
        {
            return new XcVpnEndpointList(native, skipVTables);
        }

        private static void* __CopyValue(__Internal native)
        {
            // A four-byte allocation, from Size = 4, that holds a copy of the struct.
            var ret = Marshal.AllocHGlobal(sizeof(__Internal));
            *(__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcVpnEndpointList(__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcVpnEndpointList(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new __IntPtr(native);
        }
    }

    public unsafe class vpn_endpoint_list
    {
        /// <summary>
        /// <para>Returns the number of items in the endpoint list.</para>
        /// </summary>
        public static ulong XcVpnEndpointListGetCount(XcVpnEndpointList endpoint_list)
        {
            var __arg0 = endpoint_list is null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            // The count is a 64-bit unsigned value, so an empty list returns 0 and a loop that
            // uses it as its upper bound runs zero times.
            var __ret = __Internal.XcVpnEndpointListGetCount((__IntPtr) __arg0);
            return __ret;
        }

        /// <summary>
        /// <para>Copies the item with the specified index into a new instance of</para>
        /// <para>VpnEndpoint.</para>
        /// </summary>
        public static global::XcImpl.XcVpnEndpoint XcVpnEndpointListCopyItemAtIndex(XcVpnEndpointList endpoint_list, ulong index)
        {
            var __arg0 = endpoint_list is null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            // The index is not checked against the count here and goes to native code unchanged.
            // For a count of 3, the indexes below it are 0, 1 and 2.
            var __ret = __Internal.XcVpnEndpointListCopyItemAtIndex((__IntPtr) __arg0, index);
            global::XcImpl.XcVpnEndpoint __result0;
            // A zero pointer gives null. Otherwise a registered XcVpnEndpoint for that address is
            // reused, or else a new wrapper is made and not registered, so each call that returns
            // an unregistered address gets its own new object.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcVpnEndpoint.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcVpnEndpoint) global::XcImpl.XcVpnEndpoint.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcVpnEndpoint.__CreateInstance(__ret);
            return __result0;
        }

        /// <summary>
        /// <para>Deletes a VPN endpoint list data structure. Deleting the list does</para>
        /// <para>not delete any item belonging to it.</para>
        /// </summary>
        public static void XcVpnEndpointListDelete(XcVpnEndpointList endpoint_list)
        {
            var __arg0 = endpoint_list is null ? global::System.IntPtr.Zero : endpoint_list.__Instance;
            // Leaves __Instance unchanged on the wrapper.
            __Internal.XcVpnEndpointListDelete((__IntPtr) __arg0);
        }

        public struct __Internal
        {
            /// <summary>
            /// Returns a ulong to match the 64-bit unsigned native count.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_list_get_count")]
            internal static extern ulong XcVpnEndpointListGetCount(global::System.IntPtr endpoint_list);

            /// <summary>
            /// The index is also marshalled as a 64-bit unsigned value.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcVpnEndpointListCopyItemAtIndex(global::System.IntPtr endpoint_list, ulong index);

            /// <summary>
            /// Takes only the list handle and returns nothing.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_vpn_endpoint_list_delete")]
            internal static extern void XcVpnEndpointListDelete(global::System.IntPtr endpoint_list);
        }
    }
}
