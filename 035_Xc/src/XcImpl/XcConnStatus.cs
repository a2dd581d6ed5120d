/*
 * Managed handle for a native connection-status object. It records the native address in
 * __Instance. When created from an __Internal value, it duplicates that value into a freshly
 * allocated unmanaged block, flags the wrapper as its owner and adds it to the shared
 * NativeToManagedMap.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class XcConnStatus
    {
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcConnStatus> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcConnStatus>();
        
        /// <summary>
        /// Creates a fresh, non-owning wrapper on each call and does not consult the map.
        /// </summary>
        internal static XcConnStatus __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcConnStatus(native.ToPointer(), skipVTables);
        }

        internal static XcConnStatus __CreateInstance(XcConnStatus.__Internal native, bool skipVTables = false)
        {
            return new XcConnStatus(native, skipVTables);
        }

        /// <summary>
        /// Returns the block as void* so it can feed the pointer constructor directly through
        /// this(...).
        /// </summary>
        private static void* __CopyValue(XcConnStatus.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(XcConnStatus.__Internal));
            *((XcConnStatus.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcConnStatus(XcConnStatus.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcConnStatus(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
