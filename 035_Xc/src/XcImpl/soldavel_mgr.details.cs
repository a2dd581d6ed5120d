/*
 * Exposes four native calls from libxvclient.dll that take extra location and connection details,
 * each as a DllImport in the nested __Internal struct plus a public static wrapper over it. Every
 * wrapper swaps the managed manager object for its native pointer, or IntPtr.Zero when it is null,
 * and forwards the other arguments as given. Strings cross as NUL-terminated UTF-8 (LPUTF8Str):
 * the marshaller makes a temporary copy that lasts only for the call, and a null string passes a
 * null pointer. The three begin calls return the native uint unchanged, while the accd test start
 * returns nothing and gives native code a function pointer to a managed callback.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

// The *_with_details exports of the SOLDAVEL manager, in the shape of soldavel_mgr.cs.
namespace XcImpl
{
    public partial class soldavel_mgr
    {
        public partial struct __Internal
        {
            /// <summary>
            /// SuppressUnmanagedCodeSecurity skips the code-access security stack walk on .NET
            /// Framework and has no effect on .NET Core. Cdecl has to match how the native export
            /// was built, because on 32-bit x86 a mismatch leaves the stack unbalanced.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_soldavel_mgr_begin_session_with_details")]
            internal static extern uint XcSoldavelMgrBeginSessionWithDetails(global::System.IntPtr soldavel, XcImpl.XcSoldavelConnectReasonT connect_reason, [MarshalAs(UnmanagedType.LPUTF8Str)] string location_name);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_soldavel_mgr_begin_connection_with_details")]
            internal static extern uint XcSoldavelMgrBeginConnectionWithDetails(global::System.IntPtr soldavel, uint session_id, XcImpl.XcSoldavelConnectReasonT connect_reason, [MarshalAs(UnmanagedType.LPUTF8Str)] string location_name, XcImpl.XcSoldavelConnectionMethodT method);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_soldavel_mgr_begin_attempt_with_details")]
            internal static extern uint XcSoldavelMgrBeginAttemptWithDetails(global::System.IntPtr soldavel, uint connection_id, [MarshalAs(UnmanagedType.LPUTF8Str)] string hostname, [MarshalAs(UnmanagedType.LPUTF8Str)] string location_name, ushort port, XcImpl.XcVpnProtocolT protocol, uint obfuscation);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_soldavel_mgr_accd_test_start_with_details")]
            internal static extern void XcSoldavelMgrAccdTestStartWithDetails(global::System.IntPtr soldavel_mgr, global::System.IntPtr context, [MarshalAs(UnmanagedType.LPUTF8Str)] string hostname, [MarshalAs(UnmanagedType.LPUTF8Str)] string location_name, ushort port, XcImpl.XcVpnProtocolT protocol, global::System.IntPtr cb);
        }

        /// <summary>
        /// Returns the native uint exactly as received, and no value is treated as an error here.
        /// </summary>
        public static uint XcSoldavelMgrBeginSessionWithDetails(XcImpl.XcSoldavelMgrT soldavel, XcImpl.XcSoldavelConnectReasonT connect_reason, string location_name)
        {
            // A null wrapper becomes IntPtr.Zero and is still passed to native code rather than
            // rejected. The other wrappers handle their manager argument the same way.
            var __arg0 = ReferenceEquals(soldavel, null) ? global::System.IntPtr.Zero : soldavel.__Instance;
            var __ret = __Internal.XcSoldavelMgrBeginSessionWithDetails((__arg0), connect_reason, location_name);
            return __ret;
        }

        public static uint XcSoldavelMgrBeginConnectionWithDetails(XcImpl.XcSoldavelMgrT soldavel, uint session_id, XcImpl.XcSoldavelConnectReasonT connect_reason, string location_name, XcImpl.XcSoldavelConnectionMethodT method)
        {
            var __arg0 = ReferenceEquals(soldavel, null) ? global::System.IntPtr.Zero : soldavel.__Instance;
            var __ret = __Internal.XcSoldavelMgrBeginConnectionWithDetails((__arg0), session_id, connect_reason, location_name, method);
            return __ret;
        }

        public static uint XcSoldavelMgrBeginAttemptWithDetails(XcImpl.XcSoldavelMgrT soldavel, uint connection_id, string hostname, string location_name, ushort port, XcImpl.XcVpnProtocolT protocol, uint obfuscation)
        {
            var __arg0 = ReferenceEquals(soldavel, null) ? global::System.IntPtr.Zero : soldavel.__Instance;
            var __ret = __Internal.XcSoldavelMgrBeginAttemptWithDetails((__arg0), connection_id, hostname, location_name, port, protocol, obfuscation);
            return __ret;
        }

        public static void XcSoldavelMgrAccdTestStartWithDetails(XcImpl.XcSoldavelMgrT soldavel_mgr, System.IntPtr context, string hostname, string location_name, ushort port, XcImpl.XcVpnProtocolT protocol, XcImpl.XcSoldavelAccdResultCb cb)
        {
            var __arg0 = ReferenceEquals(soldavel_mgr, null) ? global::System.IntPtr.Zero : soldavel_mgr.__Instance;
            // A null delegate becomes a zero pointer. The function pointer stays valid only while
            // cb is reachable, and nothing here keeps cb alive after the call returns, so if
            // native code calls it later, the caller has to hold a reference to cb until then.
            var __arg6 = ReferenceEquals(cb, null) ? new global::System.IntPtr(0) : global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate<XcImpl.XcSoldavelAccdResultCb>(cb);
            __Internal.XcSoldavelMgrAccdTestStartWithDetails((__arg0), context, hostname, location_name, port, protocol, (__arg6));
        }
    }
}
