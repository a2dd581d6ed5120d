/*
 * Keeps a SubscriptionData current from two sources: application status changes from the core
 * service and subscription-changed events from the JSON-RPC listener. On most status changes it
 * asks the engine for its status again. A NotActivated status that follows connection-side history
 * resets the subscription to an empty object. Subscription raises property-change notifications
 * through SetProperty, and GetUrlData reads the website and referral URLs from the same status
 * call.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Client.Proteus.Adapter.Transport.Extensions;
using Newtonsoft.Json;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class SubscriptionService : NotifyPropertyChangedBase, ISubscriptionService
    {
        private readonly IJsonRpcEngineService _engineService;
        private SubscriptionData _subscription;
        private static readonly ILog Log = LogManager.GetLogger<SubscriptionService>();

        public SubscriptionService(IJsonRpcEventsListener listener, IJsonRpcEngineService engineService, IApplicationCoreService coreService)
        {
            _engineService = engineService;
            
            // These three statuses are dropped before the handler runs, so they neither query the
            // engine nor change Subscription.
            coreService.StatusChanges
                .Where(x => !x.Status.IsOneOf(ApplicationStatus.Unknown, ApplicationStatus.EngineUnavailable, ApplicationStatus.EngineUnreachable))
                .Subscribe(statusEvent =>
                {
                    if (statusEvent.Status == ApplicationStatus.NotActivated)
                    {
                        // If the history holds any of these statuses, NotActivated resets the
                        // subscription to an empty object instead of querying the engine. Without
                        // such history, NotActivated falls through to the query below.
                        if (coreService.StatusHistory.Any(y => y.Status.IsOneOf(
                            ApplicationStatus.NotConnected,
                            ApplicationStatus.Connecting,
                            ApplicationStatus.Connected,
                            ApplicationStatus.SpeedTesting)))
                        {
                            Subscription = new SubscriptionData();
                            return;
                        }
                    }

                    // A failed query, or a status with no subscription, yields null, and the ??
                    // fallback keeps the previous value.
                    Subscription = GetUpdatedSubscriptionInfo() ?? Subscription;
                });

            // Pushed subscription changes replace Subscription directly and do not call GetStatus.
            listener.ListenTo(x => x.Data.SubscriptionChangedData)
                .Subscribe(data => Subscription = GetSubscriptionData(data));
        }

        public SubscriptionData Subscription
        {
            get => _subscription;
            set => this.SetProperty(ref _subscription, value);
        }

        /// <summary>
        /// Returns null when the call throws, when status.Info is null or when the status carries
        /// no subscription. On success it assigns Subscription before returning the converted data,
        /// so callers outside the constructor also update the property.
        /// </summary>
        public SubscriptionData GetUpdatedSubscriptionInfo()
        {
            try
            {
                var status = _engineService.GetStatus();

                if (status.Info != null)
                {
                    return status.Subscription == null
                        ? null
                        : (Subscription = GetSubscriptionData(status.Subscription));
                }
            }
            catch (Exception ex)
            {
                Log.Warn(h => h("GetUpdatedSubscriptionInfo: Failed to update"), ex);
            }

            return null;
        }

        /// <summary>
        /// Either URL stays null if the status call throws or Info is null. A UrlData is returned
        /// in every case.
        /// </summary>
        public UrlData GetUrlData()
        {
            string website = null, referral = null;

            try
            {
                var status = _engineService.GetStatus();

                if (status.Info != null)
                {
                    website = status.Info.WebsiteUrl;
                    referral = status.Info.ReferralDashboardUrl;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(h => h("GetUrlData: Failed to get status; skipping urls initialization"), ex);
            }
            
            return new UrlData(website, referral);
        }

        /// <summary>
        /// Copies the engine DTO field by field and converts ExpirationTime with ToDateTime. The
        /// subscription argument must not be null. PaymentMethod maps to IapType: both App Store
        /// methods give IOs, Android gives Android and Chargebee gives Unknown. Any other method
        /// gives Unknown when IsUsingInAppPurchase is true and None otherwise.
        /// </summary>
        private SubscriptionData GetSubscriptionData(Subscription subscription)
        {
            return new SubscriptionData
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
                IsPasswordSet = subscription.IsPasswordSet,
                IapType = subscription.PaymentMethod switch
                {
                    PaymentMethod.App_Store_Auto_Renewable => IapType.IOs,
                    PaymentMethod.App_Store_Non_Renewable => IapType.IOs,
                    PaymentMethod.Android => IapType.Android,
                    PaymentMethod.Chargebee => IapType.Unknown,
                    _ => subscription.IsUsingInAppPurchase ? IapType.Unknown : IapType.None
                },
                ExperimentBuckets = subscription.ExperimentBuckets
            };
        }
    }
    
    /// <summary>
    /// Holds the two URLs that GetUrlData returns; either may be null.
    /// </summary>
    public class UrlData
    {
        public string Website { get; }
        public string Referral { get; }

        public UrlData(string website, string referral)
        {
            Website = website;
            Referral = referral;
        }
    }
}
