/*
 * Creates ICountry wrappers around native memory. The IntPtr overload borrows an existing block.
 * The __Internal overload copies a struct into a block allocated here, marks it owned and records
 * it in a static address map. Which overload is used decides whether this wrapper is responsible
 * for the memory.
 */
using System;
using System.Runtime.InteropServices;

namespace XcImpl
{
    namespace Xc
    {
        public unsafe partial class ICountry
        {
            protected bool __ownsNativeInstance;

            public global::System.IntPtr __Instance { get; protected set; }

            /// <summary>
            /// Every ICountry instance shares this map. Only the owning constructor writes to it,
            /// overwriting any earlier entry for the same address.
            /// </summary>
            internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.ICountry> NativeToManagedMap =
                new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.ICountry>();

            internal static global::XcImpl.Xc.ICountry __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.ICountry(native.ToPointer(), skipVTables);
            }

            internal static global::XcImpl.Xc.ICountry __CreateInstance(global::XcImpl.Xc.ICountry.__Internal native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.ICountry(native, skipVTables);
            }

            private static void* __CopyValue(global::XcImpl.Xc.ICountry.__Internal native)
            {
                var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.Xc.ICountry.__Internal));
                *(global::XcImpl.Xc.ICountry.__Internal*)ret.ToPointer() = native;
                return ret.ToPointer();
            }

            /// <summary>
            /// The chained call allocates and stores the copy before this body runs, which is why
            /// __Instance is valid at the map write.
            /// </summary>
            private ICountry(global::XcImpl.Xc.ICountry.__Internal native, bool skipVTables = false)
                : this(__CopyValue(native), skipVTables)
            {
                __ownsNativeInstance = true;
                NativeToManagedMap[__Instance] = this;
            }

            /// <summary>
            /// Non-owning path: it keeps the pointer and leaves both the map and the ownership flag
            /// alone. Null yields IntPtr.Zero.
            /// </summary>
            protected ICountry(void* native, bool skipVTables = false)
            {
                if (native == null)
                    return;
                __Instance = new global::System.IntPtr(native);
            }
        }
    }
}
