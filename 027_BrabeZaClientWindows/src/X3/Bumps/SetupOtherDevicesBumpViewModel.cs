/*
 * Caliburn.Micro screen that offers to email set-up-other-devices instructions. Each NotConnected
 * status advances a capped counter and reruns the eligibility check, while a Connected status
 * closes an active popup. Eligibility combines a testing switch, a not-yet-used flag, the counter,
 * a 60-day cool-down and the subscription's plan and status. SendEmailAsync races the send against
 * a 15-second delay and marks the feature used. Activation and deactivation publish
 * SetupOtherDevicesBumpVisibilityChangedEvent through the event aggregator.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.SetUpOtherDevices;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class SetupOtherDevicesBumpViewModel : Screen, ISetupOtherDevicesBumpViewModel
    {
        private readonly IApplicationCoreService _coreService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISettingsService _settingsService;
        private readonly ISyncContext _syncContext;
        private readonly ISupportService _supportService;
        private readonly IDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISetUpOtherDevicesSuccessViewModel _setupOtherDevicesBumpSuccessDialog;
        private readonly ISetUpOtherDevicesFailureViewModel _setupOtherDevicesBumpFailDialog;

        private static readonly ILog Log = LogManager.GetLogger<SetupOtherDevicesBumpViewModel>();

        private bool _isBusy;

        public SetupOtherDevicesBumpViewModel(ISyncContext syncContext,
            IApplicationCoreService coreService,
            ISubscriptionService subscriptionService,
            ISettingsService settingsService,
            ISupportService supportService,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            ISetUpOtherDevicesSuccessViewModel setupOtherDevicesBumpSuccessDialog,
            ISetUpOtherDevicesFailureViewModel setupOtherDevicesBumpFailDialog)
        {
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _subscriptionService = subscriptionService ??
                                   throw new ArgumentNullException(nameof(subscriptionService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _supportService = supportService ?? throw new ArgumentNullException(nameof(supportService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _setupOtherDevicesBumpSuccessDialog =
                setupOtherDevicesBumpSuccessDialog ??
                throw new ArgumentNullException(nameof(setupOtherDevicesBumpSuccessDialog));
            _setupOtherDevicesBumpFailDialog = setupOtherDevicesBumpFailDialog ??
                                               throw new ArgumentNullException(nameof(setupOtherDevicesBumpFailDialog));

            _coreService.StatusChanges
                .Where(x => x.Status == ApplicationStatus.NotConnected)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(_ =>
                {
                    // The counter grows only while it is 4 or less, so it stops at 5. Example:
                    // starting at 0, the fifth NotConnected event makes it 5, and from then on the
                    // > 4 test in CanShowPopup passes.
                    if (_settingsService.SuccessfullyConnectCount <= 4)
                    {
                        _settingsService.SuccessfullyConnectCount++;
                    }

                    if (CanShowPopup())
                    {
                        ShowPopup();
                    }
                });

            _coreService.StatusChanges
                .Where(x => x.Status == ApplicationStatus.Connected)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(_ =>
                {
                    // Connected hides the popup only while it is active.
                    if (IsActive)
                    {
                        ClosePopup();
                    }
                });
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetProperty(ref _isBusy, value);
        }

        public async Task SendEmailAsync()
        {
            IsBusy = true;

            try
            {
                var timeoutTask = _syncContext.Delay(TimeSpan.FromSeconds(15));
                var sendTask = Task.Run(() => _supportService.SendSetUpDevicesEmail());

                // True only if the send finishes within 15 seconds and returns true.
                var isSuccess = await Task.WhenAny(sendTask, timeoutTask) == sendTask && await sendTask;

                // The feature is marked used once the race ends, whether the send succeeded,
                // returned false or timed out, so CanShowPopup never offers it again. An exception
                // from the send skips this line and leaves the flag unset.
                _settingsService.IsSetUpOtherDevicesUsed = true;

                // Only success closes the popup; after a failure it stays open behind the failure
                // dialog.
                if (isSuccess)
                {
                    IsBusy = false;
                    _dialogService.ShowGenericDialog(_setupOtherDevicesBumpSuccessDialog);
                    ClosePopup();
                }
                else
                {
                    IsBusy = false;
                    _dialogService.ShowGenericDialog(_setupOtherDevicesBumpFailDialog);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error sending \"Set Up Other Devices\" email", e);

                IsBusy = false;
                _dialogService.ShowGenericDialog(_setupOtherDevicesBumpFailDialog);
            }
        }

        private bool CanShowPopup()
        {
            var subscription = _subscriptionService.Subscription;
            if (subscription == null)
            {
                // Without a subscription the popup is never shown and nothing is logged.
                return false;
            }

            Log.Debug($"IsSetUpOtherDevicesUsed: {_settingsService.IsSetUpOtherDevicesUsed} " +
                      $"SuccessfullyConnectCount: {_settingsService.SuccessfullyConnectCount} " +
                      $"SetupOtherDevicesBumpLastShownTime: {_settingsService.SetupOtherDevicesBumpLastShownTime}");

            // Business plans are excluded outright. Otherwise the user must be on an in-app
            // purchase, an active Full plan or an active single-device free trial.
            var isExcludedPlan = subscription.PlanType == SubscriptionPlanType.Business;
            var neverUsedPaid = subscription.Status == SubscriptionStatusType.ACTIVE
                                && subscription.PlanType == SubscriptionPlanType.Full;
            var neverUsedFreeTrial = subscription.Status == SubscriptionStatusType.FREE_TRIAL_ACTIVE
                                     && subscription.SubscriptionFreeTrialType == SubscriptionFreeTrialType.SINGLE_DEVICE;
            // This is a 60-day cool-down since the last showing, and a popup that was never shown
            // passes. Example: last shown 61 days ago passes; 59 days does not.
            var noUsedForSixty = _settingsService.SetupOtherDevicesBumpLastShownTime == null
                               || _settingsService.SetupOtherDevicesBumpLastShownTime.Value.AddDays(60) < _syncContext.Now;
            // Every condition must hold, and the testing switch CanShowDeviceBump alone can block
            // the popup.
            var show = _settingsService.Testing.CanShowDeviceBump
                      && !_settingsService.IsSetUpOtherDevicesUsed
                      && _settingsService.SuccessfullyConnectCount > 4
                      && noUsedForSixty
                      && !isExcludedPlan
                      && (subscription.IsIap || neverUsedPaid || neverUsedFreeTrial);
            Log.Debug($"CanShowPopup is {show}");
            return show;
        }

        private void ShowPopup()
        {
            Log.Debug("Showing popup");

            ScreenExtensions.TryActivateAsync(this);
            // The show time is recorded right after activation starts, which restarts the 60-day
            // cool-down.
            _settingsService.SetupOtherDevicesBumpLastShownTime = _syncContext.Now;
        }

        public void ClosePopup()
        {
            ScreenExtensions.TryDeactivateAsync(this, true);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The true event goes out before base activation and the false event before base
            // deactivation, so subscribers learn the popup's state from the event aggregator.
            _eventAggregator.PublishOnUIThread(new SetupOtherDevicesBumpVisibilityChangedEvent { IsVisible = true });
            await base.OnActivateAsync(cancellationToken);
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            _eventAggregator.PublishOnUIThread(new SetupOtherDevicesBumpVisibilityChangedEvent { IsVisible = false });
            await base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
