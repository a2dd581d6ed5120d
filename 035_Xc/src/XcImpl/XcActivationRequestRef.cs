/*
 * Holds the native address of an activation request so the setters in activation_request can pass
 * it across the boundary. Built from a raw pointer, the wrapper only refers to it. Built from an
 * __Internal value, it copies that value into memory from AllocHGlobal, owns the copy and records
 * itself in NativeToManagedMap.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class XcActivationRequestRef
    {
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcActivationRequestRef> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcActivationRequestRef>();
        
        internal static XcActivationRequestRef __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcActivationRequestRef(native.ToPointer(), skipVTables);
        }

        internal static XcActivationRequestRef __CreateInstance(XcActivationRequestRef.__Internal native, bool skipVTables = false)
        {
            return new XcActivationRequestRef(native, skipVTables);
        }

        private static void* __CopyValue(XcActivationRequestRef.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(XcActivationRequestRef.__Internal));
            *((XcActivationRequestRef.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcActivationRequestRef(XcActivationRequestRef.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            // The indexer assignment replaces any earlier wrapper stored for the same address
            // instead of throwing.
            NativeToManagedMap[__Instance] = this;
        }

        protected XcActivationRequestRef(void* native, bool skipVTables = false)
        {
            // With a null pointer the constructor returns early and __Instance stays IntPtr.Zero,
            // which the setters then pass on unchanged.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
