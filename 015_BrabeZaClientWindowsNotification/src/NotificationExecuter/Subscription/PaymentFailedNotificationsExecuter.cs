/*
 * Shows a toast when the last automatic Stripe bill of an active, auto-billed, auto-renewing
 * subscription failed and its expiration date has passed. The base class's timer and change
 * streams trigger the checks. ShouldShow throttles with the persisted
 * IsPaymentFailedNotificationDisplayed flag, which the reset executer clears once the subscription
 * is extended. When the conditions stop holding, the base Execute closes the shown toast.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// Notification handler responsible for showing toast notifications
    /// indicating that a payment failed
    /// </summary>
    public class PaymentFailedNotificationsExecuter : SubscriptionNotificationsExecuterBase, IPaymentFailedNotificationsExecuter
    {
        private readonly ISyncContext _syncContext;
        private readonly IClientUIService _clientUIService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public PaymentFailedNotificationsExecuter(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISyncContext syncContext,
            IClientUIService clientUIService,
            INotificationProvider notificationProvider,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService,
            ISettingsService settingsService)
            : base(
                subscriptionService,
                notificationSettingsService,
                syncContext,
                coreService,
                notificationProvider,
                settingsService)
        {
            _syncContext = syncContext;
            _clientUIService = clientUIService;
            _notificationProvider = notificationProvider;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            // The message gets the client UI service along with the language, storage and settings
            // services.
            Message = new PaymentFailedMessage(languageService, sideStorage, settingsService, clientUIService);
        }

        public override bool CanExecute()
        {
            SubscriptionData subscriptionData = _subscriptionService.Subscription;

            // Every condition must hold. The expiry test uses the sync context clock: an
            // expiration at 10:00 UTC checked at 11:00 gives minus one hour, which is below zero
            // and passes, while a check at 09:00 fails.
            bool enabled = subscriptionData != null
                           && subscriptionData.PlanType == SubscriptionPlanType.Auto
                           && subscriptionData.Status == SubscriptionStatusType.Active
                           && subscriptionData.IapType == IapType.Stripe
                           && subscriptionData.AutoBill
                           && subscriptionData.IsLastAutoBillFailure
                           && _subscriptionService.Subscription.ExpirationDate.Subtract(_syncContext.UtcNow) < System.TimeSpan.Zero;

            // The base check also excludes original OEM installations.
            return base.CanExecute() && enabled;
        }

        public override string OnExecute()
        {
            // The flag is set before Show runs, so even a failed show counts as displayed and
            // blocks later attempts until the flag is reset.
            _notificationSettingsService.IsPaymentFailedNotificationDisplayed = true;

            return _notificationProvider.Show(Message);
        }

        /// <summary>
        /// Runs only after CanExecute has passed. A false result here keeps any shown toast,
        /// whereas a false CanExecute closes it.
        /// </summary>
        public override bool ShouldShow()
        {
            // We only want to throttle how frequently we show the payment failed notification
            // but we want to check the evaluation criteria calculated from CanExecute above
            // because we'll need this data to decide whether or not to hide a fixed notification
            bool isPaymentFailedDisplayedRecently = _notificationSettingsService.IsPaymentFailedNotificationDisplayed;

            // Nothing is shown while the client app is in the foreground or after the flag has
            // been set.
            return !_clientUIService.IsClientAppForeground && !isPaymentFailedDisplayedRecently;
        }
    }
}
