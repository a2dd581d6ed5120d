/*
 * Converts records and enums to and from a big-endian byte stream, apparently for passing data
 * across a native boundary. Each converter class has a shared static INSTANCE and three operations
 * that must agree. Read decodes a value, AllocationSize gives its encoded byte count, and Write
 * encodes it. Record converters hand each field to that field's own converter, so a record's bytes
 * are its fields' bytes back to back with no extra framing. Enum converters store the enum's
 * integer value plus one as a 4-byte int.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace uniffi.kp_token_lib {
// Record: SMSGetSubscriptionDetailsResponse
public record SmsGetSubscriptionDetailsResponse (
    KpMessagesPaymentsCommonV1Subscription subscription
) {
}

/// <summary>
/// The record has a single field, so its encoded form is exactly the subscription converter's
/// output. Read, AllocationSize and Write simply delegate to that converter.
/// </summary>
class FfiConverterTypeSMSGetSubscriptionDetailsResponse: FfiConverterRustBuffer<SmsGetSubscriptionDetailsResponse> {
    /// <summary>
    /// The single shared converter that other converters and callers use instead of creating new
    /// ones.
    /// </summary>
    public static FfiConverterTypeSMSGetSubscriptionDetailsResponse INSTANCE = new FfiConverterTypeSMSGetSubscriptionDetailsResponse();

    
    

    /// <summary>
    /// Consumes exactly the bytes that Write produces for the subscription field, leaving the
    /// stream positioned after them.
    /// </summary>
    public override SmsGetSubscriptionDetailsResponse Read(BigEndianStream stream) {
        return new SmsGetSubscriptionDetailsResponse(
            FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// No header or tag is added, so the size is just the nested subscription's size.
    /// </summary>
    public override int AllocationSize(SmsGetSubscriptionDetailsResponse value) {
        return 
              FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.AllocationSize(value.subscription);
    }

    public override void Write(SmsGetSubscriptionDetailsResponse value, BigEndianStream stream) {
            FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Write(value.subscription, stream);
    }
}



// Record: SMSListSubscriptionsResponse
public record SmsListSubscriptionsResponse (
    List<KpMessagesPaymentsCommonV1Subscription> subscriptions
) {
}

/// <summary>
/// Wraps one list field. How the list itself is laid out, and how its length is recorded, is left
/// entirely to the sequence converter.
/// </summary>
class FfiConverterTypeSMSListSubscriptionsResponse: FfiConverterRustBuffer<SmsListSubscriptionsResponse> {
    public static FfiConverterTypeSMSListSubscriptionsResponse INSTANCE = new FfiConverterTypeSMSListSubscriptionsResponse();

    
    

    /// <summary>
    /// Reading, sizing and writing all go through the same sequence converter, so the three stay
    /// consistent as long as that converter is.
    /// </summary>
    public override SmsListSubscriptionsResponse Read(BigEndianStream stream) {
        return new SmsListSubscriptionsResponse(
            FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SmsListSubscriptionsResponse value) {
        return 
              FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.AllocationSize(value.subscriptions);
    }

    public override void Write(SmsListSubscriptionsResponse value, BigEndianStream stream) {
            FfiConverterSequenceTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Write(value.subscriptions, stream);
    }
}



// Record: SubscriptionItem
public record SubscriptionItem (
    string itemPriceId, 
    ItemType itemType, 
    uint quantity, 
    Price unitPrice, 
    Price amount, 
    uint freeQuantity
) {
}

/// <summary>
/// Encodes six fields in a fixed order. Read, AllocationSize and Write must list them in the same
/// order. Moving, adding or dropping a field in only one of them shifts every later field and
/// corrupts decoding.
/// </summary>
class FfiConverterTypeSubscriptionItem: FfiConverterRustBuffer<SubscriptionItem> {
    public static FfiConverterTypeSubscriptionItem INSTANCE = new FfiConverterTypeSubscriptionItem();

    
    

    /// <summary>
    /// C# evaluates constructor arguments left to right. The stream is therefore read in
    /// declaration order: itemPriceId, itemType, quantity, unitPrice, amount, freeQuantity. This
    /// order matches Write.
    /// </summary>
    public override SubscriptionItem Read(BigEndianStream stream) {
        return new SubscriptionItem(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeItemType.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterOptionalTypePrice.INSTANCE.Read(stream),
            FfiConverterOptionalTypePrice.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of the per-field sizes. The itemType term is always 4, because its
    /// converter returns a fixed 4. The string and optional terms vary with content.
    /// </summary>
    public override int AllocationSize(SubscriptionItem value) {
        return 
              FfiConverterString.INSTANCE.AllocationSize(value.itemPriceId) +
              FfiConverterTypeItemType.INSTANCE.AllocationSize(value.itemType) +
              FfiConverterUInt32.INSTANCE.AllocationSize(value.quantity) +
              FfiConverterOptionalTypePrice.INSTANCE.AllocationSize(value.unitPrice) +
              FfiConverterOptionalTypePrice.INSTANCE.AllocationSize(value.amount) +
              FfiConverterUInt32.INSTANCE.AllocationSize(value.freeQuantity);
    }

    /// <summary>
    /// Writes follow the same field order that Read consumes. Keep the six calls aligned with the
    /// constructor arguments in Read.
    /// </summary>
    public override void Write(SubscriptionItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.itemPriceId, stream);
            FfiConverterTypeItemType.INSTANCE.Write(value.itemType, stream);
            FfiConverterUInt32.INSTANCE.Write(value.quantity, stream);
            // unitPrice and amount go through the optional converter, which has its own encoding
            // for a present or absent price, unlike the plain fields.
            FfiConverterOptionalTypePrice.INSTANCE.Write(value.unitPrice, stream);
            FfiConverterOptionalTypePrice.INSTANCE.Write(value.amount, stream);
            FfiConverterUInt32.INSTANCE.Write(value.freeQuantity, stream);
    }
}




// Enum: AddOnType
class FfiConverterTypeAddOnType : FfiConverterRustBuffer<AddOnType> {
    public static FfiConverterTypeAddOnType INSTANCE = new FfiConverterTypeAddOnType();

    /// <summary>
    /// Undoes the +1 applied in Write. For example, wire value 1 maps to member 0 and wire value 3
    /// to member 2. A wire value of 0 becomes -1.
    /// </summary>
    public override AddOnType Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        // Any integer not declared in the enum is rejected with InternalException. This stops an
        // undeclared value from being cast and returned silently.
        if (Enum.IsDefined(typeof(AddOnType), value)) {
            return (AddOnType)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeAddOnType.Read()");
        }
    }

    /// <summary>
    /// Every value takes the same 4 bytes, matching the single int written.
    /// </summary>
    public override int AllocationSize(AddOnType value) {
        return 4;
    }

    /// <summary>
    /// Shifts by one so that member 0 goes out as 1. Read subtracts the same one, so the two must
    /// change together.
    /// </summary>
    public override void Write(AddOnType value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: BillingPeriodUnit
class FfiConverterTypeBillingPeriodUnit : FfiConverterRustBuffer<BillingPeriodUnit> {
    /// <summary>
    /// Uses the same +1 int scheme as the other enum converters, with a fixed size of 4 and an
    /// exception on undeclared values.
    /// </summary>
    public static FfiConverterTypeBillingPeriodUnit INSTANCE = new FfiConverterTypeBillingPeriodUnit();

    public override BillingPeriodUnit Read(BigEndianStream stream) {
        // For example, wire value 2 reads back as member 1.
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(BillingPeriodUnit), value)) {
            return (BillingPeriodUnit)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeBillingPeriodUnit.Read()");
        }
    }

    public override int AllocationSize(BillingPeriodUnit value) {
        return 4;
    }

    public override void Write(BillingPeriodUnit value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: DIPHealthStatus
class FfiConverterTypeDIPHealthStatus : FfiConverterRustBuffer<DipHealthStatus> {
    /// <summary>
    /// Follows the identical pattern: Write sends the value plus one, and Read subtracts one and
    /// validates against the declared members.
    /// </summary>
    public static FfiConverterTypeDIPHealthStatus INSTANCE = new FfiConverterTypeDIPHealthStatus();

    public override DipHealthStatus Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(DipHealthStatus), value)) {
            return (DipHealthStatus)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeDIPHealthStatus.Read()");
        }
    }

    public override int AllocationSize(DipHealthStatus value) {
        return 4;
    }

    public override void Write(DipHealthStatus value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: IPVersion
class FfiConverterTypeIPVersion : FfiConverterRustBuffer<IpVersion> {
    /// <summary>
    /// Follows the same pattern. Wire value 1 decodes to member 0, and a wire value outside the
    /// declared members plus one throws.
    /// </summary>
    public static FfiConverterTypeIPVersion INSTANCE = new FfiConverterTypeIPVersion();

    public override IpVersion Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(IpVersion), value)) {
            return (IpVersion)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeIPVersion.Read()");
        }
    }

    public override int AllocationSize(IpVersion value) {
        return 4;
    }

    public override void Write(IpVersion value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: ItemType
class FfiConverterTypeItemType : FfiConverterRustBuffer<ItemType> {
    /// <summary>
    /// This is the converter that SubscriptionItem uses for its itemType field. That field's share
    /// of the record size is therefore always 4 bytes.
    /// </summary>
    public static FfiConverterTypeItemType INSTANCE = new FfiConverterTypeItemType();

    public override ItemType Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(ItemType), value)) {
            return (ItemType)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeItemType.Read()");
        }
    }

    public override int AllocationSize(ItemType value) {
        return 4;
    }

    public override void Write(ItemType value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: ProtocolTransport
class FfiConverterTypeProtocolTransport : FfiConverterRustBuffer<ProtocolTransport> {
    /// <summary>
    /// Follows the same +1 int encoding. Read throws InternalException for any wire value not
    /// matching a declared member.
    /// </summary>
    public static FfiConverterTypeProtocolTransport INSTANCE = new FfiConverterTypeProtocolTransport();

    public override ProtocolTransport Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(ProtocolTransport), value)) {
            return (ProtocolTransport)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeProtocolTransport.Read()");
        }
    }

    public override int AllocationSize(ProtocolTransport value) {
        return 4;
    }

    public override void Write(ProtocolTransport value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

// Enum: SubscriptionStatus
class FfiConverterTypeSubscriptionStatus : FfiConverterRustBuffer<SubscriptionStatus> {
    /// <summary>
    /// Follows the same pattern. Changing the enum's member values changes the wire numbers, since
    /// the encoding uses the cast integer plus one.
    /// </summary>
    public static FfiConverterTypeSubscriptionStatus INSTANCE = new FfiConverterTypeSubscriptionStatus();

    public override SubscriptionStatus Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(SubscriptionStatus), value)) {
            return (SubscriptionStatus)value;
        } else {
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeSubscriptionStatus.Read()");
        }
    }

    public override int AllocationSize(SubscriptionStatus value) {
        return 4;
    }

    /// <summary>
    /// Member 0 is written as the int 1, keeping this converter symmetric with Read above.
    /// </summary>
    public override void Write(SubscriptionStatus value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}



}
