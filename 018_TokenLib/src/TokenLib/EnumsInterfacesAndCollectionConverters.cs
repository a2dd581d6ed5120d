/*
 * Declares the public enums and callback interfaces used with the native token library, plus
 * internal converters that move optional values, lists and dictionaries through a BigEndianStream.
 * An optional value is written as one tag byte followed by the inner value. A list is written as a
 * 4-byte count followed by each item in order, and a dictionary as a count followed by alternating
 * key and value encodings. Each converter hands its elements to another converter's shared
 * INSTANCE, so nested types are built by chaining, for example optional header map to header list
 * to single header. For every converter, AllocationSize must return exactly the number of bytes
 * Write produces, and Read must consume exactly those bytes in the same order, or every field
 * after it is misread. TokenLibMethods.GetErrorDescription is the one direct native call here: it
 * lowers an exception, invokes the native function and lifts the string it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TokenLib;

/// <summary>
/// Members get the implicit values 0, 1, 2 in declaration order, so inserting or reordering members
/// changes the numeric value of every later member; the same holds for each enum in this file.
/// </summary>
public enum AddOnType
{
    
    AddonTypeUnspecified,
    AddonTypeDip,
    AddonTypeOther
}

public enum BillingPeriodUnit
{
    
    PeriodUnitUnspecified,
    PeriodUnitDay,
    PeriodUnitWeek,
    PeriodUnitMonth,
    PeriodUnitYear,
    PeriodUnitOther
}

/// <summary>
/// The three members take the values 0, 1 and 2 in the order listed.
/// </summary>
public enum Brand
{
    
    ZentaVik,
    BrabeZa,
    GalvaVik
}

/// <summary>
/// Turns the error buffer carried by a failed native call into a typed exception; the constraint
/// limits E to Exception subclasses so the result can be thrown.
/// </summary>
internal interface CallStatusErrorHandler<E> where E: Exception {
    E Lift(RustBuffer error_buf);
}

/// <summary>
/// Host-side callback contract: the library's caller supplies these operations for HTTP transport,
/// byte storage keyed by an id, and reacting to LibState steps.
/// </summary>
public interface ClientCallback {
    /// <summary>
    /// Receives the HTTP verb as the Method enum, the path, the headers as a list and the raw body
    /// bytes, and must return a Response.
    /// </summary>
    Response MakeRequest(Method method, String path, List<HttpHeader> headers, byte[] requestBody);
    void StoreData(String storageId, byte[] data);
    byte[] RetrieveData(String storageId);
    /// <summary>
    /// Receives one of the LibState values and returns a bool.
    /// </summary>
    bool ProcessState(LibState state);
}

/// <summary>
/// Cdecl must match the convention the native side uses when it calls through this function
/// pointer, or the stack is corrupted. The handle and method number select the target, the
/// arguments arrive as a pointer plus a byte length, outBuf is filled by reference and an int is
/// returned.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate int ForeignCallback(ulong handle, uint method, 
    IntPtr argsData, int argsLength, 
    ref RustBuffer outBuf
);

public enum DipHealthStatus
{
    
    Online,
    Offline,
    Unknown
}

public enum Environment
{
    
    Mock,
    Local,
    Staging,
    Production
}

// This is a helper for safely passing byte references into the rust code.
[StructLayout(LayoutKind.Sequential)]
internal struct ForeignBytes {
    /// <summary>
    /// Sequential layout keeps length first and the data pointer second in memory, so the two
    /// fields must stay in this order and keep these types to match the native struct.
    /// </summary>
    public int length;
    public IntPtr data;
}

/// <summary>
/// Each of the eight API domains has one getter returning a String and one setter taking a url
/// String, eight pairs in total.
/// </summary>
public interface IDomains {
    String BtsApiDomain();
    String CatApiDomain();
    String DbsApiDomain();
    String DtsApiDomain();
    String JwksApiDomain();
    String PcrsApiDomain();
    void SetBtsApiDomain(String url);
    void SetCatApiDomain(String url);
    void SetDbsApiDomain(String url);
    void SetDtsApiDomain(String url);
    void SetJwksApiDomain(String url);
    void SetPcrsApiDomain(String url);
    void SetSmsApiDomain(String url);
    void SetSrsApiDomain(String url);
    String SmsApiDomain();
    String SrsApiDomain();
}

/// <summary>
/// Public surface of token operations; nearly every call is keyed by a subscriptionId string, and
/// the nested dictionary returned by ListTokens uses the same shape that
/// FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString encodes.
/// </summary>
public interface ITokenApi {
    void AssignNewDip(String subscriptionId, String locationId);
    void ChangeBackupPassword(String subscriptionId, String oldBackupEncryptionPassword, String newBackupEncryptionPassword);
    String ExtractXvSubscriptionKrn(String tokenData);
    String FetchConnectionToken(String subscriptionId, bool forceRefresh);
    DtsdipLocationsResponse GetAvailableDipLocations(String subscriptionId);
    String GetBackupPassword(String subscriptionId);
    DipHealthStatus GetDipHealth(String subscriptionId, String ip);
    DipStatus GetDipStatus(String subscriptionId);
    DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(String subscriptionId, String ip);
    SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(String subscriptionId);
    String GetSubscriptionEntitlements(String subscriptionId);
    List<String> ListEntitlementNames(String subscriptionId);
    SmsListSubscriptionsResponse ListSubscriptions();
    Dictionary<String, Dictionary<TokenCacheItem, String>> ListTokens();
    void MockSubscriptionReset(String subscriptionId);
    void RefreshSubscriptionToken(String subscriptionId);
    List<String> RenewDips(String subscriptionId);
    List<String> RestoreDips(String subscriptionId, String backupEncryptionPassword);
    List<String> SearchEntitlement(String entitlementName);
}

public enum IpVersion
{
    
    V4,
    V6
}

public enum ItemType
{
    
    ItemTypeUnspecified,
    ItemTypePlan,
    ItemTypeAddon,
    ItemTypeCharge,
    ItemTypeOther
}

/// <summary>
/// Steps reported to ClientCallback.ProcessState; the six members take the values 0 through 5 in
/// declaration order.
/// </summary>
public enum LibState
{
    
    FetchSrt,
    RestoreDips,
    FetchBlindedToken,
    AssignDip,
    DecryptNewDrt,
    BackupDrt
}

public enum Method
{
    
    Head,
    Get,
    Put,
    Post,
    Patch,
    Delete
}

public enum ProtocolTransport
{
    
    Udp,
    Tcp
}

public enum SubscriptionStatus
{
    
    StatusUnspecified,
    StatusFuture,
    StatusInTrial,
    StatusActive,
    StatusNonRenewing,
    StatusPaused,
    StatusCancelled,
    StatusOther
}

/// <summary>
/// Optional wrapper around the DipLocationMeta converter: null is encoded as the single byte 0, and
/// a present value as the byte 1 followed by the inner encoding.
/// </summary>
internal class FfiConverterOptionalTypeDIPLocationMeta: FfiConverterRustBuffer<DipLocationMeta?> {
    /// <summary>
    /// The converter holds no state, so this one shared instance serves every call; the other
    /// converters follow the same singleton pattern.
    /// </summary>
    public static FfiConverterOptionalTypeDIPLocationMeta INSTANCE = new FfiConverterOptionalTypeDIPLocationMeta();

    public override DipLocationMeta? Read(BigEndianStream stream) {
        // Any tag byte other than 0 is treated as present, although Write only ever emits 1.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeDIPLocationMeta.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Example: null needs 1 byte; a present value needs 1 + its inner size, so an inner size of 20
    /// gives 21. This must match what Write emits.
    /// </summary>
    public override int AllocationSize(DipLocationMeta? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeDIPLocationMeta.INSTANCE.AllocationSize((DipLocationMeta)value);
        }
    }

    /// <summary>
    /// The tag byte must come before the value because Read decides whether to read anything more
    /// from that first byte.
    /// </summary>
    public override void Write(DipLocationMeta? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeDIPLocationMeta.INSTANCE.Write((DipLocationMeta)value, stream);
        }
    }
}



/// <summary>
/// Decimal? is Nullable&lt;decimal&gt;, so the cast in AllocationSize and Write unwraps the value
/// before passing it to the plain Decimal converter.
/// </summary>
internal class FfiConverterOptionalTypeDecimal: FfiConverterRustBuffer<Decimal?> {
    public static FfiConverterOptionalTypeDecimal INSTANCE = new FfiConverterOptionalTypeDecimal();

    /// <summary>
    /// A 0 tag returns null without reading further, so the next field starts at the very next
    /// byte.
    /// </summary>
    public override Decimal? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeDecimal.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Decimal? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeDecimal.INSTANCE.AllocationSize((Decimal)value);
        }
    }

    /// <summary>
    /// Writes 0 for null; otherwise writes 1 followed by the decimal's encoding.
    /// </summary>
    public override void Write(Decimal? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeDecimal.INSTANCE.Write((Decimal)value, stream);
        }
    }
}



internal class FfiConverterOptionalTypePrice: FfiConverterRustBuffer<Price?> {
    public static FfiConverterOptionalTypePrice INSTANCE = new FfiConverterOptionalTypePrice();

    public override Price? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypePrice.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Price? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypePrice.INSTANCE.AllocationSize((Price)value);
        }
    }

    public override void Write(Price? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypePrice.INSTANCE.Write((Price)value, stream);
        }
    }
}



/// <summary>
/// Composes two layers: a tag byte, then the full header-list encoding of a 4-byte count followed
/// by each header.
/// </summary>
internal class FfiConverterOptionalTypeHeaderMap: FfiConverterRustBuffer<List<HttpHeader>?> {
    public static FfiConverterOptionalTypeHeaderMap INSTANCE = new FfiConverterOptionalTypeHeaderMap();

    public override List<HttpHeader>? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeHttpHeader.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Example: null gives 1, and an empty list gives 1 + 4 = 5 bytes, so null and empty stay
    /// distinguishable on the wire.
    /// </summary>
    public override int AllocationSize(List<HttpHeader>? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterSequenceTypeHttpHeader.INSTANCE.AllocationSize((List<HttpHeader>)value);
        }
    }

    public override void Write(List<HttpHeader>? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterSequenceTypeHttpHeader.INSTANCE.Write((List<HttpHeader>)value, stream);
        }
    }
}



/// <summary>
/// String lists use a 4-byte count followed by each string through the string converter, in list
/// order.
/// </summary>
internal class FfiConverterSequenceString: FfiConverterRustBuffer<List<String>> {
    public static FfiConverterSequenceString INSTANCE = new FfiConverterSequenceString();

    public override List<String> Read(BigEndianStream stream) {
        // The count is read first, and exactly that many items are read after it; a count larger
        // than the bytes that follow makes the item reads run past the data.
        var length = stream.ReadInt();
        // The count is used as the initial capacity, so a negative count makes the List
        // constructor throw ArgumentOutOfRangeException before any item is read.
        var result = new List<String>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterString.INSTANCE.Read(stream));
        }
        return result;
    }

    /// <summary>
    /// Example: two strings of sizes 5 and 6 give 4 + 5 + 6 = 15. Enumerable.Sum over ints is
    /// checked and throws OverflowException if the total passes int.MaxValue.
    /// </summary>
    public override int AllocationSize(List<String> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        // Each item's size comes from the same string converter that Write uses, so the total
        // matches the bytes written.
        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<String> value, BigEndianStream stream) {
        if (value == null) {
            // A null list is written as count 0, matching the 4 bytes reported by AllocationSize,
            // so it reads back as an empty list rather than null.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterString.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Same count-then-items layout, with each element handled by the DTSDIPLocationsItem converter.
/// </summary>
internal class FfiConverterSequenceTypeDTSDIPLocationsItem: FfiConverterRustBuffer<List<DtsdipLocationsItem>> {
    public static FfiConverterSequenceTypeDTSDIPLocationsItem INSTANCE = new FfiConverterSequenceTypeDTSDIPLocationsItem();

    public override List<DtsdipLocationsItem> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<DtsdipLocationsItem>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeDTSDIPLocationsItem.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<DtsdipLocationsItem> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterTypeDTSDIPLocationsItem.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<DtsdipLocationsItem> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterTypeDTSDIPLocationsItem.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Header lists use the same layout; FfiConverterOptionalTypeHeaderMap wraps this converter to add
/// a presence tag.
/// </summary>
internal class FfiConverterSequenceTypeHttpHeader: FfiConverterRustBuffer<List<HttpHeader>> {
    public static FfiConverterSequenceTypeHttpHeader INSTANCE = new FfiConverterSequenceTypeHttpHeader();

    public override List<HttpHeader> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<HttpHeader>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeHttpHeader.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<HttpHeader> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterTypeHttpHeader.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<HttpHeader> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterTypeHttpHeader.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Same count-then-items layout for subscription records, with each element handled by its own type
/// converter.
/// </summary>
internal class FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription: FfiConverterRustBuffer<List<KpMessagesPaymentsCommonV1Subscription>> {
    public static FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription INSTANCE = new FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription();

    public override List<KpMessagesPaymentsCommonV1Subscription> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<KpMessagesPaymentsCommonV1Subscription>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<KpMessagesPaymentsCommonV1Subscription> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<KpMessagesPaymentsCommonV1Subscription> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Same count-then-items layout, with elements handled by the LightwayConfiguration converter.
/// </summary>
internal class FfiConverterSequenceTypeLightwayConfiguration: FfiConverterRustBuffer<List<LightwayConfiguration>> {
    public static FfiConverterSequenceTypeLightwayConfiguration INSTANCE = new FfiConverterSequenceTypeLightwayConfiguration();

    public override List<LightwayConfiguration> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<LightwayConfiguration>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeLightwayConfiguration.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<LightwayConfiguration> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterTypeLightwayConfiguration.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<LightwayConfiguration> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterTypeLightwayConfiguration.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Same count-then-items layout for SubscriptionItem elements; null is written as count 0.
/// </summary>
internal class FfiConverterSequenceTypeSubscriptionItem: FfiConverterRustBuffer<List<SubscriptionItem>> {
    public static FfiConverterSequenceTypeSubscriptionItem INSTANCE = new FfiConverterSequenceTypeSubscriptionItem();

    public override List<SubscriptionItem> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<SubscriptionItem>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeSubscriptionItem.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<SubscriptionItem> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterTypeSubscriptionItem.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<SubscriptionItem> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterTypeSubscriptionItem.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Produces bytes identical to FfiConverterSequenceString, because each item is a String passed
/// through the same string converter.
/// </summary>
internal class FfiConverterSequenceTypeIpAddr: FfiConverterRustBuffer<List<String>> {
    public static FfiConverterSequenceTypeIpAddr INSTANCE = new FfiConverterSequenceTypeIpAddr();

    public override List<String> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<String>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterString.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<String> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<String> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            value.ForEach(item => {
                FfiConverterString.INSTANCE.Write(item, stream);
            });
        }
    }
}




/// <summary>
/// Encodes the outer map as a 4-byte count, then for each entry a string key followed by the whole
/// inner TokenCacheItem-to-string map with its own count.
/// </summary>
internal class FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString: FfiConverterRustBuffer<Dictionary<String, Dictionary<TokenCacheItem, String>>> {
    public static FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString INSTANCE = new FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString();

    public override Dictionary<String, Dictionary<TokenCacheItem, String>> Read(BigEndianStream stream) {
        var result = new Dictionary<String, Dictionary<TokenCacheItem, String>>();
        var length = stream.ReadInt();
        for (int i = 0; i < length; i++) {
            var key = FfiConverterString.INSTANCE.Read(stream);
            // The inner map must be read right after its key, because its encoding starts with its
            // own count and runs up to the next outer key.
            var value = FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.Read(stream);
            // The indexer overwrites on a repeated key, so duplicate keys in the bytes keep the
            // last value and the result can hold fewer entries than the count.
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<String, Dictionary<TokenCacheItem, String>> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        // Each entry costs its key size plus the inner map's full size, and the inner size already
        // includes the inner map's own 4-byte count.
        var keyValueSizeSum = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item.Key) + FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + keyValueSizeSum;
    }

    public override void Write(Dictionary<String, Dictionary<TokenCacheItem, String>> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            // Entries are written in Dictionary enumeration order, which is not sorted, so the
            // byte order of entries is not fixed; Read does not depend on it.
            foreach (var kvp in value) {
                FfiConverterString.INSTANCE.Write(kvp.Key, stream);
                FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.Write(kvp.Value, stream);
            }
        }
    }
}




/// <summary>
/// Maps string keys to values carried as String; keys and values both go through the string
/// converter, written key first, then value.
/// </summary>
internal class FfiConverterDictionaryStringTypeJsonValue: FfiConverterRustBuffer<Dictionary<String, String>> {
    public static FfiConverterDictionaryStringTypeJsonValue INSTANCE = new FfiConverterDictionaryStringTypeJsonValue();

    public override Dictionary<String, String> Read(BigEndianStream stream) {
        var result = new Dictionary<String, String>();
        var length = stream.ReadInt();
        for (int i = 0; i < length; i++) {
            var key = FfiConverterString.INSTANCE.Read(stream);
            var value = FfiConverterString.INSTANCE.Read(stream);
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<String, String> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var keyValueSizeSum = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item.Key) + FfiConverterString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + keyValueSizeSum;
    }

    public override void Write(Dictionary<String, String> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            foreach (var kvp in value) {
                FfiConverterString.INSTANCE.Write(kvp.Key, stream);
                FfiConverterString.INSTANCE.Write(kvp.Value, stream);
            }
        }
    }
}




/// <summary>
/// Keys go through the TokenCacheItem converter and values through the string converter; this is
/// the inner map used by the nested converter above.
/// </summary>
internal class FfiConverterDictionaryTypeTokenCacheItemString: FfiConverterRustBuffer<Dictionary<TokenCacheItem, String>> {
    public static FfiConverterDictionaryTypeTokenCacheItemString INSTANCE = new FfiConverterDictionaryTypeTokenCacheItemString();

    public override Dictionary<TokenCacheItem, String> Read(BigEndianStream stream) {
        var result = new Dictionary<TokenCacheItem, String>();
        var length = stream.ReadInt();
        for (int i = 0; i < length; i++) {
            var key = FfiConverterTypeTokenCacheItem.INSTANCE.Read(stream);
            var value = FfiConverterString.INSTANCE.Read(stream);
            // Assigning through the indexer means a repeated key replaces the earlier value
            // instead of throwing, as Add would.
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<TokenCacheItem, String> value) {
        const int sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var keyValueSizeSum = value.Select(item => FfiConverterTypeTokenCacheItem.INSTANCE.AllocationSize(item.Key) + FfiConverterString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + keyValueSizeSum;
    }

    public override void Write(Dictionary<TokenCacheItem, String> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Count);
            foreach (var kvp in value) {
                FfiConverterTypeTokenCacheItem.INSTANCE.Write(kvp.Key, stream);
                FfiConverterString.INSTANCE.Write(kvp.Value, stream);
            }
        }
    }
}

/// <summary>
/// Static entry point for the one free native function shown, kept apart from the ITokenApi
/// instance operations.
/// </summary>
public static class TokenLibMethods 
{
    /// <summary>
    /// Returns the description string the native library produces for a TokenLibException.
    /// </summary>
    public static String GetErrorDescription(TokenLibException e) {
        // The exception is lowered before the native call runs, the status is passed by reference
        // so _UniffiHelpers.RustCall can inspect it after the call, and only the returned buffer
        // is lifted into a String.
        return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    _UniFFILib.uniffi_token_lib_fn_func_get_error_description(
        
        FfiConverterTypeTokenLibException.INSTANCE.Lower(e),
        ref _status)
));
    }
}
