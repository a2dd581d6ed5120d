/*
 * Managed handle for a native auto-update result, read by the getters in auto_update. It stores
 * the native address in __Instance. When made from an __Internal value, it first copies that value
 * into a new unmanaged block, sets __ownsNativeInstance and enters itself into the static
 * NativeToManagedMap keyed by that address.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class XcAutoUpdateT
    {
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Static and concurrent, so all threads share one address-to-wrapper table for this type.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcAutoUpdateT> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcAutoUpdateT>();
        
        internal static XcAutoUpdateT __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcAutoUpdateT(native.ToPointer(), skipVTables);
        }

        internal static XcAutoUpdateT __CreateInstance(XcAutoUpdateT.__Internal native, bool skipVTables = false)
        {
            return new XcAutoUpdateT(native, skipVTables);
        }

        private static void* __CopyValue(XcAutoUpdateT.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(XcAutoUpdateT.__Internal));
            *((XcAutoUpdateT.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcAutoUpdateT(XcAutoUpdateT.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Wrappers from __CreateInstance(IntPtr) run only this constructor, so they are neither
        /// owners nor entered in the map.
        /// </summary>
        protected XcAutoUpdateT(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
