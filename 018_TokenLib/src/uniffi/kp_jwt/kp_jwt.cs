/*
 * Declares the native entry points of the kp_jwt binding, together with two converters that carry
 * strings and JWT error values across the native boundary. Most entry points that can fail take a
 * RustCallStatus by reference so the native side can write an error into it. Strings go down as
 * UTF-8 inside a RustBuffer and come back the same way, and the converter frees a returned buffer
 * once it has read it. Error values travel as an int tag followed by a length-prefixed UTF-8
 * description, and FfiConverterTypeJwtException maps tags 1 through 10 to the nested JwtException
 * variants in both directions. The static constructor of _UniFFILib checks the native contract
 * version before any member of that class runs, so a mismatched library fails on first use.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace uniffi.kp_jwt {
    /// <summary>
    /// Every entry point below comes from the dalnelor_manager library and uses the Cdecl convention.
    /// The signatures must match the native exports exactly, because a mismatch is not caught at
    /// load time and only shows up at the first call.
    /// </summary>
    static class _UniFFILib {
        /// <summary>
        /// Requests a native buffer of size bytes; the status struct is passed by reference so the
        /// native side can report a failure without changing the return type.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_kp_jwt_rustbuffer_alloc(
            int size, ref RustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Builds a RustBuffer from a ForeignBytes view of managed memory, reporting any failure
        /// through the status argument.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_kp_jwt_rustbuffer_from_bytes(
            ForeignBytes bytes, ref RustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Releases a native buffer; the RustBuffer passed here must not be read or freed again
        /// afterwards, or the same memory is touched twice.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rustbuffer_free(
            RustBuffer buf, ref RustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Takes a buffer and an extra byte count and hands back a RustBuffer; callers should carry
        /// on with the returned value, not with the argument they passed in.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_kp_jwt_rustbuffer_reserve(
            RustBuffer buf, int additional, ref RustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Registers one function pointer with the native side; it takes no status argument, so it
        /// has no way to report a failure to the caller.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_continuation_callback_set(
            IntPtr callback
        );
        /// <summary>
        /// First of thirteen families (u8, i8, u16, i16, u32, i32, u64, i64, f32, f64, pointer,
        /// rust_buffer, void), each with poll, cancel, free and complete entry points that share
        /// one IntPtr handle; within each family only complete takes a status and returns a typed
        /// value.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_u8(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_u8(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_u8(
            IntPtr handle
        );
        /// <summary>
        /// The byte return type must match the native u8 result exactly; no conversion happens at
        /// the boundary.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ffi_kp_jwt_rust_future_complete_u8(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_i8(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_i8(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_i8(
            IntPtr handle
        );
        /// <summary>
        /// Signedness must match the native side: a native 200 read through the wrong one of byte
        /// and sbyte comes out as -56, with no error raised.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern sbyte ffi_kp_jwt_rust_future_complete_i8(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_u16(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_u16(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_u16(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort ffi_kp_jwt_rust_future_complete_u16(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_i16(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_i16(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_i16(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern short ffi_kp_jwt_rust_future_complete_i16(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_u32(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_u32(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_u32(
            IntPtr handle
        );
        /// <summary>
        /// Declared as uint so the full unsigned range comes back intact; int would turn values
        /// above 2147483647 negative.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ffi_kp_jwt_rust_future_complete_u32(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_i32(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_i32(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_i32(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ffi_kp_jwt_rust_future_complete_i32(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_u64(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_u64(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_u64(
            IntPtr handle
        );
        /// <summary>
        /// ulong keeps the full 64-bit unsigned range; long would show values above
        /// 9223372036854775807 as negative.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ffi_kp_jwt_rust_future_complete_u64(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_i64(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_i64(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_i64(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern long ffi_kp_jwt_rust_future_complete_i64(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_f32(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_f32(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_f32(
            IntPtr handle
        );
        /// <summary>
        /// A float result must be declared as float, not double, because the two differ in width
        /// and a mismatch gives wrong values instead of an error.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern float ffi_kp_jwt_rust_future_complete_f32(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_f64(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_f64(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_f64(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern double ffi_kp_jwt_rust_future_complete_f64(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_pointer(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_pointer(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_pointer(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeHandle ffi_kp_jwt_rust_future_complete_pointer(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_rust_buffer(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_rust_buffer(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_rust_buffer(
            IntPtr handle
        );
        /// <summary>
        /// A RustBuffer returned here can be handed to a converter's Lift, which frees it after
        /// reading; the buffer has to be released exactly once.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_kp_jwt_rust_future_complete_rust_buffer(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_poll_void(
            IntPtr handle, IntPtr uniffiCallback
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_cancel_void(
            IntPtr handle
        );
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_free_void(
            IntPtr handle
        );
        /// <summary>
        /// Returns nothing; the status written into _uniffi_out_err is the only sign of whether the
        /// operation succeeded.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_kp_jwt_rust_future_complete_void(
            IntPtr handle, ref RustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Takes no arguments and no status, and is the one entry point that this class itself
        /// calls, from its static constructor.
        /// </summary>
        [DllImport("dalnelor_manager", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ffi_kp_jwt_uniffi_contract_version(

        );
        /// <summary>
        /// Runs before the first use of any member of this class; an exception thrown here reaches
        /// the caller wrapped in TypeInitializationException, and the class stays unusable for the
        /// rest of the process.
        /// </summary>
        static _UniFFILib() {
            uniffiCheckContractApiVersion();
            uniffiCheckApiChecksums();
        }
        private static void uniffiCheckContractApiVersion() {
            // The version check comes first, so a mismatched library is rejected before anything
            // else in this class reaches it.
            var uniffi_external_contract_version = ffi_kp_jwt_uniffi_contract_version();
            // Only an exact match passes; for example, a library reporting 25 fails with the
            // message "expected version `24`, library returned `25`".
            if (24 != uniffi_external_contract_version) {
                throw new UniffiContractVersionException(String.Format("uniffi.kp_jwt: uniffi bindings expected version `24`, library returned `{0}`", uniffi_external_contract_version));
            }
        }
        
        private static void uniffiCheckApiChecksums() {
        }
    }

    /// <summary>
    /// Handles two layouts: Lift and Lower treat a whole buffer as raw UTF-8 with no length, while
    /// Read and Write place a length-prefixed string inside a larger stream.
    /// </summary>
    class FfiConverterString: FfiConverter<String, RustBuffer> {
        /// <summary>
        /// The class has no instance fields, so one shared instance serves every caller.
        /// </summary>
        public static FfiConverterString INSTANCE = new FfiConverterString();

        public override String Lift(RustBuffer value) {
            try {
                // The byte count comes from the buffer's own len field rather than from a prefix,
                // which matches what Lower writes.
                var span = value.AsStream().ReadBytes(value.len);
                return System.Text.Encoding.UTF8.GetString(span);
            } finally {
                // Freeing in finally releases the native buffer even if reading or decoding
                // throws, so callers must not use the buffer after Lift returns.
                RustBuffer.Free(value);
            }
        }

        /// <summary>
        /// Unlike Lift, this frees nothing; the owner of the surrounding buffer releases it after
        /// all nested values have been read.
        /// </summary>
        public override String Read(BigEndianStream stream) {
            // The prefix counts UTF-8 bytes, not characters: "héllo" has 5 characters but is
            // stored as length 6, because é takes two bytes.
            var length = stream.ReadInt();
            var value = stream.ReadBytes(length);
            return System.Text.Encoding.UTF8.GetString(value);
        }

        public override RustBuffer Lower(String value) {
            // Passing null makes Encoding.GetBytes throw ArgumentNullException, so Lower never
            // allocates a buffer for a null string.
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            // The buffer is sized to exactly the encoded bytes with no length prefix, so an empty
            // string gives a zero-length buffer with nothing written into it.
            var rbuf = RustBuffer.Alloc(bytes.Length);
            var stream = rbuf.AsWriteableStream();
            stream.WriteBytes(bytes);
            // Ownership of the buffer goes to the caller; nothing here frees it.
            return rbuf;
        }

        /// <summary>
        /// Returns an upper bound on what Write produces, never the exact size. Each UTF-16 unit
        /// takes at most 3 UTF-8 bytes, and a surrogate pair (2 units, 6 reserved) needs only 4.
        /// For "abc" this gives 4 + 9 = 13, while Write uses 4 + 3 = 7.
        /// </summary>
        public override int AllocationSize(String value) {
            // Make sure we always allocate at least 4 bytes for the size
            int sizeForLength = 4;
            // This overestimates the size in bytes for non-ASCII strings.  Getting the correct size
            // would require walking the entire string or calling a Rust function.
            int sizeForString = value.Length * 3;
            return sizeForLength + sizeForString;
        }

        public override void Write(String value, BigEndianStream stream) {
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            // The length is written before the bytes and counts bytes rather than chars, which is
            // the layout Read expects.
            stream.WriteInt(bytes.Length);
            stream.WriteBytes(bytes);
        }
    }



    /// <summary>
    /// Error type whose ten nested variants each carry their text in a public desc field; the text
    /// is not passed to any base constructor here, so callers read desc for the detail.
    /// </summary>
    public class JwtException: UniffiException {
        
        /// <summary>
        /// Sent and received with tag 1 by FfiConverterTypeJwtException.
        /// </summary>
        public class InvalidJson : JwtException {
            public string desc;
            public InvalidJson(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 2 on the wire.
        /// </summary>
        public class TokenExpired : JwtException {
            public string desc;
            public TokenExpired(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 3 on the wire.
        /// </summary>
        public class TokenValidationFailed : JwtException {
            public string desc;
            public TokenValidationFailed(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 4 on the wire.
        /// </summary>
        public class InvalidRsaKeyType : JwtException {
            public string desc;
            public InvalidRsaKeyType(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 5 on the wire.
        /// </summary>
        public class Base64Decoding : JwtException {
            public string desc;
            public Base64Decoding(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 6 on the wire.
        /// </summary>
        public class RsaPublicKeyParsing : JwtException {
            public string desc;
            public RsaPublicKeyParsing(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 7 on the wire.
        /// </summary>
        public class KidNotFound : JwtException {
            public string desc;
            public KidNotFound(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 8 on the wire.
        /// </summary>
        public class DecodingKeyGenerationFailure : JwtException {
            public string desc;
            public DecodingKeyGenerationFailure(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 9 on the wire.
        /// </summary>
        public class StorageProviderFailure : JwtException {
            public string desc;
            public StorageProviderFailure(string desc) {
                this.desc = desc;
            }
        }
        
        /// <summary>
        /// Tag 10, the highest in use; a new variant needs a matching new tag in Read,
        /// AllocationSize and Write of the converter below.
        /// </summary>
        public class InvalidUrl : JwtException {
            public string desc;
            public InvalidUrl(string desc) {
                this.desc = desc;
            }
        }
    }

    /// <summary>
    /// Serializes JwtException as an int tag followed by the variant's desc string; Read,
    /// AllocationSize and Write must list the same ten variants with the same tags, or a value
    /// written on one side decodes as a different error on the other.
    /// </summary>
    class FfiConverterTypeJwtException : FfiConverterRustBuffer<JwtException>, CallStatusErrorHandler<JwtException> {
        public static FfiConverterTypeJwtException INSTANCE = new FfiConverterTypeJwtException();

        public override JwtException Read(BigEndianStream stream) {
            // The tag is read first, and the string converter then consumes the length-prefixed
            // description that follows it in the same stream.
            var value = stream.ReadInt();
            switch(value) {
                case 1: return new JwtException.InvalidJson(FfiConverterString.INSTANCE.Read(stream));
                case 2: return new JwtException.TokenExpired(FfiConverterString.INSTANCE.Read(stream));
                case 3: return new JwtException.TokenValidationFailed(FfiConverterString.INSTANCE.Read(stream));
                case 4: return new JwtException.InvalidRsaKeyType(FfiConverterString.INSTANCE.Read(stream));
                case 5: return new JwtException.Base64Decoding(FfiConverterString.INSTANCE.Read(stream));
                case 6: return new JwtException.RsaPublicKeyParsing(FfiConverterString.INSTANCE.Read(stream));
                case 7: return new JwtException.KidNotFound(FfiConverterString.INSTANCE.Read(stream));
                case 8: return new JwtException.DecodingKeyGenerationFailure(FfiConverterString.INSTANCE.Read(stream));
                case 9: return new JwtException.StorageProviderFailure(FfiConverterString.INSTANCE.Read(stream));
                case 10: return new JwtException.InvalidUrl(FfiConverterString.INSTANCE.Read(stream));
                // Any tag outside 1 to 10, such as 0 or 11, means the two sides disagree on the
                // variant list, so the read stops here instead of guessing a variant.
                default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeJwtException.Read()", value));
            }
        }

        /// <summary>
        /// Adds 4 bytes for the tag to the string converter's upper bound; for TokenExpired with
        /// desc "exp", that is 4 + 4 + 9 = 17, while Write actually uses 4 + 4 + 3 = 11.
        /// </summary>
        public override int AllocationSize(JwtException value) {
            
            if (value is JwtException.InvalidJson) {
                var inner = (JwtException.InvalidJson)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.TokenExpired) {
                var inner = (JwtException.TokenExpired)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.TokenValidationFailed) {
                var inner = (JwtException.TokenValidationFailed)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.InvalidRsaKeyType) {
                var inner = (JwtException.InvalidRsaKeyType)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.Base64Decoding) {
                var inner = (JwtException.Base64Decoding)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.RsaPublicKeyParsing) {
                var inner = (JwtException.RsaPublicKeyParsing)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.KidNotFound) {
                var inner = (JwtException.KidNotFound)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.DecodingKeyGenerationFailure) {
                var inner = (JwtException.DecodingKeyGenerationFailure)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.StorageProviderFailure) {
                var inner = (JwtException.StorageProviderFailure)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            if (value is JwtException.InvalidUrl) {
                var inner = (JwtException.InvalidUrl)value;
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(inner.desc);
            }
            
            // Reached for a base JwtException that is none of the ten variants, and for null,
            // since a null value fails every is check.
            throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeJwtException.AllocationSize()", value));
        }

        /// <summary>
        /// Each branch writes one tag and one description and then returns, so exactly one variant
        /// is encoded per call.
        /// </summary>
        public override void Write(JwtException value, BigEndianStream stream) {
            
            if (value is JwtException.InvalidJson) {
                var inner = (JwtException.InvalidJson)value;
                // Must stay equal to case 1 in Read; changing one without the other swaps error
                // kinds silently.
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.TokenExpired) {
                var inner = (JwtException.TokenExpired)value;
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.TokenValidationFailed) {
                var inner = (JwtException.TokenValidationFailed)value;
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.InvalidRsaKeyType) {
                var inner = (JwtException.InvalidRsaKeyType)value;
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.Base64Decoding) {
                var inner = (JwtException.Base64Decoding)value;
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.RsaPublicKeyParsing) {
                var inner = (JwtException.RsaPublicKeyParsing)value;
                stream.WriteInt(6);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.KidNotFound) {
                var inner = (JwtException.KidNotFound)value;
                stream.WriteInt(7);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.DecodingKeyGenerationFailure) {
                var inner = (JwtException.DecodingKeyGenerationFailure)value;
                stream.WriteInt(8);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.StorageProviderFailure) {
                var inner = (JwtException.StorageProviderFailure)value;
                stream.WriteInt(9);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            if (value is JwtException.InvalidUrl) {
                var inner = (JwtException.InvalidUrl)value;
                stream.WriteInt(10);
                FfiConverterString.INSTANCE.Write(inner.desc, stream);
                return;
            }
            
            // Same rule as in AllocationSize: a value that matches no variant is rejected instead
            // of being written with a made-up tag.
            throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeJwtException.Write()", value));
        }
    }


}
