/*
 * Lets managed code set the referrer and the five UTM fields of a native in-app purchase request,
 * and then delete it. XcInAppPurchaseRequestRef holds the request's native address. Each setter in
 * in_app_purchase_request passes that address, together with one managed string, to its own
 * libfenvelix.dll export, which receives the string as UTF-8. No setter returns a value or reads a
 * field back, so how the native side treats repeated or missing values is not visible here. The
 * setters share no managed state, so their order among themselves does not matter on this side.
 */
namespace XcImpl {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    unsafe public class XcInAppPurchaseRequestRef
    {
        /// <summary>
        /// Keyed by native address. Only the by-value constructor adds entries, and the indexer
        /// assignment overwrites any earlier wrapper stored for the same address.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcInAppPurchaseRequestRef> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, XcInAppPurchaseRequestRef>();
        protected bool __ownsNativeInstance;

        public global::System.IntPtr __Instance { get; protected set; }

        internal static XcInAppPurchaseRequestRef __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppPurchaseRequestRef((XcInAppPurchaseRequestRef.__Internal*) native, skipVTables);
        }

        internal static global::XcImpl.XcInAppPurchaseRequestRef __CreateInstance(global::XcImpl.XcInAppPurchaseRequestRef.__Internal native, bool skipVTables = false)
        {
            return new global::XcImpl.XcInAppPurchaseRequestRef(native, skipVTables);
        }

        /// <summary>
        /// The struct is copied by value into newly allocated unmanaged memory, which becomes
        /// __Instance. Later native calls see that copy, not the caller's struct.
        /// </summary>
        private static void* __CopyValue(global::XcImpl.XcInAppPurchaseRequestRef.__Internal native)
        {
            var ret = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::XcImpl.XcInAppPurchaseRequestRef.__Internal));
            *((global::XcImpl.XcInAppPurchaseRequestRef.__Internal*) ret) = native;
            return ret.ToPointer();
        }

        private XcInAppPurchaseRequestRef(global::XcImpl.XcInAppPurchaseRequestRef.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            // The flag is set only here, where __CopyValue allocated the memory. Pointer-wrapping
            // instances keep the default false.
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Used directly by __CreateInstance(IntPtr), and through this(...) by the by-value
        /// constructor. A null pointer leaves __Instance at IntPtr.Zero.
        /// </summary>
        protected XcInAppPurchaseRequestRef(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public struct __Internal
        {
        }
    }

    unsafe public class in_app_purchase_request
    {
        /// <summary>
        /// LPUTF8Str makes the marshaller encode each string as a zero-terminated UTF-8 buffer that
        /// lasts for the length of the call, and a null string reaches native code as a null
        /// pointer. Characters outside ASCII take more than one byte; for example, "é" becomes two
        /// bytes plus the terminator.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_referrer")]
            internal static extern void XcInAppPurchaseRequestSetReferrer(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string referrer);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_utm_campaign")]
            internal static extern void XcInAppPurchaseRequestSetUtmCampaign(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_campaign);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_utm_source")]
            internal static extern void XcInAppPurchaseRequestSetUtmSource(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_source);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_utm_medium")]
            internal static extern void XcInAppPurchaseRequestSetUtmMedium(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_medium);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_utm_term")]
            internal static extern void XcInAppPurchaseRequestSetUtmTerm(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_term);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_set_utm_content")]
            internal static extern void XcInAppPurchaseRequestSetUtmContent(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_content);

            /// <summary>
            /// The delete export takes only the request pointer, with no string argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_in_app_purchase_request_delete")]
            internal static extern void XcInAppPurchaseRequestDelete(global::System.IntPtr request);
        }

        /// <summary>
        /// The referrer is converted and handed over in a single call. This method keeps no
        /// reference to the string afterward.
        /// </summary>
        public static void XcInAppPurchaseRequestSetReferrer(global::XcImpl.XcInAppPurchaseRequestRef request, string referrer)
        {
            // A null request sends IntPtr.Zero, while the string is still marshalled and passed
            // along with it.
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetReferrer(__arg0, referrer);
        }

        /// <summary>
        /// The five UTM setters follow the same pattern as the referrer setter, each with its own
        /// export. For example, utm_campaign "spring" reaches native code as six bytes plus a zero
        /// terminator.
        /// </summary>
        public static void XcInAppPurchaseRequestSetUtmCampaign(global::XcImpl.XcInAppPurchaseRequestRef request, string utm_campaign)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetUtmCampaign(__arg0, utm_campaign);
        }

        /// <summary>
        /// For example, utm_source "newsletter" arrives as ten UTF-8 bytes followed by the
        /// terminator.
        /// </summary>
        public static void XcInAppPurchaseRequestSetUtmSource(global::XcImpl.XcInAppPurchaseRequestRef request, string utm_source)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetUtmSource(__arg0, utm_source);
        }

        public static void XcInAppPurchaseRequestSetUtmMedium(global::XcImpl.XcInAppPurchaseRequestRef request, string utm_medium)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetUtmMedium(__arg0, utm_medium);
        }

        /// <summary>
        /// The term string is passed exactly as given, with no trimming or encoding beyond UTF-8 on
        /// this side.
        /// </summary>
        public static void XcInAppPurchaseRequestSetUtmTerm(global::XcImpl.XcInAppPurchaseRequestRef request, string utm_term)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetUtmTerm(__arg0, utm_term);
        }

        public static void XcInAppPurchaseRequestSetUtmContent(global::XcImpl.XcInAppPurchaseRequestRef request, string utm_content)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestSetUtmContent(__arg0, utm_content);
        }

        /// <summary>
        /// After this call, request.__Instance still holds the passed address. This method neither
        /// changes the wrapper nor removes it from NativeToManagedMap.
        /// </summary>
        public static void XcInAppPurchaseRequestDelete(global::XcImpl.XcInAppPurchaseRequestRef request)
        {
            var __arg0 = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcInAppPurchaseRequestDelete(__arg0);
        }
    }
}
