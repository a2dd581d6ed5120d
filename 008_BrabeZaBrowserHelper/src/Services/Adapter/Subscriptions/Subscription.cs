/*
 * Immutable snapshot of a user's subscription: billing, plan, payment, status, links and
 * experiment buckets. A shared None instance stands for the absence of a subscription. The class
 * does not override Equals, so comparing against None is by reference.
 */
using System.Collections.Generic;

namespace BrabeZa.BrowserHelper.Services.Adapter.Subscriptions
{
    public class Subscription
    {
        public Subscription(
            bool autoBill,
            int billingCycle,
            long expirationTime,
            FreeTrialType freeTrialType,
            bool isUsingInAppPurchase,
            bool lastAutoBillFailure,
            PaymentMethod paymentMethod,
            PlanType planType,
            string referralUrl,
            string websiteUrl,
            bool renewable,
            SubscriptionStatusType status,
            string subscriptionId,
            IDictionary<string, string> userExperimentBuckets)
        {
            AutoBill = autoBill;
            BillingCycle = billingCycle;
            ExpirationTime = expirationTime;
            FreeTrialType = freeTrialType;
            IsUsingInAppPurchase = isUsingInAppPurchase;
            LastAutoBillFailure = lastAutoBillFailure;
            PaymentMethod = paymentMethod;
            PlanType = planType;
            ReferralUrl = referralUrl;
            WebsiteUrl = websiteUrl;
            Renewable = renewable;
            Status = status;
            SubscriptionId = subscriptionId;
            // The dictionary is stored by reference. IDictionary is writable, so its contents can
            // still be changed through this property after construction.
            UserExperimentBuckets = userExperimentBuckets;
        }

        /// <summary>
        /// Used only to build None. Every other property keeps its default (false, 0 or null, and
        /// the default enum values). UserExperimentBuckets gets an empty dictionary so that it is
        /// never null.
        /// </summary>
        private Subscription(SubscriptionStatusType status) // consctructor for None
        {
            Status = status;
            UserExperimentBuckets = new Dictionary<string, string>();
        }

        /// <summary>
        /// A single shared instance, created once when the class is first used, with Status set to
        /// SubscriptionStatusType.None.
        /// </summary>
        public static readonly Subscription None = new(SubscriptionStatusType.None);

        public bool AutoBill { get; }
        public int BillingCycle { get; }
        public long ExpirationTime { get; }
        public FreeTrialType FreeTrialType { get; }
        public bool IsUsingInAppPurchase { get; }
        public bool LastAutoBillFailure { get; }
        public PaymentMethod PaymentMethod { get; }
        public PlanType PlanType { get; }
        public string ReferralUrl { get; }
        public string WebsiteUrl { get; }
        public bool Renewable { get; }
        public SubscriptionStatusType Status { get; }
        public string SubscriptionId { get; }
        public IDictionary<string, string> UserExperimentBuckets { get; }
    }
}
