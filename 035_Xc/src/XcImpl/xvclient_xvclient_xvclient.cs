/*
 * Maps a 104-byte global-options struct onto unmanaged memory and exposes two static native entry
 * points through the @global class. XcGlobalOptions follows the same ownership and address-map
 * pattern as the other wrappers. Its fixed byte buffers are modelled as sized structs, so keys and
 * IVs are stored inline rather than behind pointers. XcGlobalInit hands the options block's
 * address to the native library. XcGlobalUserAgent turns a NUL-terminated UTF-8 string returned by
 * native code into a managed string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace XcImpl
{
    public unsafe partial class XcGlobalOptions : IDisposable
    {
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcGlobalOptions> NativeToManagedMap =
            new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::XcImpl.XcGlobalOptions>();

        internal static global::XcImpl.XcGlobalOptions __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcGlobalOptions(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcGlobalOptions __CreateInstance(global::XcImpl.XcGlobalOptions.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcGlobalOptions(native, skipVTables);
        }

        /// <summary>
        /// Copies the full 104-byte value, including the inline byte buffers, into a newly
        /// allocated block.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcGlobalOptions.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcGlobalOptions.__Internal));
            *(global::XcImpl.XcGlobalOptions.__Internal*)ret.ToPointer() = native;
            return ret.ToPointer();
        }

        private XcGlobalOptions(global::XcImpl.XcGlobalOptions.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcGlobalOptions(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// The allocated block is not cleared, so the byte buffers and pointer fields must all be
        /// filled before XcGlobalInit reads them.
        /// </summary>
        public XcGlobalOptions()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcGlobalOptions.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Bitwise copy of _0's 104 bytes. The inline buffers are duplicated, but os_version,
        /// client_version and installation_id are copied as addresses and stay shared.
        /// </summary>
        public XcGlobalOptions(global::XcImpl.XcGlobalOptions _0)
        {
            __Instance = Marshal.AllocHGlobal(sizeof(global::XcImpl.XcGlobalOptions.__Internal));
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((global::XcImpl.XcGlobalOptions.__Internal*)__Instance.ToPointer()) = *((global::XcImpl.XcGlobalOptions.__Internal*)_0.__Instance.ToPointer());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Dispose removes the map entry and frees the block only if it is owned, then sets
        /// __Instance to zero so later calls return at the first check.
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
        /// The offsets run back to back: 32 bytes at 0, four 8-byte slots from 32 to 71, then two
        /// 16-byte buffers at 72 and 88. That ends at 88 + 16 = 104, which is the declared Size.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 104)]
        public struct __Internal
        {
            /// <summary>
            /// The field type aq is a 32-byte inline buffer, which is why the next field starts at
            /// offset 32.
            /// </summary>
            [FieldOffset(0)]
            internal global::XcImpl.XcGlobalOptions.__Internal.aq obfskey;

            [FieldOffset(32)]
            internal global::XcImpl.XcOsName os_name;

            [FieldOffset(40)]
            internal global::System.IntPtr os_version;

            [FieldOffset(48)]
            internal global::System.IntPtr client_version;

            [FieldOffset(56)]
            internal global::XcImpl.XcAppVariant app_variant;

            [FieldOffset(64)]
            internal global::System.IntPtr installation_id;

            /// <summary>
            /// A 16-byte inline buffer of type ap at offsets 72 to 87.
            /// </summary>
            [FieldOffset(72)]
            internal global::XcImpl.XcGlobalOptions.__Internal.ap data_file_key;

            /// <summary>
            /// A 16-byte inline buffer of type ao at offsets 88 to 103, ending exactly at Size.
            /// </summary>
            [FieldOffset(88)]
            internal global::XcImpl.XcGlobalOptions.__Internal.ao data_file_iv;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0xc_global_options@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

            /// <summary>
            /// Only the first byte is declared. Size = 16 reserves the remaining bytes, so the
            /// struct takes up 16 bytes inline, and the other bytes are reached through a pointer
            /// to FixedElementField.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 16)]
            [UnsafeValueType]
            public struct ao
            {
                public byte FixedElementField;
            }

            [StructLayout(LayoutKind.Sequential, Size = 16)]
            [UnsafeValueType]
            public struct ap
            {
                public byte FixedElementField;
            }

            [StructLayout(LayoutKind.Sequential, Size = 32)]
            [UnsafeValueType]
            public struct aq
            {
                public byte FixedElementField;
            }
        }
    }

    /// <summary>
    /// Holds static calls into the native library. It has no instances and no state of its own.
    /// </summary>
    public unsafe class @global
    {
        /// <summary>
        /// Returns the native integer result unchanged. No check is made here, so callers must read
        /// the returned value themselves.
        /// </summary>
        public static int XcGlobalInit(global::XcImpl.XcGlobalOptions options)
        {
            // Passing null sends IntPtr.Zero, which lets the native side see a null pointer rather
            // than a disposed or missing wrapper.
            var __arg0 = ReferenceEquals(options, null) ? global::System.IntPtr.Zero : options.__Instance;
            var __ret = __Internal.XcGlobalInit(__arg0);
            return __ret;
        }

        /// <summary>
        /// Reads a NUL-terminated UTF-8 string from memory returned by the native call. The buffer
        /// is only read here and is never freed.
        /// </summary>
        public static string XcGlobalUserAgent()
        {
            var __ret = __Internal.XcGlobalUserAgent();
            // A zero pointer from the native side becomes a null string instead of a dereference.
            if (__ret == IntPtr.Zero) return null;
            var __ptr = (byte*)__ret.ToPointer();
            // Counts bytes up to the first zero. For example, the bytes 61 62 00 give __len = 2,
            // and only those two bytes are decoded.
            int __len = 0;
            while (*__ptr++ != 0) __len++;
            // Decodes from the original start address, because __ptr has moved past the terminator
            // during the count.
            return Encoding.UTF8.GetString((byte*)__ret.ToPointer(), __len);
        }

        /// <summary>
        /// Holds the raw Cdecl imports that the public static methods wrap. Both entry points are
        /// resolved by their exported names.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_global_init")]
            internal static extern int XcGlobalInit(global::System.IntPtr options);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_global_user_agent")]
            internal static extern global::System.IntPtr XcGlobalUserAgent();
        }
    }
}
