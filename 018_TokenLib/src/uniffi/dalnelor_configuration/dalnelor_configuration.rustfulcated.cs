/*
 * Connects configuration objects that live in a native Rust library to C#, and converts values
 * between the two sides. Configuration, ConfigurationProvider and Domains each wrap only a safe
 * handle to native memory. Their converters pass that handle as one 64-bit integer, and each
 * handle's ReleaseHandle asks the library to free the object. Domains methods call native
 * functions through _UniffiHelpers: getters lift the returned strings, and setters raise the error
 * converter's exception when the native side reports a failure. Record types and the Brand enum
 * are serialized field by field into a big-endian buffer, so each converter's Read must consume
 * fields in the same order its Write emits them.
 */
using System;
using System.Collections.Generic;

namespace uniffi.dalnelor_configuration;

// The FfiConverter interface handles converter types to and from the FFI
//
// All implementing objects should be public to support external types.  When a
// type is external we need to import it's FfiConverter.
internal class FfiConverterTypeConfiguration : FfiConverter<Configuration, ConfigurationSafeHandle> {
    /// <summary>
    /// Passes along the handle this Configuration wraps, so the native call works on the same
    /// native object.
    /// </summary>
    public override ConfigurationSafeHandle Lower(Configuration value) {
        return value.GetHandle();
    }

    /// <summary>
    /// Wraps a handle that came back from native code in a new Configuration instance.
    /// </summary>
    public override Configuration Lift(ConfigurationSafeHandle value) {
        return new Configuration(value);
    }

    /// <summary>
    /// Reads back the eight bytes written by Write as a long, turns it into a pointer-sized integer
    /// and lifts it the same way as a directly returned handle.
    /// </summary>
    public override Configuration Read(BigEndianStream stream) {
        return Lift(new ConfigurationSafeHandle((nint)stream.ReadLong()));
    }

    /// <summary>
    /// Always 8, whatever the value, because Write emits the handle as exactly one long.
    /// </summary>
    public override int AllocationSize(Configuration value) {
        return 8;
    }

    /// <summary>
    /// Serializes the wrapped handle's raw value as a big-endian long, which is the inverse of
    /// Read.
    /// </summary>
    public override void Write(Configuration value, BigEndianStream stream) {
        stream.WriteLong((long)Lower(value).DangerousGetRawFfiValue());
    }

    /// <summary>
    /// Shared converter instance used wherever a Configuration crosses the boundary.
    /// </summary>
    public static FfiConverterTypeConfiguration INSTANCE = new FfiConverterTypeConfiguration();
}

/// <summary>
/// Owns one native configuration provider; when the handle is disposed or finalized, the SafeHandle
/// runtime calls ReleaseHandle to free it.
/// </summary>
public class ConfigurationProviderSafeHandle : FFISafeHandle
{
    /// <summary>
    /// The parameterless form lets interop create the handle first and set its pointer afterward.
    /// </summary>
    public ConfigurationProviderSafeHandle() { }
    /// <summary>
    /// Takes ownership of a pointer already obtained from native code.
    /// </summary>
    public ConfigurationProviderSafeHandle(System.IntPtr pointer) : base(pointer) { }
    /// <summary>
    /// Hands the raw handle to the library's free function inside RustCall; returning true tells
    /// the runtime that the release succeeded.
    /// </summary>
    protected override bool ReleaseHandle() {
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        {
            _UniFFILib.uniffi_dalnelor_configuration_fn_free_configurationprovider(handle, ref _status);
        });
        return true;
    }
}

/**
 * @suppress
 */
public class ConfigurationProvider: FFIObject<ConfigurationProviderSafeHandle>, IConfigurationProvider
{
    /// <summary>
    /// Adds no methods of its own; FFIObject holds the handle that keeps the native provider alive.
    /// </summary>
    public ConfigurationProvider(ConfigurationProviderSafeHandle pointer) : base(pointer) {
    }
}

// The FfiConverterType interface handles converter types to and from the FFI
//
// All implementing objects should be public to support external types.  When a
// type is external we need to import it's FfiConverterType.
internal class FfiConverterTypeConfigurationProvider : FfiConverter<ConfigurationProvider, ConfigurationProviderSafeHandle> {
    /// <summary>
    /// Same handle-passing scheme as the Configuration converter, applied to providers.
    /// </summary>
    public override ConfigurationProviderSafeHandle Lower(ConfigurationProvider value) {
        return value.GetHandle();
    }

