/*
 * Wraps a native country-list handle as a managed object that stores only the native address in
 * __Instance. A process-wide concurrent map can find that wrapper again from its address. Values
 * of the empty four-byte __Internal struct are first copied into new unmanaged memory, and only
 * those wrappers are marked as owning it and added to the map.
 */
using System;
using System.Runtime.InteropServices;
using __IntPtr = global::System.IntPtr;

namespace XcImpl
{
    public unsafe class XcCountryList
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        public struct __Internal
        {
        }

        public __IntPtr __Instance { get; protected set; }

        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCountryList> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCountryList>();

        protected bool __ownsNativeInstance;

        internal static XcCountryList __CreateInstance(__IntPtr native, bool skipVTables = false)
        {
            return new XcCountryList(native.ToPointer(), skipVTables);
        }

        internal static XcCountryList __CreateInstance(__Internal native, bool skipVTables = false)
        {
            return new XcCountryList(native, skipVTables);
        }

        private static void* __CopyValue(__Internal native)
        {
            // sizeof(__Internal) is 4 because of Size = 4 on the struct with no fields, so this
            // allocates four bytes and copies the struct value into them.
            var ret = Marshal.AllocHGlobal(sizeof(__Internal));
            *(__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcCountryList(__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcCountryList(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero instead of failing.
            if (native == null)
                return;
            __Instance = new __IntPtr(native);
        }
    }
}
