/*
 * Decides which single notification screen the main view shows and keeps that choice current. The
 * constructor merges application status, update availability, feature-flag changes, the
 * subscription, the promo state and a rotation timer into one stream. Every emission re-runs
 * ShowNotification on the dispatcher. ShowNotification builds a prioritised list of candidate
 * screens and activates one of them, picked by the timer tick, so that several candidates take
 * turns. The candidate screens are injected once and reused: their expiration fields are
 * overwritten on each evaluation.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.VPN.Notifications.PasswordManager;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Web;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class NotificationsViewModel : Conductor<IScreen>, INotificationsViewModel
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<NotificationsViewModel>();

        private readonly IApplicationCoreService _coreService;
        private readonly ISyncContext _syncContext;
        private readonly ISettingsService _settingsService;
        private readonly IUserWebBrowser _browser;
        /// <summary>
        /// Each notification is one shared instance. Returning it again and again keeps the same
        /// screen object alive, and the Set*ExpirationTime helpers mutate it in place.
        /// </summary>
        private readonly ISubscriptionExpiringViewModel _subscriptionExpiring;
        private readonly ISubscriptionExpiredViewModel _subscriptionExpired;
        private readonly IFreeTrialExpiringViewModel _freeTrialExpiring;
        private readonly IFreeTrialExpiredViewModel _freeTrialExpired;
        private readonly IPaymentFailedViewModel _paymentFailed;
        private readonly INewVersionAvailableViewModel _newVersion;
        private readonly IGetBrowserExtensionViewModel _browserExtension;
        private readonly IPasswordManagerViewModel _passwordManager;
        private readonly IAutoUpdateService _autoUpdateService;
        private readonly IFeatureProvider _featureProvider;
        private readonly IUpdateSuccessfulViewModel _updateSuccessful;

        public NotificationsViewModel(
            IApplicationCoreService coreService,
            ISyncContext syncContext,
            ISettingsService settingsService,
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            IUpdateService updateService,
            IPwmPromoManager pwmPromoManager,
            ISubscriptionExpiringViewModel subscriptionExpiring,
            ISubscriptionExpiredViewModel subscriptionExpired,
            IFreeTrialExpiringViewModel freeTrialExpiring,
            IFreeTrialExpiredViewModel freeTrialExpired,
            IPaymentFailedViewModel paymentFailed,
            INewVersionAvailableViewModel newVersion,
            IGetBrowserExtensionViewModel browserExtension,
            IPasswordManagerViewModel passwordManager,
            IAutoUpdateService autoUpdateService,
            IFeatureProvider featureProvider,
            IUpdateSuccessfulViewModel updateSuccessful)
        {
            _coreService = coreService;
            _syncContext = syncContext;
            _settingsService = settingsService;
            _browser = browser;
            _subscriptionExpiring = subscriptionExpiring;
            _subscriptionExpired = subscriptionExpired;
            _freeTrialExpiring = freeTrialExpiring;
            _freeTrialExpired = freeTrialExpired;
            _paymentFailed = paymentFailed;
            _newVersion = newVersion;
            _browserExtension = browserExtension;
            _passwordManager = passwordManager;
            _autoUpdateService = autoUpdateService;
            _featureProvider = featureProvider;
            _updateSuccessful = updateSuccessful;

            // CombineLatest emits nothing until every source has produced a value. StartWith gives
            // the auto-update and feature-change sources an immediate first value, so they never
            // hold back the first notification.
            var autoUpdateAvailable = updateService.ObserveProperty(x => x.HasAvailableVersion);
            var autoUpdatesAvailable = _autoUpdateService.UpdatesAvailable.StartWith(false);
            var featureStates = Observable
                .FromEvent<IEnumerable<Feature>>(
                    h => _featureProvider.FeatureChanged += h,
                    h => _featureProvider.FeatureChanged -= h)
                .StartWith(new List<Feature>());

            // Every change in any source re-evaluates the notifications using the latest value of
            // all the others. Null subscriptions are filtered out, so no notification appears
            // until subscription data exists, and ShowNotification can assume a non-null
            // subscription. The timer fires at once with tick 0 and then every PromoRotation
            // period, forcing a re-evaluation even when nothing else changes.
            _coreService.ObserveProperty(x => x.CurrentStatus)
                .CombineLatest(
                    autoUpdateAvailable,
                    autoUpdatesAvailable,
                    featureStates,
                    subscriptionService.ObserveProperty(x => x.Subscription)
                        .Where(x => x != null),
                    pwmPromoManager.IsActive,
                    Observable.Timer(TimeSpan.Zero, settingsService.Timings.PromoRotation, syncContext.TimerScheduler),
                    (status, updateAvailable, autoUpdateAvailable, featureChange, subscription, isPwmActive, tick)
                        => new { status, updateAvailable, autoUpdateAvailable, featureChange, subscription, isPwmActive, tick })
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(x => ShowNotification(x.status, x.updateAvailable, x.autoUpdateAvailable, x.featureChange, x.subscription, x.isPwmActive, x.tick), ex => Log.Error(h => h("Error on showing notification"), ex));
        }

        /// <summary>
        /// Exposes the conductor's own ActiveItem through the interface.
        /// </summary>
        IScreen INotificationsViewModel.ActiveItem => ActiveItem;

        /// <summary>
        /// Rebuilds the whole candidate list on every emission rather than diffing, so the result
        /// depends only on the current inputs and the tick. GetNewVersionNotification and
        /// GetBrowserExtensionNotification are called alongside the helpers below.
        /// </summary>
        private void ShowNotification(
            BrabeZa.Client.Engine.ApplicationStatus status,
            bool updateAvailable,
            bool autoUpdateAvailable,
            IEnumerable<Feature> featureChange,
            SubscriptionData subscription,
            bool isPwmActive,
            long timerTick)
        {
            var newVersion = GetNewVersionNotification(status, updateAvailable, autoUpdateAvailable, featureChange);
            var subscriptionNotification = GetSubscriptionNotification(subscription);
            var browserExtension = GetBrowserExtensionNotification(status);
            var successfulUpdate = GetSuccessfulUpdateNotification();

            IScreen[] notifications;

            // Priority order: a new version together with a subscription notice (both rotate),
            // then either one alone, then a successful update, then the browser extension, and
            // finally the PwmPromo password-manager screen. A lower entry shows only when
            // everything above it is absent.
            if (newVersion != null && subscriptionNotification != null)
            {
                notifications = new[]
                {
                    newVersion,
                     subscriptionNotification
                };
            }
            else if (newVersion != null)
            {
                notifications = new[]
                {
                    newVersion
                };
            }
            else if (subscriptionNotification != null)
            {
                notifications = new[]
                {
                    subscriptionNotification
                };
            }
            else if (successfulUpdate != null)
            {
                notifications = new[]
                {
                    successfulUpdate
                };
            }
            else if (browserExtension != null)
            {
                notifications = new IScreen[]
                {
                    browserExtension
                };
            }
            else
            {
                // The password-manager promo needs both the PwmPromo feature flag and an active
                // promo manager. Otherwise the list is empty.
                notifications = _featureProvider.HasFeature(Features.PwmPromo) && isPwmActive
                    ? new IScreen[] { _passwordManager }
                    : new IScreen[] { };
            }

            // The tick selects the entry in turn. With two candidates, tick 0 shows the new
            // version, tick 1 the subscription notice and tick 2 the new version again. An empty
            // list yields null, and null is what gets activated.
            var rotatingNotification = notifications.Any()
                ? notifications[timerTick % notifications.Length]
                : null;

            this.ActivateItem(rotatingNotification);
        }

        /// <summary>
        /// Only Business plans produce subscription notifications. Every other plan type yields
        /// null here.
        /// </summary>
        private IScreen GetSubscriptionNotification(SubscriptionData subscription)
        {
            return subscription.PlanType != SubscriptionPlanType.Business
                    ? null
                    : GetSubscriptionNotificationScreen(subscription);
        }

        /// <summary>
        /// Only ACTIVE and FREE_TRIAL_ACTIVE statuses have notices. Any other status shows nothing.
        /// </summary>
        private IScreen GetSubscriptionNotificationScreen(SubscriptionData subscription)
        {
            switch (subscription.Status)
            {
                case SubscriptionStatusType.ACTIVE:
                    return GetActiveSubscriptionNotification(subscription);
                case SubscriptionStatusType.FREE_TRIAL_ACTIVE:
                    return GetFreeTrialNotification(subscription);
                default:
                    return null;
            }
        }

        /// <summary>
        /// For auto-billed subscriptions only a failed last payment after the expiration date
        /// matters. Expiring notices are never shown for them. Non-renewable subscriptions show
        /// nothing at all.
        /// </summary>
        private IScreen GetActiveSubscriptionNotification(SubscriptionData subscription)
        {
            if (subscription.AutoBill)
            {
                return subscription.IsLastAutoBillFailure && IsExpired(subscription) ? _paymentFailed : null;
            }

            if (!subscription.Renewable)
            {
                return null;
            }

            // The expiry check comes before IsExpiring, so IsExpiring and the time helpers only
            // ever see a non-negative remaining time.
            if (IsExpired(subscription))
            {
                return _subscriptionExpired;
            }

            // Android subscriptions use the Android time windows when the remaining time is
            // formatted.
            return IsExpiring(subscription)
                ? subscription.IapType == IapType.Android
                    ? SetAndroidExpirationTime(_subscriptionExpiring, subscription)
                    : SetExpirationTime(_subscriptionExpiring, subscription)
                : null;
        }

        /// <summary>
        /// Unlike paid subscriptions, free trials do not consult IsExpiring. A trial that has not
        /// expired shows the expiring notice for its whole length, unless auto-billing suppresses
        /// it.
        /// </summary>
        private IScreen GetFreeTrialNotification(SubscriptionData subscription)
        {
            switch (subscription.IapType)
            {
                case IapType.None:
                    return IsExpired(subscription)
                        ? (IScreen)_freeTrialExpired
                        : SetExpirationTime(_freeTrialExpiring, subscription);

                // Auto-billed Android trials show only the payment-failed screen, and only once
                // expired with a failed last charge.
                case IapType.Android:
                    if (subscription.AutoBill)
                    {
                        return IsExpired(subscription) && subscription.IsLastAutoBillFailure
                            ? _paymentFailed
                            : null;
                    }

                    return IsExpired(subscription)
                        ? (IScreen)_freeTrialExpired
                        : SetAndroidExpirationTime(_freeTrialExpiring, subscription);

                // IOs, Unknown and any other value: auto-billed trials show nothing. Otherwise the
                // result is the same as for None.
                default:
                    return subscription.AutoBill
                        ? (IScreen)null
                        : IsExpired(subscription)
                            ? (IScreen)_freeTrialExpired
                            : SetExpirationTime(_freeTrialExpiring, subscription);
            }
        }

        /// <summary>
        /// Strictly negative remaining time counts as expired. At the exact expiration instant the
        /// subscription is still treated as not expired.
        /// </summary>
        private bool IsExpired(SubscriptionData subscription)
        {
            return subscription.ExpirationDate.Subtract(_syncContext.UtcNow) < TimeSpan.Zero;
        }

        /// <summary>
        /// BillingCycle 1 warns from 10 days before expiry and larger cycles from 45 days. A
        /// BillingCycle of zero or below is never considered expiring. For example, 30 days left
        /// warns on a multi-cycle plan but not on a single-cycle one.
        /// </summary>
        private bool IsExpiring(SubscriptionData subscription)
        {
            return ((subscription.BillingCycle == 1) && (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalDays <= 10))
                || ((subscription.BillingCycle > 1) && (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalDays <= 45));
        }

        /// <summary>
        /// Each branch rereads UtcNow, so the values come from slightly different instants. 24
        /// hours or more is shown in whole days rounded up (30 hours = 1.25 days, shown as 2).
        /// Between 1 and 24 hours is shown in hours rounded up (5.2 hours, shown as 6).
        /// </summary>
        private IExpiringViewModel SetExpirationTime(IExpiringViewModel vm, SubscriptionData subscription)
        {
            if (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalHours >= 24)
            {
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Days;
                vm.ExpirationTime = (int)Math.Ceiling(subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalDays);
            }
            else if (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalHours > 1)
            {
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Hours;
                vm.ExpirationTime = (int)Math.Ceiling(subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalHours);
            }
            else
            {
                // At one hour or less, only the slot is cleared. ExpirationTime keeps whatever
                // value the shared view model last held.
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Undefined;
            }

            return vm;
        }

        /// <summary>
        /// More than 2 days is shown in days rounded up (2.5 days, shown as 3). More than 10 hours
        /// is shown in hours rounded up (40 hours stays 40). At 10 hours or less, only the slot
        /// becomes Undefined.
        /// </summary>
        private IExpiringViewModel SetAndroidExpirationTime(IExpiringViewModel vm, SubscriptionData subscription)
        {
            // Android time window is more aggressive
            if (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalDays > 2)
            {
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Days;
                vm.ExpirationTime = (int)Math.Ceiling(subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalDays);
            }
            else if (subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalHours > 10)
            {
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Hours;
                vm.ExpirationTime = (int)Math.Ceiling(subscription.ExpirationDate.Subtract(_syncContext.UtcNow).TotalHours);
            }
            else
            {
                vm.ExpirationTimeSlot = ExpirationTimeSlot.Undefined;
            }

            return vm;
        }

        /// <summary>
        /// The success screen is shown only while the ShowSuccessfulUpdate setting is true.
        /// </summary>
        private IScreen GetSuccessfulUpdateNotification()
        {
            return _settingsService.ShowSuccessfulUpdate
                ? _updateSuccessful
                : null;
        }
    }
}