    public override ConfigurationProvider Lift(ConfigurationProviderSafeHandle value) {
        return new ConfigurationProvider(value);
    }

    /// <summary>
    /// Expects the eight-byte layout that Write produces below.
    /// </summary>
    public override ConfigurationProvider Read(BigEndianStream stream) {
        return Lift(new ConfigurationProviderSafeHandle((nint)stream.ReadLong()));
    }

    /// <summary>
    /// Fixed size, because Write emits a single long.
    /// </summary>
    public override int AllocationSize(ConfigurationProvider value) {
        return 8;
    }

    public override void Write(ConfigurationProvider value, BigEndianStream stream) {
        // Writes the provider's raw handle value as a big-endian long.
        stream.WriteLong((long)Lower(value).DangerousGetRawFfiValue());
    }

    public static FfiConverterTypeConfigurationProvider INSTANCE = new FfiConverterTypeConfigurationProvider();
}
/// <summary>
/// Owns one native Domains object and frees it through the library's free function on release.
/// </summary>
public class DomainsSafeHandle : FFISafeHandle
{
    public DomainsSafeHandle() { }
    public DomainsSafeHandle(System.IntPtr pointer) : base(pointer) { }
    /// <summary>
    /// Runs once when the handle is released and returns true after the free call.
    /// </summary>
    protected override bool ReleaseHandle() {
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        {
            _UniFFILib.uniffi_dalnelor_configuration_fn_free_domains(handle, ref _status);
        });
        return true;
    }
}

/**
 * @suppress
 */
public class Domains: FFIObject<DomainsSafeHandle>, IDomains
{
    /// <summary>
    /// Adopts a handle produced by the native constructor or by a converter's Lift.
    /// </summary>
    public Domains(DomainsSafeHandle pointer) : base(pointer) {
    }

    /// <summary>
    /// Asks the native object for its current BTS entry and lifts the result into a C# string;
    /// unlike the setters, no error converter is passed here.
    /// </summary>
    public string BtsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_bts_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Same pattern as BtsApiDomain, reading the CAT entry.
    /// </summary>
    public string CatApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_cat_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Same pattern, reading the DBS entry.
    /// </summary>
    public string DbsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_dbs_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Same pattern, reading the DTS entry.
    /// </summary>
    public string DtsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_dts_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Same pattern, reading the JWKS entry.
    /// </summary>
    public string JwksApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_jwks_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Same pattern, reading the PCRS entry.
    /// </summary>
    public string PcrsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_pcrs_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Lowers url into the native string form and calls the setter; if the native call reports an
    /// error, RustCallWithError uses the SdkConfiguration exception converter to raise it in C#, so
    /// callers should be ready for that exception.
    /// </summary>
    public void SetBtsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_bts_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same as SetBtsApiDomain, for the CAT entry; the same exception converter handles failures.
    /// </summary>
    public void SetCatApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_cat_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the DBS entry.
    /// </summary>
    public void SetDbsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_dbs_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the DTS entry.
    /// </summary>
    public void SetDtsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_dts_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the JWKS entry.
    /// </summary>
    public void SetJwksApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_jwks_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the PCRS entry.
    /// </summary>
    public void SetPcrsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_pcrs_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the SMS entry.
    /// </summary>
    public void SetSmsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_sms_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Same setter pattern, for the SRS entry.
    /// </summary>
    public void SetSrsApiDomain(string url) {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSdkConfigurationException.INSTANCE, (ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_set_srs_api_domain(
        GetHandle(),
        FfiConverterString.INSTANCE.Lower(url),
        ref _status));
    }


    /// <summary>
    /// Getter matching SetSmsApiDomain.
    /// </summary>
    public string SmsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_sms_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Getter matching SetSrsApiDomain.
    /// </summary>
    public string SrsApiDomain() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_method_domains_srs_api_domain(
        GetHandle(),
        ref _status)));
    }


    /// <summary>
    /// Static factory that lowers each enum through its converter (Brand's Write, shown below, adds
    /// one to the value), calls the native constructor, and wraps the new handle in a Domains
    /// instance.
    /// </summary>
    public static Domains WithEnvironmentAndBrand(Environment environment, Brand brand) {
            return new Domains(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_dalnelor_configuration_fn_constructor_domains_with_environment_and_brand(
        FfiConverterTypeEnvironment.INSTANCE.Lower(environment), 
        FfiConverterTypeBrand.INSTANCE.Lower(brand),
        ref _status)));
    }
}

