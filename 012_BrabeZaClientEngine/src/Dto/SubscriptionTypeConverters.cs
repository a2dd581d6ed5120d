/*
 * Provides four JSON converters that extend StringEnumConverter with one rule: a JSON null or an
 * empty string reads as a fixed fallback member instead of reaching the base parser. Every other
 * value, and all writing, uses the inherited behaviour, so names are matched and written as
 * StringEnumConverter does.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace BrabeZa.Client.Engine.Dto
{
    public class SubscriptionStatusTypeConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // reader.Value is null for a JSON null, and ?. turns that into a null string, so both
            // null and "" take this branch. For example, "" yields NONE, while "ACTIVE" goes on to
            // the base converter.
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
                // Here the fallback is Unknown, while the other three converters fall back to a
                // NONE or None member.
                return PaymentMethod.Unknown;
            }

            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
