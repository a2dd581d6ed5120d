/*
 * Wraps the address of a native speed-test endpoint list in a managed handle, so that code can
 * pass it around as an object while the data stays on the native side. A raw pointer goes through
 * __CreateInstance(IntPtr) and is only wrapped. An __Internal value goes through the other
 * overload, which first copies it into unmanaged memory and then records the wrapper in
 * NativeToManagedMap.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;

    unsafe public class XcSpeedTestEndpointList
    {
        /// <summary>
        /// Can be used from several threads. It maps each registered native address to its wrapper.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSpeedTestEndpointList> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcSpeedTestEndpointList>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcSpeedTestEndpointList __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSpeedTestEndpointList((XcSpeedTestEndpointList.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcSpeedTestEndpointList __CreateInstance(global::XcImpl.XcSpeedTestEndpointList.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcSpeedTestEndpointList(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcSpeedTestEndpointList.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcSpeedTestEndpointList.__Internal));
            *((global::XcImpl.XcSpeedTestEndpointList.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcSpeedTestEndpointList(global::XcImpl.XcSpeedTestEndpointList.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance at IntPtr.Zero instead of throwing.
        /// </summary>
        protected XcSpeedTestEndpointList(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }
}
