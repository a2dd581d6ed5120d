/*
 * Declares the SDK contract that hands out a token API, an interface for turning native error
 * buffers into exceptions, and a sequential byte-span struct.
 */
namespace dalnelor_manager;

using System;
using System.Runtime.InteropServices;
using uniffi;

public interface ISdkManager {
    uniffi.kp_token_lib.TokenApi Tokens();
}

internal interface CallStatusErrorHandler<E> where E: System.Exception {
    E Lift(RustBuffer error_buf);
}

[StructLayout(LayoutKind.Sequential)]
internal struct ForeignBytes {
    public int length;
    public IntPtr data;
}
