/*
 * Keeps one current subscription snapshot and changes it from three sources. The first application
 * status outside Idle, Updating and Initializing triggers a single poll of the engine. A move to
 * Deactivating, once Activated appears in the status history, resets it to an empty snapshot.
 * Every engine subscription-changed event replaces it. All three paths, plus
 * GetUpdatedSubscriptionInfo, write through the Subscription property, so the last writer wins.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using BrabeZa.Utils.Annotations;

namespace BrabeZa.Client.EngineProxy.Services
{
    [UsedImplicitly]
    public class SubscriptionService : NotifyPropertyChangedBase, ISubscriptionService
    {
        private static readonly ILog Log = LogManager.GetLogger<SubscriptionService>();

        private readonly IJsonRpcEngineService _engineService;
        private SubscriptionData _subscription;

        public SubscriptionService(IJsonRpcEventsListener listener, IJsonRpcEngineService engineService,
            IApplicationCoreService coreService)
        {
            _engineService = engineService;

            // FirstAsync completes after one matching status, so this poll runs at most once per
            // service instance; the null-coalescing keeps the previous snapshot when the poll
            // yields nothing.
            coreService.StatusChanges
                .FirstAsync(x => !x.Status.IsOneOf(ApplicationStatus.Idle, ApplicationStatus.Updating,
                    ApplicationStatus.Initializing))
                .Subscribe(_ => Subscription = GetUpdatedSubscriptionInfo() ?? Subscription);

            // Resetting needs both conditions, so a Deactivating status seen before any activation
            // leaves the snapshot untouched.
            coreService.StatusChanges
                .Where(x => coreService.StatusHistory.Any(y => y == ApplicationStatus.Activated) &&
                            x.Status == ApplicationStatus.Deactivating)
                .Subscribe(_ => Subscription = new SubscriptionData());

            listener.ListenTo<Subscription>(x => x.Data.SubscriptionChangedData)
                .Subscribe(x => Subscription = GetSubscriptionData(x));
        }

        public SubscriptionData Subscription
        {
            get => _subscription;
            // Every assignment, including those from the constructor's subscriptions, goes through
            // SetProperty.
            set => this.SetProperty(ref _subscription, value);
        }

        public SubscriptionData GetUpdatedSubscriptionInfo()
        {
            try
            {
                var statusResult = _engineService.GetStatus(new StatusArgs { RecentConnections = false });

                // Three outcomes: no Info gives null, Info with no subscription gives null,
                // otherwise the converted snapshot is stored in Subscription and also returned.
                if (statusResult.Info != null)
                    return statusResult.Subscription == null
                        ? null
                        : (Subscription = GetSubscriptionData(statusResult.Subscription));
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets null and the stored snapshot is left
                // as it was.
                Log.Warn(h => h("GetUpdatedSubscriptionInfo: Failed to update"), ex);
            }

            return null;
        }

        public UrlData GetUrlData()
        {
            string websiteUrl = null, referralUrl = null;
            try
            {
                var statusResult = _engineService.GetStatus(new StatusArgs { RecentConnections = false });

                if (statusResult.Info != null)
                {
                    websiteUrl = statusResult.Info.WebsiteUrl;
                    referralUrl = statusResult.Info.ReferralUrl;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(h => h("GetUrlData: Failed to get status; skipping urls initialization"), ex);
            }

            // Always returns a UrlData; either URL stays null when the status call fails or
            // carries no Info.
            return new UrlData(websiteUrl, referralUrl);
        }

        private SubscriptionData GetSubscriptionData(Subscription subscription)
        {
            var result = new SubscriptionData
            {
                SubscriptionId = subscription.SubscriptionId,
                ExpirationDate = subscription.ExpirationTime.ToDateTime(),
                BillingCycle = subscription.BillingCycle,
                Status = subscription.Status,
                SubscriptionFreeTrialType = subscription.SubscriptionFreeTrialType,
                PlanType = subscription.PlanType,
                Renewable = subscription.Renewable,
                AutoBill = subscription.AutoBill,
                IsLastAutoBillFailure = subscription.IsLastAutoBillFailure,
                IsPasswordSet = subscription.IsPasswordSet
            };

            // Apple and Amazon purchases both map to IOs and Android to Android. Any other payment
            // method falls back on the flag, e.g. a card payment with IsUsingInAppPurchase true
            // gives InAppPurchase.
            result.IapType = subscription.PaymentMethod switch
            {
                PaymentMethod.InAppPurchaseApple => IapType.IOs,
                PaymentMethod.InAppPurchaseAmazon => IapType.IOs,
                PaymentMethod.InAppPurchaseAndroid => IapType.Android,
                _ => (subscription.IsUsingInAppPurchase ? IapType.InAppPurchase : IapType.None)
            };

            return result;
        }
    }
}
