/*
 * Declares how a native error buffer is turned into a typed exception.
 */
namespace uniffi.kp_crypto;

internal interface CallStatusErrorHandler<E> where E: System.Exception {
    E Lift(RustBuffer error_buf);
}
