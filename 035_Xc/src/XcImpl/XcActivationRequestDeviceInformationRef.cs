/*
 * Wraps a native device-information pointer in a managed object whose __Instance the native
 * setters receive. A wrapper either refers to an existing pointer, or copies an __Internal value
 * into a new unmanaged block. In the second case it marks itself as owning that block and
 * registers itself in the shared NativeToManagedMap under the block's address.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe partial class XcActivationRequestDeviceInformationRef
    {
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcActivationRequestDeviceInformationRef> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcActivationRequestDeviceInformationRef>();
        
        internal static XcActivationRequestDeviceInformationRef __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcActivationRequestDeviceInformationRef(native.ToPointer(), skipVTables);
        }

        internal static XcActivationRequestDeviceInformationRef __CreateInstance(XcActivationRequestDeviceInformationRef.__Internal native, bool skipVTables = false)
        {
            return new XcActivationRequestDeviceInformationRef(native, skipVTables);
        }

        private static void* __CopyValue(XcActivationRequestDeviceInformationRef.__Internal native)
        {
            // The block is exactly sizeof(__Internal) bytes and the struct assignment below fills
            // it, so later changes to the caller's value do not reach the copy.
            var ret = Marshal.AllocHGlobal(sizeof(XcActivationRequestDeviceInformationRef.__Internal));
            *((XcActivationRequestDeviceInformationRef.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcActivationRequestDeviceInformationRef(XcActivationRequestDeviceInformationRef.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcActivationRequestDeviceInformationRef(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero; this path never sets the ownership
            // flag or touches the map.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }
}