// The FfiConverterType interface handles converter types to and from the FFI
//
// All implementing objects should be public to support external types.  When a
// type is external we need to import it's FfiConverterType.
internal class FfiConverterTypeDomains : FfiConverter<Domains, DomainsSafeHandle> {
    /// <summary>
    /// Passes the wrapped handle so native code sees the same Domains object.
    /// </summary>
    public override DomainsSafeHandle Lower(Domains value) {
        return value.GetHandle();
    }

    public override Domains Lift(DomainsSafeHandle value) {
        return new Domains(value);
    }

    /// <summary>
    /// Reverses Write: eight bytes become a long, which becomes a new handle wrapped in a Domains
    /// instance.
    /// </summary>
    public override Domains Read(BigEndianStream stream) {
        return Lift(new DomainsSafeHandle((nint)stream.ReadLong()));
    }

    public override int AllocationSize(Domains value) {
        // Eight bytes, the size of the single long written below.
        return 8;
    }

    public override void Write(Domains value, BigEndianStream stream) {
        stream.WriteLong((long)Lower(value).DangerousGetRawFfiValue());
    }

    /// <summary>
    /// Shared converter instance for Domains values.
    /// </summary>
    public static FfiConverterTypeDomains INSTANCE = new FfiConverterTypeDomains();
}
/**
 * Represents an HTTP response received by the SDK from a foreign callback.
 */
public record HttpCallbackResponse: System.IEquatable<HttpCallbackResponse>
{
    /// <summary>
    /// Backing fields for the init properties; Equals, GetHashCode and the copy constructor read
    /// these fields directly.
    /// </summary>
    private readonly ushort _statusCode;
    private readonly Dictionary<string, string> _headers;
    private readonly byte[] _body;

    /**
     * Construct a [HttpCallbackResponse] with the supplied values.
     */
    public HttpCallbackResponse(ushort statusCode, Dictionary<string, string> headers, byte[] body)
    {
        // Stores the dictionary and array references as given, so any later change the caller
        // makes to them also shows through this record.
        this._statusCode = statusCode;
        this._headers = headers;
        this._body = body;
    }

    public ushort statusCode
    {
        get
        {
            return _statusCode;
        }
        // init allows a with-expression or an object initializer to replace the status code once
        // the copy constructor has run.
        init { this._statusCode = value; }
    }

    public Dictionary<string, string> headers
    {
        get
        {
            return _headers;
        }
        init { this._headers = value; }
    }

    public byte[] body
    {
        get
        {
            return _body;
        }
        init { this._body = value; }
    }


    /// <summary>
    /// Produces text such as HttpCallbackResponse { statusCode = 200, headers = ..., body = ... };
    /// the space before the closing brace is added only when PrintMembers returns true, which this
    /// version always does.
    /// </summary>
    public override string ToString()
    {
        var builder = new System.Text.StringBuilder(); 
        builder.Append("HttpCallbackResponse");
        builder.Append(" { ");
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    // Used by ToString(). Can be overridden by derived types to
    // append content without clobbering the open/close braces.
    protected virtual bool PrintMembers(System.Text.StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException when the stack is nearly exhausted, rather
        // than overflowing during deeply nested printing.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("statusCode = ");
        builder.Append(statusCode);
        builder.Append(", headers = ");
        // Append(object) writes the dictionary's own ToString text, which is its type name rather
        // than its entries; the same holds for body below.
        builder.Append(headers);
        builder.Append(", body = ");
        builder.Append(body);
        return true;
    }

    /// <summary>
    /// Folds the runtime type and then each field into one value by repeated multiply-and-add, in a
    /// fixed order. The default comparers for Dictionary and byte[] hash by reference, so two
    /// responses with equal content but different instances usually hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        return ((((EqualityContract.GetHashCode() * -1521134295) + EqualityComparer<ushort>.Default.GetHashCode(_statusCode)) * -1521134295 + EqualityComparer<Dictionary<string, string>>.Default.GetHashCode(_headers)) * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(_body));
    }

