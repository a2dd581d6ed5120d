/*
 * Turns a network type value into text. It passes the value directly to xc_network_type_to_string
 * in libfenvelix.dll and copies the returned UTF-8 bytes into a managed string. It returns null
 * when the native call returns a zero pointer.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class network_type
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_network_type_to_string")]
            internal static extern global::System.IntPtr XcNetworkTypeToString(global::XcImpl.XcNetworkType network_type);
        }

        public static string XcNetworkTypeToString(global::XcImpl.XcNetworkType network_type)
        {
            var __ret = __Internal.XcNetworkTypeToString(network_type);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }
    }
}
