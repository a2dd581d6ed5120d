/*
 * Caliburn.Micro screen that asks users whose subscription has no password set to request a
 * set-password email. A timer and the subscription stream together rerun the eligibility check on
 * the dispatcher and activate the screen when it passes. ShowPopup records which reminder was
 * shown so that the same window is not chosen twice. A Connected status closes an active popup.
 * SendEmailAsync races the send against a 15-second delay and then shows either the success
 * dialog, which also closes the popup, or the failure dialog.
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
    public class SetPasswordBumpViewModel : Screen, ISetPasswordBumpViewModel
    {
        private readonly IApplicationCoreService _coreService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISettingsService _settingsService;
        private readonly ISyncContext _syncContext;
        private readonly ISupportService _supportService;
        private readonly IDialogService _dialogService;
        private readonly ISetPasswordBumpSuccessViewModel _setPasswordSuccessDialog;
        private readonly ISetUpOtherDevicesFailureViewModel _setupOtherDevicesBumpFailDialog;

        private static readonly ILog Log = LogManager.GetLogger<SetPasswordBumpViewModel>();

        private bool _isBusy;
        /// <summary>
        /// This is the timer period; the first check runs at once because the timer's due time is
        /// zero.
        /// </summary>
        private const double _intervalToCheckElapsedTime = 5; //minutes

        public SetPasswordBumpViewModel(IApplicationCoreService coreService,
            ISyncContext syncContext,
            ISubscriptionService subscriptionService,
            ISettingsService settingsService,
            ISupportService supportService,
            IDialogService dialogService,
            ISetPasswordBumpSuccessViewModel setPasswordSuccessDialog,
            ISetUpOtherDevicesFailureViewModel setupOtherDevicesBumpFailDialog)
        {
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _subscriptionService = subscriptionService ??
                                   throw new ArgumentNullException(nameof(subscriptionService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _supportService = supportService ?? throw new ArgumentNullException(nameof(supportService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _setPasswordSuccessDialog = setPasswordSuccessDialog ??
                                        throw new ArgumentNullException(nameof(setPasswordSuccessDialog));
            _setupOtherDevicesBumpFailDialog = setupOtherDevicesBumpFailDialog ??
                                               throw new ArgumentNullException(nameof(setupOtherDevicesBumpFailDialog));

            // Periodic ticks let a time-based window that opens between subscription changes still
            // be noticed.
            var timer = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(_intervalToCheckElapsedTime),
                syncContext.DefaultScheduler);

            var subscription = _subscriptionService
                .ObserveProperty(x => x.Subscription)
                .ObserveOn(syncContext.DispatcherScheduler);

            // CombineLatest emits only after both the timer and the subscription stream have
            // produced a value, then again on every tick or change, and each emission reruns
            // CanShowPopup.
            timer.CombineLatest(subscription, (x, y) => new { Time = x, Subscription = y })
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(observed =>
                {
                    if (CanShowPopup())
                    {
                        ShowPopup();
                    }
                });

            // Reaching Connected hides the popup, but only while it is active.
            _coreService.StatusChanges
                .Where(x => x.Status == ApplicationStatus.Connected)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(_ =>
                {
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
            Log.Debug("Sending \"Set Password\" email");

            try
            {
                // The send runs on a worker thread. isSuccess is true only when the send finishes
                // before the delay and returns true. If the delay wins, the send is not cancelled;
                // its result is simply never awaited.
                var timeoutTask = _syncContext.Delay(TimeSpan.FromSeconds(15));
                var sendTask = Task.Run(() => _supportService.SendSetPasswordEmail());

                var isSuccess = await Task.WhenAny(sendTask, timeoutTask) == sendTask && await sendTask;
                Log.Debug($"isSuccess is {isSuccess}, hasTimeout {timeoutTask.IsCompleted}");

                // IsBusy is cleared on every path before a dialog is shown. Only success closes
                // the popup, so it stays open after a failure or timeout.
                if (isSuccess)
                {
                    IsBusy = false;
                    _dialogService.ShowGenericDialog(_setPasswordSuccessDialog);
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
                // Exceptions from the send surface here through await sendTask and lead to the
                // same failure dialog as a false result.
                Log.Error("Error sending \"Set Password\" email", e);

                IsBusy = false;
                _dialogService.ShowGenericDialog(_setupOtherDevicesBumpFailDialog);
            }
        }

        private bool CanShowPopup()
        {
            // A missing subscription, or one that already has a password, blocks the popup
            // whatever its status.
            var show = _subscriptionService.Subscription != null && !_subscriptionService.Subscription.IsPasswordSet;

            if (show)
            {
                var freeTrial = _subscriptionService.Subscription.Status == SubscriptionStatusType.FREE_TRIAL_ACTIVE;
                var paid = _subscriptionService.Subscription.Status == SubscriptionStatusType.ACTIVE;

                // && binds tighter than ||, so this describes two windows. The 1-day reminder
                // applies while the last logon is between 1 and 5 days old, and the 5-day reminder
                // applies once it is older than 5 days, each only if not yet shown. Example: a
                // logon 3 days old with the 1-day flag false gives true; at 6 days only the 5-day
                // flag matters.
                var canShowPopupForFreeTrial = freeTrial
                             && (!_settingsService.SetPasswordBumpHasBeenShownAfter1Day &&
                                 _settingsService.LastLogonTime.HasValue &&
                                 _settingsService.LastLogonTime.Value.AddDays(1) < _syncContext.Now &&
                                 _settingsService.LastLogonTime.Value.AddDays(5) > _syncContext.Now ||
                                 !_settingsService.SetPasswordBumpHasBeenShownAfter5Day &&
                                 _settingsService.LastLogonTime.HasValue &&
                                 _settingsService.LastLogonTime.Value.AddDays(5) < _syncContext.Now);
                Log.Debug($"CanShowPopupForFreeTrial is {canShowPopupForFreeTrial}");

                // Paid users need a known activation time. The first reminder comes 60 days after
                // activation, and each later one 60 days after the last showing. Example: last
                // shown 61 days ago gives true; 59 days gives false.
                var canShowPopupForPaid = paid && _settingsService.KnownPaidActivationTime != null && (
                                              !_settingsService.SetPasswordBumpLastShownTimeForPaid.HasValue && _settingsService.KnownPaidActivationTime.Value.AddDays(60) < _syncContext.Now ||
                                              _settingsService.SetPasswordBumpLastShownTimeForPaid.HasValue && _settingsService.SetPasswordBumpLastShownTimeForPaid.Value.AddDays(60) < _syncContext.Now);
                Log.Debug($"CanShowPopupForPaid is {canShowPopupForPaid}");

                show = canShowPopupForFreeTrial || canShowPopupForPaid;
            }

            Log.Debug($"CanShowPopup is {show}");

            return show;
        }

        private void ShowPopup()
        {
            Log.Debug("Showing popup");

            // Settings are written before activation so the next tick does not pick the same
            // reminder. The flag that is set mirrors the window CanShowPopup matched.
            if (_subscriptionService.Subscription.Status == SubscriptionStatusType.ACTIVE)
            {
                _settingsService.SetPasswordBumpLastShownTimeForPaid = _syncContext.Now;
            }
            else if (_subscriptionService.Subscription.Status == SubscriptionStatusType.FREE_TRIAL_ACTIVE)
            {
                // LastLogonTime.Value is read unchecked; with free-trial status, this relies on
                // CanShowPopup having confirmed it has a value.
                if (_settingsService.LastLogonTime.Value.AddDays(5) < _syncContext.Now)
                {
                    _settingsService.SetPasswordBumpHasBeenShownAfter5Day = true;
                }
                else
                {
                    _settingsService.SetPasswordBumpHasBeenShownAfter1Day = true;
                }
            }

            // Activation is started without awaiting its task.
            ScreenExtensions.TryActivateAsync(this);
        }

        public void ClosePopup()
        {
            // Passing true closes the screen rather than only deactivating it.
            ScreenExtensions.TryDeactivateAsync(this, true);
        }
    }
}
