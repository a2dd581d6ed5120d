// Converters of the compound and custom types of the kp_token_lib crate (uniffi-bindgen-cs).

#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

namespace uniffi.kp_token_lib;

/// <summary>
/// Custom type IpAddr, carried as its builtin string.
/// </summary>
class FfiConverterTypeIpAddr: FfiConverter<string, RustBuffer> {
    /// <summary>
    /// One shared instance serves every caller; the class holds no state and passes each call to
    /// FfiConverterString.
    /// </summary>
    public static FfiConverterTypeIpAddr INSTANCE = new FfiConverterTypeIpAddr();

    /// <summary>
    /// The value is handed over unchanged in both directions, so an address travels with the same
    /// bytes as any string and is neither parsed nor checked here.
    /// </summary>
    public override string Lift(RustBuffer value) {
        return FfiConverterString.INSTANCE.Lift(value);
    }

    public override RustBuffer Lower(string value) {
        return FfiConverterString.INSTANCE.Lower(value);
    }

    public override string Read(BigEndianStream stream) {
        return FfiConverterString.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The size and the bytes written are those of the plain string, so a list of these addresses
    /// lays out exactly like a list of strings.
    /// </summary>
    public override int AllocationSize(string value) {
        return FfiConverterString.INSTANCE.AllocationSize(value);
    }

    public override void Write(string value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value, stream);
    }
}

/// <summary>
/// Custom type JsonValue, carried as its builtin string.
/// </summary>
class FfiConverterTypeJsonValue: FfiConverter<string, RustBuffer> {
    /// <summary>
    /// The JSON text passes through as a string without being parsed, so malformed JSON is not
    /// detected at this layer.
    /// </summary>
    public static FfiConverterTypeJsonValue INSTANCE = new FfiConverterTypeJsonValue();

    /// <summary>
    /// Lift and Lower simply pass the whole buffer to or from the string converter.
    /// </summary>
    public override string Lift(RustBuffer value) {
        return FfiConverterString.INSTANCE.Lift(value);
    }

    public override RustBuffer Lower(string value) {
        return FfiConverterString.INSTANCE.Lower(value);
    }

    public override string Read(BigEndianStream stream) {
        return FfiConverterString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(string value) {
        return FfiConverterString.INSTANCE.AllocationSize(value);
    }

    public override void Write(string value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value, stream);
    }
}

/// <summary>
/// An optional value is one flag byte, followed by the Decimal's own encoding only when a value is
/// present.
/// </summary>
class FfiConverterOptionalTypeDecimal: FfiConverterRustBuffer<Decimal?> {
    public static FfiConverterOptionalTypeDecimal INSTANCE = new FfiConverterOptionalTypeDecimal();

    public override Decimal? Read(BigEndianStream stream) {
        // Only the flag 0 means null. Any other byte, not just 1, makes Read go on and decode a
        // Decimal.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeDecimal.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Example: null takes 1 byte; a value takes 1 plus whatever FfiConverterTypeDecimal reports
    /// for it.
    /// </summary>
    public override int AllocationSize(Decimal? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeDecimal.INSTANCE.AllocationSize((Decimal)value);
        }
    }

    public override void Write(Decimal? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            // The cast unwraps the nullable, and the null check above ensures it holds a value.
            FfiConverterTypeDecimal.INSTANCE.Write((Decimal)value, stream);
        }
    }
}

/// <summary>
/// This uses the same flag-byte layout as the optional Decimal, with FfiConverterTypePrice encoding
/// the payload.
/// </summary>
class FfiConverterOptionalTypePrice: FfiConverterRustBuffer<Price?> {
    public static FfiConverterOptionalTypePrice INSTANCE = new FfiConverterOptionalTypePrice();

    public override Price? Read(BigEndianStream stream) {
        // A 0 flag returns null without reading a Price; any other flag value reads one.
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
/// A list is encoded as an Int32 count followed by that many strings in list order.
/// </summary>
class FfiConverterSequenceString: FfiConverterRustBuffer<List<string>> {
    public static FfiConverterSequenceString INSTANCE = new FfiConverterSequenceString();

    public override List<string> Read(BigEndianStream stream) {
        // The count also sets the list's initial capacity. A negative count makes the List
        // constructor throw ArgumentOutOfRangeException before any item is read.
        var length = stream.ReadInt();
        var result = new List<string>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterString.INSTANCE.Read(stream));
        }
        return result;
    }

