/*
 * Exposes a native token library to C# through the UniFFI interop helpers. Domains wraps a handle
 * to a native object that holds one API domain per service. Each getter calls a native function
 * with that handle and lifts the returned buffer into a string. Each setter lowers its url string
 * and goes through RustCallWithError, so a failure reported by the native side surfaces as the
 * library's exception type. FfiConverterTypeDomains moves Domains across the boundary as a handle,
 * or as an 8-byte value inside serialized data. TokenApiSafeHandle frees its native token API
 * object when the handle is released.
 */
using System;
using System.Runtime.CompilerServices;
using RustBuffer = UniFfi.Uniffi_token_lib.RustBuffer;
using ForeignBytes = UniFfi.Uniffi_token_lib.ForeignBytes;
namespace TokenLib;








/// <summary>
/// Holds no C# fields of its own; every method passes GetHandle() so the native call acts on the
/// object this instance wraps.
/// </summary>
public class Domains : FFIObject<DomainsSafeHandle>, IDomains
{
    public Domains(DomainsSafeHandle pointer) : base(pointer) { }
    /// <summary>
    /// Each getter uses the same shape: RustCall runs the native call with a status the native side
    /// fills in, and FfiConverterString.Lift turns the returned RustBuffer into a managed string.
    /// </summary>
    public string BtsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_bts_api_domain(GetHandle(),  ref _status)
    ));
    public string CatApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_cat_api_domain(GetHandle(),  ref _status)
    ));
    public string DbsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_dbs_api_domain(GetHandle(),  ref _status)
    ));
    public string DtsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_dts_api_domain(GetHandle(),  ref _status)
    ));
    public string JwksApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_jwks_api_domain(GetHandle(),  ref _status)
    ));
    public string PcrsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_pcrs_api_domain(GetHandle(),  ref _status)
    ));
    /// <summary>
    /// Each setter lowers the url into a RustBuffer before the call, and the setters return
    /// nothing, so failure appears only as an exception converted by
    /// FfiConverterTypeTokenLibException.
    /// </summary>
    public void SetBtsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_bts_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetCatApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_cat_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetDbsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_dbs_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetDtsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_dts_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetJwksApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_jwks_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetPcrsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_pcrs_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetSmsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_sms_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public void SetSrsApiDomain(string url) => 
        
    _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_set_srs_api_domain(GetHandle(), 
        FfiConverterString.INSTANCE.Lower(url),  ref _status)
    );
    public string SmsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_sms_api_domain(GetHandle(),  ref _status)
    ));
    public string SrsApiDomain() =>
        
        FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_method_domains_srs_api_domain(GetHandle(),  ref _status)
    ));
        /// <summary>
        /// Builds a new native Domains from the two enums, which are lowered to their FFI form in
        /// argument order, and wraps the returned handle in a new instance.
        /// </summary>
        public static Domains WithEnvironmentAndBrand(Environment environment, Brand brand)
    {
        return new Domains(
    _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_constructor_domains_with_environment_and_brand(
        FfiConverterTypeEnvironment.INSTANCE.Lower(environment), 
        FfiConverterTypeBrand.INSTANCE.Lower(brand),  ref _status)
    ));
    }
}
/// <summary>
/// Lower and Lift only unwrap or wrap the handle; Read and Write carry that handle as a big-endian
/// long inside serialized buffers.
/// </summary>
internal class FfiConverterTypeDomains : FfiConverter<Domains, DomainsSafeHandle> {
    public static FfiConverterTypeDomains INSTANCE = new FfiConverterTypeDomains();

    public override DomainsSafeHandle Lower(Domains value) {
        return value.GetHandle();
    }

    public override Domains Lift(DomainsSafeHandle value) {
        return new Domains(value);
    }

    public override Domains Read(BigEndianStream stream) {
        // Reads exactly the 8 bytes that Write emits and AllocationSize reports, so the three must
        // stay in step.
        return Lift(new DomainsSafeHandle((nint)stream.ReadLong()));
    }

    public override int AllocationSize(Domains value) {
        return 8;
    }

    public override void Write(Domains value, BigEndianStream stream) {
        // Writes the raw pointer value as a long, so a Domains read back by Read points at the
        // same native object.
        stream.WriteLong((long)Lower(value).DangerousGetRawFfiValue());
    }
}
public class TokenApiSafeHandle : FFISafeHandle
{
    /// <summary>
    /// The parameterless constructor lets interop marshalling create the handle before assigning
    /// the pointer it received.
    /// </summary>
    public TokenApiSafeHandle() { }
    public TokenApiSafeHandle(nint pointer) : base(pointer) { }
    protected override bool ReleaseHandle()
    {
        // Frees the native token API object through its own free function, with the stored pointer
        // as the argument.
        _UniffiHelpers.RustCall((ref RustCallStatus status) => _UniFFILib.uniffi_token_lib_fn_free_tokenapi(handle, ref status));
        // Returning true tells the SafeHandle runtime that the release finished, so it will not
        // retry.
        return true;
    }
}