    /// <summary>
    /// Checks the same reference first, then null, then that both objects have the same runtime
    /// type through EqualityContract, then each field in turn; headers and body count as equal only
    /// when they are the same instances.
    /// </summary>
    public virtual bool Equals(HttpCallbackResponse? other)
    {
        if ((Object) this == other) { return true; }
        if (other == null) { return false; }
        return EqualityContract == other.EqualityContract && EqualityComparer<ushort>.Default.Equals(_statusCode, other._statusCode) && EqualityComparer<Dictionary<string, string>>.Default.Equals(_headers, other._headers) && EqualityComparer<byte[]>.Default.Equals(_body, other._body);
    }

    /// <summary>
    /// Used when a with-expression clones the record; the copy shares the original's headers
    /// dictionary and body array.
    /// </summary>
    protected HttpCallbackResponse(HttpCallbackResponse original)
    {
        this._statusCode = original._statusCode;
        this._headers = original._headers;
        this._body = original._body;
    }
    /// <summary>
    /// Enables positional deconstruction, for example var (code, headers, body) = response, with
    /// the values in constructor order.
    /// </summary>
    public void Deconstruct(out ushort statusCode, out Dictionary<string, string> headers, out byte[] body)
    {
        statusCode = this.statusCode;
        headers = this.headers;
        body = this.body;
    }
}

internal class FfiConverterTypeHttpCallbackResponse: FfiConverterRustBuffer<HttpCallbackResponse> {
    /// <summary>
    /// Reads a 16-bit status, then the header map, then the body bytes; this order must stay in
    /// step with Write.
    /// </summary>
    public override HttpCallbackResponse Read(BigEndianStream stream) {
        return new HttpCallbackResponse(
            FfiConverterUInt16.INSTANCE.Read(stream),
            FfiConverterDictionaryStringString.INSTANCE.Read(stream),
            FfiConverterByteArray.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the sizes reported by the three field converters, which matches exactly what Write
    /// emits.
    /// </summary>
    public override int AllocationSize(HttpCallbackResponse value) {
        return 
            FfiConverterUInt16.INSTANCE.AllocationSize(value.statusCode) +
            FfiConverterDictionaryStringString.INSTANCE.AllocationSize(value.headers) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.body);
    }

    public override void Write(HttpCallbackResponse value, BigEndianStream stream) {
        // The write order here defines the buffer layout that Read depends on.
        FfiConverterUInt16.INSTANCE.Write(value.statusCode, stream);
        FfiConverterDictionaryStringString.INSTANCE.Write(value.headers, stream);
        FfiConverterByteArray.INSTANCE.Write(value.body, stream);
    }

    public static FfiConverterTypeHttpCallbackResponse INSTANCE = new FfiConverterTypeHttpCallbackResponse();
}

/// <summary>
/// Immutable set of four strings handed across the boundary as one buffer.
/// </summary>
public record OAuthArgs: System.IEquatable<OAuthArgs>
{
    /// <summary>
    /// Backing fields read directly by the equality, hashing and copy members.
    /// </summary>
    private readonly string _consumerToken;
    private readonly string _consumerSecret;
    private readonly string _userToken;
    private readonly string _userSecret;

    public OAuthArgs(string consumerToken, string consumerSecret, string userToken, string userSecret)
    {
        // Stores the strings as given; nothing here checks for null or empty values.
        this._consumerToken = consumerToken;
        this._consumerSecret = consumerSecret;
        this._userToken = userToken;
        this._userSecret = userSecret;
    }

    public string consumerToken
    {
        get
        {
            return _consumerToken;
        }
        init { this._consumerToken = value; }
    }

    public string consumerSecret
    {
        get
        {
            return _consumerSecret;
        }
        init { this._consumerSecret = value; }
    }

    public string userToken
    {
        get
        {
            return _userToken;
        }
        init { this._userToken = value; }
    }

    public string userSecret
    {
        get
        {
            return _userSecret;
        }
        init { this._userSecret = value; }
    }


