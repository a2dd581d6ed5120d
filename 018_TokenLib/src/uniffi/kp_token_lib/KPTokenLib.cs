/*
 * Defines three records and, for each, a converter that moves it between C# and a big-endian byte
 * stream by handing every field to that field type's own converter. Read calls the field
 * converters in declaration order, and Write calls them in the same order, so the byte layout is
 * just the fields laid end to end. AllocationSize adds up each field's own size so the caller can
 * size a buffer before Write fills it. The three methods must list the fields in one shared order.
 * Reordering, adding or dropping a field in only one of them shifts every later field and misreads
 * the stream.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.kp_token_lib {
    /// <param name="id">
    /// Subscription id.
    /// </param>
    /// <param name="billingPeriod">
    /// Billing period length.
    /// </param>
    /// <param name="billingPeriodUnit">
    /// Billing period unit.
    /// </param>
    /// <param name="customerId">
    /// Customer id.
    /// </param>
    /// <param name="status">
    /// Status.
    /// </param>
    /// <param name="currentTermStart">
    /// Current Term Start.
    /// </param>
    /// <param name="currentTermEnd">
    /// Current Term End.
    /// </param>
    /// <param name="nextBillingAt">
    /// Next Billing Date.
    /// </param>
    /// <param name="createdAt">
    /// Activation Date.
    /// </param>
    /// <param name="updatedAt">
    /// Last Updated.
    /// </param>
    /// <param name="cancelledAt">
    /// Cancelled Date.
    /// </param>
    /// <param name="subscriptionItems">
    /// Subscription items.
    /// </param>
    /// <param name="freePeriod">
    /// Free period length.
    /// </param>
    /// <param name="freePeriodUnit">
    /// Free period unit.
    /// </param>
    /// <param name="metaData">
    /// Subscription metadata.
    /// </param>
    /// <param name="addonType">
    /// Addon type.
    /// </param>
    /// <param name="parentSubscriptionId">
    /// Parent subscription id.
    /// </param>
    public record KpMessagesPaymentsCommonV1Subscription (
        string id
        , uint billingPeriod
        , BillingPeriodUnit billingPeriodUnit
        , string customerId
        , SubscriptionStatus status
        , string currentTermStart
        , string currentTermEnd
        , string nextBillingAt
        , string createdAt
        , string updatedAt
        , string cancelledAt
        , System.Collections.Generic.List<SubscriptionItem> subscriptionItems
        , uint freePeriod
        , BillingPeriodUnit freePeriodUnit
        , System.Collections.Generic.Dictionary<string, string> metaData
        , AddOnType addonType
        , string parentSubscriptionId
    );
    
    /// <summary>
    /// Converts a subscription record of 17 fields: nine strings, two uint counts, two billing
    /// period units, a status, an item list, a string map and an addon type. It does this purely by
    /// delegating each field, in record order, to an existing converter.
    /// </summary>
    class FfiConverterTypeKPMessagesPaymentsCommonV1Subscription: FfiConverterRustBuffer<KpMessagesPaymentsCommonV1Subscription> {
        /// <summary>
        /// The converter has no fields of its own, so this single shared instance serves every
        /// call, including nested use from other converters.
        /// </summary>
        public static FfiConverterTypeKPMessagesPaymentsCommonV1Subscription INSTANCE = new FfiConverterTypeKPMessagesPaymentsCommonV1Subscription();

        /// <summary>
        /// C# evaluates constructor arguments left to right, so each Read call takes the next bytes
        /// from the stream in exactly the order they sit in the record. For example, the second
        /// argument reads the uint billingPeriod only after the first has used up the id string.
        /// </summary>
        public override KpMessagesPaymentsCommonV1Subscription Read(BigEndianStream stream) {
            return new KpMessagesPaymentsCommonV1Subscription(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterTypeBillingPeriodUnit.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypeSubscriptionStatus.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeSubscriptionItem.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterTypeBillingPeriodUnit.INSTANCE.Read(stream),
                FfiConverterDictionaryStringTypeJsonValue.INSTANCE.Read(stream),
                FfiConverterTypeAddOnType.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The total is the sum of the 17 per-field sizes from the same converters Write uses. If a
        /// field is added to Write but not here, the computed size comes out too small for the
        /// bytes written.
        /// </summary>
        public override int AllocationSize(KpMessagesPaymentsCommonV1Subscription value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.billingPeriod) +
                FfiConverterTypeBillingPeriodUnit.INSTANCE.AllocationSize(value.billingPeriodUnit) +
                FfiConverterString.INSTANCE.AllocationSize(value.customerId) +
                FfiConverterTypeSubscriptionStatus.INSTANCE.AllocationSize(value.status) +
                FfiConverterString.INSTANCE.AllocationSize(value.currentTermStart) +
                FfiConverterString.INSTANCE.AllocationSize(value.currentTermEnd) +
                FfiConverterString.INSTANCE.AllocationSize(value.nextBillingAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.createdAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.updatedAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.cancelledAt) +
                FfiConverterSequenceTypeSubscriptionItem.INSTANCE.AllocationSize(value.subscriptionItems) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.freePeriod) +
                FfiConverterTypeBillingPeriodUnit.INSTANCE.AllocationSize(value.freePeriodUnit) +
                FfiConverterDictionaryStringTypeJsonValue.INSTANCE.AllocationSize(value.metaData) +
                FfiConverterTypeAddOnType.INSTANCE.AllocationSize(value.addonType) +
                FfiConverterString.INSTANCE.AllocationSize(value.parentSubscriptionId)
            );
        }

        /// <summary>
        /// Writes the fields in the same order Read consumes them. The order here, not the field
        /// names, is what Read relies on to rebuild the record.
        /// </summary>
        public override void Write(KpMessagesPaymentsCommonV1Subscription value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterUInt32.INSTANCE.Write(value.billingPeriod, stream);
            FfiConverterTypeBillingPeriodUnit.INSTANCE.Write(value.billingPeriodUnit, stream);
            FfiConverterString.INSTANCE.Write(value.customerId, stream);
            FfiConverterTypeSubscriptionStatus.INSTANCE.Write(value.status, stream);
            FfiConverterString.INSTANCE.Write(value.currentTermStart, stream);
            FfiConverterString.INSTANCE.Write(value.currentTermEnd, stream);
            FfiConverterString.INSTANCE.Write(value.nextBillingAt, stream);
            FfiConverterString.INSTANCE.Write(value.createdAt, stream);
            FfiConverterString.INSTANCE.Write(value.updatedAt, stream);
            FfiConverterString.INSTANCE.Write(value.cancelledAt, stream);
            // The item list goes through the sequence converter, which handles each element with
            // the item's own converter.
            FfiConverterSequenceTypeSubscriptionItem.INSTANCE.Write(value.subscriptionItems, stream);
            FfiConverterUInt32.INSTANCE.Write(value.freePeriod, stream);
            FfiConverterTypeBillingPeriodUnit.INSTANCE.Write(value.freePeriodUnit, stream);
            // metaData is typed as a string-to-string dictionary but goes through the
            // string-to-JsonValue map converter. Read and AllocationSize use that same converter,
            // so all three stay in step.
            FfiConverterDictionaryStringTypeJsonValue.INSTANCE.Write(value.metaData, stream);
            FfiConverterTypeAddOnType.INSTANCE.Write(value.addonType, stream);
            // parentSubscriptionId is written last, so Read must also read it last, as the
            // seventeenth argument.
            FfiConverterString.INSTANCE.Write(value.parentSubscriptionId, stream);
        }
    }
    
    /// <param name="host">
    /// The host the gateway should connect to
    /// </param>
    /// <param name="port">
    /// The port the gateway should connect to
    /// </param>
    /// <param name="transport">
    /// The desired transport protocol (tcp, tls)
    /// </param>
    /// <param name="ipVersion">
    /// IPv4 or IPv6 or automatic selection
    /// </param>
    public record LightwayConfiguration (
        string host
        , ushort port
        , ProtocolTransport transport
        , IpVersion ipVersion
    );
    
    /// <summary>
    /// Converts a gateway connection setting of four fields: host, port, transport and IP version.
    /// Each field goes, in that order, to its own converter.
    /// </summary>
    class FfiConverterTypeLightwayConfiguration: FfiConverterRustBuffer<LightwayConfiguration> {
        public static FfiConverterTypeLightwayConfiguration INSTANCE = new FfiConverterTypeLightwayConfiguration();

        /// <summary>
        /// The port is read as a 16-bit unsigned value, matching its ushort type. The two enum
        /// fields follow through their own converters.
        /// </summary>
        public override LightwayConfiguration Read(BigEndianStream stream) {
            return new LightwayConfiguration(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt16.INSTANCE.Read(stream),
                FfiConverterTypeProtocolTransport.INSTANCE.Read(stream),
                FfiConverterTypeIPVersion.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds up the sizes of the four fields, using the same converters Write calls. This lets
        /// the caller reserve the buffer before writing.
        /// </summary>
        public override int AllocationSize(LightwayConfiguration value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.host) +
                FfiConverterUInt16.INSTANCE.AllocationSize(value.port) +
                FfiConverterTypeProtocolTransport.INSTANCE.AllocationSize(value.transport) +
                FfiConverterTypeIPVersion.INSTANCE.AllocationSize(value.ipVersion)
            );
        }

        /// <summary>
        /// The port is written right after the host, through the UInt16 converter. Writing it with
        /// a wider converter would change its size and shift the transport and IP version bytes.
        /// </summary>
        public override void Write(LightwayConfiguration value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.host, stream);
            FfiConverterUInt16.INSTANCE.Write(value.port, stream);
            FfiConverterTypeProtocolTransport.INSTANCE.Write(value.transport, stream);
            FfiConverterTypeIPVersion.INSTANCE.Write(value.ipVersion, stream);
        }
    }
    
    /// <param name="currency">
    /// Currency.
    /// </param>
    /// <param name="amount">
    /// Amount.
    /// </param>
    public record Price (
        string currency
        , Decimal? amount
    );
    
    /// <summary>
    /// Converts a price made of a currency string and an amount that may be null. It reads and
    /// writes them in that order.
    /// </summary>
    class FfiConverterTypePrice: FfiConverterRustBuffer<Price> {
        public static FfiConverterTypePrice INSTANCE = new FfiConverterTypePrice();

        /// <summary>
        /// The amount is read through the optional decimal converter, so the amount field of the
        /// returned Price can hold null as well as a value.
        /// </summary>
        public override Price Read(BigEndianStream stream) {
            return new Price(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalTypeDecimal.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The amount's size comes from the optional converter, so a null amount and a present one
        /// can give different totals.
        /// </summary>
        public override int AllocationSize(Price value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.currency) +
                FfiConverterOptionalTypeDecimal.INSTANCE.AllocationSize(value.amount)
            );
        }

        /// <summary>
        /// The currency goes first and the amount second, matching Read. The optional converter
        /// handles a null amount, so there is no null check here.
        /// </summary>
        public override void Write(Price value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.currency, stream);
            FfiConverterOptionalTypeDecimal.INSTANCE.Write(value.amount, stream);
        }
    }
}
