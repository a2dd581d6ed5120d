/*
 * Keeps eight pointer-sized slots in a 64-byte unmanaged block whose layout matches a native
 * struct. The first slot is named context and the rest carry event names. Ownership, address-map
 * registration and Dispose follow one pattern: owning constructors allocate and register, while
 * Dispose unregisters, frees only owned memory and zeroes __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace XcImpl
{
    public unsafe partial class XcClientCallbacks : IDisposable
    {
        /// <summary>
        /// Set by the allocating and value-copying constructors. Only when it is true does Dispose
        /// call FreeHGlobal.
        /// </summary>
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcClientCallbacks> NativeToManagedMap =
            new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcClientCallbacks>();

        internal static global::XcImpl.XcClientCallbacks __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcClientCallbacks(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcClientCallbacks __CreateInstance(global::XcImpl.XcClientCallbacks.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcClientCallbacks(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcClientCallbacks.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientCallbacks.__Internal));
            *(global::XcImpl.XcClientCallbacks.__Internal*)ret.ToPointer() = native;
            return ret.ToPointer();
        }

        /// <summary>
        /// Copies the struct through __CopyValue and takes ownership of the copy, so the caller's
        /// value can go out of scope.
        /// </summary>
        private XcClientCallbacks(global::XcImpl.XcClientCallbacks.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcClientCallbacks(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// The 64-byte block is allocated but not cleared, so every slot must be written before the
        /// struct is read or passed to native code.
        /// </summary>
        public XcClientCallbacks()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientCallbacks.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A bitwise copy of _0's 64 bytes. Pointer slots are copied as addresses, so both wrappers
        /// refer to the same targets. _0 must still hold a live block.
        /// </summary>
        public XcClientCallbacks(global::XcImpl.XcClientCallbacks _0)
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientCallbacks.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((global::XcImpl.XcClientCallbacks.__Internal*)__Instance.ToPointer()) = *((global::XcImpl.XcClientCallbacks.__Internal*)_0.__Instance.ToPointer());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Returns early once __Instance is zero, which makes repeated Dispose calls harmless.
        /// Wrappers around borrowed pointers are unmapped and cleared but their memory is left
        /// alone.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (__Instance == IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            if (__ownsNativeInstance)
                Marshal.FreeHGlobal(__Instance);
            __Instance = IntPtr.Zero;
        }

        /// <summary>
        /// Eight IntPtr fields at offsets 0 to 56 give 8 × 8 = 64 bytes. The layout assumes 8-byte
        /// pointers, as in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 64)]
        public struct __Internal
        {
            /// <summary>
            /// Stored at offset 0 ahead of the seven other slots. Its contents are opaque to this
            /// wrapper.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr context;

            [FieldOffset(8)]
            internal global::System.IntPtr activation_state_changed;

            [FieldOffset(16)]
            internal global::System.IntPtr update;

            [FieldOffset(24)]
            internal global::System.IntPtr log;

            [FieldOffset(32)]
            internal global::System.IntPtr analytics_event;

            [FieldOffset(40)]
            internal global::System.IntPtr post_socket_create;

            [FieldOffset(48)]
            internal global::System.IntPtr pre_socket_close;

            [FieldOffset(56)]
            internal global::System.IntPtr soldavel_event;

            /// <summary>
            /// Imports the export named in EntryPoint as cctor using Cdecl. It receives the target
            /// instance pointer and a source pointer and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0xc_client_callbacks@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
