/*
 * Binds the native library's buffer and future entry points for the kp_api_requests component and
 * converts values between managed form and the byte layout used across the boundary. The static
 * constructor of _UniFFILib checks the scaffolding contract version before any extern can be
 * reached. The converters share one serialization scheme. FfiConverterString and
 * FfiConverterUInt16 encode leaf values, FfiConverterOptionalString adds a presence byte, and
 * FfiConverterTypeApiRequestException writes an integer variant tag followed by that variant's
 * fields. Decoding reads the tag first and then the fields in the order they were written, so
 * Read, Write and AllocationSize must agree on every tag and field order.
 */
namespace uniffi.kp_api_requests;

using System.Runtime.InteropServices;
/// <summary>
/// Static class that binds the native "dalnelor_manager" library entry points. Its static constructor
/// runs the contract check, so the first use of any member fails if the library speaks a different
/// contract.
/// </summary>
internal static class _UniFFILib {
    /// <summary>
    /// Asks the native side for a RustBuffer with room for size bytes. Like the other entry points
    /// that take a RustCallStatus, it reports failure through that argument rather than by
    /// returning a value, so the caller has to inspect the status after the call.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_api_requests_rustbuffer_alloc(
        int @size,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// Copies caller-owned bytes, described by ForeignBytes as a length plus a pointer, into a new
    /// buffer owned by the native side. The memory behind the pointer must stay valid and must not
    /// move while this call runs.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_api_requests_rustbuffer_from_bytes(
        ForeignBytes @bytes,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// Releases a buffer that the native side allocated, after which its data must not be read. For
    /// this reason FfiConverterString.Lift copies the bytes out before it frees the buffer.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rustbuffer_free(
        RustBuffer @buf,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// Grows the buffer so it has at least additional more bytes. It returns a buffer value that
    /// replaces the one passed in.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_api_requests_rustbuffer_reserve(
        RustBuffer @buf,
        int @additional,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// Registers a single function pointer, passed as nint, that the native future machinery
    /// invokes when a polled future can make progress. There is no status argument, so this call
    /// cannot report failure.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_continuation_callback_set(
        nint @callback
        );

    /// <summary>
    /// The u8 family shows the pattern that every result type below repeats. Poll with a callback
    /// until the future is ready, call complete once to take the result, then free the handle, or
    /// call cancel to abandon the future. Of the four, only complete takes a RustCallStatus, so
    /// errors from the future surface there.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_u8(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_u8(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_u8(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern byte ffi_kp_api_requests_rust_future_complete_u8(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_i8(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_i8(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_i8(
        nint @handle
        );

    /// <summary>
    /// The signed families mirror the unsigned ones and differ only in the C# return type of
    /// complete. That type must match the native return width; for example, sbyte is one byte, like
    /// u8.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern sbyte ffi_kp_api_requests_rust_future_complete_i8(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_u16(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_u16(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_u16(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern ushort ffi_kp_api_requests_rust_future_complete_u16(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_i16(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_i16(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_i16(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern short ffi_kp_api_requests_rust_future_complete_i16(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_u32(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_u32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_u32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern uint ffi_kp_api_requests_rust_future_complete_u32(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_i32(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_i32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_i32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int ffi_kp_api_requests_rust_future_complete_i32(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_u64(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_u64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_u64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern ulong ffi_kp_api_requests_rust_future_complete_u64(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_i64(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_i64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_i64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern long ffi_kp_api_requests_rust_future_complete_i64(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_f32(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_f32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_f32(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern float ffi_kp_api_requests_rust_future_complete_f32(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_f64(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_f64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_f64(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern double ffi_kp_api_requests_rust_future_complete_f64(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_pointer(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_pointer(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_pointer(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern SafeHandle ffi_kp_api_requests_rust_future_complete_pointer(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// In the rust_buffer family, complete returns a RustBuffer by value. Whoever receives it owns
    /// it and must release it, for example by lifting a string through FfiConverterString.Lift,
    /// which frees the buffer.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_rust_buffer(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_rust_buffer(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_rust_buffer(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_kp_api_requests_rust_future_complete_rust_buffer(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_poll_void(
        nint @handle,
        nint @uniffiCallback
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_cancel_void(
        nint @handle
        );

    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_free_void(
        nint @handle
        );

    /// <summary>
    /// A void future yields no value from complete, so only the status argument tells whether the
    /// future failed.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ffi_kp_api_requests_rust_future_complete_void(
        nint @handle,
        ref RustCallStatus _uniffi_out_err
        );

    /// <summary>
    /// Takes no status argument, so it can be called before anything else about the library is
    /// known. uniffiCheckContractApiVersion relies on that.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("dalnelor_manager", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern uint ffi_kp_api_requests_uniffi_contract_version(
        );

    /// <summary>
    /// If the version check throws, the type initializer fails, and every later access to any
    /// member of _UniFFILib raises TypeInitializationException instead of calling into the library.
    /// </summary>
    static _UniFFILib() {
        uniffiCheckContractApiVersion();
        uniffiCheckApiChecksums();
        
    }

    static private void uniffiCheckContractApiVersion() {
        uint scaffoldingContractVersion = ffi_kp_api_requests_uniffi_contract_version();
        // The check is an exact match, not a range. A library that reports 25 throws here with the
        // message ending in library returned `25`.
        if (24 != scaffoldingContractVersion) {
            throw new UniffiContractVersionException($"uniffi.kp_api_requests: uniffi bindings expected version `24`, library returned `{scaffoldingContractVersion}`");
        }
    }

    static private void uniffiCheckApiChecksums() {
    }
}

