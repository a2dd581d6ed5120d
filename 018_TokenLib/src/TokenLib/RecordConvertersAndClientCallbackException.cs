/*
 * Converts records and enums to and from a big-endian byte stream and declares the exceptions that
 * client callbacks can raise. Each record converter writes its fields in one fixed order, handing
 * each field to that field type's shared converter INSTANCE. Its Read pulls the fields back in
 * that same order and passes them positionally to the record's constructor. AllocationSize adds up
 * the same per-field sizes, so a buffer can be sized before Write runs. Enum converters store the
 * enum's integer plus one and undo the offset on read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Collections.Concurrent;
namespace TokenLib;

/// <summary>
/// OAuthArgs is encoded as four strings in a row with no tags. Read passes them to the constructor
/// by position, so the constructor's parameter order must match the field order Write uses.
/// </summary>
class FfiConverterTypeOAuthArgs: FfiConverterRustBuffer<OAuthArgs> {
    /// <summary>
    /// Shared instance, used instead of constructing a new converter at each call.
    /// </summary>
    public static FfiConverterTypeOAuthArgs INSTANCE = new FfiConverterTypeOAuthArgs();

    public override OAuthArgs Read(BigEndianStream stream) {
        return new OAuthArgs(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }
    /// <summary>
    /// Adds up each field's size using the converters Write uses. If this sum and Write disagree
    /// for any field, the buffer sized from it will not match the bytes written.
    /// </summary>
    public override int AllocationSize(OAuthArgs value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.consumerToken) +
            FfiConverterString.INSTANCE.AllocationSize(value.consumerSecret) +
            FfiConverterString.INSTANCE.AllocationSize(value.userToken) +
            FfiConverterString.INSTANCE.AllocationSize(value.userSecret);
    }

    public override void Write(OAuthArgs value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.consumerToken, stream);
            FfiConverterString.INSTANCE.Write(value.consumerSecret, stream);
            FfiConverterString.INSTANCE.Write(value.userToken, stream);
            FfiConverterString.INSTANCE.Write(value.userSecret, stream);
    }
}


class FfiConverterTypePrice: FfiConverterRustBuffer<Price> {
    public static FfiConverterTypePrice INSTANCE = new FfiConverterTypePrice();

    /// <summary>
    /// The currency string comes first, then the optional decimal amount. The optional converter
    /// records whether an amount is present, so a missing amount is written and read back as
    /// absent, not as zero.
    /// </summary>
    public override Price Read(BigEndianStream stream) {
        return new Price(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeDecimal.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(Price value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.currency) +
            FfiConverterOptionalTypeDecimal.INSTANCE.AllocationSize(value.amount);
    }

    public override void Write(Price value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.currency, stream);
            FfiConverterOptionalTypeDecimal.INSTANCE.Write(value.amount, stream);
    }
}


class FfiConverterTypeResponse: FfiConverterRustBuffer<Response> {
    public static FfiConverterTypeResponse INSTANCE = new FfiConverterTypeResponse();

    /// <summary>
    /// The status code is read as a 16-bit unsigned value, then the header sequence, then the body
    /// as raw bytes. Read consumes them in the same order Write emits them.
    /// </summary>
    public override Response Read(BigEndianStream stream) {
        return new Response(
            FfiConverterUInt16.INSTANCE.Read(stream),
            FfiConverterSequenceTypeHttpHeader.INSTANCE.Read(stream),
            FfiConverterByteArray.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(Response value) {
        return 
            FfiConverterUInt16.INSTANCE.AllocationSize(value.statusCode) +
            FfiConverterSequenceTypeHttpHeader.INSTANCE.AllocationSize(value.headers) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.body);
    }

    public override void Write(Response value, BigEndianStream stream) {
            FfiConverterUInt16.INSTANCE.Write(value.statusCode, stream);
            FfiConverterSequenceTypeHttpHeader.INSTANCE.Write(value.headers, stream);
            FfiConverterByteArray.INSTANCE.Write(value.body, stream);
    }
}


class FfiConverterTypeSMSGetSubscriptionDetailsResponse: FfiConverterRustBuffer<SmsGetSubscriptionDetailsResponse> {
    public static FfiConverterTypeSMSGetSubscriptionDetailsResponse INSTANCE = new FfiConverterTypeSMSGetSubscriptionDetailsResponse();

    /// <summary>
    /// This record has a single field, so its encoding is byte-for-byte the subscription's own
    /// encoding.
    /// </summary>
    public override SmsGetSubscriptionDetailsResponse Read(BigEndianStream stream) {
        return new SmsGetSubscriptionDetailsResponse(
            FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(SmsGetSubscriptionDetailsResponse value) {
        return 
            FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.AllocationSize(value.subscription);
    }

    public override void Write(SmsGetSubscriptionDetailsResponse value, BigEndianStream stream) {
            FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE.Write(value.subscription, stream);
    }
}


class FfiConverterTypeSMSListSubscriptionsResponse: FfiConverterRustBuffer<SmsListSubscriptionsResponse> {
    public static FfiConverterTypeSMSListSubscriptionsResponse INSTANCE = new FfiConverterTypeSMSListSubscriptionsResponse();

    /// <summary>
    /// The whole record is the subscription sequence, so reading it reads just that sequence.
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


class FfiConverterTypeSubscriptionItem: FfiConverterRustBuffer<SubscriptionItem> {
    public static FfiConverterTypeSubscriptionItem INSTANCE = new FfiConverterTypeSubscriptionItem();

    /// <summary>
    /// Six fields in fixed order. unitPrice and amount are both optional Prices handled by one
    /// converter, so swapping their order in only one of Read or Write would quietly exchange the
    /// two values rather than fail.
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
    /// Writes the fields in the order Read expects: id, item type, quantity, unit price, amount,
    /// free quantity.
    /// </summary>
    public override void Write(SubscriptionItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.itemPriceId, stream);
            FfiConverterTypeItemType.INSTANCE.Write(value.itemType, stream);
            FfiConverterUInt32.INSTANCE.Write(value.quantity, stream);
            FfiConverterOptionalTypePrice.INSTANCE.Write(value.unitPrice, stream);
            FfiConverterOptionalTypePrice.INSTANCE.Write(value.amount, stream);
            FfiConverterUInt32.INSTANCE.Write(value.freeQuantity, stream);
    }
}


class FfiConverterTypeAddOnType: FfiConverterRustBuffer<AddOnType> {
    public static FfiConverterTypeAddOnType INSTANCE = new FfiConverterTypeAddOnType();

    /// <summary>
    /// Wire values are one higher than the enum's integer values. For example, a stored 1 gives 0,
    /// the member whose integer value is 0. A number the enum does not define raises
    /// InternalException instead of producing an unnamed enum value.
    /// </summary>
    public override AddOnType Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(AddOnType), value)) {
            return (AddOnType)value;
        } else {
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAddOnType.Read()", value));
        }
    }

    /// <summary>
    /// Every value takes the same 4 bytes, whichever member it is.
    /// </summary>
    public override int AllocationSize(AddOnType value) {
        return 4;
    }

    public override void Write(AddOnType value, BigEndianStream stream) {
        // The +1 here mirrors the -1 in Read. Both must change together, or every decoded value
        // shifts by one or fails the IsDefined check.
        stream.WriteInt((int)value + 1);
    }
}


class FfiConverterTypeBillingPeriodUnit: FfiConverterRustBuffer<BillingPeriodUnit> {
    public static FfiConverterTypeBillingPeriodUnit INSTANCE = new FfiConverterTypeBillingPeriodUnit();

    /// <summary>
    /// Decodes the same way as the other enums: subtract one, then reject integers that
    /// BillingPeriodUnit does not define.
    /// </summary>
    public override BillingPeriodUnit Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(BillingPeriodUnit), value)) {
            return (BillingPeriodUnit)value;
        } else {
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBillingPeriodUnit.Read()", value));
        }
    }

    public override int AllocationSize(BillingPeriodUnit value) {
        return 4;
    }

    public override void Write(BillingPeriodUnit value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}


class FfiConverterTypeBrand: FfiConverterRustBuffer<Brand> {
    public static FfiConverterTypeBrand INSTANCE = new FfiConverterTypeBrand();

    /// <summary>
    /// Brand follows the same offset-by-one scheme. A wire value whose decoded integer is not a
    /// defined member throws InternalException.
    /// </summary>
    public override Brand Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(Brand), value)) {
            return (Brand)value;
        } else {
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBrand.Read()", value));
        }
    }

    public override int AllocationSize(Brand value) {
        return 4;
    }

    public override void Write(Brand value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}


/// <summary>
/// Base type for the failures that client callbacks report. Callers tell the cases apart by
/// checking which nested subclass was thrown and then reading its public fields. Each variant calls
/// base() with no message, so the details live only in those fields.
/// </summary>
public class ClientCallbackException: UniffiException {
    // Each variant is a nested class
    public class Network: ClientCallbackException {
        /// <summary>
        /// Holds the explanation the network failure was created with.
        /// </summary>
        public string reason;
        public Network(string reason) : base() {
            this.reason = reason;
        }
    }
    public class Storage: ClientCallbackException {
        /// <summary>
        /// Identifies the storage that the failure concerns; reason holds the separate explanation.
        /// </summary>
        public string storageId;
        public string reason;
        public Storage(string storageId, string reason) : base() {
            this.storageId = storageId;
            this.reason = reason;
        }
    }
    public class UnexpectedException: ClientCallbackException {
        /// <summary>
        /// Holds the explanation for a failure that fits neither the network case nor the storage
        /// case.
        /// </summary>
        public string reason;
        public UnexpectedException(string reason) : base() {
            this.reason = reason;
        }
    }
}
