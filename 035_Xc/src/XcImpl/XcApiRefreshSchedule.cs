/*
 * Holds nine 64-bit counters in a 72-byte unmanaged block laid out to match a native struct. The
 * block is either allocated and owned here or borrowed through a pointer. Owning constructors
 * record the wrapper in a static address map. Dispose removes the map entry, frees owned memory
 * and then clears __Instance, which makes later Dispose calls return early.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace XcImpl
{
    public unsafe class XcApiRefreshSchedule : IDisposable
    {
        /// <summary>
        /// Decides whether Dispose frees the block. It is true for the public constructors and the
        /// value constructor, and false for wrappers around a borrowed pointer.
        /// </summary>
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        /// <summary>
        /// A static concurrent map from native address to wrapper, shared by all instances. Owning
        /// constructors add entries and Dispose removes them.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcApiRefreshSchedule> NativeToManagedMap =
            new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcApiRefreshSchedule>();

        internal static global::XcImpl.XcApiRefreshSchedule __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcApiRefreshSchedule(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcApiRefreshSchedule __CreateInstance(global::XcImpl.XcApiRefreshSchedule.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcApiRefreshSchedule(native, skipVTables);
        }

        /// <summary>
        /// Copies a struct value into a new 72-byte AllocHGlobal block and returns that block's
        /// address.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcApiRefreshSchedule.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcApiRefreshSchedule.__Internal));
            *(global::XcImpl.XcApiRefreshSchedule.__Internal*)ret.ToPointer() = native;
            return ret.ToPointer();
        }

        private XcApiRefreshSchedule(global::XcImpl.XcApiRefreshSchedule.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance at IntPtr.Zero, and a later Dispose then returns
        /// immediately.
        /// </summary>
        protected XcApiRefreshSchedule(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// AllocHGlobal does not clear memory, so all nine fields hold unspecified values until
        /// they are written.
        /// </summary>
        public XcApiRefreshSchedule()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcApiRefreshSchedule.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Copies all 72 bytes from _0's block into a new owned block. _0 must not be null and must
        /// not be disposed, because its __Instance is dereferenced directly.
        /// </summary>
        public XcApiRefreshSchedule(global::XcImpl.XcApiRefreshSchedule _0)
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcApiRefreshSchedule.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((global::XcImpl.XcApiRefreshSchedule.__Internal*)__Instance.ToPointer()) = *((global::XcImpl.XcApiRefreshSchedule.__Internal*)_0.__Instance.ToPointer());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// The order matters. The map entry is removed while __Instance still holds the address,
        /// the block is freed only if owned, and then __Instance is cleared. Example: a second call
        /// sees IntPtr.Zero and returns at once, so nothing is freed twice.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (__Instance == IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            if (__ownsNativeInstance)
                Marshal.FreeHGlobal(__Instance);
            __Instance = IntPtr.Zero;
        }

        /// <summary>
        /// Nine ulong fields at 8-byte steps (0, 8 … 64) fill exactly 9 × 8 = 72 bytes. Any field
        /// added or moved must keep this layout in step with the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 72)]
        public struct __Internal
        {
            [FieldOffset(0)]
            internal ulong max_subscription_age;

            [FieldOffset(8)]
            internal ulong max_instances_age;

            [FieldOffset(16)]
            internal ulong max_latest_app_age;

            [FieldOffset(24)]
            internal ulong max_messages_age;

            [FieldOffset(32)]
            internal ulong max_vpn_root_age;

            [FieldOffset(40)]
            internal ulong max_smart_locations_age;

            [FieldOffset(48)]
            internal ulong max_vpn_connection_recommendations_age;

            [FieldOffset(56)]
            internal ulong max_icons_age;

            [FieldOffset(64)]
            internal ulong max_auto_update_age;

            /// <summary>
            /// Binds the export named in EntryPoint from the native library using the Cdecl
            /// convention. It takes a destination instance pointer and a source pointer and returns
            /// a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0xc_api_refresh_schedule@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
