/*
 * Binds the configuration module to the native library through platform invoke, and checks on
 * first use that the loaded library matches these declarations. The entry points fall into several
 * groups. Three native object kinds each have constructors, getters, setters and a free function,
 * and are passed around as SafeHandle subclasses. Three foreign callback stubs are registered,
 * RustBuffer memory is managed, and each result type gets a poll, cancel, free and complete set
 * for native futures. One ushort checksum function exists per exported call, plus a contract
 * version function. The static constructor runs before any member is used: it compares the
 * contract version, then all 27 checksums, then registers the three callback protocol converters,
 * and any mismatch throws, leaving the class unusable for the rest of the process.
 */
namespace uniffi.dalnelor_configuration;

using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 8625

/// <summary>
/// Every native entry point of the configuration module, declared against the library named
/// dalnelor_manager. Function names carry the dalnelor_configuration prefix, so the exports are
/// resolved from that library by EntryPoint and not by the C# member name. All of them use Cdecl,
/// and the declarations must match the native signatures exactly, since the marshaller does no
/// checking of its own.
/// </summary>
internal static class _UniFFILib {
    /// <summary>
    /// Releases a native configuration object given its raw pointer. Like every call here that
    /// takes _uniffi_out_err, it passes that status by reference so the native side can write a
    /// status code and, on failure, an error buffer. The declaration itself returns normally either
    /// way, so the caller has to inspect the status after the call. The pointer is an IntPtr rather
    /// than a ConfigurationSafeHandle, so the marshaller adds no reference. Once freed, the same
    /// pointer must not reach this or any other entry point again.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_free_configuration")]
    public static extern void uniffi_dalnelor_configuration_fn_free_configuration(
        IntPtr @ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Builds a native configuration from three RustBuffer arguments and an existing domains
    /// object. The buffers carry the lowered form of the values, so the matching converters must
    /// fill them before the call. Under UniFFI's convention the native side takes ownership of
    /// buffers passed in, so the caller must not free them afterwards. Passing the domains as a
    /// DomainsSafeHandle makes the marshaller add a reference to it for the duration of the call,
    /// so it cannot be released mid-call. The returned pointer is wrapped in a new
    /// ConfigurationSafeHandle.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_constructor_configuration_new")]
    public static extern ConfigurationSafeHandle uniffi_dalnelor_configuration_fn_constructor_configuration_new(
        RustBuffer @credentials,
        RustBuffer @brand,
        RustBuffer @environment,
        DomainsSafeHandle @domains,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Takes nothing but the status, so unlike the full constructor there are no buffers to lower
    /// and no domains handle to keep alive before calling it. The result comes back wrapped in a
    /// ConfigurationSafeHandle exactly as from the full constructor, and it is released through the
    /// same free function.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_constructor_configuration_new_mock")]
    public static extern ConfigurationSafeHandle uniffi_dalnelor_configuration_fn_constructor_configuration_new_mock(
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Returns the credentials as a RustBuffer that the caller then owns. Whatever lifts its
    /// content must also release it through ffi_dalnelor_configuration_rustbuffer_free, or the
    /// native memory stays allocated. If the status reports an error, the returned buffer carries
    /// no meaningful value and must not be lifted.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_configuration_credentials")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_configuration_credentials(
        ConfigurationSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Hands a new credentials buffer to the configuration behind the handle. Ownership of the
    /// buffer passes to the native side, so freeing or reusing it after the call would release it
    /// twice. Nothing is returned, so success or failure shows only in the status.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_configuration_set_credentials")]
    public static extern void uniffi_dalnelor_configuration_fn_method_configuration_set_credentials(
        ConfigurationSafeHandle ptr,
        RustBuffer @credentials,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Same rules as the configuration free function, for provider objects. All three free
    /// functions share one IntPtr signature, so nothing stops a pointer of another object kind from
    /// being passed here; callers must pair each pointer with the free function of its own kind.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_free_configurationprovider")]
    public static extern void uniffi_dalnelor_configuration_fn_free_configurationprovider(
        IntPtr @ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Receives the three callbacks as ulong values rather than as delegates or objects, so this
    /// declaration keeps no managed callback alive; the values must stay valid for as long as the
    /// provider may call back. The parameter order here is HTTP, storage, state, while the static
    /// constructor registers the protocols in the order HTTP, state, storage. Because all three
    /// parameters are ulong, a swap compiles and only goes wrong at run time. The configuration
    /// handle is referenced by the marshaller only for the call itself.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_constructor_configurationprovider_new")]
    public static extern ConfigurationProviderSafeHandle uniffi_dalnelor_configuration_fn_constructor_configurationprovider_new(
        ulong @externalHttpCallback,
        ulong @externalStorageCallback,
        ulong @externalStateCallback,
        ConfigurationSafeHandle @configuration,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Releases a native domains object. A domains handle passed into the configuration constructor
    /// was only referenced for that call, so freeing it is governed by its own handle, not by the
    /// configuration's.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_free_domains")]
    public static extern void uniffi_dalnelor_configuration_fn_free_domains(
        IntPtr @ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Takes the eight domain strings positionally in the order jwks, pcrs, cat, srs, dbs, dts,
    /// bts, sms. All eight are RustBuffer values, so two swapped arguments compile and only show up
    /// as wrong values at run time. Each buffer is handed over to the native side just like the
    /// other constructor arguments.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_constructor_domains_new")]
    public static extern DomainsSafeHandle uniffi_dalnelor_configuration_fn_constructor_domains_new(
        RustBuffer @jwksApiDomain,
        RustBuffer @pcrsApiDomain,
        RustBuffer @catApiDomain,
        RustBuffer @srsApiDomain,
        RustBuffer @dbsApiDomain,
        RustBuffer @dtsApiDomain,
        RustBuffer @btsApiDomain,
        RustBuffer @smsApiDomain,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Takes environment first and brand second, the reverse of the configuration constructor,
    /// which takes brand before environment. Both parameters are RustBuffer, so a mixed-up order is
    /// not caught at compile time.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_constructor_domains_with_environment_and_brand")]
    public static extern DomainsSafeHandle uniffi_dalnelor_configuration_fn_constructor_domains_with_environment_and_brand(RustBuffer @environment,RustBuffer @brand,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// This getter returns a fresh RustBuffer holding one domain string, owned by the caller in the
    /// same way as the credentials getter. The other domain getters follow this one and share that
    /// ownership rule; only the exported name differs.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_bts_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_bts_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_cat_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_cat_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_dbs_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_dbs_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_dts_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_dts_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_jwks_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_jwks_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_pcrs_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_pcrs_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Each setter takes the new value as a RustBuffer named url and gives up ownership of it to
    /// the native side. The setters return nothing, so a rejected value can only be seen through
    /// the status.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_bts_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_bts_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_cat_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_cat_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_dbs_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_dbs_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_dts_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_dts_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_jwks_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_jwks_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_pcrs_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_pcrs_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_sms_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_sms_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_set_srs_api_domain")]
    public static extern void uniffi_dalnelor_configuration_fn_method_domains_set_srs_api_domain(
        DomainsSafeHandle ptr,
        RustBuffer @url,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The sms and srs getters come after the setters because the declarations are sorted by
    /// exported name, not grouped by getter and setter. Their return value and ownership rules are
    /// the same as those of the other domain getters.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_sms_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_sms_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_method_domains_srs_api_domain")]
    public static extern RustBuffer uniffi_dalnelor_configuration_fn_method_domains_srs_api_domain(
        DomainsSafeHandle ptr,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Registers the native side's entry for calls into the HTTP callback protocol. The marshaller
    /// turns the ForeignCallback delegate into a function pointer that stays valid only while that
    /// delegate object is alive. Managed code must therefore hold a reference to the delegate for
    /// as long as the native side may call it, or calls will land on collected memory.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_init_callback_httpcallbackprotocol")]
    public static extern void uniffi_dalnelor_configuration_fn_init_callback_httpcallbackprotocol(ForeignCallback @callbackStub,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Registers the stub for the state callback protocol. The same delegate lifetime rule as for
    /// the HTTP stub applies here.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_init_callback_statecallbackprotocol")]
    public static extern void uniffi_dalnelor_configuration_fn_init_callback_statecallbackprotocol(ForeignCallback @callbackStub,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Registers the stub for the storage callback protocol; as with the other two stubs, the
    /// delegate must be kept reachable.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_fn_init_callback_storagecallbackprotocol")]
    public static extern void uniffi_dalnelor_configuration_fn_init_callback_storagecallbackprotocol(ForeignCallback @callbackStub,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Allocates a native buffer of the given size. Because the size is an int, one buffer can hold
    /// at most int.MaxValue bytes. The caller owns the result and must release it through the free
    /// function, or hand it to a call that takes ownership.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rustbuffer_alloc")]
    public static extern RustBuffer ffi_dalnelor_configuration_rustbuffer_alloc(
        int @size,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Creates a native buffer from bytes described by a ForeignBytes value. That memory belongs to
    /// the managed side and must stay pinned until the call returns. The returned RustBuffer is
    /// separate native memory that the caller then owns.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rustbuffer_from_bytes")]
    public static extern RustBuffer ffi_dalnelor_configuration_rustbuffer_from_bytes(
        ForeignBytes @bytes,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Frees a buffer passed by value. The caller's own RustBuffer struct still holds the same data
    /// pointer afterwards, so it must be discarded rather than read, freed again or passed to
    /// another call.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rustbuffer_free")]
    public static extern void ffi_dalnelor_configuration_rustbuffer_free(
        RustBuffer @buf,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Grows a buffer by the given number of additional bytes and returns the buffer to use from
    /// then on. The data may have moved, so the value passed in must be replaced by the returned
    /// one and never used again.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rustbuffer_reserve")]
    public static extern RustBuffer ffi_dalnelor_configuration_rustbuffer_reserve(
        RustBuffer @buf,
        int @additional,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Sets one continuation callback for the whole library rather than one per future. It is
    /// passed as a raw IntPtr, so if the pointer comes from a delegate, that delegate has to stay
    /// reachable for as long as any future may still be polled.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_continuation_callback_set")]
    public static extern void ffi_dalnelor_configuration_rust_future_continuation_callback_set(
        IntPtr @callback
    );
    /// <summary>
    /// Native futures are driven by four calls per result type. Poll is called with the future
    /// handle and a callback pointer, and the native side invokes the continuation callback when
    /// the future is ready or should be polled again. Complete then takes the result together with
    /// the status. Free releases the handle last and must come after complete, since complete needs
    /// the handle. Poll takes no status argument, so errors surface only at complete.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_u8")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_u8(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    /// <summary>
    /// Requests cancellation of the future behind the handle. It does not release the handle, so
    /// free is still required afterwards.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_u8")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_u8(
        IntPtr @handle
    );
    /// <summary>
    /// Releases the future handle. After this, the handle must not be polled, cancelled or
    /// completed again.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_u8")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_u8(
        IntPtr @handle
    );

    /// <summary>
    /// Returns the finished result as a byte together with the status. Each numeric family below
    /// maps its suffix to a C# type the same way: i8 to sbyte, u16 to ushort, i16 to short, u32 to
    /// uint, i32 to int, u64 to ulong, i64 to long, f32 to float and f64 to double. A mismatched
    /// return type reads the wrong number of bytes.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_u8")]
    public static extern byte ffi_dalnelor_configuration_rust_future_complete_u8(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_i8")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_i8(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_i8")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_i8(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_i8")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_i8(
        IntPtr @handle
    );

    /// <summary>
    /// Returns sbyte. As in every complete function, the value is meaningful only when the status
    /// written to _uniffi_out_err reports success.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_i8")]
    public static extern sbyte ffi_dalnelor_configuration_rust_future_complete_i8(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_u16")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_u16(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_u16")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_u16(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_u16")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_u16(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_u16")]
    public static extern ushort ffi_dalnelor_configuration_rust_future_complete_u16(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_i16")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_i16(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_i16")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_i16(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_i16")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_i16(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_i16")]
    public static extern short ffi_dalnelor_configuration_rust_future_complete_i16(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_u32")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_u32(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_u32")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_u32(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_u32")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_u32(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_u32")]
    public static extern uint ffi_dalnelor_configuration_rust_future_complete_u32(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_i32")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_i32(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_i32")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_i32(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_i32")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_i32(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_i32")]
    public static extern int ffi_dalnelor_configuration_rust_future_complete_i32(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_u64")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_u64(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_u64")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_u64(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_u64")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_u64(
        IntPtr @handle
    );

    /// <summary>
    /// Returns ulong, matching the u64 suffix. Calling complete_i64 on a future that produces a u64
    /// would reinterpret the same bits as a signed value, so the suffix must match the future's
    /// actual result type.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_u64")]
    public static extern ulong ffi_dalnelor_configuration_rust_future_complete_u64(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_i64")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_i64(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_i64")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_i64(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_i64")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_i64(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_i64")]
    public static extern long ffi_dalnelor_configuration_rust_future_complete_i64(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_f32")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_f32(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_f32")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_f32(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_f32")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_f32(
        IntPtr @handle
    );

    /// <summary>
    /// Returns float for the f32 family and pairs with the poll, cancel and free functions just
    /// above it.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_f32")]
    public static extern float ffi_dalnelor_configuration_rust_future_complete_f32(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_f64")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_f64(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_f64")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_f64(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_f64")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_f64(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_f64")]
    public static extern double ffi_dalnelor_configuration_rust_future_complete_f64(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_pointer")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_pointer(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_pointer")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_pointer(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_pointer")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_pointer(
        IntPtr @handle
    );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_pointer")]
    public static extern SafeHandle ffi_dalnelor_configuration_rust_future_complete_pointer(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_rust_buffer")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_rust_buffer(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_rust_buffer")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_rust_buffer(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_rust_buffer")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_rust_buffer(
        IntPtr @handle
    );

    /// <summary>
    /// Returns the finished result as a RustBuffer that the caller then owns. It must be lifted and
    /// released like any buffer returned from a getter.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_rust_buffer")]
    public static extern RustBuffer ffi_dalnelor_configuration_rust_future_complete_rust_buffer(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_poll_void")]
    public static extern void ffi_dalnelor_configuration_rust_future_poll_void(
        IntPtr @handle,
        IntPtr @uniffiCallback
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_cancel_void")]
    public static extern void ffi_dalnelor_configuration_rust_future_cancel_void(
        IntPtr @handle
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_free_void")]
    public static extern void ffi_dalnelor_configuration_rust_future_free_void(
        IntPtr @handle
    );

    /// <summary>
    /// Produces no value, but it still has to be called before free, because only here is the
    /// status written. Skipping it loses any error the future ended with.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_rust_future_complete_void")]
    public static extern void ffi_dalnelor_configuration_rust_future_complete_void(
        IntPtr @handle,
        ref RustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Each checksum function takes no arguments, returns a ushort and has no status parameter, so
    /// it cannot report a failure other than through its value. uniffiCheckApiChecksums calls every
    /// one of these and compares each result with a fixed expected number.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_configuration_credentials")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_configuration_credentials(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_configuration_set_credentials")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_configuration_set_credentials(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_bts_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_bts_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_cat_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_cat_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_dbs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_dbs_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_dts_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_dts_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_jwks_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_jwks_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_pcrs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_pcrs_api_domain(
        
    );
    /// <summary>
    /// The setter checksums follow the getter checksums in the same sorted order as the setter
    /// declarations above.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_bts_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_bts_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_cat_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_cat_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_dbs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_dbs_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_dts_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_dts_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_jwks_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_jwks_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_pcrs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_pcrs_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_sms_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_sms_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_set_srs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_set_srs_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_sms_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_sms_api_domain(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_domains_srs_api_domain")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_domains_srs_api_domain(
        
    );
    /// <summary>
    /// The constructor checksums cover the five constructors: two configuration constructors, the
    /// provider constructor and two domains constructors.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_constructor_configuration_new")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_constructor_configuration_new(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_constructor_configuration_new_mock")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_constructor_configuration_new_mock(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_constructor_configurationprovider_new")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_constructor_configurationprovider_new(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_constructor_domains_new")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_constructor_domains_new(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_constructor_domains_with_environment_and_brand")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_constructor_domains_with_environment_and_brand(
        
    );
    /// <summary>
    /// The last four checksums are named after callback protocol methods rather than native object
    /// methods; there is one each for the HTTP and state protocols and two for the storage
    /// protocol.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_httpcallbackprotocol_make_request")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_httpcallbackprotocol_make_request(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_statecallbackprotocol_process_state")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_statecallbackprotocol_process_state(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_store_data")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_store_data(
        
    );
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_retrieve_data")]
    public static extern ushort uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_retrieve_data(
        
    );
    
    /// <summary>
    /// Returns the contract version as a uint, with no status parameter. It is the first native
    /// function called by the static constructor.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ffi_dalnelor_configuration_uniffi_contract_version")]
    public static extern uint ffi_dalnelor_configuration_uniffi_contract_version(
        
    );
    
    /// <summary>
    /// Runs once, before any member of the class is first used. If any step throws, .NET records
    /// the failure, and every later access to the class throws TypeInitializationException wrapping
    /// the original exception. The class then stays unusable for the rest of the process.
    /// </summary>
    static _UniFFILib() {
        // The version check comes first, so a library built for a different contract fails with
        // the version message rather than with the first checksum mismatch.
        uniffiCheckContractApiVersion();
        // All checksum checks finish before any callback is registered, so a library that fails
        // them never receives the callback stubs.
        uniffiCheckApiChecksums();
        // Registration goes through the static INSTANCE of each converter. A failure here also
        // fails type initialization, even though both checks have already passed.
        FfiConverterTypeHttpCallbackProtocol.INSTANCE.Register();
        FfiConverterTypeStateCallbackProtocol.INSTANCE.Register();
        // The state protocol is registered before the storage protocol, which is the reverse of
        // their order in the provider constructor's parameters.
        FfiConverterTypeStorageCallbackProtocol.INSTANCE.Register();
    }

    /// <summary>
    /// Throws UniffiContractVersionException unless the library reports exactly 24.
    /// </summary>
    private static void uniffiCheckContractApiVersion() {
        var contract_version = ffi_dalnelor_configuration_uniffi_contract_version();
        // For example, if the library returns 25, then 24 != 25, so this throws with a message
        // ending "expected version `24`, library returned `25`". If the library returns 24, the
        // method returns and the static constructor moves on to the checksums.
        if (24 != contract_version) {
            throw new UniffiContractVersionException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected version `24`, library returned `{0}`", contract_version));
        }
    }

    /// <summary>
    /// Checks the 27 checksums one after another in a fixed order and throws
    /// UniffiContractChecksumException at the first mismatch, so later checksums are not even read.
    /// Each check sits in its own brace block so the local name checksum can be declared again.
    /// </summary>
    private static void uniffiCheckApiChecksums() {
        {
            // For example, if this returns 77, then 77 != 76, so the method throws with a message
            // naming this function and "library returned `77`". None of the 26 checks below it
            // run.
            var checksum = uniffi_dalnelor_configuration_checksum_method_configuration_credentials();
            if (checksum != 76) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_configuration_credentials` checksum `76`, library returned `{0}`", checksum));
            }
        }
        {
            // From here on each block follows the same pattern as the first; only the function
            // name and the expected number change. Adding a native export therefore means adding a
            // matching block here with its own expected value.
            var checksum = uniffi_dalnelor_configuration_checksum_method_configuration_set_credentials();
            if (checksum != 22763) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_configuration_set_credentials` checksum `22763`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_bts_api_domain();
            if (checksum != 27048) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_bts_api_domain` checksum `27048`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_cat_api_domain();
            if (checksum != 22268) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_cat_api_domain` checksum `22268`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_dbs_api_domain();
            if (checksum != 15767) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_dbs_api_domain` checksum `15767`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_dts_api_domain();
            if (checksum != 37132) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_dts_api_domain` checksum `37132`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_jwks_api_domain();
            if (checksum != 48240) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_jwks_api_domain` checksum `48240`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_pcrs_api_domain();
            if (checksum != 4604) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_pcrs_api_domain` checksum `4604`, library returned `{0}`", checksum));
            }
        }
        {
            // The setter checks begin here and run in the same order as the setter declarations.
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_bts_api_domain();
            if (checksum != 7941) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_bts_api_domain` checksum `7941`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_cat_api_domain();
            if (checksum != 62944) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_cat_api_domain` checksum `62944`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_dbs_api_domain();
            if (checksum != 31912) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_dbs_api_domain` checksum `31912`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_dts_api_domain();
            if (checksum != 59285) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_dts_api_domain` checksum `59285`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_jwks_api_domain();
            if (checksum != 2720) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_jwks_api_domain` checksum `2720`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_pcrs_api_domain();
            if (checksum != 53101) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_pcrs_api_domain` checksum `53101`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_sms_api_domain();
            if (checksum != 51572) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_sms_api_domain` checksum `51572`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_set_srs_api_domain();
            if (checksum != 48053) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_set_srs_api_domain` checksum `48053`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_sms_api_domain();
            if (checksum != 36056) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_sms_api_domain` checksum `36056`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_domains_srs_api_domain();
            if (checksum != 37125) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_domains_srs_api_domain` checksum `37125`, library returned `{0}`", checksum));
            }
        }
        {
            // The constructor checks follow the getter and setter checks.
            var checksum = uniffi_dalnelor_configuration_checksum_constructor_configuration_new();
            if (checksum != 58795) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_constructor_configuration_new` checksum `58795`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_constructor_configuration_new_mock();
            if (checksum != 28470) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_constructor_configuration_new_mock` checksum `28470`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_constructor_configurationprovider_new();
            if (checksum != 44951) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_constructor_configurationprovider_new` checksum `44951`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_constructor_domains_new();
            if (checksum != 24897) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_constructor_domains_new` checksum `24897`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_constructor_domains_with_environment_and_brand();
            if (checksum != 36295) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_constructor_domains_with_environment_and_brand` checksum `36295`, library returned `{0}`", checksum));
            }
        }
        {
            // The callback protocol checks come last and run before the static constructor
            // registers those protocols, so a mismatch in any of them stops registration.
            var checksum = uniffi_dalnelor_configuration_checksum_method_httpcallbackprotocol_make_request();
            if (checksum != 44402) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_httpcallbackprotocol_make_request` checksum `44402`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_statecallbackprotocol_process_state();
            if (checksum != 42373) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_statecallbackprotocol_process_state` checksum `42373`, library returned `{0}`", checksum));
            }
        }
        {
            var checksum = uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_store_data();
            if (checksum != 15060) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_store_data` checksum `15060`, library returned `{0}`", checksum));
            }
        }
        {
            // The storage retrieve check is the last of the 27. If it passes, the method returns
            // normally and the static constructor goes on to register the callback converters.
            var checksum = uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_retrieve_data();
            if (checksum != 39171) {
                throw new UniffiContractChecksumException(String.Format("uniffi.dalnelor_configuration: uniffi bindings expected function `uniffi_dalnelor_configuration_checksum_method_storagecallbackprotocol_retrieve_data` checksum `39171`, library returned `{0}`", checksum));
            }
        }
    }
}
#pragma warning restore 8625
