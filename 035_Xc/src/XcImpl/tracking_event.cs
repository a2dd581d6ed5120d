/*
 * Exposes the native tracking-event setters and delete call as static methods. Each public method
 * turns the XcTrackingEventRefT wrapper into its native address, or IntPtr.Zero when the wrapper
 * is null, and passes it with the value to a matching Cdecl entry point declared in the nested
 * __Internal struct. Strings cross as UTF-8 buffers that the marshaller builds for the length of
 * one call. Only the search-ads setter returns a value. After XcTrackingEventDelete the wrapper
 * still holds the same address, because nothing here clears __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __IntPtr = global::System.IntPtr;

namespace XcImpl
{
    /// <summary>
    /// Holds no state, only static forwarding methods and the nested import declarations.
    /// </summary>
    public unsafe class tracking_event
    {
        /// <summary>
        /// <para>Set the event time in milliseconds. This should match the result of</para>
        /// <para>System.currentTimeMillis(), as in Calendar.getTimeInMillis().</para>
        /// </summary>
        public static void XcTrackingEventSetEventTime(XcTrackingEventRefT tracking_event, ulong event_time_ms)
        {
            // A null wrapper is not rejected here; it is passed on as IntPtr.Zero.
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The 64-bit unsigned millisecond count goes through unchanged, so 90 seconds is
            // passed as 90000.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetEventTime((__IntPtr) __arg0, event_time_ms);
        }

        /// <summary>
        /// <para>Set the current OS locale. For Android, this should match the result</para>
        /// <para>of</para>
        /// <para>java.util.Locale.getDefault(). For iOS, this should match the result</para>
        /// <para>of</para>
        /// <para>[NSLocale currentLocale]</para>
        /// </summary>
        public static void XcTrackingEventSetOsLocale(XcTrackingEventRefT tracking_event, string locale)
        {
            // Same null-to-IntPtr.Zero mapping as every setter in this class.
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The marshaller encodes the locale into a UTF-8 buffer and releases it once the call
            // returns, so native code cannot keep that pointer. A null string is passed as a null
            // pointer.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetOsLocale((__IntPtr) __arg0, locale);
        }

        /// <summary>
        /// <para>Set the user agent string. For Android, this should match the result of</para>
        /// <para>System.getProperty("http.agent") For iOS, this should mirror the value</para>
        /// <para>of</para>
        /// <para>[[UIWebView new] stringByEvaluatingJavaScriptFromString:@"navigator.userAgent"]</para>
        /// </summary>
        public static void XcTrackingEventSetUserAgent(XcTrackingEventRefT tracking_event, string user_agent)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // As with the locale, the user agent crosses as a UTF-8 copy, so non-ASCII characters
            // reach native code as multi-byte sequences.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetUserAgent((__IntPtr) __arg0, user_agent);
        }

        /// <summary>
        /// <para>Set the device model. For Android, this is the same as the</para>
        /// <para>android.os.Build.MODEL variable. For iOS, this is UIDevice.model</para>
        /// </summary>
        public static void XcTrackingEventSetDeviceModel(XcTrackingEventRefT tracking_event, string device_model)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The device model goes through the same UTF-8 conversion, with no validation or
            // trimming on the managed side.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetDeviceModel((__IntPtr) __arg0, device_model);
        }

        /// <summary>
        /// This setter has no summary; its ulong parameter has the same type as the event time and
        /// is passed through unchanged.
        /// </summary>
        public static void XcTrackingEventSetInstallTime(XcTrackingEventRefT tracking_event, ulong install_time_ms)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetInstallTime((__IntPtr) __arg0, install_time_ms);
        }

        /// <summary>
        /// <para>Set the Apple Search Ads Content for tracking purchases from</para>
        /// <para>Apple Search Ad campaigns. Returns true if the content is valid.</para>
        /// </summary>
        public static bool XcTrackingEventSetAppleSearchAdsContent(XcTrackingEventRefT tracking_event, string search_ads_content)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The native boolean is read as one byte, so any nonzero byte gives true.
            var __ret = global::XcImpl.tracking_event.__Internal.XcTrackingEventSetAppleSearchAdsContent((__IntPtr) __arg0, search_ads_content);
            // Returned unchanged, and no exception is thrown on false, so a caller that ignores
            // this value gets no other signal from this wrapper.
            return __ret;
        }

        /// <summary>
        /// <para>Set the referrer string for Android campaigns. Uses the same string</para>
        /// <para>which is returned by InstallReferrerClient.getInstallReferrerString().</para>
        /// </summary>
        public static void XcTrackingEventSetReferrer(XcTrackingEventRefT tracking_event, string referrer)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The referrer is forwarded as UTF-8 and is not parsed on the managed side.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetReferrer((__IntPtr) __arg0, referrer);
        }

        /// <summary>
        /// <para>Set the deeplink URL String which was received on app start.</para>
        /// </summary>
        public static void XcTrackingEventSetDeeplinkUrl(XcTrackingEventRefT tracking_event, string deeplink_url)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The URL is passed as plain text with no Uri parsing or escaping, so the string
            // arrives exactly as given, encoded to UTF-8.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetDeeplinkUrl((__IntPtr) __arg0, deeplink_url);
        }

        /// <summary>
        /// <para>Set the Rdid (RemarketingDeviceIdentifier) for Yahoo's remarketing</para>
        /// <para>campaign tracking.</para>
        /// </summary>
        public static void XcTrackingEventSetRdid(XcTrackingEventRefT tracking_event, string rdid)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // Forwarded as a UTF-8 string, like the other text setters.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetRdid((__IntPtr) __arg0, rdid);
        }

        /// <summary>
        /// <para>Set whether to limit ad tracking for Android.</para>
        /// </summary>
        public static void XcTrackingEventSetLat(XcTrackingEventRefT tracking_event, bool lat)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // The bool is not converted here; the declaration in __Internal decides its native
            // width.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventSetLat((__IntPtr) __arg0, lat);
        }

        /// <summary>
        /// <para>Delete the XcTrackingEventRefT.</para>
        /// </summary>
        public static void XcTrackingEventDelete(XcTrackingEventRefT tracking_event)
        {
            var __arg0 = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            // A null wrapper sends IntPtr.Zero. The wrapper's __Instance is left as it was, so a
            // later call through the same object passes the same address again.
            global::XcImpl.tracking_event.__Internal.XcTrackingEventDelete((__IntPtr) __arg0);
        }

        /// <summary>
        /// Holds the P/Invoke declarations. Each one is bound in libxvclient.dll by its EntryPoint
        /// string with the Cdecl convention. Renaming a C# method here leaves the binding intact,
        /// but an EntryPoint the library lacks throws EntryPointNotFoundException on first call.
        /// </summary>
        public struct __Internal
        {
            /// <summary>
            /// SuppressUnmanagedCodeSecurity skips the per-call permission demand where code access
            /// security is enforced. The ulong maps to a 64-bit unsigned native argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_event_time")]
            internal static extern void XcTrackingEventSetEventTime(global::System.IntPtr tracking_event, ulong event_time_ms);

            /// <summary>
            /// LPUTF8Str makes the marshaller encode the string as null-terminated UTF-8 instead of
            /// the platform default.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_os_locale")]
            internal static extern void XcTrackingEventSetOsLocale(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string locale);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_user_agent")]
            internal static extern void XcTrackingEventSetUserAgent(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string user_agent);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_device_model")]
            internal static extern void XcTrackingEventSetDeviceModel(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string device_model);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_install_time")]
            internal static extern void XcTrackingEventSetInstallTime(global::System.IntPtr tracking_event, ulong install_time_ms);

            /// <summary>
            /// The I1 return marshalling reads a single byte for the bool, matching a one-byte
            /// native bool instead of the four-byte default.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_apple_search_ads_content")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcTrackingEventSetAppleSearchAdsContent(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string search_ads_content);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_referrer")]
            internal static extern void XcTrackingEventSetReferrer(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string referrer);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_deeplink_url")]
            internal static extern void XcTrackingEventSetDeeplinkUrl(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string deeplink_url);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_rdid")]
            internal static extern void XcTrackingEventSetRdid(global::System.IntPtr tracking_event, [MarshalAs(UnmanagedType.LPUTF8Str)] string rdid);

            /// <summary>
            /// lat has no MarshalAs, so default bool marshalling applies, which passes a four-byte
            /// value of 1 or 0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_set_lat")]
            internal static extern void XcTrackingEventSetLat(global::System.IntPtr tracking_event, bool lat);

            /// <summary>
            /// Takes only the handle and returns nothing, so this declaration reports no result
            /// back.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libxvclient.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_tracking_event_delete")]
            internal static extern void XcTrackingEventDelete(global::System.IntPtr tracking_event);
        }
    }
}
