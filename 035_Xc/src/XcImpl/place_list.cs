/*
 * Manages a native collection of place ids from managed code: add, remove, test membership and
 * delete. XcPlaceListRef carries the list's native address. Each place_list method passes that
 * address, or IntPtr.Zero for a null wrapper, together with a uint place id to the matching
 * libfenvelix.dll export. Membership lives entirely on the native side and nothing is cached here,
 * so XcPlaceListContainsPlace reports whatever earlier add and remove calls left in the native
 * list.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class XcPlaceListRef
    {
        /// <summary>
        /// Only the by-value constructor adds to this map. Wrappers created from an existing
        /// pointer are not entered.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcPlaceListRef> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcPlaceListRef>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcPlaceListRef __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcPlaceListRef((XcPlaceListRef.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcPlaceListRef __CreateInstance(global::XcImpl.XcPlaceListRef.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcPlaceListRef(native, skipVTables);
        }

        /// <summary>
        /// Allocates unmanaged memory for one __Internal and stores the struct there. The returned
        /// pointer becomes __Instance.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcPlaceListRef.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcPlaceListRef.__Internal));
            *((global::XcImpl.XcPlaceListRef.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcPlaceListRef(global::XcImpl.XcPlaceListRef.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance at IntPtr.Zero.
        /// </summary>
        protected XcPlaceListRef(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }

    unsafe public class place_list
    {
        public struct __Internal
        {
            /// <summary>
            /// place_id is a 32-bit unsigned value passed straight through, so ids range from 0 to
            /// 4294967295 with no conversion.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_place_list_add_place")]
            internal static extern void XcPlaceListAddPlace(global::System.IntPtr list, uint place_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_place_list_remove_place")]
            internal static extern void XcPlaceListRemovePlace(global::System.IntPtr list, uint place_id);

            /// <summary>
            /// I1 marshals the return as one byte, with zero meaning false and any other value
            /// true, instead of the default four-byte Win32 BOOL.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_place_list_contains_place")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcPlaceListContainsPlace(global::System.IntPtr list, uint place_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_place_list_delete")]
            internal static extern void XcPlaceListDelete(global::System.IntPtr list);
        }

        /// <summary>
        /// Adds go straight to native code. Whether adding an id that is already present changes
        /// anything is decided there.
        /// </summary>
        public static void XcPlaceListAddPlace(global::XcImpl.XcPlaceListRef list, uint place_id)
        {
            var __arg0 = list is null ? global::System.IntPtr.Zero : list.__Instance;
            __Internal.XcPlaceListAddPlace(__arg0, place_id);
        }

        public static void XcPlaceListRemovePlace(global::XcImpl.XcPlaceListRef list, uint place_id)
        {
            var __arg0 = list is null ? global::System.IntPtr.Zero : list.__Instance;
            __Internal.XcPlaceListRemovePlace(__arg0, place_id);
        }

        /// <summary>
        /// Returns the native answer unchanged. With a null list, the call still goes out using
        /// IntPtr.Zero.
        /// </summary>
        public static bool XcPlaceListContainsPlace(global::XcImpl.XcPlaceListRef list, uint place_id)
        {
            var __arg0 = list is null ? global::System.IntPtr.Zero : list.__Instance;
            var __ret = __Internal.XcPlaceListContainsPlace(__arg0, place_id);
            return __ret;
        }

        /// <summary>
        /// Passes only the address; the wrapper itself is not changed.
        /// </summary>
        public static void XcPlaceListDelete(global::XcImpl.XcPlaceListRef list)
        {
            var __arg0 = list is null ? global::System.IntPtr.Zero : list.__Instance;
            __Internal.XcPlaceListDelete(__arg0);
        }
    }
}
