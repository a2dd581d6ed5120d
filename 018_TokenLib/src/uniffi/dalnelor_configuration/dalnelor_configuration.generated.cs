// Declarations of the dalnelor_configuration crate that its bindings use (uniffi-bindgen-cs):
// the Configuration object, the interfaces of its objects, the enums, the errors, the collection
// converters and the callback interfaces (HTTP, state, storage) the native side calls back into.

#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

namespace uniffi.dalnelor_configuration;

public enum Brand: int {
    ZentaVik,
    BrabeZa,
    GalvaVik
}

public enum Environment: int {
    Mock,
    Local,
    Staging,
    Production
}

public interface IConfiguration {
}

public interface IConfigurationProvider {
}

public interface IDomains {
    string BtsApiDomain();
    string CatApiDomain();
    string DbsApiDomain();
    string DtsApiDomain();
    string JwksApiDomain();
    string PcrsApiDomain();
    void SetBtsApiDomain(string url);
    void SetCatApiDomain(string url);
    void SetDbsApiDomain(string url);
    void SetDtsApiDomain(string url);
    void SetJwksApiDomain(string url);
    void SetPcrsApiDomain(string url);
    void SetSmsApiDomain(string url);
    void SetSrsApiDomain(string url);
    string SmsApiDomain();
    string SrsApiDomain();
}

public class ConfigurationSafeHandle: FFISafeHandle {
    public ConfigurationSafeHandle(): base() {
    }
    public ConfigurationSafeHandle(IntPtr pointer): base(pointer) {
    }
    override protected bool ReleaseHandle() {
        _UniffiHelpers.RustCall((ref RustCallStatus status) => {
            _UniFFILib.uniffi_dalnelor_configuration_fn_free_configuration(this.handle, ref status);
        });
        return true;
    }
}

public class Configuration: FFIObject<ConfigurationSafeHandle>, IConfiguration {
    public Configuration(ConfigurationSafeHandle pointer): base(pointer) {
    }
}

class FfiConverterTypeEnvironment: FfiConverterRustBuffer<Environment> {
    public static FfiConverterTypeEnvironment INSTANCE = new FfiConverterTypeEnvironment();

    public override Environment Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(Environment), value)) {
            return (Environment)value;
        } else {
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeEnvironment.Read()", value));
        }
    }

    public override int AllocationSize(Environment value) {
        return 4;
    }

    public override void Write(Environment value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

public class SdkConfigurationException: UniffiException {
    SdkConfigurationException(string message): base(message) {}

    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class InvalidUrl: SdkConfigurationException {
        public InvalidUrl(string message): base(message) {}
    }
}

class FfiConverterTypeSdkConfigurationException : FfiConverterRustBuffer<SdkConfigurationException>, CallStatusErrorHandler<SdkConfigurationException> {
    public static FfiConverterTypeSdkConfigurationException INSTANCE = new FfiConverterTypeSdkConfigurationException();

    public override SdkConfigurationException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1: return new SdkConfigurationException.InvalidUrl(FfiConverterString.INSTANCE.Read(stream));
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeSdkConfigurationException.Read()", value));
        }
    }

    public override int AllocationSize(SdkConfigurationException value) {
        return 4 + FfiConverterString.INSTANCE.AllocationSize(value.Message);
    }

    public override void Write(SdkConfigurationException value, BigEndianStream stream) {
        switch (value) {
            case SdkConfigurationException.InvalidUrl:
                stream.WriteInt(1);
                break;
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeSdkConfigurationException.Write()", value));
        }
        FfiConverterString.INSTANCE.Write(value.Message, stream);
    }
}

public class StorageCallbackException: UniffiException {
    StorageCallbackException(string message): base(message) {}

    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class Failure: StorageCallbackException {
        public Failure(string message): base(message) {}
    }
}

class FfiConverterTypeStorageCallbackException : FfiConverterRustBuffer<StorageCallbackException>, CallStatusErrorHandler<StorageCallbackException> {
    public static FfiConverterTypeStorageCallbackException INSTANCE = new FfiConverterTypeStorageCallbackException();

    public override StorageCallbackException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1: return new StorageCallbackException.Failure(FfiConverterString.INSTANCE.Read(stream));
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeStorageCallbackException.Read()", value));
        }
    }

    public override int AllocationSize(StorageCallbackException value) {
        return 4 + FfiConverterString.INSTANCE.AllocationSize(value.Message);
    }

    public override void Write(StorageCallbackException value, BigEndianStream stream) {
        switch (value) {
            case StorageCallbackException.Failure:
                stream.WriteInt(1);
                break;
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeStorageCallbackException.Write()", value));
        }
        FfiConverterString.INSTANCE.Write(value.Message, stream);
    }
}

class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<string, string>> {
    public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

    public override Dictionary<string, string> Read(BigEndianStream stream) {
        var result = new Dictionary<string, string>();
        var len = stream.ReadInt();
        for (int i = 0; i < len; i++) {
            var key = FfiConverterString.INSTANCE.Read(stream);
            var value = FfiConverterString.INSTANCE.Read(stream);
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<string, string> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item.Key) +
            FfiConverterString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        foreach (var item in value) {
            FfiConverterString.INSTANCE.Write(item.Key, stream);
            FfiConverterString.INSTANCE.Write(item.Value, stream);
        }
    }
}


