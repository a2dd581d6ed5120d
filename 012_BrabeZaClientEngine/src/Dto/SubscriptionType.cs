/*
 * Defines the subscription status, free-trial, plan and payment-method enums. Each is tied to a
 * StringEnumConverter subclass that turns null or empty JSON values into a fixed fallback member.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{   
    [JsonConverter(typeof(SubscriptionStatusTypeConverter))]
    public enum SubscriptionStatusType
    {
        NONE,
        ACTIVE,
        REVOKED,
        FREE_TRIAL_ACTIVE, 
        FREE_TRIAL_EXPIRED,
        SubscriptionValid,
        SubscriptionExpired,
        LapsedProactive,
        InvalidPaymentDetails,
        /// <summary>
        /// Unknown and Active are aliases of NONE and ACTIVE; they share those values rather than
        /// adding states.
        /// </summary>
        Unknown = NONE,
        Active = ACTIVE
    }

    [JsonConverter(typeof(SubscriptionFreeTrialTypeConverter))]
    public enum SubscriptionFreeTrialType
    {
        NONE,
        MULTI_DEVICE,
        SINGLE_DEVICE,
        ActiveFreeTrial
    }

    [JsonConverter(typeof(SubscriptionPlanTypeConverter))]
    public enum SubscriptionPlanType
    {       
        None,
        Full,
        /// <summary>
        /// Business and BUSINESS are separate members, with values 2 and 3.
        /// </summary>
        Business,
        BUSINESS,
        RETAIL,
        Auto
    }

    [JsonConverter(typeof(PaymentMethodTypeConverter))]
    public enum PaymentMethod
    {
        Unknown,
        Credit_Card,
        PayPal,
        BitPay,
        Android,
        App_Store_Non_Renewable,
        App_Store_Auto_Renewable,
        PaymentWall,
        Chargebee
    }
}
