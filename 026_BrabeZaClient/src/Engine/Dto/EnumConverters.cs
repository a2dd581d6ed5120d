/*
 * StringEnumConverter subclasses for the subscription and payment enums. On read, each returns a
 * fallback member when the JSON value is null or an empty string, and hands every other value to
 * the base converter. Writing is inherited unchanged, so a fallback member is written back by its
 * name.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrabeZa.Client.Engine.Dto
{
    public class SubscriptionStatusTypeConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // reader.Value is null for a JSON null token, and the base converter would throw
            // reading that into a non-nullable enum; an empty string is caught the same way. A
            // number or any name goes to base.ReadJson, which rejects names the enum does not
            // define.
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                return SubscriptionStatusType.NONE;
            }
            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }

    public class SubscriptionPlanTypeConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                return SubscriptionPlanType.None;
            }
            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }

    public class SubscriptionFreeTrialTypeConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                return SubscriptionFreeTrialType.NONE;
            }
            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }

    public class PaymentMethodTypeConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                // This converter uses the same check but falls back to PaymentMethod.Unknown
                // rather than a None member.
                return PaymentMethod.Unknown;
            }
            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
