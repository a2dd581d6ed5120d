/*
 * Converts a four-case cache-item union and a sixteen-case error family to and from a big-endian
 * byte stream. Each converter keeps three methods in step. Read takes an integer tag and then the
 * fields of that case in a fixed order. AllocationSize gives the byte count that Write will
 * produce. Write emits the same tag followed by the same fields in the same order. Nested values
 * go through other converters' shared INSTANCE objects, and the two optional converters at the end
 * add a one-byte presence flag before the value.
 */
namespace uniffi.kp_token_lib;

using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Closed set of cache entries written as nested records, so two items of the same case compare
/// equal when their fields compare equal. The base record is not abstract, so a plain
/// TokenCacheItem can be built, but every converter method below rejects it through its default
/// branch.
/// </summary>
public record TokenCacheItem {
    /// <summary>
    /// Holds no fields; on the wire it is the tag 1 and nothing else.
    /// </summary>
    public record Cat() : TokenCacheItem {
    }

    /// <summary>
    /// Holds no fields; on the wire it is the tag 2 alone.
    /// </summary>
    public record Srt() : TokenCacheItem {
    }

    /// <summary>
    /// Tag 3, followed by ip, locationId and meta in this declared order, which Read and Write both
    /// follow; meta may be null and is then sent as a single absent flag.
    /// </summary>
    public record Dat(
        string ip, 
        string locationId, 
        DipLocationMeta? meta
    ) : TokenCacheItem {
    }

    /// <summary>
    /// Tag 4, followed by ip and then locationId, both required strings.
    /// </summary>
    public record Drt(
        string ip, 
        string locationId
    ) : TokenCacheItem {
    }
}

/// <summary>
/// Wire format for TokenCacheItem: a 4-byte tag from 1 to 4, then only the fields of that case,
/// with no length or field names in between.
/// </summary>
class FfiConverterTypeTokenCacheItem : FfiConverterRustBuffer<TokenCacheItem> {
    /// <summary>
    /// Shared converter used by other converters and call sites; it holds no state, so one instance
    /// serves all calls.
    /// </summary>
    public static FfiConverterRustBuffer<TokenCacheItem> INSTANCE = new FfiConverterTypeTokenCacheItem();

    /// <summary>
    /// Decodes one item starting at the stream's current position and leaves the position after the
    /// last field read, so a caller can read the next value straight after it.
    /// </summary>
    public override TokenCacheItem Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1: return new TokenCacheItem.Cat();
            case 2: return new TokenCacheItem.Srt();
            // C# evaluates constructor arguments left to right, so ip is read before locationId
            // and meta, matching the order Write uses; reordering the parameters would silently
            // swap the decoded strings.
            case 3: return new TokenCacheItem.Dat(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalTypeDIPLocationMeta.INSTANCE.Read(stream)
                );
            case 4: return new TokenCacheItem.Drt(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
            // A tag outside 1 to 4 means the bytes do not match this layout, and decoding stops
            // here instead of guessing.
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTokenCacheItem.Read()", value));
        }
    }

    /// <summary>
    /// Must return exactly the number of bytes Write emits for the same value, because the buffer
    /// is sized from this result before writing.
    /// </summary>
    public override int AllocationSize(TokenCacheItem value) {
        switch (value) {
            // Type patterns test the runtime case, so a bare TokenCacheItem or a null value
            // matches none of them and reaches the default throw.
            case TokenCacheItem.Cat:
                return 4;
            case TokenCacheItem.Srt:
                return 4;
            case TokenCacheItem.Dat variant_value:
                // Worked example: a Dat with meta null costs 4 for the tag, plus the two string
                // sizes, plus 1 for the absent flag.
                return (
                    4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.ip)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.locationId)
                    + FfiConverterOptionalTypeDIPLocationMeta.INSTANCE.AllocationSize(variant_value.meta)
                );
            case TokenCacheItem.Drt variant_value:
                return (
                    4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.ip)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.locationId)
                );
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTokenCacheItem.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Emits the tag, then the fields in the order Read expects; changing a tag number or field
    /// order here without changing Read breaks round-tripping.
    /// </summary>
    public override void Write(TokenCacheItem value, BigEndianStream stream) {
        switch (value) {
            case TokenCacheItem.Cat:
                stream.WriteInt(1);
                break;
            case TokenCacheItem.Srt:
                stream.WriteInt(2);
                break;
            case TokenCacheItem.Dat variant_value:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(variant_value.ip, stream);
                FfiConverterString.INSTANCE.Write(variant_value.locationId, stream);
                // Goes through the optional converter, which writes a 0 byte for null or a 1 byte
                // followed by the encoded meta.
                FfiConverterOptionalTypeDIPLocationMeta.INSTANCE.Write(variant_value.meta, stream);
                break;
            case TokenCacheItem.Drt variant_value:
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(variant_value.ip, stream);
                FfiConverterString.INSTANCE.Write(variant_value.locationId, stream);
                break;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTokenCacheItem.Write()", value));
        }
    }
}