/// <summary>
/// Passes ushort values unchanged across the boundary, since Lift and Lower return their input.
/// Inside buffers it stores them in exactly two bytes; the Http error code travels this way.
/// </summary>
internal class FfiConverterUInt16: FfiConverter<ushort, ushort> {
    public static FfiConverterUInt16 INSTANCE = new FfiConverterUInt16();

    public override ushort Lift(ushort value) {
        return value;
    }
    
    public override ushort Read(BigEndianStream stream) {
        return stream.ReadUShort();
    }

    public override ushort Lower(ushort value) {
        return value;
    }

    public override int AllocationSize(ushort value)
    {
        // The size is fixed, so a code such as 404 always takes 2 bytes, and an Http error
        // therefore sizes to 4 + 2 = 6.
        return 2;
    }

    public override void Write(ushort value, BigEndianStream stream) {
        stream.WriteUShort(value);
    }
}

/// <summary>
/// A string has two encodings. As a top-level value the buffer holds bare UTF-8 bytes. Nested
/// inside another structure, Read and Write put a 4-byte length before the bytes.
/// </summary>
internal class FfiConverterString: FfiConverter<string, RustBuffer> {
    public static FfiConverterString INSTANCE = new FfiConverterString();

    // Note: we don't inherit from FfiConverterRustBuffer, because we use a
    // special encoding when lowering/lifting.  We can use `RustBuffer.len` to
    // store our length and avoid writing it out to the buffer.
    public override string Lift(RustBuffer value) {
        try {
            // Exactly len bytes are read from the start of the buffer, and any capacity beyond len
            // is ignored.
            var bytes = value.AsStream().ReadBytes((int) value.len);
            return System.Text.Encoding.UTF8.GetString(bytes);
        } finally {
            // The finally block frees the buffer even when decoding throws. Calling Lift therefore
            // hands over ownership, and the caller must neither free nor read the buffer
            // afterwards.
            RustBuffer.Free(value);
        }
    }

