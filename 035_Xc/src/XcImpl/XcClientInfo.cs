/*
 * Managed handle for a native client-info object, consumed by the getters in client_info. Wrapping
 * a raw pointer keeps only its address. Wrapping an __Internal value copies it into unmanaged
 * memory, marks the wrapper as owner and registers it in NativeToManagedMap, so the address maps
 * back to this object.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class XcClientInfo
    {
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcClientInfo> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcClientInfo>();
        
        internal static XcClientInfo __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcClientInfo(native.ToPointer(), skipVTables);
        }

        internal static XcClientInfo __CreateInstance(XcClientInfo.__Internal native, bool skipVTables = false)
        {
            return new XcClientInfo(native, skipVTables);
        }

        private static void* __CopyValue(XcClientInfo.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(XcClientInfo.__Internal));
            *((XcClientInfo.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcClientInfo(XcClientInfo.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // The chained constructor has already set __Instance to the new block's address, so
            // the map key below is the copy's address, not any address inside the caller's value.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcClientInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
