// Function pointer types of the native client library's C header, as CppSharp generates them.
using System.Runtime.InteropServices;
using System.Security;

namespace XcImpl
{
    /// <summary>
    /// Each delegate uses Cdecl to match the C header. Native code calls it through a function
    /// pointer, which the garbage collector does not track, so the delegate instance must stay
    /// reachable for as long as native code may still call it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcAutoUpdateRequestDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, global::System.IntPtr auto_update);

    /// <summary>
    /// The reason argument carries one of the XcClientReason values, with 0 meaning success.
    /// Credentials arrive as a raw IntPtr, and the IntPtr-based ImplShim constructors can wrap that
    /// pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientFetchCredentialsCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, global::System.IntPtr credentials);

    /// <summary>
    /// With LPUTF8Str, the runtime builds a managed string from the UTF-8 char* for the length of
    /// the call, and a null pointer arrives as null.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientRequestGoogleIapObfuscatedAccountIdCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, [MarshalAs(UnmanagedType.LPUTF8Str)] string obfuscated_account_id);

    /// <summary>
    /// This callback and several that follow pass only the context and an XcClientReason, so the
    /// outcome code is all the caller receives.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientRequestMfaCodeCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSendSetPasswordEmailDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSendSetupDevicesEmailDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSendSoldavelEventsDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSendTrackingEventDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSendWebSignInRequestCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, global::System.IntPtr token);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSetEmailAddressDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    /// <summary>
    /// The activation_request pointer is the kind of IntPtr that ActivationRequest.NewFromConstImpl
    /// accepts and wraps.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSignInWithWebTokenCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, global::System.IntPtr activation_request);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSubmitSpeedTestCbT(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientSupportTicketDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, [MarshalAs(UnmanagedType.LPUTF8Str)] string ticket_id);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientUpdateGoogleIapPurchaseTokenCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcClientValidateMfaCodeCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcConnStatusDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, global::System.IntPtr conn_status);

    /// <summary>
    /// Alongside the reason, the callback delivers an int status and a UTF-8 body string.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcGetRequestCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, int status, [MarshalAs(UnmanagedType.LPUTF8Str)] string body);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcInAppPurchaseRequestDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcSoldavelSendSoldavelEventsDoneCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    /// <summary>
    /// With UnmanagedType.I1, the C bool is marshaled as a single byte and any nonzero byte reads
    /// as true. The default bool marshaling would instead read a 4-byte value.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcTokenAccountCheckCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, [MarshalAs(UnmanagedType.I1)] bool belongs_to_different_account);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcUpdateInAppPurchaseReceiptCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    /// <summary>
    /// The allowed flag arrives as a one-byte bool, in the same way as belongs_to_different_account
    /// above.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcVpnSessionConnectPermissionCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason, [MarshalAs(UnmanagedType.I1)] bool allowed);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcVpnSessionDisconnectCb(global::System.IntPtr context, global::XcImpl.XcClientReason reason);

    /// <summary>
    /// StartAccdTestWithDetailsAsync uses this callback. It passes IntPtr.Zero as the context and
    /// ignores it in the lambda, casts result to AccdResult, and completes its task with that value
    /// or with any exception the cast raises.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcSoldavelAccdResultCb(global::System.IntPtr context, global::XcImpl.XcSoldavelAccdResultT result);

    /// <summary>
    /// This callback carries no reason. The experiments argument is a raw array of C strings with
    /// count entries, and the runtime does not marshal it, so the receiver must walk the entries
    /// and convert each one itself.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void XcSubscriptionGetExperimentsCb(global::System.IntPtr context, sbyte** experiments, ulong count);
}

namespace XcImpl.Delegates
{
    /// <summary>
    /// The names here spell out the signature. Action_ marks a void return and Func_bool_ marks a
    /// bool return, followed by the parameter types in order. For example,
    /// Action_IntPtr_XcImpl_xc_log_level_string takes an IntPtr, an XcLogLevel and a string.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_IntPtr(global::System.IntPtr _0, global::System.IntPtr _1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_string(global::System.IntPtr _0, [MarshalAs(UnmanagedType.LPUTF8Str)] string _1);

    /// <summary>
    /// The second parameter is an XcUpdateT value, from XcUpdateNone (0) to XcUpdateAppAutoUpdate
    /// (10).
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_XcImpl_xc_update_t(global::System.IntPtr _0, global::XcImpl.XcUpdateT _1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_XcImpl_xc_log_level_string(global::System.IntPtr _0, global::XcImpl.XcLogLevel _1, [MarshalAs(UnmanagedType.LPUTF8Str)] string _2);

    /// <summary>
    /// The parameters are an XcActivationState followed by an XcClientReason.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason(global::System.IntPtr _0, global::XcImpl.XcActivationState _1, global::XcImpl.XcClientReason _2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe delegate void Action_IntPtr_string_XcImpl_xc_client_reason_string(global::System.IntPtr _0, [MarshalAs(UnmanagedType.LPUTF8Str)] string _1, global::XcImpl.XcClientReason _2, [MarshalAs(UnmanagedType.LPUTF8Str)] string _3);

    /// <summary>
    /// [return: MarshalAs(UnmanagedType.I1)] makes the managed bool go back to native code as a
    /// single byte, matching the bool parameters above.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public unsafe delegate bool Func_bool_IntPtr_int(global::System.IntPtr _0, int _1);

    /// <summary>
    /// This is the same as Func_bool_IntPtr_int with an added XcSocketType, whose only values are
    /// Undefined (0) and OutsideVPN (1).
    /// </summary>
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public unsafe delegate bool Func_bool_IntPtr_int_XcImpl_xc_socket_type(global::System.IntPtr _0, int _1, global::XcImpl.XcSocketType _2);
}