/// <summary>
/// Base of the error family; every case is a nested subclass with public fields and a parameterless
/// base call, so no message text is passed to the base constructor.
/// </summary>
public class TokenException : UniffiException {
    public TokenException() : base() { }
    public class ApiException : TokenException {
        /// <summary>
        /// Wrapped error from the API-request module, kept as-is so the caller can inspect the
        /// original cause.
        /// </summary>
        public uniffi.kp_api_requests.ApiRequestException source;
        public ApiException(
            uniffi.kp_api_requests.ApiRequestException source
        ) : base() {
            this.source = source;
        }
    }

    public class TokenValidation : TokenException {
        /// <summary>
        /// Wrapped JWT error, encoded by that module's own converter under tag 2.
        /// </summary>
        public uniffi.kp_jwt.JwtException source;
        public TokenValidation(
            uniffi.kp_jwt.JwtException source
        ) : base() {
            this.source = source;
        }
    }

    public class Encryption : TokenException {
        /// <summary>
        /// Wrapped crypto error, encoded under tag 3.
        /// </summary>
        public uniffi.kp_crypto.CryptoException source;
        public Encryption(
            uniffi.kp_crypto.CryptoException source
        ) : base() {
            this.source = source;
        }
    }

    public class Storage : TokenException {
        /// <summary>
        /// Wrapped storage-callback error, encoded under tag 4.
        /// </summary>
        public uniffi.dalnelor_configuration.StorageCallbackException source;
        public Storage(
            uniffi.dalnelor_configuration.StorageCallbackException source
        ) : base() {
            this.source = source;
        }
    }

    public class Json : TokenException {
        public string desc;
        /// <summary>
        /// May be null; it travels through the optional-string converter, so null costs one byte on
        /// the wire.
        /// </summary>
        public string? json;
        public Json(
            string desc, 
            string? json
        ) : base() {
            this.desc = desc;
            this.json = json;
        }
    }

    public class ClientAborted : TokenException {
        /// <summary>
        /// Free-form text, encoded as a plain required string under tag 6.
        /// </summary>
        public string state;
        public ClientAborted(
            string state
        ) : base() {
            this.state = state;
        }
    }

