/*
 * Wraps a native list of locations: XcLocationList holds the list pointer, and the location_list
 * class reads its count, copies out single items, and deletes it. Lists arrive from
 * XcCountryCopyLocationList. Items come back as XcLocation wrappers resolved through
 * XcLocation.NativeToManagedMap, so an item address seen before maps to the same object.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe partial class XcLocationList
    {
        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// True only for wrappers built from a copied __Internal value.
        /// </summary>
        protected bool __ownsNativeInstance;

        /// <summary>
        /// Read by XcCountryCopyLocationList to reuse a wrapper for a known list address.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcLocationList> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcLocationList>();

        internal static XcLocationList __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            // Adopts the address without ownership or a map entry; this is the path
            // XcCountryCopyLocationList uses for new lists.
            return new global::XcImpl.XcLocationList(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcLocationList __CreateInstance(global::XcImpl.XcLocationList.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcLocationList(native, skipVTables);
        }

        private static void* __CopyValue(XcLocationList.__Internal native)
        {
            // Allocates one __Internal-sized block and bit-copies the value into it.
            var ret = Marshal.AllocHGlobal(sizeof(XcLocationList.__Internal));
            *(XcLocationList.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcLocationList(XcImpl.XcLocationList.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcLocationList(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }

    public unsafe class location_list
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_list_get_count")]
            internal static extern ulong XcLocationListGetCount(global::System.IntPtr location_list);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_list_copy_item_at_index")]
            internal static extern global::System.IntPtr XcLocationListCopyItemAtIndex(global::System.IntPtr location_list, ulong index);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_list_delete")]
            internal static extern void XcLocationListDelete(global::System.IntPtr location_list);
        }

        public static ulong XcLocationListGetCount(global::XcImpl.XcLocationList location_list)
        {
            var __arg0 = ReferenceEquals(location_list, null) ? global::System.IntPtr.Zero : location_list.__Instance;
            // A null list is sent as IntPtr.Zero, and the count comes back unchanged.
            var __ret = __Internal.XcLocationListGetCount(__arg0);
            return __ret;
        }

        public static global::XcImpl.XcLocation XcLocationListCopyItemAtIndex(global::XcImpl.XcLocationList location_list, ulong index)
        {
            var __arg0 = ReferenceEquals(location_list, null) ? global::System.IntPtr.Zero : location_list.__Instance;
            // The index goes to native code with no range test against XcLocationListGetCount.
            var __ret = __Internal.XcLocationListCopyItemAtIndex(__arg0, index);
            global::XcImpl.XcLocation __result0;
            // Zero gives null, and a known item address returns its existing XcLocation. Otherwise
            // a new XcLocation adopts the address without registering it.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcLocation.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcLocation) global::XcImpl.XcLocation.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcLocation.__CreateInstance(__ret);
            return __result0;
        }

        public static void XcLocationListDelete(global::XcImpl.XcLocationList location_list)
        {
            var __arg0 = ReferenceEquals(location_list, null) ? global::System.IntPtr.Zero : location_list.__Instance;
            // The list wrapper keeps its __Instance after the native delete.
            __Internal.XcLocationListDelete(__arg0);
        }
    }
}
