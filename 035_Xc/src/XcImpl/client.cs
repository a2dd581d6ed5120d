/*
 * Exposes a native client library to C# as static methods. A nested struct declares each export of
 * libfenvelix.dll as a Cdecl P/Invoke entry, and each public method below it converts its managed
 * arguments and forwards them to the matching entry. Wrapper objects are unwrapped to their
 * __Instance addresses, with null becoming IntPtr.Zero; delegates become native function pointers;
 * strings travel as UTF-8. Pointer results come back as wrapper objects through each type's
 * NativeToManagedMap, so a known native address yields the same managed object and a zero result
 * yields null. The XcClient handle from XcClientNew is the first argument of every later call, up
 * to XcClientDelete.
 */
namespace XcImpl
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// Holds no fields, so no state is kept on the managed side; everything these methods touch
    /// lives behind the native handles passed in. The class is declared unsafe because several
    /// signatures carry raw byte* and sbyte* pointers, and any caller that passes or reads those
    /// pointers needs an unsafe context too.
    /// </summary>
    public unsafe class client
    {
        /// <summary>
        /// Serves only as a holder for the DllImport declarations. It has no fields, so its
        /// sequential layout and Ansi CharSet shape nothing here, and each string parameter names
        /// its own UTF-8 marshaling instead. Every entry point is Cdecl, meaning the caller pops
        /// the arguments. A parameter list edited here must match the native export exactly in
        /// count, order and width, or the native side will read the wrong values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct __Internal
        {
            /// <summary>
            /// Each import carries this attribute, which on .NET Framework removes the per-call
            /// stack walk for unmanaged code permission and on .NET Core does nothing. test_mode
            /// has no MarshalAs, so it is marshaled in the default four-byte BOOL form, unlike the
            /// one-byte returns marked I1 further down. The returned IntPtr is the raw client
            /// address that the public XcClientNew wraps.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_new")]
            internal static extern global::System.IntPtr XcClientNew(global::System.IntPtr callbacks, global::System.IntPtr options, bool test_mode);

            /// <summary>
            /// Returns nothing, so the managed side gets no report of how the release went. It
            /// receives whatever address the public wrapper unwrapped, including zero for a null
            /// client.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_delete")]
            internal static extern void XcClientDelete(global::System.IntPtr client);

            /// <summary>
            /// Run and Stop both take the same client address as their only argument and return
            /// nothing.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_run")]
            internal static extern void XcClientRun(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_stop")]
            internal static extern void XcClientStop(global::System.IntPtr client);

            /// <summary>
            /// The I1 return attribute reads the native result as one byte, so zero is false and
            /// any other value is true; without it the marshaler would read a four-byte BOOL
            /// instead. refresh_type is an XcRefreshType passed by value with no conversion.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_maybe_refresh")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcClientMaybeRefresh(global::System.IntPtr client, XcRefreshType refresh_type);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_is_hacked")]
            [return: MarshalAsAttribute(UnmanagedType.I1)]
            internal static extern bool XcClientIsHacked(global::System.IntPtr client);

            /// <summary>
            /// identifier is copied into a temporary null-terminated UTF-8 buffer that the
            /// marshaler releases after the call returns, so that buffer is only valid during the
            /// call. A null string arrives as a null pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_network_changed")]
            internal static extern void XcClientNetworkChanged(global::System.IntPtr client, XcNetworkType network_type,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string identifier);

            /// <summary>
            /// The protocol value comes back by value exactly as native returns it. No wrapper and
            /// no map lookup are involved, unlike the pointer-returning entries.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_get_selected_vpn_protocol")]
            internal static extern XcImpl.XcVpnProtocolT XcClientGetSelectedVpnProtocol(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_set_selected_vpn_protocol")]
            internal static extern void XcClientSetSelectedVpnProtocol(global::System.IntPtr client, XcImpl.XcVpnProtocolT protocol);

            /// <summary>
            /// Returned by value with no translation, like the protocol getter above.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_get_activation_state")]
            internal static extern global::XcImpl.XcActivationState XcClientGetActivationState(global::System.IntPtr client);

            /// <summary>
            /// Declared with a raw sbyte* return rather than string, so no marshaler copies or
            /// frees the result. redacted uses the default four-byte bool form. The public wrapper
            /// hands the pointer straight back to its caller.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_diagnostics")]
            internal static extern sbyte* XcClientCopyDiagnostics(global::System.IntPtr client, bool redacted);

            /// <summary>
            /// Both user and pass get their own temporary UTF-8 buffers for the duration of the
            /// call. The IntPtr result is an activation request address that the public wrapper
            /// turns into an XcActivationRequestRef.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_user_pass")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestUserPass(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string user,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string pass);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_code")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestCode(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string code);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_magic_link")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestMagicLink(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string token);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_magic_installer")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestMagicInstaller(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string token);

            /// <summary>
            /// bytes travels as a bare pointer with an explicit byte count. Nothing here pins or
            /// copies that memory, so the caller's buffer has to stay fixed and readable for at
            /// least as long as the call runs. ulong matches a 64-bit unsigned size on every
            /// platform.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_receipt")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestReceipt(global::System.IntPtr client, byte* bytes,
                ulong size);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_free_trial")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestFreeTrial(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string email);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_activation_request_google_iap")]
            internal static extern global::System.IntPtr XcClientCreateActivationRequestGoogleIap(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string email);

            /// <summary>
            /// context and done_cb are plain addresses at this level. The public wrapper derives
            /// done_cb from a delegate and forwards context untouched, so the meaning of context is
            /// set entirely by the caller and the native side.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_set_email_address")]
            internal static extern void XcClientSetEmailAddress(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string email,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_send_setup_devices_email")]
            internal static extern void XcClientSendSetupDevicesEmail(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_send_set_password_email")]
            internal static extern void XcClientSendSetPasswordEmail(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr done_cb);

            /// <summary>
            /// request is the address of an activation request produced by one of the
            /// create_activation_request entries above, once the public wrapper has unwrapped it.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_activate")]
            internal static extern void XcClientActivate(global::System.IntPtr client, global::System.IntPtr request);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_cancel_activation")]
            internal static extern void XcClientCancelActivation(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_sign_out")]
            internal static extern void XcClientSignOut(global::System.IntPtr client);

            /// <summary>
            /// Creates the event object that the send entry just below consumes as its
            /// tracking_event argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_tracking_event")]
            internal static extern global::System.IntPtr XcClientCreateTrackingEvent(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string event_name);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_send_tracking_event")]
            internal static extern void XcClientSendTrackingEvent(global::System.IntPtr client, global::System.IntPtr tracking_event,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_vpn_root")]
            internal static extern global::System.IntPtr XcClientCopyVpnRoot(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_vpn_root_full")]
            internal static extern global::System.IntPtr XcClientCopyVpnRootFull(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_smart_location")]
            internal static extern global::System.IntPtr XcClientCopySmartLocation(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_credentials")]
            internal static extern global::System.IntPtr XcClientCopyCredentials(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_fetch_credentials")]
            internal static extern void XcClientFetchCredentials(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr callback);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_subscription")]
            internal static extern global::System.IntPtr XcClientCopySubscription(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_latest_app")]
            internal static extern global::System.IntPtr XcClientCopyLatestApp(global::System.IntPtr client);

            /// <summary>
            /// place_id is a 32-bit unsigned id passed unchanged; the distinct variant below takes
            /// the same argument and returns the same list type.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_generate_vpn_endpoints")]
            internal static extern global::System.IntPtr XcClientGenerateVpnEndpoints(global::System.IntPtr client, uint place_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_generate_distinct_vpn_endpoints")]
            internal static extern global::System.IntPtr XcClientGenerateDistinctVpnEndpoints(global::System.IntPtr client, uint place_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_in_app_message_list")]
            internal static extern global::System.IntPtr XcClientCopyInAppMessageList(global::System.IntPtr client);

            /// <summary>
            /// group_id is passed unchanged, as it is in the recent-places and reset entries that
            /// follow.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_favourites_list")]
            internal static extern global::System.IntPtr XcClientCopyFavouritesList(global::System.IntPtr client, uint group_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_recent_places_list")]
            internal static extern global::System.IntPtr XcClientCopyRecentPlacesList(global::System.IntPtr client, uint group_id);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_reset_user_settings")]
            internal static extern void XcClientResetUserSettings(global::System.IntPtr client, uint group_id);

            /// <summary>
            /// Takes six arguments in a fixed order: client, list, root, a signed count, context
            /// and callback. The count is a 32-bit int, and nothing on the managed side checks its
            /// range before it reaches native code.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_iterate_places")]
            internal static extern void XcClientIteratePlaces(global::System.IntPtr client, global::System.IntPtr place_list,
                global::System.IntPtr vpn_root, int max_place_count, global::System.IntPtr context, global::System.IntPtr cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_fetch_conn_status")]
            internal static extern void XcClientFetchConnStatus(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_last_known_non_vpn_conn_status")]
            internal static extern global::System.IntPtr XcClientCopyLastKnownNonVpnConnStatus(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_check_if_token_belongs_to_different_account")]
            internal static extern void XcClientCheckIfTokenBelongsToDifferentAccount(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string token,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_vpn_session")]
            internal static extern global::System.IntPtr XcClientCreateVpnSession(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_submit_support_ticket")]
            internal static extern void XcClientSubmitSupportTicket(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string user_message,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string error_details,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_cancel_support_ticket")]
            internal static extern void XcClientCancelSupportTicket(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_send_soldavel_events")]
            internal static extern void XcClientSendSoldavelEvents(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string events,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_soldavel_info_json")]
            internal static extern sbyte* XcClientCopySoldavelInfoJson(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_info")]
            internal static extern global::System.IntPtr XcClientCopyInfo(global::System.IntPtr client);

            /// <summary>
            /// continent is an address taken from an XcContinent wrapper by the public method.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_generate_speed_test_endpoints_for_continent")]
            internal static extern global::System.IntPtr XcClientGenerateSpeedTestEndpointsForContinent(global::System.IntPtr client,
                global::System.IntPtr continent);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_generate_speed_test_endpoints_for_all")]
            internal static extern global::System.IntPtr XcClientGenerateSpeedTestEndpointsForAll(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_generate_speed_test_endpoints_for_recommended")]
            internal static extern global::System.IntPtr XcClientGenerateSpeedTestEndpointsForRecommended(global::System.IntPtr client);

            /// <summary>
            /// buf is marshaled to UTF-8 while len travels separately as an int, so nothing here
            /// ties the count to the bytes actually produced.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_submit_speed_test_result")]
            internal static extern void XcClientSubmitSpeedTestResult(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string buf, int len, global::System.IntPtr context,
                global::System.IntPtr cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_update_in_app_purchase_receipt")]
            internal static extern void XcClientUpdateInAppPurchaseReceipt(global::System.IntPtr client, byte* receipt, ulong size,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_in_app_purchase_request")]
            internal static extern global::System.IntPtr XcClientCreateInAppPurchaseRequest(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string email, byte* receipt, ulong size);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_in_app_purchase")]
            internal static extern void XcClientInAppPurchase(global::System.IntPtr client, global::System.IntPtr request,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_auto_update")]
            internal static extern global::System.IntPtr XcClientCopyAutoUpdate(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_request_auto_update")]
            internal static extern void XcClientRequestAutoUpdate(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr cb);

            /// <summary>
            /// request is typed as a bare IntPtr, but the public wrapper fills it from an
            /// XcActivationRequestRef.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_request_google_iap_obfuscated_account_id")]
            internal static extern void XcClientRequestGoogleIapObfuscatedAccountId(global::System.IntPtr client,
                global::System.IntPtr request, global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_update_google_iap_purchase_token")]
            internal static extern void XcClientUpdateGoogleIapPurchaseToken(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string purchase_token,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string sku,
                global::System.IntPtr context, global::System.IntPtr done_cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_copy_soldavel_mgr")]
            internal static extern global::System.IntPtr XcClientCopySoldavelMgr(global::System.IntPtr client);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_http_get_request")]
            internal static extern void XcClientHttpGetRequest(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string url,
                global::System.IntPtr context, global::System.IntPtr callback);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_create_web_sign_in_request")]
            internal static extern global::System.IntPtr XcClientCreateWebSignInRequest(global::System.IntPtr client,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string email);

            /// <summary>
            /// Here context comes before the request and the callback comes last. This order
            /// differs from most entries above, where data arguments precede context, so editing
            /// these signatures means checking the order against the native export.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_send_web_sign_in_request")]
            internal static extern void XcClientSendWebSignInRequest(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr req, global::System.IntPtr cb);

            /// <summary>
            /// Follows the same context-first order as the web sign-in send entry above; token is
            /// the address of an XcWebSignInToken.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_sign_in_with_web_token")]
            internal static extern void XcClientSignInWithWebToken(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr token, global::System.IntPtr cb);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_request_mfa_code")]
            internal static extern void XcClientRequestMfaCode(global::System.IntPtr client, global::System.IntPtr context,
                global::System.IntPtr cb);

            /// <summary>
            /// The code string sits between context and the callback, unlike the email or token
            /// entries, where strings come before context.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("libfenvelix.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="xc_client_validate_mfa_code")]
            internal static extern void XcClientValidateMfaCode(global::System.IntPtr client, global::System.IntPtr context,
                [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string code, global::System.IntPtr cb);
        }

        /// <summary>
        /// Converts both wrapper arguments to their native addresses and turns the returned address
        /// back into an XcClient, or null if native returns zero.
        /// </summary>
        public static global::XcImpl.XcClient XcClientNew(global::XcImpl.XcClientCallbacks callbacks, global::XcImpl.XcClientOptions options, bool test_mode)
        {
            // A null wrapper becomes IntPtr.Zero rather than raising an exception, and the call
            // still goes out; how a zero callbacks or options address is handled is left to native
            // code.
            var __callbacks = callbacks is null ? global::System.IntPtr.Zero : callbacks.__Instance;
            var __options = options is null ? global::System.IntPtr.Zero : options.__Instance;
            var __ret = __Internal.XcClientNew(__callbacks, __options, test_mode);
            // A zero result means native produced no client, so callers must check for null before
            // passing the result to any other method here.
            if (__ret == global::System.IntPtr.Zero)
                return null;
            // Reuses a wrapper already registered for this address. For example, if native returns
            // an address that the map already holds as a key, the stored XcClient comes back and
            // no new object is made, so two lookups of one native object yield one managed
            // instance.
            if (global::XcImpl.XcClient.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcClient.NativeToManagedMap[__ret];
            // When the address is not in the map, a fresh wrapper is built around it. This method
            // itself does not add the new wrapper to NativeToManagedMap.
            return global::XcImpl.XcClient.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Passes the native address to xc_client_delete and nothing more. The managed XcClient
        /// object is not removed from NativeToManagedMap and is not otherwise changed by this
        /// method.
        /// </summary>
        public static void XcClientDelete(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientDelete(__client);
        }

        public static void XcClientRun(global::XcImpl.XcClient client)
        {
            // As in every method in this class, a null client turns into IntPtr.Zero and the
            // native call is still made, so a missing client is not caught on the managed side.
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientRun(__client);
        }

        public static void XcClientStop(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // Stop sends the same client address that Run received; the two share no managed
            // state, so any coordination between them happens in native code.
            __Internal.XcClientStop(__client);
        }

        /// <summary>
        /// Returns the native one-byte result as a bool, with no retry or caching in between.
        /// </summary>
        public static bool XcClientMaybeRefresh(global::XcImpl.XcClient client, XcRefreshType refresh_type)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            return __Internal.XcClientMaybeRefresh(__client, refresh_type);
        }

        public static bool XcClientIsHacked(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // Returns the marshaled one-byte result as it stands; any nonzero byte reads as true.
            return __Internal.XcClientIsHacked(__client);
        }

        public static void XcClientNetworkChanged(global::XcImpl.XcClient client, XcNetworkType network_type, string identifier)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // identifier is forwarded as is. A null string reaches native code as a null pointer,
            // and an empty string as a pointer to a lone terminating zero.
            __Internal.XcClientNetworkChanged(__client, network_type, identifier);
        }

        public static XcImpl.XcVpnProtocolT XcClientGetSelectedVpnProtocol(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // The return value is passed back without checks; any value native code returns
            // reaches the caller.
            return __Internal.XcClientGetSelectedVpnProtocol(__client);
        }

        public static void XcClientSetSelectedVpnProtocol(global::XcImpl.XcClient client, XcImpl.XcVpnProtocolT protocol)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // protocol is forwarded as given, with no check that it is a value the native side
            // accepts.
            __Internal.XcClientSetSelectedVpnProtocol(__client, protocol);
        }

        public static global::XcImpl.XcActivationState XcClientGetActivationState(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            return __Internal.XcClientGetActivationState(__client);
        }

        /// <summary>
        /// Hands the raw pointer from native code straight back. Nothing here decodes it to a
        /// string or releases it, so any such handling is left to the caller.
        /// </summary>
        public static sbyte* XcClientCopyDiagnostics(global::XcImpl.XcClient client, bool redacted)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            return __Internal.XcClientCopyDiagnostics(__client, redacted);
        }

        /// <summary>
        /// Builds an activation request from a user and a pass, each marshaled to a temporary UTF-8
        /// buffer. The resulting XcActivationRequestRef is the type that XcClientActivate takes,
        /// and a zero result comes back as null.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestUserPass(global::XcImpl.XcClient client, string user, string pass)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestUserPass(__client, user, pass);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            // Request wrappers share one map, so an address that native code returns again maps to
            // the wrapper already stored for it.
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Same create-and-wrap sequence as the user and pass version, driven by a single code
        /// string.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestCode(global::XcImpl.XcClient client, string code)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestCode(__client, code);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Builds an activation request from token; a null token is marshaled as a null pointer
        /// rather than rejected here.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestMagicLink(global::XcImpl.XcClient client, string token)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestMagicLink(__client, token);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Mirrors the magic-link method but calls the magic-installer export; both return
        /// XcActivationRequestRef through the same map.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestMagicInstaller(global::XcImpl.XcClient client, string token)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestMagicInstaller(__client, token);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// The caller supplies the receipt as a pointer and a byte count. For example, with fixed
        /// (byte* p = data) over a 512-byte array, the caller passes p and size 512, and the fixed
        /// block must enclose this call so the array cannot move while native code reads it.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestReceipt(global::XcImpl.XcClient client, byte* bytes, ulong size)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // bytes and size reach native code unchanged; nothing on the managed side checks size
            // against the real buffer length.
            var __ret = __Internal.XcClientCreateActivationRequestReceipt(__client, bytes, size);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Wraps the result of the free-trial export for the given email in an
        /// XcActivationRequestRef, or returns null on a zero address.
        /// </summary>
        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestFreeTrial(global::XcImpl.XcClient client, string email)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestFreeTrial(__client, email);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        public static global::XcImpl.XcActivationRequestRef XcClientCreateActivationRequestGoogleIap(global::XcImpl.XcClient client, string email)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateActivationRequestGoogleIap(__client, email);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcActivationRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcActivationRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcActivationRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Forwards the email along with a context value and a completion delegate; the native side
        /// decides when, or whether, done_cb is invoked.
        /// </summary>
        public static void XcClientSetEmailAddress(global::XcImpl.XcClient client, string email, global::System.IntPtr context, global::XcImpl.XcClientSetEmailAddressDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // GetFunctionPointerForDelegate does not keep done_cb alive. If the delegate is
            // collected before native code calls the pointer, that call goes to released memory,
            // so the caller must keep a reference until the callback has run. This rule applies to
            // every delegate converted below.
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSetEmailAddress(__client, email, context, __done_cb);
        }

        /// <summary>
        /// Takes only a context and a callback; nothing besides the client address identifies the
        /// request on the managed side.
        /// </summary>
        public static void XcClientSendSetupDevicesEmail(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcClientSendSetupDevicesEmailDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSendSetupDevicesEmail(__client, context, __done_cb);
        }

        /// <summary>
        /// Same shape as the setup-devices email method, calling a different export.
        /// </summary>
        public static void XcClientSendSetPasswordEmail(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcClientSendSetPasswordEmailDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSendSetPasswordEmail(__client, context, __done_cb);
        }

        /// <summary>
        /// Unwraps both the client and an activation request, typically one built by an
        /// XcClientCreateActivationRequest method, and forwards the pair. There is no return value,
        /// so the outcome has to reach the caller some other way than through this method.
        /// </summary>
        public static void XcClientActivate(global::XcImpl.XcClient client, global::XcImpl.XcActivationRequestRef request)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            // A null request becomes IntPtr.Zero and is still sent to native code.
            var __request = request is null ? global::System.IntPtr.Zero : request.__Instance;
            __Internal.XcClientActivate(__client, __request);
        }

        /// <summary>
        /// Takes only the client address; which pending activation this affects is tracked in
        /// native code, not here.
        /// </summary>
        public static void XcClientCancelActivation(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientCancelActivation(__client);
        }

        /// <summary>
        /// Takes only the client address; no managed wrapper or map entry is touched.
        /// </summary>
        public static void XcClientSignOut(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientSignOut(__client);
        }

        /// <summary>
        /// Creates the XcTrackingEventRefT that XcClientSendTrackingEvent expects; a zero result
        /// gives null, which that method would forward as IntPtr.Zero.
        /// </summary>
        public static global::XcImpl.XcTrackingEventRefT XcClientCreateTrackingEvent(global::XcImpl.XcClient client, string event_name)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateTrackingEvent(__client, event_name);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcTrackingEventRefT.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcTrackingEventRefT.NativeToManagedMap[__ret];
            return global::XcImpl.XcTrackingEventRefT.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Unwraps three inputs: the client, the event wrapper and the completion delegate. context
        /// is passed alongside them unchanged.
        /// </summary>
        public static void XcClientSendTrackingEvent(global::XcImpl.XcClient client, global::XcImpl.XcTrackingEventRefT tracking_event, global::System.IntPtr context, global::XcImpl.XcClientSendTrackingEventDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __tracking_event = tracking_event is null ? global::System.IntPtr.Zero : tracking_event.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSendTrackingEvent(__client, __tracking_event, context, __done_cb);
        }

        /// <summary>
        /// Wraps the root returned by the copy_vpn_root export. XcClientCopyVpnRootFull shares
        /// XcVpnRoot.NativeToManagedMap with this method, so if both exports return the same
        /// address, they yield the same managed object.
        /// </summary>
        public static global::XcImpl.XcVpnRoot XcClientCopyVpnRoot(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyVpnRoot(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcVpnRoot.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcVpnRoot.NativeToManagedMap[__ret];
            return global::XcImpl.XcVpnRoot.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Differs from XcClientCopyVpnRoot only in which export it calls; the null check and map
        /// reuse are identical.
        /// </summary>
        public static global::XcImpl.XcVpnRoot XcClientCopyVpnRootFull(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyVpnRootFull(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcVpnRoot.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcVpnRoot.NativeToManagedMap[__ret];
            return global::XcImpl.XcVpnRoot.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Returns an XcLocation wrapper, or null when native code returns zero.
        /// </summary>
        public static global::XcImpl.XcLocation XcClientCopySmartLocation(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopySmartLocation(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcLocation.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcLocation.NativeToManagedMap[__ret];
            return global::XcImpl.XcLocation.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Returns what native code already holds, synchronously. To obtain credentials through a
        /// callback instead, XcClientFetchCredentials below is used.
        /// </summary>
        public static global::XcImpl.XcCredentials XcClientCopyCredentials(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyCredentials(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcCredentials.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcCredentials.NativeToManagedMap[__ret];
            return global::XcImpl.XcCredentials.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Asynchronous counterpart to XcClientCopyCredentials: nothing is returned here, and
        /// results come only through callback, which the caller must keep referenced until it has
        /// run.
        /// </summary>
        public static void XcClientFetchCredentials(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcClientFetchCredentialsCb callback)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __callback = callback is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
            __Internal.XcClientFetchCredentials(__client, context, __callback);
        }

        /// <summary>
        /// Same null check and map reuse as the other copy methods, applied to XcSubscription.
        /// </summary>
        public static global::XcImpl.XcSubscription XcClientCopySubscription(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopySubscription(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcSubscription.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcSubscription.NativeToManagedMap[__ret];
            return global::XcImpl.XcSubscription.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Wraps the copy_latest_app result in an XcLatestApp through the usual null check and map
        /// reuse.
        /// </summary>
        public static global::XcImpl.XcLatestApp XcClientCopyLatestApp(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyLatestApp(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcLatestApp.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcLatestApp.NativeToManagedMap[__ret];
            return global::XcImpl.XcLatestApp.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// place_id is forwarded unchanged; the endpoint list comes back as an XcVpnEndpointList,
        /// or null when native code returns zero.
        /// </summary>
        public static global::XcImpl.XcVpnEndpointList XcClientGenerateVpnEndpoints(global::XcImpl.XcClient client, uint place_id)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientGenerateVpnEndpoints(__client, place_id);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcVpnEndpointList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcVpnEndpointList.NativeToManagedMap[__ret];
            return global::XcImpl.XcVpnEndpointList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Returns the same wrapper type as XcClientGenerateVpnEndpoints, through the same map, but
        /// calls the distinct-endpoints export.
        /// </summary>
        public static global::XcImpl.XcVpnEndpointList XcClientGenerateDistinctVpnEndpoints(global::XcImpl.XcClient client, uint place_id)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientGenerateDistinctVpnEndpoints(__client, place_id);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcVpnEndpointList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcVpnEndpointList.NativeToManagedMap[__ret];
            return global::XcImpl.XcVpnEndpointList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Wraps the message list in an XcInAppMessageList, or returns null when native code yields
        /// zero.
        /// </summary>
        public static global::XcImpl.XcInAppMessageList XcClientCopyInAppMessageList(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyInAppMessageList(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcInAppMessageList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcInAppMessageList.NativeToManagedMap[__ret];
            return global::XcImpl.XcInAppMessageList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Returns an XcPlaceListRef for group_id, which XcClientIteratePlaces can then take as its
        /// place_list argument.
        /// </summary>
        public static global::XcImpl.XcPlaceListRef XcClientCopyFavouritesList(global::XcImpl.XcClient client, uint group_id)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyFavouritesList(__client, group_id);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcPlaceListRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcPlaceListRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcPlaceListRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Same group-scoped lookup as the favourites method, with the result shared through the
        /// XcPlaceListRef map.
        /// </summary>
        public static global::XcImpl.XcPlaceListRef XcClientCopyRecentPlacesList(global::XcImpl.XcClient client, uint group_id)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyRecentPlacesList(__client, group_id);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcPlaceListRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcPlaceListRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcPlaceListRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Forwards group_id with no range check and returns nothing.
        /// </summary>
        public static void XcClientResetUserSettings(global::XcImpl.XcClient client, uint group_id)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientResetUserSettings(__client, group_id);
        }

        /// <summary>
        /// Walks places by handing native code a list (from the favourites or recent-places
        /// methods), a root (from the VPN root copy methods), a cap on the count, a context and a
        /// callback.
        /// </summary>
        public static void XcClientIteratePlaces(global::XcImpl.XcClient client, global::XcImpl.XcPlaceListRef place_list, global::XcImpl.XcVpnRoot vpn_root, int max_place_count, global::System.IntPtr context, global::XcImpl.XcClientIteratePlacesCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __place_list = place_list is null ? global::System.IntPtr.Zero : place_list.__Instance;
            var __vpn_root = vpn_root is null ? global::System.IntPtr.Zero : vpn_root.__Instance;
            // Unlike every other callback in this class, cb is not a delegate passed through
            // GetFunctionPointerForDelegate; it is a wrapper object whose __Instance address is
            // sent as is.
            var __cb = cb is null ? global::System.IntPtr.Zero : cb.__Instance;
            // max_place_count goes through without any check, so zero or negative values reach
            // native code unchanged.
            __Internal.XcClientIteratePlaces(__client, __place_list, __vpn_root, max_place_count, context, __cb);
        }

        /// <summary>
        /// Asynchronous fetch whose result comes only through done_cb;
        /// XcClientCopyLastKnownNonVpnConnStatus below returns a stored status synchronously
        /// instead.
        /// </summary>
        public static void XcClientFetchConnStatus(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcConnStatusDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientFetchConnStatus(__client, context, __done_cb);
        }

        /// <summary>
        /// Returns an XcConnStatus wrapper, or null when native code has none to return.
        /// </summary>
        public static global::XcImpl.XcConnStatus XcClientCopyLastKnownNonVpnConnStatus(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyLastKnownNonVpnConnStatus(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcConnStatus.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcConnStatus.NativeToManagedMap[__ret];
            return global::XcImpl.XcConnStatus.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// token is marshaled as UTF-8 and the answer comes back only through done_cb, which the
        /// caller must keep referenced until it has run.
        /// </summary>
        public static void XcClientCheckIfTokenBelongsToDifferentAccount(global::XcImpl.XcClient client, string token, global::System.IntPtr context, global::XcImpl.XcTokenAccountCheckCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientCheckIfTokenBelongsToDifferentAccount(__client, token, context, __done_cb);
        }

        /// <summary>
        /// Returns an XcVpnSession wrapper built from or looked up by the native address, or null
        /// on zero.
        /// </summary>
        public static global::XcImpl.XcVpnSession XcClientCreateVpnSession(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateVpnSession(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcVpnSession.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcVpnSession.NativeToManagedMap[__ret];
            return global::XcImpl.XcVpnSession.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Both strings are marshaled separately to UTF-8; either may be null and is then sent as a
        /// null pointer.
        /// </summary>
        public static void XcClientSubmitSupportTicket(global::XcImpl.XcClient client, string user_message, string error_details, global::System.IntPtr context, global::XcImpl.XcClientSupportTicketDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSubmitSupportTicket(__client, user_message, error_details, context, __done_cb);
        }

        /// <summary>
        /// Takes only the client address; nothing identifies which ticket is meant beyond what
        /// native code tracks.
        /// </summary>
        public static void XcClientCancelSupportTicket(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            __Internal.XcClientCancelSupportTicket(__client);
        }

        /// <summary>
        /// events is sent as one UTF-8 string; its contents are not inspected or built here.
        /// </summary>
        public static void XcClientSendSoldavelEvents(global::XcImpl.XcClient client, string events, global::System.IntPtr context, global::XcImpl.XcClientSendSoldavelEventsDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientSendSoldavelEvents(__client, events, context, __done_cb);
        }

        /// <summary>
        /// Passes the raw sbyte* back with no conversion, just like XcClientCopyDiagnostics; any
        /// decoding or release is left to the caller.
        /// </summary>
        public static sbyte* XcClientCopySoldavelInfoJson(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            return __Internal.XcClientCopySoldavelInfoJson(__client);
        }

        /// <summary>
        /// Wraps the returned address in an XcClientInfo, reusing an existing wrapper when the map
        /// has one.
        /// </summary>
        public static global::XcImpl.XcClientInfo XcClientCopyInfo(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyInfo(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcClientInfo.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcClientInfo.NativeToManagedMap[__ret];
            return global::XcImpl.XcClientInfo.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// The continent wrapper is unwrapped like the client, so a null continent is sent as
        /// IntPtr.Zero.
        /// </summary>
        public static global::XcImpl.XcSpeedTestEndpointList XcClientGenerateSpeedTestEndpointsForContinent(global::XcImpl.XcClient client, global::XcImpl.XcContinent continent)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __continent = continent is null ? global::System.IntPtr.Zero : continent.__Instance;
            var __ret = __Internal.XcClientGenerateSpeedTestEndpointsForContinent(__client, __continent);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap[__ret];
            return global::XcImpl.XcSpeedTestEndpointList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Takes no selector beyond the client and returns the same XcSpeedTestEndpointList type as
        /// the continent variant.
        /// </summary>
        public static global::XcImpl.XcSpeedTestEndpointList XcClientGenerateSpeedTestEndpointsForAll(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientGenerateSpeedTestEndpointsForAll(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap[__ret];
            return global::XcImpl.XcSpeedTestEndpointList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Third speed-test variant; the null check and map reuse match the two above.
        /// </summary>
        public static global::XcImpl.XcSpeedTestEndpointList XcClientGenerateSpeedTestEndpointsForRecommended(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientGenerateSpeedTestEndpointsForRecommended(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcSpeedTestEndpointList.NativeToManagedMap[__ret];
            return global::XcImpl.XcSpeedTestEndpointList.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// len is forwarded as given rather than derived from buf, while buf is re-encoded as
        /// UTF-8. The two can disagree for non-ASCII text: "é" has a string Length of 1 but takes 2
        /// UTF-8 bytes, so the caller must compute len with the byte count the native side expects.
        /// </summary>
        public static void XcClientSubmitSpeedTestResult(global::XcImpl.XcClient client, string buf, int len, global::System.IntPtr context, global::XcImpl.XcClientSubmitSpeedTestCbT cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientSubmitSpeedTestResult(__client, buf, len, context, __cb);
        }

        /// <summary>
        /// receipt and size pass straight through as with the receipt activation request, so the
        /// buffer must stay fixed while the call runs. The completion result comes only through
        /// done_cb.
        /// </summary>
        public static void XcClientUpdateInAppPurchaseReceipt(global::XcImpl.XcClient client, byte* receipt, ulong size, global::System.IntPtr context, global::XcImpl.XcUpdateInAppPurchaseReceiptCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientUpdateInAppPurchaseReceipt(__client, receipt, size, context, __done_cb);
        }

        /// <summary>
        /// Combines an email with receipt bytes into an XcInAppPurchaseRequestRef, which
        /// XcClientInAppPurchase then takes as its request argument.
        /// </summary>
        public static global::XcImpl.XcInAppPurchaseRequestRef XcClientCreateInAppPurchaseRequest(global::XcImpl.XcClient client, string email, byte* receipt, ulong size)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateInAppPurchaseRequest(__client, email, receipt, size);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcInAppPurchaseRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcInAppPurchaseRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcInAppPurchaseRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Unwraps the purchase request, converts done_cb and forwards both with context; a null
        /// request becomes IntPtr.Zero.
        /// </summary>
        public static void XcClientInAppPurchase(global::XcImpl.XcClient client, global::XcImpl.XcInAppPurchaseRequestRef request, global::System.IntPtr context, global::XcImpl.XcInAppPurchaseRequestDoneCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __request = request is null ? global::System.IntPtr.Zero : request.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientInAppPurchase(__client, __request, context, __done_cb);
        }

        /// <summary>
        /// Returns an XcAutoUpdateT wrapper or null; XcClientRequestAutoUpdate below is the
        /// callback-based companion.
        /// </summary>
        public static global::XcImpl.XcAutoUpdateT XcClientCopyAutoUpdate(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopyAutoUpdate(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcAutoUpdateT.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcAutoUpdateT.NativeToManagedMap[__ret];
            return global::XcImpl.XcAutoUpdateT.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Nothing comes back directly; the outcome arrives only through cb, which must stay
        /// referenced until it is called.
        /// </summary>
        public static void XcClientRequestAutoUpdate(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcAutoUpdateRequestDoneCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientRequestAutoUpdate(__client, context, __cb);
        }

        /// <summary>
        /// request is an XcActivationRequestRef, such as the one from
        /// XcClientCreateActivationRequestGoogleIap, unwrapped to its address before the call.
        /// </summary>
        public static void XcClientRequestGoogleIapObfuscatedAccountId(global::XcImpl.XcClient client, global::XcImpl.XcActivationRequestRef request, global::System.IntPtr context, global::XcImpl.XcClientRequestGoogleIapObfuscatedAccountIdCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __request = request is null ? global::System.IntPtr.Zero : request.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientRequestGoogleIapObfuscatedAccountId(__client, __request, context, __done_cb);
        }

        /// <summary>
        /// purchase_token and sku each get their own UTF-8 buffer; the result comes only through
        /// done_cb.
        /// </summary>
        public static void XcClientUpdateGoogleIapPurchaseToken(global::XcImpl.XcClient client, string purchase_token, string sku, global::System.IntPtr context, global::XcImpl.XcClientUpdateGoogleIapPurchaseTokenCb done_cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __done_cb = done_cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(done_cb);
            __Internal.XcClientUpdateGoogleIapPurchaseToken(__client, purchase_token, sku, context, __done_cb);
        }

        /// <summary>
        /// Wraps the returned manager address in an XcSoldavelMgrT, or returns null on zero.
        /// </summary>
        public static global::XcImpl.XcSoldavelMgrT XcClientCopySoldavelMgr(global::XcImpl.XcClient client)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCopySoldavelMgr(__client);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcSoldavelMgrT.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcSoldavelMgrT.NativeToManagedMap[__ret];
            return global::XcImpl.XcSoldavelMgrT.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// url is marshaled to UTF-8 exactly as given; no validation or escaping happens on the
        /// managed side.
        /// </summary>
        public static void XcClientHttpGetRequest(global::XcImpl.XcClient client, string url, global::System.IntPtr context, global::XcImpl.XcGetRequestCb callback)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __callback = callback is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
            __Internal.XcClientHttpGetRequest(__client, url, context, __callback);
        }

        /// <summary>
        /// Produces the XcWebSignInRequestRef that XcClientSendWebSignInRequest takes as req.
        /// </summary>
        public static global::XcImpl.XcWebSignInRequestRef XcClientCreateWebSignInRequest(global::XcImpl.XcClient client, string email)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __ret = __Internal.XcClientCreateWebSignInRequest(__client, email);
            if (__ret == global::System.IntPtr.Zero)
                return null;
            if (global::XcImpl.XcWebSignInRequestRef.NativeToManagedMap.ContainsKey(__ret))
                return global::XcImpl.XcWebSignInRequestRef.NativeToManagedMap[__ret];
            return global::XcImpl.XcWebSignInRequestRef.__CreateInstance(__ret, false);
        }

        /// <summary>
        /// Note the argument order: context comes before req, matching the native declaration
        /// rather than the usual data-then-context pattern of this class.
        /// </summary>
        public static void XcClientSendWebSignInRequest(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcWebSignInRequestRef req, global::XcImpl.XcClientSendWebSignInRequestCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __req = req is null ? global::System.IntPtr.Zero : req.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientSendWebSignInRequest(__client, context, __req, __cb);
        }

        /// <summary>
        /// token is an XcWebSignInToken wrapper unwrapped to its address; a null token becomes
        /// IntPtr.Zero and is still sent.
        /// </summary>
        public static void XcClientSignInWithWebToken(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcWebSignInToken token, global::XcImpl.XcClientSignInWithWebTokenCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __token = token is null ? global::System.IntPtr.Zero : token.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientSignInWithWebToken(__client, context, __token, __cb);
        }

        /// <summary>
        /// Sends only the client, context and callback; the requested code reaches the caller only
        /// through cb.
        /// </summary>
        public static void XcClientRequestMfaCode(global::XcImpl.XcClient client, global::System.IntPtr context, global::XcImpl.XcClientRequestMfaCodeCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientRequestMfaCode(__client, context, __cb);
        }

        /// <summary>
        /// code is marshaled to UTF-8 after context, in the order the native declaration uses, and
        /// the validation result comes only through cb.
        /// </summary>
        public static void XcClientValidateMfaCode(global::XcImpl.XcClient client, global::System.IntPtr context, string code, global::XcImpl.XcClientValidateMfaCodeCb cb)
        {
            var __client = client is null ? global::System.IntPtr.Zero : client.__Instance;
            var __cb = cb is null ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(cb);
            __Internal.XcClientValidateMfaCode(__client, context, code, __cb);
        }
    }
}
