/*
 * Nudges free-trial users who have not connected within three hours of activating the trial.
 * CanExecute first records a Connected status into a settings flag. It then requires that flag to
 * be false, a valid subscription, an allowed OEM manufacturer and enough time since
 * FreeTrialActivationTime. OnExecute marks the notice as seen and shows the message, and
 * ShouldShow reads that seen flag.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Languages.Service;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public class FreeTrialHasntConnectedYetNotificationExecuter : FreeTrailNotificationExecuterBase,
        IFreeTrialHasntConnectedYetNotificationExecuter
    {
        /// <summary>
        /// Threshold in minutes: 3 * 60 = 180, compared with TotalMinutes since trial activation.
        /// </summary>
        private const int _freeTrialHasntConnectedYetNotificationMinutes = 3 * 60;
        private readonly ISettingsService _settingsService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly IApplicationCoreService _coreService;

        public FreeTrialHasntConnectedYetNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISyncContext syncContext,
            INotificationProvider notificationProvider, ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService, IApplicationCoreService coreService,
            ISettingsService settingsService, IVpnService vpnService, IAppContext appContext,
            IClientUIService clientUIService)
            : base(languageService, sideStorage, subscriptionService, notificationSettingsService, syncContext,
                coreService, notificationProvider, settingsService)
        {
            _notificationProvider = notificationProvider;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            _settingsService = settingsService;
            _coreService = coreService;

            Message = new FreeTrialHasntConnectedYetMessage(vpnService, appContext, clientUIService, languageService,
                sideStorage, settingsService);
        }

        public override bool CanExecute()
        {
            // Side effect inside the check: seeing Connected once sets
            // DidUserConnectedWithFreeTrialAccount, and because the condition below requires it
            // false, the notice stays suppressed from then on unless the flag is cleared
            // elsewhere. It must run before the condition is built.
            if (_coreService.CurrentStatus == ApplicationStatus.Connected &&
                !_notificationSettingsService.DidUserConnectedWithFreeTrialAccount)
            {
                _notificationSettingsService.DidUserConnectedWithFreeTrialAccount = true;
            }

            // The && chain reads Subscription.Status only after the null check. The OEM clause
            // passes for non-OEM installs, or for any manufacturer other than the one excluded
            // OemManufacturer value.
            var canExecute = base.CanExecute() &&
                !_notificationSettingsService.DidUserConnectedWithFreeTrialAccount &&
                _subscriptionService.Subscription != null &&
                (!_settingsService.Oem.IsOem || _settingsService.Oem.Manufacturer != OemManufacturer.Hp) &&
                _subscriptionService.Subscription.Status.IsOneOf(SubscriptionStatusType.SubscriptionValid);

            if (canExecute)
            {
                // Without an activation time there is no reference point, so the result is false.
                canExecute = _settingsService.FreeTrialActivationTime.HasValue;

                if (canExecute)
                {
                    // Minutes since activation must reach 180. Example: activated 2 hours ago
                    // gives 120, false; 3 hours 10 minutes ago gives 190, true. There is no upper
                    // bound, so every later check also passes.
                    canExecute = DateTime.UtcNow.Subtract(_settingsService.FreeTrialActivationTime.Value)
                        .TotalMinutes >= _freeTrialHasntConnectedYetNotificationMinutes;
                }
            }

            return canExecute;
        }

        public override string OnExecute()
        {
            // Marked seen before Show is called, so ShouldShow returns false afterwards.
            _notificationSettingsService.DidUserSeeFreeTrialHasntConnectedYetNotification = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            return !_notificationSettingsService.DidUserSeeFreeTrialHasntConnectedYetNotification;
        }
    }
}
