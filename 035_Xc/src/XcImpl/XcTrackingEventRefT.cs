/*
 * Wraps a native tracking-event pointer in a managed object. The pointer factory adopts an
 * existing address without recording it. The value factory copies the struct into unmanaged
 * memory, marks the wrapper as owner and registers it in the shared pointer-to-wrapper map.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <remarks>
    /// <para>Header: xc_tracking_event.h</para>
    /// <para>Line: 23</para>
    /// <para>Col: 16</para>
    /// </remarks>
    public unsafe partial class XcTrackingEventRefT
    {
        /// <summary>
        /// Lookup from native address to wrapper, shared by all threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcTrackingEventRefT> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcTrackingEventRefT>();

        public IntPtr __Instance { get; protected set; }

        protected bool __ownsNativeInstance;

        internal static XcTrackingEventRefT __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new XcTrackingEventRefT((XcTrackingEventRefT.__Internal*) native, skipVTables);
        }

        internal static XcTrackingEventRefT __CreateInstance(XcTrackingEventRefT.__Internal native, bool skipVTables = false)
        {
            return new XcTrackingEventRefT(native, skipVTables);
        }

        private static void* __CopyValue(XcTrackingEventRefT.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcTrackingEventRefT.__Internal));
            *((XcTrackingEventRefT.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcTrackingEventRefT(XcTrackingEventRefT.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            // Runs after the chained constructor, so __Instance already holds the copied block's
            // address.
            NativeToManagedMap[__Instance] = this;
        }

        protected XcTrackingEventRefT(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }
    }
}
