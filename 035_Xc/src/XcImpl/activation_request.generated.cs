/*
 * Exposes setters that fill in a native activation request, plus a delete call. Each public method
 * turns the XcActivationRequestRef wrapper into its raw address, using IntPtr.Zero for a null
 * wrapper. It forwards that address with its other arguments to a matching Cdecl export declared
 * in the nested __Internal struct. Strings cross the boundary as null-terminated UTF-8, and
 * nothing is returned to the caller. XcActivationRequestDelete leaves the wrapper's __Instance
 * unchanged after the native call.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe class activation_request
    {
        public static void XcActivationRequestSetIdfa(XcActivationRequestRef request, string token, bool is_limited)
        {
            // A null request is not rejected here; it reaches the export as IntPtr.Zero.
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            // token is marshalled as null-terminated UTF-8, and is_limited uses the default bool
            // marshalling for DllImport, a 4-byte value.
            __Internal.XcActivationRequestSetIdfa(__arg0, token, is_limited);
        }

        /// <summary>
        /// Forwards the signature text unchanged apart from UTF-8 encoding; a null string arrives
        /// as a null pointer.
        /// </summary>
        public static void XcActivationRequestSetInstallationIdSignature(XcActivationRequestRef request, string signature)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetInstallationIdSignature(__arg0, signature);
        }

        /// <summary>
        /// Sets the referrer string.
        /// </summary>
        public static void XcActivationRequestSetReferrer(XcActivationRequestRef request, string referrer)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetReferrer(__arg0, referrer);
        }

        /// <summary>
        /// Sets the Apple Search Ads attribution data in JSON format.
        /// </summary>
        public static void XcActivationRequestSetSearchAdsJson(XcActivationRequestRef request, string json_str)
        {
            // json_str is passed as plain text; no JSON parsing or validation happens on the
            // managed side.
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetSearchAdsJson(__arg0, json_str);
        }

        /// <summary>
        /// bytes and size go through unchanged, so the caller must keep the buffer valid until the
        /// call returns, and pinned if it is managed memory. size is already a 64-bit count, so
        /// nothing is narrowed before the call.
        /// </summary>
        public static void XcActivationRequestSetReceipt(XcActivationRequestRef request, byte* bytes, ulong size)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetReceipt(__arg0, bytes, size);
        }

        /// <summary>
        /// Sets the UTM campaign tag for the activation.
        /// </summary>
        public static void XcActivationRequestSetUtmCampaign(XcActivationRequestRef request, string utm_campaign)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetUtmCampaign(__arg0, utm_campaign);
        }

        /// <summary>
        /// Signals that the integration is using IAP.
        /// </summary>
        public static void XcActivationRequestSetIapAware(XcActivationRequestRef request)
        {
            // Takes no value besides the request; the export receives only the address.
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetIapAware(__arg0);
        }

        /// <summary>
        /// Both wrappers are reduced independently, so either can be null and arrive as
        /// IntPtr.Zero; no managed link between the two objects is kept.
        /// </summary>
        public static void XcActivationRequestSetDeviceInformation(XcActivationRequestRef request, XcImpl.XcActivationRequestDeviceInformationRef device_information)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            var __arg1 = device_information is null ? IntPtr.Zero : device_information.__Instance;
            __Internal.XcActivationRequestSetDeviceInformation(__arg0, __arg1);
        }

        /// <summary>
        /// token and sku are marshalled as two separate UTF-8 strings, in that order.
        /// </summary>
        public static void XcActivationRequestSetGoogleIapPurchaseToken(XcActivationRequestRef request, string token, string sku)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestSetGoogleIapPurchaseToken(__arg0, token, sku);
        }

        /// <summary>
        /// Only forwards the address; the wrapper, its __Instance and any NativeToManagedMap entry
        /// stay as they were.
        /// </summary>
        public static void XcActivationRequestDelete(XcActivationRequestRef request)
        {
            var __arg0 = request is null ? IntPtr.Zero : request.__Instance;
            __Internal.XcActivationRequestDelete(__arg0);
        }

        /// <summary>
        /// Holds the P/Invoke declarations, each mapping one public method to a named export with
        /// the Cdecl convention, so argument order and types must match the native signatures
        /// exactly.
        /// </summary>
        public struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_idfa")]
            internal static extern void XcActivationRequestSetIdfa(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string token, bool is_limited);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_installation_id_signature")]
            internal static extern void XcActivationRequestSetInstallationIdSignature(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string signature);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_referrer")]
            internal static extern void XcActivationRequestSetReferrer(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string referrer);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_search_ads_json")]
            internal static extern void XcActivationRequestSetSearchAdsJson(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string json_str);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_receipt")]
            internal static extern void XcActivationRequestSetReceipt(global::System.IntPtr request, byte* bytes, ulong size);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_utm_campaign")]
            internal static extern void XcActivationRequestSetUtmCampaign(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string utm_campaign);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_iap_aware")]
            internal static extern void XcActivationRequestSetIapAware(global::System.IntPtr request);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_device_information")]
            internal static extern void XcActivationRequestSetDeviceInformation(global::System.IntPtr request, global::System.IntPtr device_information);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_set_google_iap_purchase_token")]
            internal static extern void XcActivationRequestSetGoogleIapPurchaseToken(global::System.IntPtr request, [MarshalAs(UnmanagedType.LPUTF8Str)] string token, [MarshalAs(UnmanagedType.LPUTF8Str)] string sku);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_activation_request_delete")]
            internal static extern void XcActivationRequestDelete(global::System.IntPtr request);
        }
    }
}
