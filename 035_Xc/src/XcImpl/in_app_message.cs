/*
 * Reads the id, message text, button text and button URL of a native in-app message, and deletes
 * the message. Each public method turns the wrapper into its raw pointer, or into IntPtr.Zero when
 * the wrapper is null, and calls the matching libfenvelix.dll export through __Internal. Each
 * getter then copies the returned UTF-8 text into a new managed string. XcInAppMessageDelete
 * passes the same pointer on and does not change the wrapper, so the wrapper's __Instance still
 * holds that address after the call.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class in_app_message
    {
        /// <summary>
        /// Holds the P/Invoke declarations. Cdecl means the caller removes the arguments from the
        /// stack after each call. SuppressUnmanagedCodeSecurity skips the code-access security
        /// stack walk on each call.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_get_id")]
            internal static extern global::System.IntPtr XcInAppMessageGetId(global::System.IntPtr message);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_get_message")]
            internal static extern global::System.IntPtr XcInAppMessageGetMessage(global::System.IntPtr message);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_get_button_text")]
            internal static extern global::System.IntPtr XcInAppMessageGetButtonText(global::System.IntPtr message);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_get_button_url")]
            internal static extern global::System.IntPtr XcInAppMessageGetButtonUrl(global::System.IntPtr message);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_message_delete")]
            internal static extern void XcInAppMessageDelete(global::System.IntPtr message);
        }

        public static string XcInAppMessageGetId(global::XcImpl.XcInAppMessage message)
        {
            // A null wrapper becomes IntPtr.Zero, so no NullReferenceException is raised here.
            // What happens next with a zero pointer is decided on the native side.
            var __arg0 = message is null ? global::System.IntPtr.Zero : message.__Instance;
            var __ret = __Internal.XcInAppMessageGetId(__arg0);
            // A zero return maps to null, not to an empty string. Otherwise PtrToStringUTF8 reads
            // bytes up to the first zero byte and decodes them into a new string, so later changes
            // to the native buffer do not alter the result.
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        public static string XcInAppMessageGetMessage(global::XcImpl.XcInAppMessage message)
        {
            var __arg0 = message is null ? global::System.IntPtr.Zero : message.__Instance;
            // Follows the same steps as the id getter, but with the message export, and it shares
            // the null-in, null-out handling.
            var __ret = __Internal.XcInAppMessageGetMessage(__arg0);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        public static string XcInAppMessageGetButtonText(global::XcImpl.XcInAppMessage message)
        {
            var __arg0 = message is null ? global::System.IntPtr.Zero : message.__Instance;
            // Reads the button text the same way. The text is copied at the moment of the call, so
            // a second call gives a fresh string.
            var __ret = __Internal.XcInAppMessageGetButtonText(__arg0);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        public static string XcInAppMessageGetButtonUrl(global::XcImpl.XcInAppMessage message)
        {
            var __arg0 = message is null ? global::System.IntPtr.Zero : message.__Instance;
            // Returns the button URL as plain text. No URL parsing or validation happens on the
            // managed side.
            var __ret = __Internal.XcInAppMessageGetButtonUrl(__arg0);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        public static void XcInAppMessageDelete(global::XcImpl.XcInAppMessage message)
        {
            var __arg0 = message is null ? global::System.IntPtr.Zero : message.__Instance;
            // Only the pointer is passed. The wrapper object and any map entry for it are left as
            // they are.
            __Internal.XcInAppMessageDelete(__arg0);
        }
    }
}
