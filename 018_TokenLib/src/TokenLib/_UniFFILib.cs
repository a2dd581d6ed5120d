/*
 * Declares the entry points of the native token_lib library and checks, before any of them can
 * run, that the loaded library matches what these declarations expect. Every entry uses the Cdecl
 * calling convention. Objects come back as safe handles, text and structured data travel as
 * RustBuffer values, and most calls report failure through a RustCallStatus passed by reference
 * instead of through their return value. The declarations fall into groups: constructors and
 * destructors, Domains getters and setters, TokenApi operations, buffer management, a set of
 * future calls for each result type, and parameterless checksum queries. The static constructor
 * ties these together: it compares the contract version, then every checksum, and only then
 * registers the client callback converter.
 */
using System;
using System.Runtime.InteropServices;

namespace TokenLib {
/// <summary>
/// The class declares an explicit static constructor, so the runtime runs it before the first
/// access to any member, the extern methods included. No native operation can therefore reach the
/// library before the version and checksum checks pass. If that constructor throws, the type stays
/// unusable, and every later access raises TypeInitializationException wrapping the first failure.
/// </summary>
static class _UniFFILib {
    /// <summary>
    /// Releases a Configuration object. It takes the raw IntPtr rather than a
    /// ConfigurationSafeHandle, so the caller passes the underlying pointer itself. Each pointer
    /// must be freed exactly once and never passed to another entry point afterward. Any failure is
    /// reported in the status slot, like every other call that takes one.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_free_configuration(
        IntPtr ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Builds a Configuration from three RustBuffer arguments and an existing Domains object. While
    /// the call runs, the marshaller keeps the reference count of the domains safe handle raised,
    /// so that object cannot be released while native code reads it. The returned pointer is
    /// wrapped by the marshaller in a new ConfigurationSafeHandle instance.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ConfigurationSafeHandle uniffi_token_lib_fn_constructor_configuration_new(
        RustBuffer credentials, RustBuffer brand, RustBuffer environment, DomainsSafeHandle domains, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Constructor variant that takes no caller data, so only the status slot crosses the boundary.
    /// The object it returns comes entirely from the library.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ConfigurationSafeHandle uniffi_token_lib_fn_constructor_configuration_new_mock(
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Counterpart of uniffi_token_lib_fn_free_configuration for Domains objects. The same rules
    /// apply: pass the raw pointer, release it once, and do not use it again.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_free_domains(
        IntPtr ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Creates a Domains object from eight RustBuffer values in the order jwks, pcrs, cat, srs,
    /// dbs, dts, bts, sms. Arguments are matched by position across the native boundary, and all
    /// eight share one type. Two swapped arguments would therefore compile and load, yet silently
    /// store each value under the other domain.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern DomainsSafeHandle uniffi_token_lib_fn_constructor_domains_new(
        RustBuffer jwksApiDomain, RustBuffer pcrsApiDomain, RustBuffer catApiDomain, RustBuffer srsApiDomain, RustBuffer dbsApiDomain, RustBuffer dtsApiDomain, RustBuffer btsApiDomain, RustBuffer smsApiDomain, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Alternative Domains constructor that receives only environment and brand buffers. Every
    /// individual domain value is therefore produced on the native side rather than supplied by the
    /// caller.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern DomainsSafeHandle uniffi_token_lib_fn_constructor_domains_with_environment_and_brand(
        RustBuffer environment, RustBuffer brand, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Reads one domain value through the Domains handle. The result is a RustBuffer allocated by
    /// the library and owned by the caller, who must release it with ffi_token_lib_rustbuffer_free
    /// once its contents are read, or the memory stays allocated. The getters for cat, dbs, dts,
    /// jwks, pcrs, sms and srs have the same shape and the same ownership rule.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_bts_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_cat_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_dbs_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_dts_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_jwks_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_pcrs_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Replaces one domain value on an existing Domains object, changing it in place through its
    /// handle. Nothing is returned, so success or failure can be read only from the status slot
    /// after the call. The setters for cat, dbs, dts, jwks, pcrs, sms and srs follow the same
    /// pattern.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_bts_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_cat_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_dbs_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_dts_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_jwks_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_pcrs_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The entries run in alphabetical order of their native names, which is why the sms and srs
    /// setters appear before their getters. Declaration order has no effect on binding, since each
    /// entry is resolved by its own name.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_sms_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_domains_set_srs_api_domain(
        DomainsSafeHandle ptr, RustBuffer url, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_sms_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_domains_srs_api_domain(
        DomainsSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Destructor for TokenApi objects. As with the other free functions, it takes a raw pointer
    /// that must be released only once and never used afterward.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_free_tokenapi(
        IntPtr ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Creates a TokenApi from a client callback and a Configuration. The callback crosses as a
    /// ulong number, not as a delegate or pointer, so that number has to identify an object the
    /// managed side keeps registered for as long as the TokenApi can call it. Callbacks themselves
    /// reach managed code through the stub given to
    /// uniffi_token_lib_fn_init_callback_clientcallback. The configuration handle is held live by
    /// the marshaller only for the duration of this call.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern TokenApiSafeHandle uniffi_token_lib_fn_constructor_tokenapi_new(
        ulong clientCallback, ConfigurationSafeHandle configuration, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// TokenApi operation with two RustBuffer inputs and no result value. For this and every other
    /// void-returning operation here, the status slot is the only sign of failure, so the caller
    /// must inspect it before treating the operation as done.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_tokenapi_assign_new_dip(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, RustBuffer locationId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Takes the subscription id, then the old password buffer, then the new one. All three are
    /// RustBuffer values, so the compiler cannot catch old and new passed in swapped order.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_tokenapi_change_backup_password(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, RustBuffer oldBackupEncryptionPassword, RustBuffer newBackupEncryptionPassword, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Unlike most TokenApi operations, this one takes a tokenData buffer rather than a
    /// subscription id. It returns a new caller-owned RustBuffer that must be freed after reading.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_extract_xv_subscription_krn(
        TokenApiSafeHandle ptr, RustBuffer tokenData, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The flag crosses as sbyte rather than bool. Default P/Invoke marshalling turns a C# bool
    /// into a four-byte value, whereas this entry expects a single byte. The caller therefore
    /// converts the flag itself, 1 for true and 0 for false, before the call.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_fetch_connection_token(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, sbyte forceRefresh, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The subscription-scoped queries from here on take a subscriptionId buffer and return a
    /// caller-owned RustBuffer, which the caller reads and then frees with
    /// ffi_token_lib_rustbuffer_free. get_dip_health and get_protocol_configurations take an extra
    /// ip buffer after the id, in that order.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_available_dip_locations(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_backup_password(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The second buffer is ip. Both inputs are plain RustBuffer values, so their order is the only
    /// thing that tells them apart on the native side.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_dip_health(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, RustBuffer ip, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_dip_status(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_protocol_configurations(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, RustBuffer ip, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_subscription_details(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_get_subscription_entitlements(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_list_entitlement_names(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Needs nothing beyond the TokenApi handle, so the result depends only on state held by that
    /// object. The returned buffer is owned by the caller.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_list_subscriptions(
        TokenApiSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Same shape as list_subscriptions: handle in, caller-owned RustBuffer out, failures in the
    /// status slot.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_list_tokens(
        TokenApiSafeHandle ptr, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Returns nothing, so the status slot is the only way to learn whether the reset on the given
    /// subscription took effect.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_tokenapi_mock_subscription_reset(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Void operation on one subscription. A failed refresh shows up only in the status slot, not
    /// as an exception raised by the call itself.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_method_tokenapi_refresh_subscription_token(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Unlike refresh_subscription_token, this operation returns a RustBuffer, which the caller
    /// must read and then free.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_renew_dips(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Takes the subscription id followed by the backup password buffer and returns a caller-owned
    /// RustBuffer with the outcome.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_restore_dips(
        TokenApiSafeHandle ptr, RustBuffer subscriptionId, RustBuffer backupEncryptionPassword, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Searches by an entitlementName buffer rather than by subscription id, so it can be called
    /// without first choosing a subscription.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_method_tokenapi_search_entitlement(
        TokenApiSafeHandle ptr, RustBuffer entitlementName, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Registers the managed stub through which the library calls the client callback methods.
    /// Native code may keep the delegate long after this call returns, and the garbage collector
    /// does not see that reference. The managed side must therefore keep the delegate referenced
    /// for as long as the library can invoke it.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_token_lib_fn_init_callback_clientcallback(
        ForeignCallback callbackStub, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Standalone function not tied to any object handle. It takes the buffer passed as e and
    /// returns a new caller-owned RustBuffer holding the description.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_token_lib_fn_func_get_error_description(
        RustBuffer e, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Allocates a RustBuffer of the requested size in the library's own allocator. Memory that
    /// native code will later read or release therefore comes from the same side that frees it.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_token_lib_rustbuffer_alloc(
        int size, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Creates a new library-owned RustBuffer holding the bytes described by the ForeignBytes
    /// value. The result belongs to the caller, like any other RustBuffer handed back by the
    /// library.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_token_lib_rustbuffer_from_bytes(
        ForeignBytes bytes, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Releases a RustBuffer obtained from this library, including those returned by the getters
    /// and queries above. A buffer must be freed only once and not read afterward.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rustbuffer_free(
        RustBuffer buf, 
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Grows a RustBuffer by the given number of additional bytes and returns the result. The
    /// returned buffer may not be the one passed in, so the caller must continue with the returned
    /// value and discard the old copy.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_token_lib_rustbuffer_reserve(
        RustBuffer buf,  int additional,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Installs the single continuation callback the library invokes when a pending future can make
    /// progress. This entry takes no status slot. The poll functions below pass only a data
    /// pointer, not a function, so they depend on this callback having been set first.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_continuation_callback_set(
        IntPtr callback
    );
    /// <summary>
    /// First of a family repeated for each result type. poll asks the future behind the handle to
    /// make progress and passes the uniffiCallback value on for the continuation. complete yields
    /// the result and reports any error in the status slot. cancel stops a pending future, and free
    /// releases the handle. Only complete has a status slot, so the operation's failures surface
    /// there. free comes last, after complete or cancel, and the handle is invalid afterward.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_u8(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_u8(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_u8(
        IntPtr handle
    );
    /// <summary>
    /// Returns the result as a byte. The complete function must match the future's result type,
    /// since reading a future through the wrong suffix would interpret its value with the wrong
    /// size.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern byte ffi_token_lib_rust_future_complete_u8(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Same protocol for signed one-byte results. ffi_token_lib_rust_future_complete_i8 returns
    /// sbyte, so both the sign and the single-byte size carry through.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_i8(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_i8(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_i8(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte ffi_token_lib_rust_future_complete_i8(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for unsigned 16-bit results. Its complete function returns ushort, matching the
    /// native size, so the value crosses without widening or truncation.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_u16(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_u16(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_u16(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort ffi_token_lib_rust_future_complete_u16(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for signed 16-bit results, read back as short by its complete function.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_i16(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_i16(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_i16(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern short ffi_token_lib_rust_future_complete_i16(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for unsigned 32-bit results. The complete function returns uint; each family differs
    /// only in this return type and its suffix.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_u32(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_u32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_u32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint ffi_token_lib_rust_future_complete_u32(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for signed 32-bit results, whose complete function returns int.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_i32(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_i32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_i32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern int ffi_token_lib_rust_future_complete_i32(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for unsigned 64-bit results, read as ulong. That is also the type used for the
    /// clientCallback handle passed to the TokenApi constructor.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_u64(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_u64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_u64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ffi_token_lib_rust_future_complete_u64(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for signed 64-bit results, whose complete function returns long.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_i64(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_i64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_i64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern long ffi_token_lib_rust_future_complete_i64(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for 32-bit floating-point results, returned as float by its complete function.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_f32(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_f32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_f32(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern float ffi_token_lib_rust_future_complete_f32(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for 64-bit floating-point results, returned as double by its complete function.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_f64(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_f64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_f64(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern double ffi_token_lib_rust_future_complete_f64(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for operations whose result is an object pointer. Its complete function is declared
    /// to return SafeHandle rather than one of the concrete handle types used by the constructors.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_pointer(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_pointer(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_pointer(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern SafeHandle ffi_token_lib_rust_future_complete_pointer(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for results carried in a RustBuffer, such as text or structured data. Any buffer
    /// obtained from its complete function belongs to the caller and must be released with
    /// ffi_token_lib_rustbuffer_free.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_rust_buffer(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_rust_buffer(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_rust_buffer(
        IntPtr handle
    );
    /// <summary>
    /// Besides the buffer, the status slot reports whether the operation failed. A caller should
    /// only read the buffer's contents after confirming success.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_token_lib_rust_future_complete_rust_buffer(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Family for operations that produce no value. The future only signals when it is finished.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_poll_void(
        IntPtr handle,
        IntPtr uniffiCallback 
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_cancel_void(
        IntPtr handle
    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_free_void(
        IntPtr handle
    );
    /// <summary>
    /// Returns nothing, so the status slot is the whole outcome of the awaited operation.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_token_lib_rust_future_complete_void(
        IntPtr handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The checksum queries start here. Each takes no arguments and returns a 16-bit number that
    /// the library reports for one function, method or constructor. Within this file,
    /// uniffiCheckApiChecksums is their only caller, and it compares each number against a value
    /// written there.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_func_get_error_description(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_bts_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_cat_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_dbs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_dts_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_jwks_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_pcrs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_bts_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_cat_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_dbs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_dts_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_jwks_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_pcrs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_sms_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_set_srs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_sms_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_domains_srs_api_domain(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_assign_new_dip(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_change_backup_password(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_extract_xv_subscription_krn(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_fetch_connection_token(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_available_dip_locations(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_backup_password(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_dip_health(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_dip_status(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_protocol_configurations(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_subscription_details(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_get_subscription_entitlements(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_list_entitlement_names(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_list_subscriptions(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_list_tokens(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_mock_subscription_reset(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_refresh_subscription_token(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_renew_dips(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_restore_dips(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_tokenapi_search_entitlement(

    );
    /// <summary>
    /// These checksums cover the constructors rather than methods, so a changed Configuration,
    /// Domains or TokenApi constructor signature is caught at startup.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_constructor_configuration_new(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_constructor_configuration_new_mock(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_constructor_domains_new(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_constructor_domains_with_environment_and_brand(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_constructor_tokenapi_new(

    );
    /// <summary>
    /// These four checksums cover the client callback methods. Those methods have no extern entry
    /// of their own here, since the library reaches them through the stub registered with
    /// uniffi_token_lib_fn_init_callback_clientcallback.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_clientcallback_make_request(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_clientcallback_store_data(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_clientcallback_retrieve_data(

    );
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_token_lib_checksum_method_clientcallback_process_state(

    );
    /// <summary>
    /// Reports the contract version of the loaded library as a uint. uniffiCheckContractApiVersion
    /// reads it once, during static initialization.
    /// </summary>
    [DllImport("token_lib", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint ffi_token_lib_uniffi_contract_version(

    );

    // Static initialization
    static _UniFFILib() { 
        // The version check comes first. If the library follows a different contract, the checksum
        // exports may be missing or carry other meanings, and calling a missing export fails with
        // EntryPointNotFoundException rather than a clear mismatch message. This is also the first
        // native call, so a library that cannot be located surfaces here as DllNotFoundException.
        uniffiCheckContractApiVersion();
        // Runs only if the version matched. The first checksum mismatch throws, which skips the
        // remaining checks and the registration that follows.
        uniffiCheckApiChecksums();
        // Registration happens last, and only after both checks pass, so no callback is handed
        // over while the bindings and the library disagree. Because a static constructor runs
        // once, this registration also happens once.
        FfiConverterTypeClientCallback.INSTANCE.Register();
    }

    /// <summary>
    /// Compares the bindings contract version, fixed at 24 here, with the number the library
    /// reports. There is no tolerance: a library reporting 25 makes 24 != 25 true and throws
    /// UniffiContractVersionException with both numbers in its message.
    /// </summary>
    private static void
    uniffiCheckContractApiVersion() {
        // Get the bindings contract version from our ComponentInterface
        uint bindingsContractVersion = 24;
        // Get the scaffolding contract version by calling the into the dylib
        uint scaffoldingContractVersion = _UniFFILib.ffi_token_lib_uniffi_contract_version();
        if (bindingsContractVersion != scaffoldingContractVersion) {
            throw new UniffiContractVersionException(String.Format("TokenLib: uniffi bindings expected version `{0}`, library returned `{1}`", bindingsContractVersion, scaffoldingContractVersion));
        }
    }

    /// <summary>
    /// Checks each exported checksum against the number written next to it, in the same order as
    /// the checksum declarations above, and stops at the first mismatch. A failing branch calls the
    /// checksum function a second time only to place the returned value in the message. Because the
    /// comparison is exact, changing an entry's signature on one side but not the other makes
    /// initialization fail, naming the affected entry.
    /// </summary>
    private static void uniffiCheckApiChecksums() {
        // Worked case: if the library returned 49676 here, then 49676 != 49675 holds, and
        // UniffiContractChecksumException is thrown naming this function along with both numbers.
        if (_UniFFILib.uniffi_token_lib_checksum_func_get_error_description() != 49675) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_func_get_error_description` checksum `49675`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_func_get_error_description() + "`");
        }
        // The Domains getter and setter checks start here, covering every domain accessor declared
        // above, one check per entry.
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_bts_api_domain() != 39539) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_bts_api_domain` checksum `39539`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_bts_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_cat_api_domain() != 42812) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_cat_api_domain` checksum `42812`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_cat_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_dbs_api_domain() != 22022) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_dbs_api_domain` checksum `22022`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_dbs_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_dts_api_domain() != 28547) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_dts_api_domain` checksum `28547`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_dts_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_jwks_api_domain() != 54830) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_jwks_api_domain` checksum `54830`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_jwks_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_pcrs_api_domain() != 45568) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_pcrs_api_domain` checksum `45568`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_pcrs_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_bts_api_domain() != 5706) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_bts_api_domain` checksum `5706`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_bts_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_cat_api_domain() != 12719) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_cat_api_domain` checksum `12719`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_cat_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_dbs_api_domain() != 37315) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_dbs_api_domain` checksum `37315`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_dbs_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_dts_api_domain() != 6350) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_dts_api_domain` checksum `6350`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_dts_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_jwks_api_domain() != 53236) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_jwks_api_domain` checksum `53236`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_jwks_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_pcrs_api_domain() != 42725) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_pcrs_api_domain` checksum `42725`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_pcrs_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_sms_api_domain() != 45177) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_sms_api_domain` checksum `45177`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_sms_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_set_srs_api_domain() != 16652) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_set_srs_api_domain` checksum `16652`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_set_srs_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_sms_api_domain() != 18899) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_sms_api_domain` checksum `18899`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_sms_api_domain() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_domains_srs_api_domain() != 58661) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_domains_srs_api_domain` checksum `58661`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_domains_srs_api_domain() + "`");
        }
        // The TokenApi method checks start here. A mismatch means one of the TokenApi entry points
        // declared above no longer has the form the library expects.
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_assign_new_dip() != 12575) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_assign_new_dip` checksum `12575`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_assign_new_dip() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_change_backup_password() != 43973) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_change_backup_password` checksum `43973`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_change_backup_password() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_extract_xv_subscription_krn() != 19108) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_extract_xv_subscription_krn` checksum `19108`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_extract_xv_subscription_krn() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_fetch_connection_token() != 17265) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_fetch_connection_token` checksum `17265`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_fetch_connection_token() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_available_dip_locations() != 40542) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_available_dip_locations` checksum `40542`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_available_dip_locations() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_backup_password() != 55471) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_backup_password` checksum `55471`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_backup_password() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_dip_health() != 16697) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_dip_health` checksum `16697`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_dip_health() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_dip_status() != 37681) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_dip_status` checksum `37681`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_dip_status() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_protocol_configurations() != 52990) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_protocol_configurations` checksum `52990`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_protocol_configurations() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_subscription_details() != 58417) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_subscription_details` checksum `58417`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_subscription_details() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_subscription_entitlements() != 64469) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_get_subscription_entitlements` checksum `64469`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_get_subscription_entitlements() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_entitlement_names() != 59298) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_list_entitlement_names` checksum `59298`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_entitlement_names() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_subscriptions() != 30858) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_list_subscriptions` checksum `30858`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_subscriptions() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_tokens() != 33656) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_list_tokens` checksum `33656`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_list_tokens() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_mock_subscription_reset() != 48049) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_mock_subscription_reset` checksum `48049`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_mock_subscription_reset() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_refresh_subscription_token() != 18167) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_refresh_subscription_token` checksum `18167`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_refresh_subscription_token() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_renew_dips() != 913) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_renew_dips` checksum `913`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_renew_dips() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_restore_dips() != 3049) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_restore_dips` checksum `3049`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_restore_dips() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_tokenapi_search_entitlement() != 39851) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_tokenapi_search_entitlement` checksum `39851`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_tokenapi_search_entitlement() + "`");
        }
        // The constructor checks start here, so a mismatch stops initialization before any of
        // these constructors can be called.
        if (_UniFFILib.uniffi_token_lib_checksum_constructor_configuration_new() != 38368) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_constructor_configuration_new` checksum `38368`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_constructor_configuration_new() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_constructor_configuration_new_mock() != 59929) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_constructor_configuration_new_mock` checksum `59929`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_constructor_configuration_new_mock() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_constructor_domains_new() != 48629) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_constructor_domains_new` checksum `48629`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_constructor_domains_new() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_constructor_domains_with_environment_and_brand() != 44063) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_constructor_domains_with_environment_and_brand` checksum `44063`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_constructor_domains_with_environment_and_brand() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_constructor_tokenapi_new() != 19368) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_constructor_tokenapi_new` checksum `19368`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_constructor_tokenapi_new() + "`");
        }
        // These checks guard the client callback interface. Its methods run on the managed side,
        // and the library calls them through the registered stub.
        if (_UniFFILib.uniffi_token_lib_checksum_method_clientcallback_make_request() != 44050) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_clientcallback_make_request` checksum `44050`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_clientcallback_make_request() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_clientcallback_store_data() != 49164) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_clientcallback_store_data` checksum `49164`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_clientcallback_store_data() + "`");
        }
        if (_UniFFILib.uniffi_token_lib_checksum_method_clientcallback_retrieve_data() != 46238) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_clientcallback_retrieve_data` checksum `46238`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_clientcallback_retrieve_data() + "`");
        }
        // Last check. Once it passes, the method returns and the static constructor goes on to
        // register the client callback converter.
        if (_UniFFILib.uniffi_token_lib_checksum_method_clientcallback_process_state() != 60652) {
            throw new UniffiContractChecksumException("TokenLib: uniffi bindings expected function `uniffi_token_lib_checksum_method_clientcallback_process_state` checksum `60652`, library returned `" + _UniFFILib.uniffi_token_lib_checksum_method_clientcallback_process_state() + "`");
        }
    }
}

}