public interface HttpCallbackProtocol {
    HttpCallbackResponse MakeRequest(string method, string url, Dictionary<string, string> headers, byte[] body);
}

// The ForeignCallback that is passed to Rust.
class ForeignCallbackTypeHttpCallbackProtocol {
    // This cannot be a static method. Although C# supports implicitly using a static method as a
    // delegate, the behaviour is incorrect for this use case. Using static method as a delegate
    // argument creates an implicit delegate object, that is later going to be collected by GC. Any
    // attempt to invoke a garbage collected delegate results in an error:
    //   > A callback was made on a garbage collected delegate of type 'ForeignCallback::Invoke'
    public static ForeignCallback INSTANCE = (ulong handle, uint method, IntPtr argsData, int argsLength, ref RustBuffer outBuf) => {
        var cb = FfiConverterTypeHttpCallbackProtocol.INSTANCE.Lift(handle);
        switch (method) {
            case 0: {
                // 0 means Rust is done with the callback, and the callback
                // can be dropped by the foreign language.
                outBuf = FfiConverterTypeHttpCallbackProtocol.INSTANCE.Drop(handle);
                // No return value.
                // See docs of ForeignCallback in `uniffi/src/ffi/foreigncallbacks.rs`
                return 0;
            }
            case 1: {
                try {
                    outBuf = InvokeMakeRequest(cb, RustBuffer.MemoryStream(argsData, argsLength));
                    return UniffiCallbackResponseCode.SUCCESS;
                } catch (Exception e) {
                    // Unexpected error
                    try {
                        // Try to serialize the error into a string
                        outBuf = FfiConverterString.INSTANCE.Lower(e.Message);
                    } catch {
                        // If that fails, then it's time to give up and just return
                    }
                    return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
                }
            }
            default: {
                // This should never happen, because an out of bounds method index won't
                // ever be used. Once we can catch errors, we should return an InternalException.
                // https://github.com/mozilla/uniffi-rs/issues/351
                return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
            }
        }
    };

    static RustBuffer InvokeMakeRequest(HttpCallbackProtocol callback, BigEndianStream stream) {
        var result = callback.MakeRequest(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterDictionaryStringString.INSTANCE.Read(stream), FfiConverterByteArray.INSTANCE.Read(stream));
        return FfiConverterTypeHttpCallbackResponse.INSTANCE.LowerIntoRustBuffer(result);
    }
}

// The ffiConverter which transforms the Callbacks in to Handles to pass to Rust.
class FfiConverterTypeHttpCallbackProtocol: FfiConverterCallbackInterface<HttpCallbackProtocol> {
    public static FfiConverterTypeHttpCallbackProtocol INSTANCE = new FfiConverterTypeHttpCallbackProtocol();

    public override void Register() {
        _UniffiHelpers.RustCall((ref RustCallStatus status) => {
            _UniFFILib.uniffi_dalnelor_configuration_fn_init_callback_httpcallbackprotocol(ForeignCallbackTypeHttpCallbackProtocol.INSTANCE, ref status);
        });
    }
}

public interface StateCallbackProtocol {
    void ProcessState(string state);
}

// The ForeignCallback that is passed to Rust.
class ForeignCallbackTypeStateCallbackProtocol {
    // This cannot be a static method. Although C# supports implicitly using a static method as a
    // delegate, the behaviour is incorrect for this use case. Using static method as a delegate
    // argument creates an implicit delegate object, that is later going to be collected by GC. Any
    // attempt to invoke a garbage collected delegate results in an error:
    //   > A callback was made on a garbage collected delegate of type 'ForeignCallback::Invoke'
    public static ForeignCallback INSTANCE = (ulong handle, uint method, IntPtr argsData, int argsLength, ref RustBuffer outBuf) => {
        var cb = FfiConverterTypeStateCallbackProtocol.INSTANCE.Lift(handle);
        switch (method) {
            case 0: {
                // 0 means Rust is done with the callback, and the callback
                // can be dropped by the foreign language.
                outBuf = FfiConverterTypeStateCallbackProtocol.INSTANCE.Drop(handle);
                // No return value.
                // See docs of ForeignCallback in `uniffi/src/ffi/foreigncallbacks.rs`
                return 0;
            }
            case 1: {
                try {
                    outBuf = InvokeProcessState(cb, RustBuffer.MemoryStream(argsData, argsLength));
                    return UniffiCallbackResponseCode.SUCCESS;
                } catch (Exception e) {
                    // Unexpected error
                    try {
                        // Try to serialize the error into a string
                        outBuf = FfiConverterString.INSTANCE.Lower(e.Message);
                    } catch {
                        // If that fails, then it's time to give up and just return
                    }
                    return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
                }
            }
            default: {
                // This should never happen, because an out of bounds method index won't
                // ever be used. Once we can catch errors, we should return an InternalException.
                // https://github.com/mozilla/uniffi-rs/issues/351
                return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
            }
        }
    };