    public override string Read(BigEndianStream stream) {
        // The length comes first and counts encoded bytes, not characters. For example, a prefix
        // of 3 followed by three UTF-8 bytes decodes to a three-byte string.
        var length = stream.ReadInt();
        var bytes = stream.ReadBytes(length);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    public override RustBuffer Lower(string value) {
        // The buffer is sized to the encoded byte count and no length prefix is written. "é"
        // encodes to 2 bytes, so a 2-byte buffer is allocated for a one-character string.
        var bytes = System.Text.Encoding.UTF8.GetBytes(value);
        var buf = RustBuffer.Alloc(bytes.Length);
        buf.AsWriteableStream().WriteBytes(bytes);
        // The returned buffer belongs to whoever passes it on to native code.
        return buf;
    }

    public override int AllocationSize(string value)
    {
        // Upper bound: at most 3 UTF-8 bytes per char plus a 4-byte length prefix.
        // This avoids encoding the string just to measure it.
        var size = value.Length * 3;
        // For example, "héllo" has 5 chars, giving 4 + 15 = 19, while Write emits only 4 + 6 = 10
        // bytes. The estimate can exceed the real size but never falls below it.
        return 4 + size;
    }

    public override void Write(string value, BigEndianStream stream) {
        var bytes = System.Text.Encoding.UTF8.GetBytes(value);
        // The prefix holds bytes.Length rather than value.Length, so it matches the count that
        // Read passes to ReadBytes.
        stream.WriteInt(bytes.Length);
        stream.WriteBytes(bytes);
    }
}

/// <summary>
/// A closed set of seven variants, each a nested subclass carrying its own payload. Callers catch
/// the base type and pattern-match on the variant, as the converter below does. Each primary
/// constructor copies its parameters into public fields of the same name.
/// </summary>
public class ApiRequestException: UniffiException {
    // Each variant is a nested class
    public class CredentialsInvalid(string desc): ApiRequestException {
        public string desc = desc;
        
        
    }
    public class CacheException(string desc): ApiRequestException {
        public string desc = desc;
        
        
    }
    public class Network(string desc): ApiRequestException {
        public string desc = desc;
        
        
    }
    /// <summary>
    /// Carries a numeric status code instead of text, which makes it the only variant serialized
    /// through FfiConverterUInt16.
    /// </summary>
    public class Http(ushort httpCode): ApiRequestException {
        public ushort httpCode = httpCode;
        
        
    }
    public class InvalidUrl(string desc): ApiRequestException {
        public string desc = desc;
        
        
    }
    /// <summary>
    /// The only variant with two fields and the only one with a nullable field. json may be null
    /// and is encoded after desc through FfiConverterOptionalString.
    /// </summary>
    public class InvalidJsonContent(string desc, string? json): ApiRequestException {
        public string desc = desc;
        public string? json = json;
        
    }
    public class Internal(string desc): ApiRequestException {
        public string desc = desc;
        
        
    }
    
}

/// <summary>
/// Converts ApiRequestException to and from the tagged buffer layout. Through
/// CallStatusErrorHandler it also turns the error buffer of a failed call into the matching
/// exception. Its Lift is inherited, because this class defines only Read, AllocationSize and
/// Write.
/// </summary>
internal class FfiConverterTypeApiRequestException : FfiConverterRustBuffer<ApiRequestException>, CallStatusErrorHandler<ApiRequestException> {
    public override ApiRequestException Read(BigEndianStream stream) {
        // The tag is a 4-byte int numbered from 1, and no variant uses 0. For example, tag 4
        // followed by the two bytes of 503 yields Http with httpCode 503.
        var value = stream.ReadInt();
        switch (value) {
            case 1: return new ApiRequestException.CredentialsInvalid(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 2: return new ApiRequestException.CacheException(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 3: return new ApiRequestException.Network(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 4: return new ApiRequestException.Http(
                FfiConverterUInt16.INSTANCE.Read(stream)
                );
            case 5: return new ApiRequestException.InvalidUrl(
                FfiConverterString.INSTANCE.Read(stream)
                );
            // The fields are read in the order Write emits them, desc and then the optional json.
            // Reading them in the other order would take the presence byte as the start of a
            // length prefix.
            case 6: return new ApiRequestException.InvalidJsonContent(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
                );
            case 7: return new ApiRequestException.Internal(
                FfiConverterString.INSTANCE.Read(stream)
                );
            // A tag outside 1 to 7 has no variant, so reading stops with InternalException rather
            // than returning a partly built value.
            default: throw new InternalException($"invalid error value '{value}' in FfiConverterTypeApiRequestException.Read()");
        }
    }

    public override int AllocationSize(ApiRequestException value) {
        // Each case adds 4 bytes for the tag to its payload's size bound. For example, Network
        // with desc "timeout" (7 chars) gives 4 + (4 + 21) = 29.
        switch (value) {
            case ApiRequestException.CredentialsInvalid { desc: var desc }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc);
            case ApiRequestException.CacheException { desc: var desc }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc);
            case ApiRequestException.Network { desc: var desc }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc);
            case ApiRequestException.Http { httpCode: var httpCode }: return
                4
                + FfiConverterUInt16.INSTANCE.AllocationSize(httpCode);
            case ApiRequestException.InvalidUrl { desc: var desc }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc);
            // When json is null the optional part adds 1, so desc "bad" gives 4 + (4 + 9) + 1 =
            // 18.
            case ApiRequestException.InvalidJsonContent { desc: var desc, json: var json }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc)
                + FfiConverterOptionalString.INSTANCE.AllocationSize(json);
            case ApiRequestException.Internal { desc: var desc }: return
                4
                + FfiConverterString.INSTANCE.AllocationSize(desc);
            // Reached for an instance of the base ApiRequestException itself or of any subclass
            // not listed above.
            default: throw new InternalException($"invalid error value '{value}' in FfiConverterTypeApiRequestException.AllocationSize()");
        }
    }

    public override void Write(ApiRequestException value, BigEndianStream stream) {
        // The tags written here must equal those Read switches on. Changing only one side would
        // make errors decode as the wrong variant.
        switch (value) {
            case ApiRequestException.CredentialsInvalid { desc: var desc }:
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(desc, stream);
                break;
            case ApiRequestException.CacheException { desc: var desc }:
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(desc, stream);
                break;
            case ApiRequestException.Network { desc: var desc }:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(desc, stream);
                break;
            case ApiRequestException.Http { httpCode: var httpCode }:
                stream.WriteInt(4);
                FfiConverterUInt16.INSTANCE.Write(httpCode, stream);
                break;
            case ApiRequestException.InvalidUrl { desc: var desc }:
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(desc, stream);
                break;
            case ApiRequestException.InvalidJsonContent { desc: var desc, json: var json }:
                stream.WriteInt(6);
                FfiConverterString.INSTANCE.Write(desc, stream);
                FfiConverterOptionalString.INSTANCE.Write(json, stream);
                break;
            case ApiRequestException.Internal { desc: var desc }:
                stream.WriteInt(7);
                FfiConverterString.INSTANCE.Write(desc, stream);
                break;
            default: throw new InternalException($"invalid error value '{value}' in FfiConverterTypeApiRequestException.Write()");
        }
    }
    /// <summary>
    /// This class declares no instance fields, so one shared instance serves every call.
    /// </summary>
    public static FfiConverterTypeApiRequestException INSTANCE = new FfiConverterTypeApiRequestException();
}

