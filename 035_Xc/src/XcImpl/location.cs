/*
 * Pairs the managed XcLocation wrapper with static calls into the native location functions.
 * XcLocation holds a native pointer: it either adopts one, or owns a copied __Internal block
 * registered in NativeToManagedMap. The location class unwraps wrappers to pointers, calls the
 * Cdecl exports, and returns numbers as is, strings decoded from UTF-8, or a duplicate XcLocation.
 * Wrappers handed out by XcLocationList come from the same map and constructors.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe partial class XcLocation
    {
        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Set to true only when the block behind __Instance was allocated by __CopyValue.
        /// </summary>
        protected bool __ownsNativeInstance;

        /// <summary>
        /// Shared by XcLocationDup and XcLocationListCopyItemAtIndex, which return an existing
        /// wrapper when an address is already registered here.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcLocation> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcLocation>();

        internal static XcLocation __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            // Adopts the pointer without ownership or registration.
            return new global::XcImpl.XcLocation(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcLocation __CreateInstance(global::XcImpl.XcLocation.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcLocation(native, skipVTables);
        }

        private static void* __CopyValue(XcLocation.__Internal native)
        {
            // Sized to one __Internal, then filled by a bit copy of the value.
            var ret = Marshal.AllocHGlobal(sizeof(XcLocation.__Internal));
            *(XcLocation.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcLocation(XcImpl.XcLocation.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcLocation(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }

    public unsafe class location
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_get_id")]
            internal static extern ulong XcLocationGetId(global::System.IntPtr location);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_get_place_id")]
            internal static extern uint XcLocationGetPlaceId(global::System.IntPtr location);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_get_name")]
            internal static extern global::System.IntPtr XcLocationGetName(global::System.IntPtr location);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_get_icon_path")]
            internal static extern global::System.IntPtr XcLocationGetIconPath(global::System.IntPtr location);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_dup")]
            internal static extern global::System.IntPtr XcLocationDup(global::System.IntPtr location);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_location_delete")]
            internal static extern void XcLocationDelete(global::System.IntPtr location);
        }

        public static ulong XcLocationGetId(global::XcImpl.XcLocation location)
        {
            // A null wrapper is passed as IntPtr.Zero, and the ulong result is returned unchanged.
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            var __ret = __Internal.XcLocationGetId(__arg0);
            return __ret;
        }

        public static uint XcLocationGetPlaceId(global::XcImpl.XcLocation location)
        {
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            // Returned without any check, just like the 64-bit id.
            var __ret = __Internal.XcLocationGetPlaceId(__arg0);
            return __ret;
        }

        public static string XcLocationGetName(global::XcImpl.XcLocation location)
        {
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            var __ret = __Internal.XcLocationGetName(__arg0);
            // Zero becomes null; any other address is decoded up to its first NUL.
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static string XcLocationGetIconPath(global::XcImpl.XcLocation location)
        {
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            var __ret = __Internal.XcLocationGetIconPath(__arg0);
            // The icon path text is copied into a managed string and is not checked against the
            // file system.
            if (__ret == IntPtr.Zero) return null;
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static global::XcImpl.XcLocation XcLocationDup(global::XcImpl.XcLocation location)
        {
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            var __ret = __Internal.XcLocationDup(__arg0);
            global::XcImpl.XcLocation __result0;
            // Zero gives null, and a registered address returns its existing wrapper. Otherwise a
            // new wrapper adopts the address without being added to the map.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcLocation.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcLocation) global::XcImpl.XcLocation.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcLocation.__CreateInstance(__ret);
            return __result0;
        }

        public static void XcLocationDelete(global::XcImpl.XcLocation location)
        {
            var __arg0 = ReferenceEquals(location, null) ? global::System.IntPtr.Zero : location.__Instance;
            // Only the native delete runs; the managed wrapper is left unchanged.
            __Internal.XcLocationDelete(__arg0);
        }
    }
}
