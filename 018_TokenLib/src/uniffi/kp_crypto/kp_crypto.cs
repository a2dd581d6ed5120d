/*
 * Connects C# code to the native library dalnelor_manager: it declares the status record that
 * native calls fill in, imports the native entry points for buffer handling and for driving native
 * futures, converts strings to and from native buffers as UTF-8, and defines the error types for
 * cryptographic failures. Each native call that takes a RustCallStatus by ref reports its outcome
 * through that struct's code, and a nonzero code is how a failure is signalled rather than through
 * the return value. The static constructor of _UniFFILib checks the library's contract version
 * before any native call made through that class can run. String values go out through Lower or
 * Write and come back through Lift or Read, and Lift takes ownership of the buffer it is given.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;



namespace uniffi.kp_crypto {
/// <summary>
/// Sequential layout keeps the fields in declared order, code first and then error_buf, so the
/// struct can be passed by ref to the native functions below and filled in place.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
struct RustCallStatus {
    /// <summary>
    /// The predicates below read this as 0 for success, 1 for error and 2 for panic.
    /// </summary>
    public sbyte code;

    // Note: this is a `RustBuffer` because a `string` would be marshalled as
    // LpWStr on Windows (wchar_t *), which would need to be converted back to
    // Rust string in `CheckCallStatus` and would require freeing the original wchar_t *.
    public RustBuffer error_buf;

    public bool IsSuccess() {
        return code == 0;
    }

    public bool IsError() {
        return code == 1;
    }

    /// <summary>
    /// A code outside 0 to 2 makes all three predicates false, so a caller that tests only these
    /// methods will see neither success nor failure for such a value.
    /// </summary>
    public bool IsPanic() {
        return code == 2;
    }
}
}

namespace uniffi.kp_crypto {
/// <summary>
/// Every entry point binds to the native library dalnelor_manager with the Cdecl convention; a
/// mismatched convention corrupts the stack on platforms where it matters.
/// </summary>
internal static class _UniFFILib {
    /// <summary>
    /// Asks the native side for a buffer of the given size; the outcome lands in the status
    /// argument, so callers must check it before using the returned buffer.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_crypto_rustbuffer_alloc(
        int size, ref RustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Builds a native buffer from a ForeignBytes value, the route for handing existing bytes to
    /// the native side rather than writing into a fresh allocation.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_crypto_rustbuffer_from_bytes(
        ForeignBytes bytes, ref RustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Releases a native buffer; after this call the same RustBuffer value must not be read,
    /// written or freed again.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rustbuffer_free(
        RustBuffer buf, ref RustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Returns a buffer with room for at least additional more bytes; the result replaces the
    /// buffer passed in, so callers keep only the returned value.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_crypto_rustbuffer_reserve(
        RustBuffer buf, int additional, ref RustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Registers one function pointer that the native side calls back to when a future can make
    /// progress; it must be set before polling any future below.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_continuation_callback_set(IntPtr callback

    );

    /// <summary>
    /// From here on, each return type has the same four calls: poll with a callback, cancel, free,
    /// and complete, which yields the result and fills the status; complete is read after polling
    /// finishes and free is called last.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_u8(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_u8(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_u8(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern byte ffi_kp_crypto_rust_future_complete_u8(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_i8(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_i8(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_i8(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern sbyte ffi_kp_crypto_rust_future_complete_i8(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_u16(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_u16(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_u16(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern ushort ffi_kp_crypto_rust_future_complete_u16(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_i16(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_i16(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_i16(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern short ffi_kp_crypto_rust_future_complete_i16(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_u32(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_u32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_u32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern uint ffi_kp_crypto_rust_future_complete_u32(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_i32(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_i32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_i32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern int ffi_kp_crypto_rust_future_complete_i32(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_u64(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_u64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_u64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern ulong ffi_kp_crypto_rust_future_complete_u64(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_i64(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_i64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_i64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern long ffi_kp_crypto_rust_future_complete_i64(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_f32(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_f32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_f32(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern float ffi_kp_crypto_rust_future_complete_f32(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_f64(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_f64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_f64(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern double ffi_kp_crypto_rust_future_complete_f64(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_pointer(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_pointer(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_pointer(IntPtr handle

    );

    /// <summary>
    /// For pointer results, complete hands back a SafeHandle, so the managed wrapper owns the
    /// native object's release instead of a raw IntPtr.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern SafeHandle ffi_kp_crypto_rust_future_complete_pointer(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_rust_buffer(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_rust_buffer(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_rust_buffer(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_crypto_rust_future_complete_rust_buffer(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_poll_void(IntPtr handle, IntPtr uniffiCallback

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_cancel_void(IntPtr handle

    );

    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_free_void(IntPtr handle

    );

    /// <summary>
    /// The void variant yields no value, so success or failure is known only from the status
    /// struct.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void ffi_kp_crypto_rust_future_complete_void(IntPtr handle, ref RustCallStatus _uniffi_out_err

    );

    /// <summary>
    /// Takes no status argument; its result is compared in uniffiCheckContractApiVersion and is the
    /// first native call made when this class initialises.
    /// </summary>
    [DllImport("dalnelor_manager", CallingConvention=CallingConvention.Cdecl)]
    public static extern uint ffi_kp_crypto_uniffi_contract_version(
    );


    /// <summary>
    /// The runtime runs a static constructor before the first access to any static member, so the
    /// version check runs before the first native call through this class; if it throws, the
    /// runtime wraps the error in TypeInitializationException and later uses of the class fail too.
    /// </summary>
    static _UniFFILib() {
        uniffiCheckContractApiVersion();
        uniffiCheckApiChecksums();
        
    }

    static void uniffiCheckContractApiVersion() {
        var scaffolding_contract_version = ffi_kp_crypto_uniffi_contract_version();
        // Any mismatch is fatal; for example, a library returning 25 produces the message
        // "expected version `24`, library returned `25`".
        if (24U != scaffolding_contract_version) {
            throw new UniffiContractVersionException(String.Format("uniffi.kp_crypto: uniffi bindings expected version `24`, library returned `{0}`", scaffolding_contract_version));
        }
    }

    static void uniffiCheckApiChecksums() {
    }
}
/// <summary>
/// Maps C# strings to native buffers and back as UTF-8, with two formats: Lower and Lift use the
/// whole buffer as the bytes, while Write and Read put an int byte count before the bytes inside a
/// larger stream.
/// </summary>
class FfiConverterString: FfiConverter<String, RustBuffer> {
    public static FfiConverterString INSTANCE = new FfiConverterString();

    /// <summary>
    /// Takes ownership of value: the native buffer is freed here, so the caller must not use or
    /// free it afterwards.
    /// </summary>
    public override String Lift(RustBuffer value) {
        try {
            var buffer = value.AsStream();
            // Reads exactly value.len bytes, the full contents, since a lifted string carries no
            // length prefix.
            byte[] tmpArr = buffer.ReadBytes(value.len);
            return System.Text.Encoding.UTF8.GetString(tmpArr);
        } finally {
            // Freeing in finally releases the native memory even when reading or decoding throws.
            RustBuffer.Free(value);
        }
    }

    public override String Read(BigEndianStream stream) {
        // The prefix counts bytes, not characters, matching what Write emits.
        var length = stream.ReadInt();
        byte[] bytesArr = stream.ReadBytes(length);
        return System.Text.Encoding.UTF8.GetString(bytesArr);
    }

    /// <summary>
    /// Produces a buffer whose length equals the UTF-8 byte count with no prefix; for example,
    /// "héllo" becomes 6 bytes, because é takes two, and the caller owns the returned buffer.
    /// </summary>
    public override RustBuffer Lower(String value) {
        var bytes = System.Text.Encoding.UTF8.GetBytes(value);
        var rbuf = RustBuffer.Alloc(bytes.Length);
        rbuf.AsWriteableStream().WriteBytes(bytes);
        return rbuf;
    }

    /// <summary>
    /// Gives an upper bound rather than an exact size: 4 bytes for the prefix plus 3 per UTF-16
    /// char. For "abc" it returns 13 while Write uses 7, and a surrogate pair, two chars needing 4
    /// bytes, is covered by its bound of 6.
    /// </summary>
    public override int AllocationSize(String value) {
        const int sizeForLength = 4;
        var byteCount = value.Length * 3;
        return sizeForLength + byteCount;
    }

    /// <summary>
    /// The written length is byteArr.Length, not value.Length; "é" is one char but writes a prefix
    /// of 2 followed by two bytes.
    /// </summary>
    public override void Write(String value, BigEndianStream stream) {
        var byteArr = System.Text.Encoding.UTF8.GetBytes(value);
        stream.WriteInt(byteArr.Length);
        stream.WriteBytes(byteArr);
    }
}

/// <summary>
/// Each nested class is one kind of cryptographic failure, so catching CryptoException catches them
/// all while catching a nested type selects one kind.
/// </summary>
public class CryptoException: UniffiException {
    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class Decryption: CryptoException {
            /// <summary>
            /// The description is stored only in this public field and is not passed to the base
            /// constructor, so readers should take the text from desc rather than from the
            /// exception message.
            /// </summary>
            public string @desc;
            public Decryption(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class Encryption: CryptoException {
            public string @desc;
            public Encryption(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class Json: CryptoException {
            public string @desc;
            public Json(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class AesKeyGeneration: CryptoException {
            public string @desc;
            public AesKeyGeneration(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class Hkdf: CryptoException {
            public string @desc;
            public Hkdf(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    /// <summary>
    /// Like the other variants it holds nothing but desc; the only way to tell kinds apart is the
    /// runtime type.
    /// </summary>
    public class Nonce: CryptoException {
            public string @desc;
            public Nonce(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class RandomGenerator: CryptoException {
            public string @desc;
            public RandomGenerator(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class EcdhGeneratePrivateKey: CryptoException {
            public string @desc;
            public EcdhGeneratePrivateKey(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class EcdhGeneratePublicKey: CryptoException {
            public string @desc;
            public EcdhGeneratePublicKey(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    public class EcdhGenerateSharedSecret: CryptoException {
            public string @desc;
            public EcdhGenerateSharedSecret(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
    /// <summary>
    /// The last variant has the same shape; a handler can write catch
    /// (CryptoException.EcdhOpenSslKeyGeneration e) and read e.desc to get the native side's text.
    /// </summary>
    public class EcdhOpenSslKeyGeneration: CryptoException {
            public string @desc;
            public EcdhOpenSslKeyGeneration(
                    string @desc) {
                    this.@desc = @desc;
            }
    }
}


}
