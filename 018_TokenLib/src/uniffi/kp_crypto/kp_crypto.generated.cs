// Error converter of the kp_crypto crate (uniffi-bindgen-cs): each CryptoException variant
// crosses as its tag (1-based, in declaration order) and its description.

#nullable enable

using System;

namespace uniffi.kp_crypto {

class FfiConverterTypeCryptoException : FfiConverterRustBuffer<CryptoException>, CallStatusErrorHandler<CryptoException> {
    public static FfiConverterTypeCryptoException INSTANCE = new FfiConverterTypeCryptoException();

    /// <summary>
    /// Reads in the order Write writes: first the 4-byte tag chosen by the switch, then that
    /// variant's description string, so the stream ends up just past the whole error.
    /// </summary>
    public override CryptoException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            // Example: bytes holding the tag 1 followed by an encoded string give a
            // CryptoException.Decryption whose description is that string.
            case 1: return new CryptoException.Decryption(FfiConverterString.INSTANCE.Read(stream));
            case 2: return new CryptoException.Encryption(FfiConverterString.INSTANCE.Read(stream));
            case 3: return new CryptoException.Json(FfiConverterString.INSTANCE.Read(stream));
            case 4: return new CryptoException.AesKeyGeneration(FfiConverterString.INSTANCE.Read(stream));
            case 5: return new CryptoException.Hkdf(FfiConverterString.INSTANCE.Read(stream));
            case 6: return new CryptoException.Nonce(FfiConverterString.INSTANCE.Read(stream));
            case 7: return new CryptoException.RandomGenerator(FfiConverterString.INSTANCE.Read(stream));
            case 8: return new CryptoException.EcdhGeneratePrivateKey(FfiConverterString.INSTANCE.Read(stream));
            case 9: return new CryptoException.EcdhGeneratePublicKey(FfiConverterString.INSTANCE.Read(stream));
            case 10: return new CryptoException.EcdhGenerateSharedSecret(FfiConverterString.INSTANCE.Read(stream));
            case 11: return new CryptoException.EcdhOpenSslKeyGeneration(FfiConverterString.INSTANCE.Read(stream));
            // Any tag outside 1 to 11, such as 0 or 12, throws InternalException once only the tag
            // has been consumed, and the description that may follow is left unread.
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCryptoException.Read()", value));
        }
    }

    /// <summary>
    /// The size must match the bytes Write emits exactly: 4 for the Int32 tag plus whatever
    /// FfiConverterString reports for the description. For example, a description that the string
    /// converter sizes at 10 bytes gives 14.
    /// </summary>
    public override int AllocationSize(CryptoException value) {
        switch (value) {
            case CryptoException.Decryption variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.Encryption variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.Json variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.AesKeyGeneration variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.Hkdf variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.Nonce variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.RandomGenerator variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.EcdhGeneratePrivateKey variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.EcdhGeneratePublicKey variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.EcdhGenerateSharedSecret variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            case CryptoException.EcdhOpenSslKeyGeneration variant_value:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.@desc);
            // This is reached only by a CryptoException that is none of the eleven listed
            // variants, for example a variant added to the type but not to this switch.
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCryptoException.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Each tag number here must stay paired with the same case in Read. If a number is shifted in
    /// only one of the two methods, errors still decode, but as a different variant.
    /// </summary>
    public override void Write(CryptoException value, BigEndianStream stream) {
        switch (value) {
            case CryptoException.Decryption variant_value:
                // The tag goes first because Read picks the variant from it before reading the
                // description.
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.Encryption variant_value:
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.Json variant_value:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.AesKeyGeneration variant_value:
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.Hkdf variant_value:
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.Nonce variant_value:
                stream.WriteInt(6);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.RandomGenerator variant_value:
                stream.WriteInt(7);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.EcdhGeneratePrivateKey variant_value:
                stream.WriteInt(8);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.EcdhGeneratePublicKey variant_value:
                stream.WriteInt(9);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            case CryptoException.EcdhGenerateSharedSecret variant_value:
                stream.WriteInt(10);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            // Tag 11, the highest one, pairs with the last case in Read.
            case CryptoException.EcdhOpenSslKeyGeneration variant_value:
                stream.WriteInt(11);
                FfiConverterString.INSTANCE.Write(variant_value.@desc, stream);
                break;
            // This mirrors the default in AllocationSize, so an unknown subtype fails before any
            // byte is written.
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCryptoException.Write()", value));
        }
    }
}

}
