/*
 * Wraps a native in-app message pointer in a managed object. A wrapper either adopts an existing
 * pointer as is, or copies an __Internal value into newly allocated unmanaged memory. In the copy
 * case it marks itself as owner and registers in NativeToManagedMap, so a later lookup by that
 * address returns the same object.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class XcInAppMessage
    {
        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Set to true only by the value-copy constructor, where the block behind __Instance came
        /// from __CopyValue.
        /// </summary>
        protected bool __ownsNativeInstance;

        /// <summary>
        /// Shared by all threads and keyed by native address; only the value-copy constructor adds
        /// entries.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcInAppMessage> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcInAppMessage>();

        internal static XcInAppMessage __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppMessage(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcInAppMessage __CreateInstance(global::XcImpl.XcInAppMessage.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppMessage(native, skipVTables);
        }

        private static void* __CopyValue(XcInAppMessage.__Internal native)
        {
            // Allocates exactly one __Internal's size of unmanaged memory, then bit-copies the
            // struct into it.
            var ret = Marshal.AllocHGlobal(sizeof(XcInAppMessage.__Internal));
            *(XcInAppMessage.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcInAppMessage(global::XcImpl.XcInAppMessage.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcInAppMessage(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at its default of IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