/// <summary>
/// Puts a presence byte before a string: 0 for null, or 1 followed by the length-prefixed string.
/// </summary>
internal class FfiConverterOptionalString: FfiConverterRustBuffer<string?> {
    public static FfiConverterOptionalString INSTANCE = new FfiConverterOptionalString();

    public override string? Read(BigEndianStream stream) {
        // Any non-zero byte counts as present, although Write only ever emits 1.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(string? value) {
        if (value == null) {
            // A null value still takes one byte, the zero flag.
            return 1;
        } else {
            // For example, "ok" gives 1 + (4 + 6) = 11 as the bound, while Write emits only 1 + 4
            // + 2 = 7 bytes.
            return 1
            + FfiConverterString.INSTANCE.AllocationSize((string)value!);
        }
    }

    public override void Write(string? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterString.INSTANCE.Write((string)value!, stream);
        }
    }
}

/// <summary>
/// Lets a call wrapper turn the error buffer from a failed call into a typed exception E.
/// FfiConverterTypeApiRequestException implements it for ApiRequestException.
/// </summary>
internal interface CallStatusErrorHandler<E> where E: System.Exception {
    E Lift(RustBuffer error_buf);
}

/// <summary>
/// Sequential layout keeps length before data, the order in which the struct is passed by value to
/// ffi_kp_api_requests_rustbuffer_from_bytes. The pointer must reference memory that stays valid
/// during that call.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ForeignBytes {
    public int length;
    public nint data;
}
