/*
 * Gives managed code access to a native latest-app record: functions that read its version text
 * and website URL, and one that deletes it. XcLatestApp carries the native address. latest_app
 * converts a wrapper to that address and calls the libfenvelix.dll export; for the two getters, it
 * then copies the returned UTF-8 text into a new managed string. Both getters map a zero return to
 * null, so callers must handle a null version or URL as well as a real one.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class XcLatestApp
    {
        /// <summary>
        /// Only the by-value constructor below writes to this map, keyed by the address of the
        /// copied struct.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcLatestApp> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcLatestApp>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcLatestApp __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcLatestApp((XcLatestApp.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcLatestApp __CreateInstance(global::XcImpl.XcLatestApp.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcLatestApp(native, skipVTables);
        }

        /// <summary>
        /// Copies the struct into fresh unmanaged memory so that the wrapper has a fixed address to
        /// pass to native calls.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcLatestApp.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcLatestApp.__Internal));
            *((global::XcImpl.XcLatestApp.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcLatestApp(global::XcImpl.XcLatestApp.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // True only for wrappers whose memory __CopyValue allocated. Wrappers from a raw
            // pointer leave it false.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance at IntPtr.Zero, and a later call will pass that zero to
        /// the native side.
        /// </summary>
        protected XcLatestApp(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }

    unsafe public class latest_app
    {
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_latest_app_get_version_string")]
            internal static extern global::System.IntPtr XcLatestAppGetVersionString(global::System.IntPtr latest_app);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_latest_app_get_website_url")]
            internal static extern global::System.IntPtr XcLatestAppGetWebsiteUrl(global::System.IntPtr latest_app);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_latest_app_delete")]
            internal static extern void XcLatestAppDelete(global::System.IntPtr latest_app);
        }

        /// <summary>
        /// The result is a managed copy. For example, the native bytes for 2.3.1 plus a zero
        /// terminator give the five-character string "2.3.1", and later changes to the native text
        /// do not alter it.
        /// </summary>
        public static string XcLatestAppGetVersionString(global::XcImpl.XcLatestApp latest_app)
        {
            var __arg0 = latest_app is null ? global::System.IntPtr.Zero : latest_app.__Instance;
            var __ret = __Internal.XcLatestAppGetVersionString(__arg0);
            // A zero pointer maps to null rather than to an empty string.
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>
        /// Returns the URL as plain text, with no parsing or validation on the managed side.
        /// </summary>
        public static string XcLatestAppGetWebsiteUrl(global::XcImpl.XcLatestApp latest_app)
        {
            var __arg0 = latest_app is null ? global::System.IntPtr.Zero : latest_app.__Instance;
            var __ret = __Internal.XcLatestAppGetWebsiteUrl(__arg0);
            var __result0 = __ret == global::System.IntPtr.Zero ? null : Marshal.PtrToStringUTF8(__ret);
            return __result0;
        }

        /// <summary>
        /// Passes only the address; the wrapper's __Instance is not cleared.
        /// </summary>
        public static void XcLatestAppDelete(global::XcImpl.XcLatestApp latest_app)
        {
            var __arg0 = latest_app is null ? global::System.IntPtr.Zero : latest_app.__Instance;
            __Internal.XcLatestAppDelete(__arg0);
        }
    }
}
