/*
 * Gives IInAppMessage a managed handle on a native struct. The pointer route stores an address
 * owned elsewhere. The value route copies an __Internal struct into AllocHGlobal memory, sets
 * __ownsNativeInstance and registers the wrapper in NativeToManagedMap. Both routes end in the
 * pointer constructor, which sets __Instance.
 */
using System;
using System.Runtime.InteropServices;

namespace XcImpl
{
    namespace Xc
    {
        public unsafe partial class IInAppMessage
        {
            protected bool __ownsNativeInstance;

            public global::System.IntPtr __Instance { get; protected set; }

            /// <summary>
            /// A static table that every IInAppMessage wrapper shares, mapping native addresses to
            /// wrappers. The indexer write in the owning constructor replaces any earlier entry.
            /// </summary>
            internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.IInAppMessage> NativeToManagedMap =
                new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.IInAppMessage>();

            internal static global::XcImpl.Xc.IInAppMessage __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.IInAppMessage(native.ToPointer(), skipVTables);
            }

            internal static global::XcImpl.Xc.IInAppMessage __CreateInstance(global::XcImpl.Xc.IInAppMessage.__Internal native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.IInAppMessage(native, skipVTables);
            }

            /// <summary>
            /// Returns a freshly allocated block of sizeof(__Internal) bytes holding a copy of
            /// native.
            /// </summary>
            private static void* __CopyValue(global::XcImpl.Xc.IInAppMessage.__Internal native)
            {
                var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.Xc.IInAppMessage.__Internal));
                *(global::XcImpl.Xc.IInAppMessage.__Internal*)ret.ToPointer() = native;
                return ret.ToPointer();
            }

            private IInAppMessage(global::XcImpl.Xc.IInAppMessage.__Internal native, bool skipVTables = false)
                : this(__CopyValue(native), skipVTables)
            {
                __ownsNativeInstance = true;
                NativeToManagedMap[__Instance] = this;
            }

            /// <summary>
            /// Leaves __Instance at IntPtr.Zero when native is null. Otherwise it records the
            /// address without owning it.
            /// </summary>
            protected IInAppMessage(void* native, bool skipVTables = false)
            {
                if (native == null)
                    return;
                __Instance = new global::System.IntPtr(native);
            }
        }
    }
}
