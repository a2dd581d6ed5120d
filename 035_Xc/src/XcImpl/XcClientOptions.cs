/*
 * Keeps a 112-byte unmanaged options block whose fields sit at fixed offsets matching a native
 * struct. They mix string-like pointers, 32-bit flag words, enums and one byte. Memory handling
 * follows the shared wrapper pattern: owning constructors allocate and register in a static
 * address map, pointer wrappers borrow, and Dispose unregisters, frees owned memory and clears
 * __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace XcImpl
{
    public unsafe partial class XcClientOptions : IDisposable
    {
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcClientOptions> NativeToManagedMap =
            new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcClientOptions>();

        internal static global::XcImpl.XcClientOptions __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcClientOptions(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcClientOptions __CreateInstance(global::XcImpl.XcClientOptions.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcClientOptions(native, skipVTables);
        }

        private static void* __CopyValue(global::XcImpl.XcClientOptions.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientOptions.__Internal));
            *(global::XcImpl.XcClientOptions.__Internal*)ret.ToPointer() = native;
            return ret.ToPointer();
        }

        /// <summary>
        /// Takes ownership of a private copy of native made by __CopyValue, then registers that
        /// copy's address.
        /// </summary>
        private XcClientOptions(global::XcImpl.XcClientOptions.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcClientOptions(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// The block comes from AllocHGlobal without being cleared, so pointer fields such as
        /// api_host hold no valid address until they are set.
        /// </summary>
        public XcClientOptions()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientOptions.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Copies all 112 bytes from _0. Every IntPtr field, for example api_host, locale or
        /// tenant, is copied as an address, so both options objects share the memory those pointers
        /// refer to. _0 must not be null or disposed.
        /// </summary>
        public XcClientOptions(global::XcImpl.XcClientOptions _0)
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcClientOptions.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((global::XcImpl.XcClientOptions.__Internal*)__Instance.ToPointer()) = *((global::XcImpl.XcClientOptions.__Internal*)_0.__Instance.ToPointer());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Frees only the 112-byte block itself, and only when it is owned. Memory reached through
        /// the pointer fields is not released here.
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
        /// The offsets leave gaps for alignment. The five uint fields fill 32–51 and the next
        /// pointer starts at 56. The byte at 72 is followed by padding up to the pointer at 80.
        /// tenant at 104 ends the block at 112.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 112)]
        public struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr api_host;

            /// <summary>
            /// Only the offset of this enum is fixed here. The next field starts at 16, so the enum
            /// may use up to 8 bytes.
            /// </summary>
            [FieldOffset(8)]
            internal global::XcImpl.XcApiDiscoveryBehaviorT api_discovery_behavior;

            [FieldOffset(16)]
            internal global::System.IntPtr settings_path;

            [FieldOffset(24)]
            internal global::System.IntPtr icons_path;

            /// <summary>
            /// Five consecutive 32-bit words at offsets 32, 36, 40, 44 and 48, with no padding
            /// between them.
            /// </summary>
            [FieldOffset(32)]
            internal uint supported_protocols;

            [FieldOffset(36)]
            internal uint supported_obfuscation_methods_udp;

            [FieldOffset(40)]
            internal uint supported_obfuscation_methods_tcp;

            [FieldOffset(44)]
            internal uint supported_obfuscation_methods_helium_udp;

            [FieldOffset(48)]
            internal uint supported_obfuscation_methods_helium_tcp;

            /// <summary>
            /// Holds an address, not an inline schedule, so copying the options copies only the
            /// pointer.
            /// </summary>
            [FieldOffset(56)]
            internal global::System.IntPtr test_refresh_schedule;

            [FieldOffset(64)]
            internal global::System.IntPtr locale;

            /// <summary>
            /// A single byte. Offsets 73 to 79 are padding so that the next IntPtr is 8-byte
            /// aligned.
            /// </summary>
            [FieldOffset(72)]
            internal byte staging;

            [FieldOffset(80)]
            internal global::System.IntPtr conn_status_override;

            /// <summary>
            /// This enum and dns_resolver_type share one 8-byte slot at 88 and 92, so each is
            /// limited to 4 bytes.
            /// </summary>
            [FieldOffset(88)]
            internal global::XcImpl.XcAutoUpdateChannelT auto_update_channel;

            [FieldOffset(92)]
            internal global::XcImpl.XcDnsResolverType dns_resolver_type;

            [FieldOffset(96)]
            internal uint instance_id;

            [FieldOffset(104)]
            internal global::System.IntPtr tenant;

            /// <summary>
            /// Binds the Cdecl export named in EntryPoint. It takes the destination and source
            /// instance pointers and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0xc_client_options@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
