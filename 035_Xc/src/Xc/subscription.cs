/*
 * Wraps the client's native subscription copy as ISubscription. Most properties pass a native
 * getter's result through, casting enum values and turning the expiry timestamp into a DateTime.
 * Experiments collects names through a native callback and fetches each value with GetExperiment,
 * building a new dictionary on every read. The finalizer deletes the native copy.
 */
using System;
using System.Collections.Generic;
using XcImpl;

namespace Xc
{

    public unsafe partial class Subscription : ISubscription
    {
        internal XcImpl.XcSubscription impl;

        // XcSubscription internal.
        internal static Subscription New(XcImpl.XcClient client)
        {
            XcImpl.XcSubscription subscription = XcImpl.client.XcClientCopySubscription(client);
            // A null copy yields null, so callers must check the result.
            if (subscription == null)
            {
                return null;
            }
            return new Subscription(subscription);
        }

        private Subscription(XcImpl.XcSubscription _impl)
        {
            this.impl = _impl;
        }

        protected Subscription(IntPtr _impl)
        {
            // The raw pointer is wrapped in ImplShim without copying, and the finalizer deletes
            // impl either way.
            this.impl = new ImplShim(_impl);
        }

        ~Subscription()
        {
            XcImpl.subscription.XcSubscriptionDelete(this.impl);
        }

        public ulong Id
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetSubscriptionId(this.impl);
            }
        }

        public bool IsBusiness
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetIsBusiness(this.impl);
            }
        }

        public int BillingCycle
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetBillingCycle(this.impl);
            }
        }

        public DateTime Expiry
        {
            get
            {
                // The native value is read as Unix seconds. The ulong is cast to long, and values
                // outside DateTimeOffset's range throw ArgumentOutOfRangeException.
                ulong timestamp = XcImpl.subscription.XcSubscriptionGetExpirationTime(this.impl);
                // For example, 86400 becomes one day after the Unix epoch. The result holds UTC
                // time but has DateTimeKind.Unspecified.
                return DateTimeOffset.FromUnixTimeSeconds((long)timestamp).DateTime;
            }
        }

        public bool IsSatisfied
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetIsSatisfied(this.impl);
            }
        }

        public bool IsRenewable
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetIsRenewable(this.impl);
            }
        }

        public bool IsAutoBill
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetIsAutoBill(this.impl);
            }
        }

        public string ReferralDashboardUrl
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetReferralDashboardUrl(this.impl);
            }
        }

        public string ReferralUrl
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetReferralUrl(this.impl);
            }
        }

        public string WebsiteUrl
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionGetWebsiteUrl(this.impl);
            }
        }

        public FreeTrialStatus FreeTrialStatus
        {
            get
            {
                // Cast without a range check, so an unknown native value appears as an unnamed
                // FreeTrialStatus value.
                return (FreeTrialStatus)XcImpl.subscription.XcSubscriptionGetFreeTrialStatus(this.impl);
            }
        }

        public string LastInAppPurchaseTransactionId
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionLastInAppPurchaseTransactionId(this.impl);
            }
        }

        public string OriginalInAppPurchaseTransactionId
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionOriginalInAppPurchaseTransactionId(this.impl);
            }
        }

        public bool IsUsingInAppPurchase
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionIsUsingInAppPurchase(this.impl);
            }
        }

        public bool IsLastAutoBillFailure
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionIsLastAutoBillFailure(this.impl);
            }
        }

        public bool IsPasswordSet
        {
            get
            {
                return XcImpl.subscription.XcSubscriptionIsPasswordSet(this.impl);
            }
        }

        public PaymentMethod CurrentPaymentMethod
        {
            get
            {
                // Cast without a range check, like FreeTrialStatus.
                return (PaymentMethod)XcImpl.subscription.XcSubscriptionCurrentPaymentMethod(this.impl);
            }
        }

        public IDictionary<string, string> Experiments
        {
            get
            {
                // A new dictionary is built on every read. Nothing is cached, so each read
                // reflects the native object at that moment.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // The callback receives count pointers to C strings. Each name is copied with new
                // String, and its value is looked up separately through GetExperiment.
                XcImpl.XcSubscriptionGetExperimentsCb cb = (ctx, experiments, count) =>
                {
                    unsafe
                    {
                        for (uint i = 0; i < count; i++)
                        {
                            // experiments + i selects the i-th pointer, so with count 2 it reads
                            // the first and second names.
                            var name = new System.String(*(experiments + i));
                            var value = GetExperiment(name);
                            // Add throws ArgumentException if the same name is delivered twice.
                            dict.Add(name, value);
                        }
                    }
                };
                // A zero context is passed, because the lambda captures dict directly instead of
                // using ctx.
                System.IntPtr ctx = new System.IntPtr(0);
                // dict is returned right after this call, so only names the callback delivers
                // during the call end up in it.
                XcImpl.subscription.XcSubscriptionGetExperiments(this.impl, ctx, cb);
                return dict;
            }
        }

        public string GetExperiment(string key)
        {
            return XcImpl.subscription.XcSubscriptionGetExperimentValue(this.impl, key);
        }
    }
}