    public class InvalidData : TokenException {
        public string desc;
        public InvalidData(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

    public class AttestationFailure : TokenException {
        public string desc;
        public AttestationFailure(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

    public class InvalidDrt : TokenException {
        public string desc;
        public InvalidDrt(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

    public class Blinding : TokenException {
        public string desc;
        public Blinding(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

    public class DipSubscriptionLocked : TokenException {
        /// <summary>
        /// Tags 11 and 12 both send subscriptionId before desc; the two cases share a layout and
        /// differ only by tag.
        /// </summary>
        public string subscriptionId;
        public string desc;
        public DipSubscriptionLocked(
            string subscriptionId, 
            string desc
        ) : base() {
            this.subscriptionId = subscriptionId;
            this.desc = desc;
        }
    }

    public class DipWrongBackupPassword : TokenException {
        public string subscriptionId;
        public string desc;
        public DipWrongBackupPassword(
            string subscriptionId, 
            string desc
        ) : base() {
            this.subscriptionId = subscriptionId;
            this.desc = desc;
        }
    }

    public class DipReset : TokenException {
        /// <summary>
        /// A single string even though the name is plural; it is sent as one string and is never
        /// split here.
        /// </summary>
        public string subscriptionIds;
        public string desc;
        public DipReset(
            string subscriptionIds, 
            string desc
        ) : base() {
            this.subscriptionIds = subscriptionIds;
            this.desc = desc;
        }
    }

    public class DipEntitlement : TokenException {
        public string desc;
        public DipEntitlement(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

    public class DrtBackupConflict : TokenException {
        /// <summary>
        /// Unsigned 32-bit count, encoded under tag 15 by the UInt32 converter, not as a string.
        /// </summary>
        public uint attempts;
        public DrtBackupConflict(
            uint attempts
        ) : base() {
            this.attempts = attempts;
        }
    }

    public class BackupFailed : TokenException {
        public string desc;
        public BackupFailed(
            string desc
        ) : base() {
            this.desc = desc;
        }
    }

}

/// <summary>
/// Wire format for TokenException: a 4-byte tag from 1 to 16, then that case's fields; it also
/// implements CallStatusErrorHandler for TokenException.
/// </summary>
class FfiConverterTypeTokenException: FfiConverterRustBuffer<TokenException>, CallStatusErrorHandler<TokenException> {
    /// <summary>
    /// Shared stateless instance, like the cache-item converter's.
    /// </summary>
    public static FfiConverterTypeTokenException INSTANCE = new FfiConverterTypeTokenException();

    /// <summary>
    /// Rebuilds the matching subclass from a tag and its fields; argument order again follows
    /// left-to-right evaluation, so fields come off the stream in parameter order.
    /// </summary>
    public override TokenException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            // Tags 1 to 4 hand the rest of the bytes to the converter of the wrapped module's
            // error type, which reads exactly its own encoding.
            case 1: return new TokenException.ApiException(
                uniffi.kp_api_requests.FfiConverterTypeApiRequestException.INSTANCE.Read(stream));
            case 2: return new TokenException.TokenValidation(
                uniffi.kp_jwt.FfiConverterTypeJwtException.INSTANCE.Read(stream));
            case 3: return new TokenException.Encryption(
                uniffi.kp_crypto.FfiConverterTypeCryptoException.INSTANCE.Read(stream));
            case 4: return new TokenException.Storage(
                uniffi.dalnelor_configuration.FfiConverterTypeStorageCallbackException.INSTANCE.Read(stream));
            // desc is always present; json follows with its own presence byte.
            case 5: return new TokenException.Json(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
                );
            case 6: return new TokenException.ClientAborted(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 7: return new TokenException.InvalidData(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 8: return new TokenException.AttestationFailure(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 9: return new TokenException.InvalidDrt(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 10: return new TokenException.Blinding(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 11: return new TokenException.DipSubscriptionLocked(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 12: return new TokenException.DipWrongBackupPassword(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 13: return new TokenException.DipReset(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 14: return new TokenException.DipEntitlement(
                FfiConverterString.INSTANCE.Read(stream)
                );
            // Only case whose payload is a number rather than strings.
            case 15: return new TokenException.DrtBackupConflict(
                FfiConverterUInt32.INSTANCE.Read(stream)
                );
            case 16: return new TokenException.BackupFailed(
                FfiConverterString.INSTANCE.Read(stream)
                );
            // Unknown tags raise InternalException, not a TokenException, so callers catching only
            // TokenException will not see this failure.
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeTokenException.Read()", value));
        }
    }

    /// <summary>
    /// Size is the 4-byte tag plus the sizes of the case's fields, for example InvalidData costs 4
    /// plus the encoded size of desc, and DrtBackupConflict costs 4 plus the UInt32 converter's
    /// size.
    /// </summary>
    public override int AllocationSize(TokenException value) {
        switch (value) {
            case TokenException.ApiException variant_value:
                // The wrapped error's size comes from its own converter, so any change to that
                // type's encoding is reflected here without edits.
                return 4
                    + uniffi.kp_api_requests.FfiConverterTypeApiRequestException.INSTANCE.AllocationSize(variant_value.source);
            case TokenException.TokenValidation variant_value:
                return 4
                    + uniffi.kp_jwt.FfiConverterTypeJwtException.INSTANCE.AllocationSize(variant_value.source);
            case TokenException.Encryption variant_value:
                return 4
                    + uniffi.kp_crypto.FfiConverterTypeCryptoException.INSTANCE.AllocationSize(variant_value.source);
            case TokenException.Storage variant_value:
                return 4
                    + uniffi.dalnelor_configuration.FfiConverterTypeStorageCallbackException.INSTANCE.AllocationSize(variant_value.source);
            case TokenException.Json variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc)
                    + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.json);
            case TokenException.ClientAborted variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.state);
            case TokenException.InvalidData variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.AttestationFailure variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.InvalidDrt variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.Blinding variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.DipSubscriptionLocked variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.subscriptionId)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.DipWrongBackupPassword variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.subscriptionId)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.DipReset variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.subscriptionIds)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.DipEntitlement variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            case TokenException.DrtBackupConflict variant_value:
                return 4
                    + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.attempts);
            case TokenException.BackupFailed variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.desc);
            // A plain TokenException or a subclass not listed above ends up here.
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeTokenException.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Tags written here must stay equal to the case numbers in Read; for example DipReset writes
    /// 13, then subscriptionIds, then desc.
    /// </summary>
    public override void Write(TokenException value, BigEndianStream stream) {
        switch (value) {
            case TokenException.ApiException variant_value:
                stream.WriteInt(1);
                uniffi.kp_api_requests.FfiConverterTypeApiRequestException.INSTANCE.Write(variant_value.source, stream);
                break;
            case TokenException.TokenValidation variant_value:
                stream.WriteInt(2);
                uniffi.kp_jwt.FfiConverterTypeJwtException.INSTANCE.Write(variant_value.source, stream);
                break;
            case TokenException.Encryption variant_value:
                stream.WriteInt(3);
                uniffi.kp_crypto.FfiConverterTypeCryptoException.INSTANCE.Write(variant_value.source, stream);
                break;
            case TokenException.Storage variant_value:
                stream.WriteInt(4);
                uniffi.dalnelor_configuration.FfiConverterTypeStorageCallbackException.INSTANCE.Write(variant_value.source, stream);
                break;
            case TokenException.Json variant_value:
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                FfiConverterOptionalString.INSTANCE.Write(variant_value.json, stream);
                break;
            case TokenException.ClientAborted variant_value:
                stream.WriteInt(6);
                FfiConverterString.INSTANCE.Write(variant_value.state, stream);
                break;
            case TokenException.InvalidData variant_value:
                stream.WriteInt(7);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.AttestationFailure variant_value:
                stream.WriteInt(8);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.InvalidDrt variant_value:
                stream.WriteInt(9);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.Blinding variant_value:
                stream.WriteInt(10);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.DipSubscriptionLocked variant_value:
                stream.WriteInt(11);
                FfiConverterString.INSTANCE.Write(variant_value.subscriptionId, stream);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.DipWrongBackupPassword variant_value:
                stream.WriteInt(12);
                FfiConverterString.INSTANCE.Write(variant_value.subscriptionId, stream);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.DipReset variant_value:
                stream.WriteInt(13);
                FfiConverterString.INSTANCE.Write(variant_value.subscriptionIds, stream);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.DipEntitlement variant_value:
                stream.WriteInt(14);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            case TokenException.DrtBackupConflict variant_value:
                stream.WriteInt(15);
                // Written with the UInt32 converter to match the Read side for tag 15.
                FfiConverterUInt32.INSTANCE.Write(variant_value.attempts, stream);
                break;
            case TokenException.BackupFailed variant_value:
                stream.WriteInt(16);
                FfiConverterString.INSTANCE.Write(variant_value.desc, stream);
                break;
            // Same rejection as in AllocationSize, so an unlisted case fails before any bytes are
            // written.
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeTokenException.Write()", value));
        }
    }
}

/// <summary>
/// Encodes a nullable string as a one-byte flag followed, when present, by the normal string
/// encoding.
/// </summary>
class FfiConverterOptionalString: FfiConverterRustBuffer<string?> {
    public static FfiConverterOptionalString INSTANCE = new FfiConverterOptionalString();

    public override string? Read(BigEndianStream stream) {
        // Any nonzero flag counts as present, although Write only ever emits 0 or 1.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterString.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Null costs just the flag byte; for example a null json in TokenException.Json adds 1 to that
    /// case's size.
    /// </summary>
    public override int AllocationSize(string? value) {
        if (value == null) {
            return 1;
        } else {
            // The null check above guarantees value is non-null here, so the cast only narrows the
            // nullable annotation.
            return 1 + FfiConverterString.INSTANCE.AllocationSize((string)value!);
        }
    }

    /// <summary>
    /// Flag 0 for null, and nothing follows; flag 1 and then the string otherwise, matching Read.
    /// </summary>
    public override void Write(string? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterString.INSTANCE.Write(value, stream);
        }
    }
}

/// <summary>
/// Same presence-flag layout as the optional-string converter, applied to DipLocationMeta; used by
/// the meta field of TokenCacheItem.Dat.
/// </summary>
class FfiConverterOptionalTypeDIPLocationMeta: FfiConverterRustBuffer<DipLocationMeta?> {
    public static FfiConverterOptionalTypeDIPLocationMeta INSTANCE = new FfiConverterOptionalTypeDIPLocationMeta();

    public override DipLocationMeta? Read(BigEndianStream stream) {
        // A zero flag means absent, and no further bytes for this value are consumed.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeDIPLocationMeta.INSTANCE.Read(stream);
    }

    public override int AllocationSize(DipLocationMeta? value) {
        if (value == null) {
            return 1;
        } else {
            // One flag byte plus the size given by the DipLocationMeta converter.
            return 1 + FfiConverterTypeDIPLocationMeta.INSTANCE.AllocationSize((DipLocationMeta)value!);
        }
    }

    /// <summary>
    /// Writes the flag, then delegates the body, so the bytes match what Read expects.
    /// </summary>
    public override void Write(DipLocationMeta? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeDIPLocationMeta.INSTANCE.Write(value, stream);
        }
    }
}
