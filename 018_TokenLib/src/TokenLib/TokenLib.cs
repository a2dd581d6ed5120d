/*
 * Wraps a native token library for C#: subscription, token, entitlement, backup-password and DIP
 * operations go through one handle-backed object. Each TokenApi method lowers its C# arguments
 * into FFI form and passes them, with the object's handle and a status record, to a native entry
 * point. It then lifts the returned value back into a C# type. FfiConverterTypeTokenApi moves
 * TokenApi objects across the boundary as 8-byte handles. DipLocationMeta is a four-string record
 * that its converter serializes field by field in a fixed order, which reading and writing must
 * share.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TokenLib {
    /// <summary>
    /// Contract implemented by TokenApi, so callers can depend on the interface rather than the
    /// handle-backed class. Nullable types mark where a value may be absent:
    /// ExtractXvSubscriptionKrn may return null, and ListEntitlementNames accepts a null
    /// subscription id.
    /// </summary>
    public interface ITokenApi {
        /// <summary>
        /// Every member takes or returns plain C# types (strings, lists, dictionaries, records), so
        /// implementations handle all FFI conversion internally.
        /// </summary>
        void AssignNewDip(string subscriptionId, string locationId)
    ;        void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword)
    ;        string? ExtractXvSubscriptionKrn(string tokenData)
    ;        string FetchConnectionToken(string subscriptionId, bool forceRefresh)
    ;        DtsdipLocationsResponse GetAvailableDipLocations(string subscriptionId)
    ;        string GetBackupPassword(string subscriptionId)
    ;        DipHealthStatus GetDipHealth(string subscriptionId, string ip)
    ;        DipStatus GetDipStatus(string subscriptionId)
    ;        DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip)
    ;        SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId)
    ;        string GetSubscriptionEntitlements(string subscriptionId)
    ;        List<string> ListEntitlementNames(string? subscriptionId)
    ;        SmsListSubscriptionsResponse ListSubscriptions()
    ;        Dictionary<string, Dictionary<TokenCacheItem, string>> ListTokens()
    ;        void MockSubscriptionReset(string subscriptionId)
    ;        void RefreshSubscriptionToken(string subscriptionId)
    ;        List<string> RenewDips(string subscriptionId)
    ;        List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword)
    ;        List<string> SearchEntitlement(string entitlementName)
    ;    }
    
    /// <summary>
    /// Each method follows the same path: arguments are lowered by their converter, the native
    /// function receives GetHandle() plus a RustCallStatus by reference, and RustCallWithError
    /// inspects that status. An error status is converted through FfiConverterTypeTokenLibException
    /// into the exception named in the tags. Methods with a result then lift it with the converter
    /// for that type. For example, RenewDips and RestoreDips lift through
    /// FfiConverterSequenceTypeIpAddr into List&lt;string&gt;, and ListTokens lifts a dictionary
    /// keyed by string whose values are dictionaries keyed by TokenCacheItem.
    /// </summary>
    public class TokenApi: FFIObject<TokenApiSafeHandle>, ITokenApi {
        /// <summary>
        /// Holds the native handle through the FFIObject base. Every method reads it back with
        /// GetHandle(), so an instance is usable only while that handle stays valid.
        /// </summary>
        public TokenApi(TokenApiSafeHandle pointer) : base(pointer) {
                    }
        /// <exception cref="TokenLibException" />
        public void AssignNewDip(string subscriptionId, string locationId) =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_assign_new_dip(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterString.INSTANCE.Lower(locationId), ref _status)
        );
                        /// <exception cref="TokenLibException" />
        public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword) =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_change_backup_password(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterString.INSTANCE.Lower(oldBackupEncryptionPassword), FfiConverterString.INSTANCE.Lower(newBackupEncryptionPassword), ref _status)
        );
                        /// <exception cref="TokenLibException" />
        public string? ExtractXvSubscriptionKrn(string tokenData) =>
            FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_extract_xv_subscription_krn(GetHandle(),FfiConverterString.INSTANCE.Lower(tokenData), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public string FetchConnectionToken(string subscriptionId, bool forceRefresh) =>
            FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_fetch_connection_token(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterBoolean.INSTANCE.Lower(forceRefresh), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public DtsdipLocationsResponse GetAvailableDipLocations(string subscriptionId) =>
            FfiConverterTypeDTSDIPLocationsResponse.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_available_dip_locations(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public string GetBackupPassword(string subscriptionId) =>
            FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_backup_password(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public DipHealthStatus GetDipHealth(string subscriptionId, string ip) =>
            FfiConverterTypeDIPHealthStatus.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_dip_health(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterString.INSTANCE.Lower(ip), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public DipStatus GetDipStatus(string subscriptionId) =>
            FfiConverterTypeDipStatus.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_dip_status(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                /// <exception cref="TokenLibException" />
        public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip) =>
            FfiConverterTypeDTSGetProtocolConfigurationsResponse.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_protocol_configurations(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterString.INSTANCE.Lower(ip), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId) =>
            FfiConverterTypeSMSGetSubscriptionDetailsResponse.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_subscription_details(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public string GetSubscriptionEntitlements(string subscriptionId) =>
            FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_get_subscription_entitlements(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public List<string> ListEntitlementNames(string? subscriptionId) =>
            FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_list_entitlement_names(GetHandle(),FfiConverterOptionalString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                /// <exception cref="TokenLibException" />
        public SmsListSubscriptionsResponse ListSubscriptions() =>
            FfiConverterTypeSMSListSubscriptionsResponse.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_list_subscriptions(GetHandle(),  ref _status)
        ));
                /// <exception cref="TokenLibException" />
        public Dictionary<string, Dictionary<TokenCacheItem, string>> ListTokens() =>
            FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_list_tokens(GetHandle(),  ref _status)
        ));
        /// <summary>
        /// Uses RustCall with no TokenLibException converter, unlike the other methods, so it
        /// declares no TokenLibException. It only lowers subscriptionId and returns nothing.
        /// </summary>
        public void MockSubscriptionReset(string subscriptionId) =>
            _UniffiHelpers.RustCall( (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_mock_subscription_reset(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        );
                        /// <exception cref="TokenLibException" />
        public void RefreshSubscriptionToken(string subscriptionId) =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_refresh_subscription_token(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        );
                        /// <exception cref="TokenLibException" />
        public List<string> RenewDips(string subscriptionId) =>
            FfiConverterSequenceTypeIpAddr.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_renew_dips(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword) =>
            FfiConverterSequenceTypeIpAddr.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_restore_dips(GetHandle(),FfiConverterString.INSTANCE.Lower(subscriptionId), FfiConverterString.INSTANCE.Lower(backupEncryptionPassword), ref _status)
        ));
                        /// <exception cref="TokenLibException" />
        public List<string> SearchEntitlement(string entitlementName) =>
            FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeTokenLibException.INSTANCE, (ref RustCallStatus _status) =>
                _UniFFILib.uniffi_token_lib_fn_method_tokenapi_search_entitlement(GetHandle(),FfiConverterString.INSTANCE.Lower(entitlementName), ref _status)
        ));
                    }

    /// <summary>
    /// Converts between a TokenApi object and its handle, both directly (Lower/Lift) and through a
    /// byte stream (Read/Write), where the handle travels as a single 64-bit integer.
    /// </summary>
    class FfiConverterTypeTokenApi: FfiConverter<TokenApi, TokenApiSafeHandle> {
        /// <summary>
        /// The converter has no fields, so one shared instance serves every conversion.
        /// </summary>
        public static FfiConverterTypeTokenApi INSTANCE = new FfiConverterTypeTokenApi();

        /// <summary>
        /// Lowering passes the object's existing handle to native code; it does not create a new
        /// native object.
        /// </summary>
        public override TokenApiSafeHandle Lower(TokenApi value) {
            return value.GetHandle();
        }

        /// <summary>
        /// Each lift wraps the handle in a new TokenApi. Lifting the same handle twice gives two
        /// distinct C# objects over one native object.
        /// </summary>
        public override TokenApi Lift(TokenApiSafeHandle value) {
            return new TokenApi(value);
        }

        /// <summary>
        /// Reads eight bytes as a big-endian long and casts them to nint to rebuild the handle.
        /// This mirrors Write, so the two must stay in step.
        /// </summary>
        public override TokenApi Read(BigEndianStream stream) {
            return Lift(new TokenApiSafeHandle((nint)stream.ReadLong()));
        }

        /// <summary>
        /// Fixed size: the handle is always written as one 8-byte long, whatever the object holds.
        /// </summary>
        public override int AllocationSize(TokenApi value) {
            return 8;
        }

        /// <summary>
        /// Writes the raw handle value widened to long. Read narrows it back with the (nint) cast.
        /// </summary>
        public override void Write(TokenApi value, BigEndianStream stream) {
            stream.WriteLong((long)Lower(value).DangerousGetRawFfiValue());
        }
    }
    /// <summary>
    /// Plain value record of four location strings. Record equality compares all four fields, so
    /// two instances with the same strings are equal.
    /// </summary>
    public record DipLocationMeta (
        string country, 
        string continent, 
        string region, 
        string name
    ) {
    }
    /// <summary>
    /// Serializes DipLocationMeta as four strings back to back in a RustBuffer-style stream, with
    /// no separators beyond what FfiConverterString writes.
    /// </summary>
    class FfiConverterTypeDIPLocationMeta: FfiConverterRustBuffer<DipLocationMeta> {
        /// <summary>
        /// Stateless shared converter instance, like the one for TokenApi.
        /// </summary>
        public static FfiConverterTypeDIPLocationMeta INSTANCE = new FfiConverterTypeDIPLocationMeta();

        /// <summary>
        /// Constructor arguments are evaluated in order, so the stream must hold country,
        /// continent, region, name in exactly that sequence. If the writer swapped region and name,
        /// a location would come back with its name in the region field.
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
        /// The buffer size is the sum of the four string sizes. It must count exactly the fields
        /// Write emits, or the buffer sized for writing will not match what is written.
        /// </summary>
        public override int AllocationSize(DipLocationMeta value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.country) +
                FfiConverterString.INSTANCE.AllocationSize(value.continent) +
                FfiConverterString.INSTANCE.AllocationSize(value.region) +
                FfiConverterString.INSTANCE.AllocationSize(value.name);
        }

        /// <summary>
        /// Field order here defines the wire layout that Read relies on. Any change must be made in
        /// both methods and on the native side.
        /// </summary>
        public override void Write(DipLocationMeta value, BigEndianStream stream) {
            // First field on the wire; Read passes it as the first constructor argument.
            FfiConverterString.INSTANCE.Write(value.country, stream);
            // Second field; a missing or extra write here would shift every later field for the
            // reader.
            FfiConverterString.INSTANCE.Write(value.continent, stream);
            // Third field, read back into region.
            FfiConverterString.INSTANCE.Write(value.region, stream);
            // Last field. Nothing follows it, so the reader stops after four strings.
            FfiConverterString.INSTANCE.Write(value.name, stream);
        }
    }
}
