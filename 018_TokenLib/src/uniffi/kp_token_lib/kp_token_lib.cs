/*
 * Exposes a native token library to C# through a handle-backed object. Each TokenApi method
 * converts its arguments to FFI form with an FfiConverter instance and passes them, along with the
 * object's handle and a RustCallStatus, to a _UniFFILib function. It then lifts any RustBuffer
 * result back into a C# type. The call runs inside a _UniffiHelpers wrapper, and all but one
 * method pass FfiConverterTypeTokenException so that a failure status is raised as a
 * TokenException. FfiConverterTypeTokenApi moves TokenApi objects across the boundary as handles,
 * either directly or as a 64-bit value in a BigEndianStream. DipLocationMeta is a four-string
 * record serialized field by field in a fixed order.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Buffers.Binary;
using System;

namespace uniffi.kp_token_lib {
/// <summary>
/// Every method follows one pattern: lower the arguments, call the native function with GetHandle()
/// and a status reference, then lift the returned RustBuffer (if any) with the converter matching
/// the declared return type.
/// </summary>
public class TokenApi: FFIObject<TokenApiSafeHandle>, ITokenApi {
    /// <summary>
    /// The handle is passed to the FFIObject base, and every method reads it back through
    /// GetHandle().
    /// </summary>
    public TokenApi(TokenApiSafeHandle pointer): base(pointer) {
    }
    public void AssignNewDip(string subscriptionId, string locationId) {
            
try {
        
    // This is the result-less overload of RustCallWithError, so nothing is lifted. A failing
    // status still surfaces as a TokenException through the supplied converter.
    _UniffiHelpers.RustCallWithError<TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_assign_new_dip(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterString.INSTANCE.Lower(locationId),
        ref _status)
    );
                
    } finally {
        
    }

    }
    /// <summary>
    /// The three strings are lowered in the order the native function takes them, so swapping the
    /// old and new password arguments here would swap them natively too.
    /// </summary>
    public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword) {
            
try {
        
    _UniffiHelpers.RustCallWithError<TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_change_backup_password(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterString.INSTANCE.Lower(oldBackupEncryptionPassword),FfiConverterString.INSTANCE.Lower(newBackupEncryptionPassword),
        ref _status)
    );
                
    } finally {
        
    }

    }
    /// <summary>
    /// The result goes through FfiConverterOptionalString, so the buffer can encode "no value", and
    /// the method then returns null instead of a string.
    /// </summary>
    public string? ExtractXvSubscriptionKrn(string tokenData) {
            
try {
        return FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_extract_xv_subscription_krn(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(tokenData),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// forceRefresh crosses the boundary through FfiConverterBoolean, not as a raw C# bool.
    /// </summary>
    public string FetchConnectionToken(string subscriptionId, bool forceRefresh) {
            
try {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_fetch_connection_token(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterBoolean.INSTANCE.Lower(forceRefresh),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// The returned RustBuffer is decoded by FfiConverterTypeDTSDIPLocationsResponse into a
    /// DtsdipLocationsResponse record. A change in that record's layout must be matched in its
    /// converter.
    /// </summary>
    public DtsdipLocationsResponse GetAvailableDipLocations(string subscriptionId) {
            
try {
        return FfiConverterTypeDTSDIPLocationsResponse.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_available_dip_locations(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    public string GetBackupPassword(string subscriptionId) {
            
try {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_backup_password(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// Both subscriptionId and ip are lowered as plain strings. Any parsing or validation of ip is
    /// left to the native side.
    /// </summary>
    public DipHealthStatus GetDipHealth(string subscriptionId, string ip) {
            
try {
        return FfiConverterTypeDIPHealthStatus.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_dip_health(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterString.INSTANCE.Lower(ip),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// The returned buffer is lifted into a DipStatus by FfiConverterTypeDipStatus.
    /// </summary>
    public DipStatus GetDipStatus(string subscriptionId) {
            
try {
        return FfiConverterTypeDipStatus.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_dip_status(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// Takes the same two-string arguments as GetDipHealth, but returns a buffer decoded by
    /// FfiConverterTypeDTSGetProtocolConfigurationsResponse.
    /// </summary>
    public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip) {
            
try {
        return FfiConverterTypeDTSGetProtocolConfigurationsResponse.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_protocol_configurations(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterString.INSTANCE.Lower(ip),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// The returned buffer is decoded into an SmsGetSubscriptionDetailsResponse by
    /// FfiConverterTypeSMSGetSubscriptionDetailsResponse.
    /// </summary>
    public SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId) {
            
try {
        return FfiConverterTypeSMSGetSubscriptionDetailsResponse.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_subscription_details(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// The entitlements come back as a single string, not a structured type.
    /// </summary>
    public string GetSubscriptionEntitlements(string subscriptionId) {
            
try {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_get_subscription_entitlements(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// subscriptionId is optional: a null value is lowered through FfiConverterOptionalString, so
    /// the native function can receive "no subscription" rather than an empty string.
    /// </summary>
    public List<string> ListEntitlementNames(string? subscriptionId) {
            
try {
        return FfiConverterSequenceString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_list_entitlement_names(
        GetHandle(),
        FfiConverterOptionalString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// Only the handle and the status are passed; the method takes no other arguments.
    /// </summary>
    public SmsListSubscriptionsResponse ListSubscriptions() {
            try {
        return FfiConverterTypeSMSListSubscriptionsResponse.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_list_subscriptions(
        GetHandle(),
        
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// The result is a nested map, decoded from one RustBuffer: the outer key is a string and the
    /// inner map goes from TokenCacheItem to string.
    /// </summary>
    public Dictionary<string, Dictionary<TokenCacheItem, string>> ListTokens() {
            try {
        return FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_list_tokens(
        GetHandle(),
        
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// This method uses RustCall rather than RustCallWithError, and passes no TokenException
    /// converter. So this method lifts no TokenException from the status.
    /// </summary>
    public void MockSubscriptionReset(string? subscriptionId) {
            
try {
        _UniffiHelpers.RustCall(
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_mock_subscription_reset(
        GetHandle(),
        FfiConverterOptionalString.INSTANCE.Lower(subscriptionId),
        ref _status)
    );
                
    } finally {
        
    }

    }
    /// <summary>
    /// A void call: success is signalled only by the absence of a TokenException.
    /// </summary>
    public void RefreshSubscriptionToken(string subscriptionId) {
            
try {
        
    _UniffiHelpers.RustCallWithError<TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_refresh_subscription_token(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    );
                
    } finally {
        
    }

    }
    /// <summary>
    /// FfiConverterSequenceTypeIpAddr lifts the returned addresses as a List&lt;string&gt;, so
    /// callers receive the addresses as text.
    /// </summary>
    public List<string> RenewDips(string subscriptionId) {
            
try {
        return FfiConverterSequenceTypeIpAddr.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_renew_dips(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// Uses the same address-sequence converter as RenewDips. The password is lowered as an
    /// ordinary string alongside the subscription id.
    /// </summary>
    public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword) {
            
try {
        return FfiConverterSequenceTypeIpAddr.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_restore_dips(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(subscriptionId),FfiConverterString.INSTANCE.Lower(backupEncryptionPassword),
        ref _status)
    ));
                
    } finally {
        
    }

    }
    /// <summary>
    /// Lifts the result through FfiConverterSequenceString, the same list converter as
    /// ListEntitlementNames, but takes a required entitlement name instead of an optional
    /// subscription id.
    /// </summary>
    public List<string> SearchEntitlement(string entitlementName) {
            
try {
        return FfiConverterSequenceString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, TokenException>(FfiConverterTypeTokenException.INSTANCE,
    (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_kp_token_lib_fn_method_tokenapi_search_entitlement(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(entitlementName),
        ref _status)
    ));
                
    } finally {
        
    }

    }
}
/// <summary>
/// Converts TokenApi objects to and from their TokenApiSafeHandle, so they can be passed to and
/// returned from native calls or embedded in serialized buffers.
/// </summary>
internal class FfiConverterTypeTokenApi: FfiConverter<TokenApi, TokenApiSafeHandle> {
    /// <summary>
    /// A single shared instance; the converter holds no state of its own.
    /// </summary>
    public static FfiConverterTypeTokenApi INSTANCE = new FfiConverterTypeTokenApi();

    /// <summary>
    /// Lowering returns the handle held by the object itself; no new native object is created.
    /// </summary>
    public override TokenApiSafeHandle Lower(TokenApi value) {
        return value.GetHandle();
    }

    /// <summary>
    /// Each lift builds a new TokenApi wrapper around the given handle, so lifting the same handle
    /// twice yields two distinct C# objects.
    /// </summary>
    public override TokenApi Lift(TokenApiSafeHandle value) {
        return new TokenApi(value);
    }

    /// <summary>
    /// Reads a 64-bit value from the stream and casts it to IntPtr to rebuild a handle. This is the
    /// inverse of Write.
    /// </summary>
    public override TokenApi Read(BigEndianStream stream) {
        return Lift(new TokenApiSafeHandle((IntPtr)stream.ReadLong()));
    }

    /// <summary>
    /// Always 8 bytes, because a handle is written as one 64-bit integer whatever the platform
    /// pointer size.
    /// </summary>
    public override int AllocationSize(TokenApi value) {
        return 8;
    }

    /// <summary>
    /// The raw native pointer is widened with ToInt64 and written as 8 bytes in big-endian order,
    /// which is what Read expects to find.
    /// </summary>
    public override void Write(TokenApi value, BigEndianStream stream) {
        stream.WriteLong(((IntPtr)Lower(value).DangerousGetRawFfiValue()).ToInt64());
    }
}

/// <summary>
/// The four fields are serialized in declaration order, so reordering them changes the wire format
/// unless Read and Write are changed to match.
/// </summary>
public record DipLocationMeta (
    string country, 
    string continent, 
    string region, 
    string name
) {
}
/// <summary>
/// Serializes DipLocationMeta through a RustBuffer, composing four string conversions.
/// </summary>
internal class FfiConverterTypeDIPLocationMeta: FfiConverterRustBuffer<DipLocationMeta> {
    public static FfiConverterTypeDIPLocationMeta INSTANCE = new FfiConverterTypeDIPLocationMeta();

    /// <summary>
    /// The constructor arguments are evaluated left to right, so the strings are read as country,
    /// continent, region, name, matching the order in Write.
    /// </summary>
    public override DipLocationMeta Read(BigEndianStream stream) {
        return new DipLocationMeta(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The buffer size is the sum of the four string sizes, so a buffer allocated from this value
    /// fits exactly what Write emits.
    /// </summary>
    public override int AllocationSize(DipLocationMeta value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.country) +
            FfiConverterString.INSTANCE.AllocationSize(value.continent) +
            FfiConverterString.INSTANCE.AllocationSize(value.region) +
            FfiConverterString.INSTANCE.AllocationSize(value.name);
    }

    /// <summary>
    /// Writes the fields in the same order Read consumes them; any change here must be mirrored
    /// there.
    /// </summary>
    public override void Write(DipLocationMeta value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.country, stream);
            FfiConverterString.INSTANCE.Write(value.continent, stream);
            FfiConverterString.INSTANCE.Write(value.region, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
    }
}
}