    /// <summary>
    /// The size is 4 for the count plus the sum of the item sizes. For example, ["a", "bc"] gives 4
    /// + size("a") + size("bc").
    /// </summary>
    public override int AllocationSize(List<string> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            // A null list is sized as an empty one: just the 4-byte count.
            return sizeForLength;
        }

        // Enumerable.Sum over int is checked, so item sizes whose total passes Int32.MaxValue
        // throw OverflowException instead of wrapping.
        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    /// <summary>
    /// Null is written as a count of 0, so Read on the other side returns an empty list, not null.
    /// </summary>
    public override void Write(List<string> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count must precede the items, because Read uses it to know how many items to take.
        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterString.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// This uses the same count-then-items layout as the string list, and produces the same bytes
/// because each IpAddr item is encoded as a plain string.
/// </summary>
class FfiConverterSequenceTypeIpAddr: FfiConverterRustBuffer<List<string>> {
    public static FfiConverterSequenceTypeIpAddr INSTANCE = new FfiConverterSequenceTypeIpAddr();

    public override List<string> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<string>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeIpAddr.INSTANCE.Read(stream));
        }
        return result;
    }

    public override int AllocationSize(List<string> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeIpAddr.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<string> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterTypeIpAddr.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// Each location item is encoded by FfiConverterTypeDTSDIPLocationsItem, in list order after the
/// Int32 count.
/// </summary>
class FfiConverterSequenceTypeDTSDIPLocationsItem: FfiConverterRustBuffer<List<DtsdipLocationsItem>> {
    public static FfiConverterSequenceTypeDTSDIPLocationsItem INSTANCE = new FfiConverterSequenceTypeDTSDIPLocationsItem();

    public override List<DtsdipLocationsItem> Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var result = new List<DtsdipLocationsItem>(length);
        for (int i = 0; i < length; i++) {
            result.Add(FfiConverterTypeDTSDIPLocationsItem.INSTANCE.Read(stream));
        }
        return result;
    }

    /// <summary>
    /// The size is 4 plus the item converter's size for each entry; a null list counts as 4.
    /// </summary>
    public override int AllocationSize(List<DtsdipLocationsItem> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeDTSDIPLocationsItem.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<DtsdipLocationsItem> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterTypeDTSDIPLocationsItem.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// This is the same list layout, with items encoded by
/// FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.
/// </summary>
class FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription: FfiConverterRustBuffer<List<KpMessagesPaymentsCommonV1Subscription>> {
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
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<KpMessagesPaymentsCommonV1Subscription> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// This is the same list layout, with items encoded by FfiConverterTypeLightwayConfiguration.
/// </summary>
class FfiConverterSequenceTypeLightwayConfiguration: FfiConverterRustBuffer<List<LightwayConfiguration>> {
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
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeLightwayConfiguration.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<LightwayConfiguration> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterTypeLightwayConfiguration.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// This is the same list layout, with items encoded by FfiConverterTypeSubscriptionItem.
/// </summary>
class FfiConverterSequenceTypeSubscriptionItem: FfiConverterRustBuffer<List<SubscriptionItem>> {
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
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeSubscriptionItem.INSTANCE.AllocationSize(item)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(List<SubscriptionItem> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        value.ForEach(item => FfiConverterTypeSubscriptionItem.INSTANCE.Write(item, stream));
    }
}

/// <summary>
/// A map is encoded as an Int32 count followed by that many pairs, each one a key string and then
/// its JSON string.
/// </summary>
class FfiConverterDictionaryStringTypeJsonValue: FfiConverterRustBuffer<Dictionary<string, string>> {
    public static FfiConverterDictionaryStringTypeJsonValue INSTANCE = new FfiConverterDictionaryStringTypeJsonValue();

    public override Dictionary<string, string> Read(BigEndianStream stream) {
        // Key and value are read in that order for every pair, matching the order Write uses.
        var result = new Dictionary<string, string>();
        var len = stream.ReadInt();
        for (int i = 0; i < len; i++) {
            var key = FfiConverterString.INSTANCE.Read(stream);
            var value = FfiConverterTypeJsonValue.INSTANCE.Read(stream);
            // Assigning through the indexer means a key repeated in the stream keeps its last
            // value. The result can therefore hold fewer entries than the count read.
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

        // Each entry adds its key size and its value size. For example, {"a": "1"} gives 4 +
        // size("a") + size("1").
        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item.Key) +
            FfiConverterTypeJsonValue.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            // A null map goes out as count 0 and comes back as an empty map.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        // Pairs are written in the dictionary's enumeration order; Read rebuilds a dictionary and
        // does not depend on that order.
        foreach (var item in value) {
            FfiConverterString.INSTANCE.Write(item.Key, stream);
            FfiConverterTypeJsonValue.INSTANCE.Write(item.Value, stream);
        }
    }
}

/// <summary>
/// This uses the same map layout, with TokenCacheItem keys. When Read rebuilds the map, duplicate
/// keys are detected by TokenCacheItem's equality.
/// </summary>
class FfiConverterDictionaryTypeTokenCacheItemString: FfiConverterRustBuffer<Dictionary<TokenCacheItem, string>> {
    public static FfiConverterDictionaryTypeTokenCacheItemString INSTANCE = new FfiConverterDictionaryTypeTokenCacheItemString();

    public override Dictionary<TokenCacheItem, string> Read(BigEndianStream stream) {
        var result = new Dictionary<TokenCacheItem, string>();
        var len = stream.ReadInt();
        for (int i = 0; i < len; i++) {
            // The key is decoded by FfiConverterTypeTokenCacheItem, and then its string value
            // follows.
            var key = FfiConverterTypeTokenCacheItem.INSTANCE.Read(stream);
            var value = FfiConverterString.INSTANCE.Read(stream);
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<TokenCacheItem, string> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Select(item => FfiConverterTypeTokenCacheItem.INSTANCE.AllocationSize(item.Key) +
            FfiConverterString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<TokenCacheItem, string> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        foreach (var item in value) {
            FfiConverterTypeTokenCacheItem.INSTANCE.Write(item.Key, stream);
            FfiConverterString.INSTANCE.Write(item.Value, stream);
        }
    }
}

/// <summary>
/// The outer map sends string keys; each value is a whole inner map, carrying its own count and
/// pairs.
/// </summary>
class FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString: FfiConverterRustBuffer<Dictionary<string, Dictionary<TokenCacheItem, string>>> {
    public static FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString INSTANCE = new FfiConverterDictionaryStringDictionaryTypeTokenCacheItemString();

    public override Dictionary<string, Dictionary<TokenCacheItem, string>> Read(BigEndianStream stream) {
        var result = new Dictionary<string, Dictionary<TokenCacheItem, string>>();
        var len = stream.ReadInt();
        for (int i = 0; i < len; i++) {
            var key = FfiConverterString.INSTANCE.Read(stream);
            // The inner Read takes exactly the number of pairs its own count gives, leaving the
            // stream at the next outer key.
            var value = FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.Read(stream);
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<string, Dictionary<TokenCacheItem, string>> value) {
        var sizeForLength = 4;

        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            return sizeForLength;
        }

        // Example: one outer key "k" mapped to an empty inner map gives 4 + size("k") + 4, where
        // the last 4 is the inner count.
        var sizeForItems = value.Select(item => FfiConverterString.INSTANCE.AllocationSize(item.Key) +
            FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.AllocationSize(item.Value)).Sum();
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<string, Dictionary<TokenCacheItem, string>> value, BigEndianStream stream) {
        // details/1-empty-list-as-default-method-parameter.md
        if (value == null) {
            // A null outer map writes count 0. A null inner map is written as count 0 by the inner
            // Write, so it also comes back empty.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Count);
        foreach (var item in value) {
            FfiConverterString.INSTANCE.Write(item.Key, stream);
            FfiConverterDictionaryTypeTokenCacheItemString.INSTANCE.Write(item.Value, stream);
        }
    }
}
