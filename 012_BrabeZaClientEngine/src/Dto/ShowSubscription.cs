/*
 * Describes the subscription returned by ShowSubscription, nested under "subscription" in the
 * reply. Every field is optional: a missing key leaves strings null, flags false, numbers 0 and
 * enum fields at their zero-value member.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class Subscription
    {
        public Subscription()
        {
        }

        [Newtonsoft.Json.JsonProperty("subscription_id", Required = Newtonsoft.Json.Required.Default)]
        public string SubscriptionId { get; set; }

        /// <summary>
        /// ExpirationTime is a raw long with no conversion applied here, and a value of 0 cannot be
        /// told apart from a missing key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("expiration_time", Required = Newtonsoft.Json.Required.Default)]
        public long ExpirationTime { get; set; }

        [Newtonsoft.Json.JsonProperty("billing_cycle", Required = Newtonsoft.Json.Required.Default)]
        public int BillingCycle { get; set; }

        [Newtonsoft.Json.JsonProperty("status", Required = Newtonsoft.Json.Required.Default)]
        public SubscriptionStatusType Status { get; set; }

        /// <summary>
        /// The C# name SubscriptionFreeTrialType differs from the "free_trial_type" key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("free_trial_type", Required = Newtonsoft.Json.Required.Default)]
        public SubscriptionFreeTrialType SubscriptionFreeTrialType { get; set; }

        [Newtonsoft.Json.JsonProperty("plan_type", Required = Newtonsoft.Json.Required.Default)]
        public SubscriptionPlanType PlanType { get; set; }

        [Newtonsoft.Json.JsonProperty("renewable", Required = Newtonsoft.Json.Required.Default)]
        public bool Renewable { get; set; }

        [Newtonsoft.Json.JsonProperty("referral_url", Required = Newtonsoft.Json.Required.Default)]
        public string ReferralUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("auto_bill", Required = Newtonsoft.Json.Required.Default)]
        public bool AutoBill { get; set; }

        [Newtonsoft.Json.JsonProperty("payment_method", Required = Newtonsoft.Json.Required.Default)]
        public PaymentMethod PaymentMethod { get; set; }

        /// <summary>
        /// IsLastAutoBillFailure, IsUsingInAppPurchase and IsPasswordSet are plain bools, so an
        /// absent key and an explicit false look the same.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("last_auto_bill_failure", Required = Newtonsoft.Json.Required.Default)]
        public bool IsLastAutoBillFailure { get; set; }

        [Newtonsoft.Json.JsonProperty("is_using_in_app_purchase", Required = Newtonsoft.Json.Required.Default)]
        public bool IsUsingInAppPurchase { get; set; }

        [Newtonsoft.Json.JsonProperty("is_password_set", Required = Newtonsoft.Json.Required.Default)]
        public bool IsPasswordSet { get; set; }
    }

    public class ShowSubscriptionReply
    {
        public ShowSubscriptionReply()
        {
        }

        /// <summary>
        /// Subscription is null when the reply has no "subscription" key, so check it before
        /// reading its fields.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("subscription", Required = Newtonsoft.Json.Required.Default)]
        public Subscription Subscription { get; set; }
    }
}