    static RustBuffer InvokeProcessState(StateCallbackProtocol callback, BigEndianStream stream) {
        callback.ProcessState(FfiConverterString.INSTANCE.Read(stream));
        return new RustBuffer();
    }
}

// The ffiConverter which transforms the Callbacks in to Handles to pass to Rust.
class FfiConverterTypeStateCallbackProtocol: FfiConverterCallbackInterface<StateCallbackProtocol> {
    public static FfiConverterTypeStateCallbackProtocol INSTANCE = new FfiConverterTypeStateCallbackProtocol();

    public override void Register() {
        _UniffiHelpers.RustCall((ref RustCallStatus status) => {
            _UniFFILib.uniffi_dalnelor_configuration_fn_init_callback_statecallbackprotocol(ForeignCallbackTypeStateCallbackProtocol.INSTANCE, ref status);
        });
    }
}

public interface StorageCallbackProtocol {
    void StoreData(string key, string value);
    string? RetrieveData(string key);
}

// The ForeignCallback that is passed to Rust.
class ForeignCallbackTypeStorageCallbackProtocol {
    // This cannot be a static method. Although C# supports implicitly using a static method as a
    // delegate, the behaviour is incorrect for this use case. Using static method as a delegate
    // argument creates an implicit delegate object, that is later going to be collected by GC. Any
    // attempt to invoke a garbage collected delegate results in an error:
    //   > A callback was made on a garbage collected delegate of type 'ForeignCallback::Invoke'
    public static ForeignCallback INSTANCE = (ulong handle, uint method, IntPtr argsData, int argsLength, ref RustBuffer outBuf) => {
        var cb = FfiConverterTypeStorageCallbackProtocol.INSTANCE.Lift(handle);
        switch (method) {
            case 0: {
                // 0 means Rust is done with the callback, and the callback
                // can be dropped by the foreign language.
                outBuf = FfiConverterTypeStorageCallbackProtocol.INSTANCE.Drop(handle);
                // No return value.
                // See docs of ForeignCallback in `uniffi/src/ffi/foreigncallbacks.rs`
                return 0;
            }
            case 1: {
                try {
                    outBuf = InvokeStoreData(cb, RustBuffer.MemoryStream(argsData, argsLength));
                    return UniffiCallbackResponseCode.SUCCESS;
                } catch (StorageCallbackException e) {
                    outBuf = FfiConverterTypeStorageCallbackException.INSTANCE.LowerIntoRustBuffer(e);
                    return UniffiCallbackResponseCode.ERROR;
                } catch (Exception e) {
                    // Unexpected error
                    try {
                        // Try to serialize the error into a string
                        outBuf = FfiConverterString.INSTANCE.Lower(e.Message);
                    } catch {
                        // If that fails, then it's time to give up and just return
                    }
                    return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
                }
            }
            case 2: {
                try {
                    outBuf = InvokeRetrieveData(cb, RustBuffer.MemoryStream(argsData, argsLength));
                    return UniffiCallbackResponseCode.SUCCESS;
                } catch (StorageCallbackException e) {
                    outBuf = FfiConverterTypeStorageCallbackException.INSTANCE.LowerIntoRustBuffer(e);
                    return UniffiCallbackResponseCode.ERROR;
                } catch (Exception e) {
                    // Unexpected error
                    try {
                        // Try to serialize the error into a string
                        outBuf = FfiConverterString.INSTANCE.Lower(e.Message);
                    } catch {
                        // If that fails, then it's time to give up and just return
                    }
                    return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
                }
            }
            default: {
                // This should never happen, because an out of bounds method index won't
                // ever be used. Once we can catch errors, we should return an InternalException.
                // https://github.com/mozilla/uniffi-rs/issues/351
                return UniffiCallbackResponseCode.UNEXPECTED_ERROR;
            }
        }
    };

    static RustBuffer InvokeStoreData(StorageCallbackProtocol callback, BigEndianStream stream) {
        callback.StoreData(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
        return new RustBuffer();
    }

    static RustBuffer InvokeRetrieveData(StorageCallbackProtocol callback, BigEndianStream stream) {
        var result = callback.RetrieveData(FfiConverterString.INSTANCE.Read(stream));
        return uniffi.kp_token_lib.FfiConverterOptionalString.INSTANCE.LowerIntoRustBuffer(result);
    }
}

// The ffiConverter which transforms the Callbacks in to Handles to pass to Rust.
class FfiConverterTypeStorageCallbackProtocol: FfiConverterCallbackInterface<StorageCallbackProtocol> {
    public static FfiConverterTypeStorageCallbackProtocol INSTANCE = new FfiConverterTypeStorageCallbackProtocol();

    public override void Register() {
        _UniffiHelpers.RustCall((ref RustCallStatus status) => {
            _UniFFILib.uniffi_dalnelor_configuration_fn_init_callback_storagecallbackprotocol(ForeignCallbackTypeStorageCallbackProtocol.INSTANCE, ref status);
        });
    }
}