    /// <summary>
    /// Renders the four values in the form OAuthArgs { consumerToken = ..., userSecret = ... },
    /// with the members listed in the order PrintMembers appends them.
    /// </summary>
    public override string ToString()
    {
        var builder = new System.Text.StringBuilder(); 
        builder.Append("OAuthArgs");
        builder.Append(" { ");
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    // Used by ToString(). Can be overridden by derived types to
    // append content without clobbering the open/close braces.
    protected virtual bool PrintMembers(System.Text.StringBuilder builder)
    {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("consumerToken = ");
        builder.Append(consumerToken);
        builder.Append(", consumerSecret = ");
        builder.Append(consumerSecret);
        builder.Append(", userToken = ");
        builder.Append(userToken);
        builder.Append(", userSecret = ");
        builder.Append(userSecret);
        return true;
    }

    /// <summary>
    /// Uses the same multiply-and-add fold as HttpCallbackResponse, over four strings; the string
    /// comparer hashes content, so equal strings give equal hashes within one process.
    /// </summary>
    public override int GetHashCode()
    {
        return (((((EqualityContract.GetHashCode() * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_consumerToken)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_consumerSecret)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_userToken)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_userSecret));
    }

    /// <summary>
    /// Strings compare by ordinal value, so two separately built OAuthArgs holding identical
    /// strings are equal.
    /// </summary>
    public virtual bool Equals(OAuthArgs? other)
    {
        if ((Object) this == other) { return true; }
        if (other == null) { return false; }
        return EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(_consumerToken, other._consumerToken) && EqualityComparer<string>.Default.Equals(_consumerSecret, other._consumerSecret) && EqualityComparer<string>.Default.Equals(_userToken, other._userToken) && EqualityComparer<string>.Default.Equals(_userSecret, other._userSecret);
    }

    /// <summary>
    /// Clone source for with-expressions; strings are immutable, so sharing them with the original
    /// is harmless.
    /// </summary>
    protected OAuthArgs(OAuthArgs original)
    {
        this._consumerToken = original._consumerToken;
        this._consumerSecret = original._consumerSecret;
        this._userToken = original._userToken;
        this._userSecret = original._userSecret;
    }
    /// <summary>
    /// Returns the four strings in constructor order for positional deconstruction.
    /// </summary>
    public void Deconstruct(out string consumerToken, out string consumerSecret, out string userToken, out string userSecret)
    {
        consumerToken = this.consumerToken;
        consumerSecret = this.consumerSecret;
        userToken = this.userToken;
        userSecret = this.userSecret;
    }
}

internal class FfiConverterTypeOAuthArgs: FfiConverterRustBuffer<OAuthArgs> {
    /// <summary>
    /// Reads four strings in constructor order; swapping any two calls here or in Write would
    /// silently exchange values.
    /// </summary>
    public override OAuthArgs Read(BigEndianStream stream) {
        return new OAuthArgs(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums each string's encoded size, in the same order Write uses.
    /// </summary>
    public override int AllocationSize(OAuthArgs value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.consumerToken) +
            FfiConverterString.INSTANCE.AllocationSize(value.consumerSecret) +
            FfiConverterString.INSTANCE.AllocationSize(value.userToken) +
            FfiConverterString.INSTANCE.AllocationSize(value.userSecret);
    }

    /// <summary>
    /// Write order: consumer token, consumer secret, user token, user secret.
    /// </summary>
    public override void Write(OAuthArgs value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.consumerToken, stream);
        FfiConverterString.INSTANCE.Write(value.consumerSecret, stream);
        FfiConverterString.INSTANCE.Write(value.userToken, stream);
        FfiConverterString.INSTANCE.Write(value.userSecret, stream);
    }

    public static FfiConverterTypeOAuthArgs INSTANCE = new FfiConverterTypeOAuthArgs();
}

internal class FfiConverterTypeBrand : FfiConverterRustBuffer<Brand> {
    public override Brand Read(BigEndianStream stream) {
        // Wire values are one higher than the enum's numeric values, so a stored 1 becomes 0,
        // which must then be a declared Brand member.
        var value = stream.ReadInt() - 1;
        // Any number that is not a declared member raises InternalException instead of producing
        // an undefined Brand.
        if (!Enum.IsDefined(typeof(Brand), value))
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeBrand.Read()");
        return (Brand)value;
    }

    /// <summary>
    /// Always four bytes, the size of the int that Write emits.
    /// </summary>
    public override int AllocationSize(Brand value) {
        return 4;
    }

    public override void Write(Brand value, BigEndianStream stream) {
        // Adds one as the inverse of Read, so Brand value 0 goes out as 1.
        stream.WriteInt((int)value + 1);
    }

    /// <summary>
    /// Shared converter, also used by Domains.WithEnvironmentAndBrand to lower its brand argument.
    /// </summary>
    public static FfiConverterTypeBrand INSTANCE = new FfiConverterTypeBrand();
}
