/*
 * Wraps a native IActivationRequest block in a managed object, either by adopting an existing
 * pointer or by copying an __Internal value into fresh unmanaged memory. Both __CreateInstance
 * overloads lead into the two constructors. Only the value path allocates memory, sets the
 * ownership flag and registers the wrapper in the shared address map.
 */
using System;
using System.Runtime.InteropServices;

namespace XcImpl
{
    namespace Xc
    {
        public unsafe partial class IActivationRequest
        {
            protected bool __ownsNativeInstance;

            public global::System.IntPtr __Instance { get; protected set; }

            /// <summary>
            /// Shared by every IActivationRequest wrapper and keyed by native address. Only the
            /// value-copying constructor adds entries, and assigning through the indexer overwrites
            /// any wrapper already stored under the same address.
            /// </summary>
            internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.IActivationRequest> NativeToManagedMap =
                new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.Xc.IActivationRequest>();

            internal static global::XcImpl.Xc.IActivationRequest __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.IActivationRequest(native.ToPointer(), skipVTables);
            }

            internal static global::XcImpl.Xc.IActivationRequest __CreateInstance(global::XcImpl.Xc.IActivationRequest.__Internal native, bool skipVTables = false)
            {
                return new global::XcImpl.Xc.IActivationRequest(native, skipVTables);
            }

            /// <summary>
            /// Allocates exactly sizeof(__Internal) bytes with AllocHGlobal and writes the value
            /// into them, so the new block no longer depends on the caller's struct.
            /// </summary>
            private static void* __CopyValue(global::XcImpl.Xc.IActivationRequest.__Internal native)
            {
                var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.Xc.IActivationRequest.__Internal));
                *(global::XcImpl.Xc.IActivationRequest.__Internal*)ret.ToPointer() = native;
                return ret.ToPointer();
            }

            private IActivationRequest(global::XcImpl.Xc.IActivationRequest.__Internal native, bool skipVTables = false)
                : this(__CopyValue(native), skipVTables)
            {
                __ownsNativeInstance = true;
                NativeToManagedMap[__Instance] = this;
            }

            protected IActivationRequest(void* native, bool skipVTables = false)
            {
                // A null pointer leaves __Instance at IntPtr.Zero and the wrapper refers to no
                // native block.
                if (native == null)
                    return;
                __Instance = new global::System.IntPtr(native);
            }
        }
    }
}
