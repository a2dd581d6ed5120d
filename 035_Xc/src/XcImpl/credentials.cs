/*
 * Wraps native credential objects so that managed code can duplicate one, read its access token,
 * or delete it. XcCredentials holds the native pointer; when built from an __Internal value, it
 * owns a copied unmanaged block and registers in NativeToManagedMap. The credentials class unwraps
 * the wrapper and calls the matching Cdecl export. It turns returned pointers into a wrapper or a
 * UTF-8-decoded string.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe partial class XcCredentials
    {
        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// True only for wrappers whose block was allocated by __CopyValue.
        /// </summary>
        protected bool __ownsNativeInstance;

        /// <summary>
        /// Looked up by XcCredentialsDup to reuse a wrapper for a known address.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCredentials> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::XcImpl.XcCredentials>();

        internal static XcCredentials __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            // Adopts the pointer without ownership and without a map entry.
            return new global::XcImpl.XcCredentials(native.ToPointer(), skipVTables);
        }

        internal static global::XcImpl.XcCredentials __CreateInstance(global::XcImpl.XcCredentials.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcCredentials(native, skipVTables);
        }

        private static void* __CopyValue(XcCredentials.__Internal native)
        {
            // Allocates one __Internal-sized block and copies the value's bytes into it.
            var ret = Marshal.AllocHGlobal(sizeof(XcCredentials.__Internal));
            *(XcCredentials.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private XcCredentials(XcImpl.XcCredentials.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected XcCredentials(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at IntPtr.Zero.
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }
    }

    public unsafe class credentials
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_credentials_dup")]
            internal static extern global::System.IntPtr XcCredentialsDup(global::System.IntPtr credentials);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_credentials_get_access_token")]
            internal static extern global::System.IntPtr XcCredentialsGetAccessToken(global::System.IntPtr credentials);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_credentials_delete")]
            internal static extern void XcCredentialsDelete(global::System.IntPtr credentials);
        }

        public static global::XcImpl.XcCredentials XcCredentialsDup(global::XcImpl.XcCredentials credentials)
        {
            var __arg0 = ReferenceEquals(credentials, null) ? global::System.IntPtr.Zero : credentials.__Instance;
            // A null wrapper reaches native code as IntPtr.Zero.
            var __ret = __Internal.XcCredentialsDup(__arg0);
            global::XcImpl.XcCredentials __result0;
            // Zero gives null, and an address already in the map returns its existing wrapper. Any
            // other address gets a new wrapper from __CreateInstance that is not added to the map.
            if (__ret == IntPtr.Zero) __result0 = null;
            else if (global::XcImpl.XcCredentials.NativeToManagedMap.ContainsKey(__ret))
                __result0 = (global::XcImpl.XcCredentials) global::XcImpl.XcCredentials.NativeToManagedMap[__ret];
            else __result0 = global::XcImpl.XcCredentials.__CreateInstance(__ret);
            return __result0;
        }

        public static string XcCredentialsGetAccessToken(global::XcImpl.XcCredentials credentials)
        {
            var __arg0 = ReferenceEquals(credentials, null) ? global::System.IntPtr.Zero : credentials.__Instance;
            var __ret = __Internal.XcCredentialsGetAccessToken(__arg0);
            // A zero pointer yields null, not an empty token.
            if (__ret == IntPtr.Zero) return null;
            // The token is decoded as UTF-8 into a managed string that does not share memory with
            // the native buffer.
            var __retVal = Marshal.PtrToStringUTF8(__ret);
            return __retVal;
        }

        public static void XcCredentialsDelete(global::XcImpl.XcCredentials credentials)
        {
            var __arg0 = ReferenceEquals(credentials, null) ? global::System.IntPtr.Zero : credentials.__Instance;
            // The wrapper's __Instance and map entry are left as they were.
            __Internal.XcCredentialsDelete(__arg0);
        }
    }
}
