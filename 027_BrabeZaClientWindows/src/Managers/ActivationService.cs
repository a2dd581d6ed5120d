/*
 * Handles sign-in by code or web token, free-trial start and sign-out against the licensing
 * service, and records activation facts in settings. Each sign-in path first subscribes to status
 * changes from the app context, then asks the licensing service to activate, then resets the
 * browser-promo counters. The subscription acts only once the status moves to NotConnected, so
 * settings are written after activation succeeds rather than when the call returns. Sign-out
 * chooses which reset to run from the current status, using two status arrays whose union defines
 * where sign-out is allowed at all.
 */
using BrabeZa.Client.Windows.X3.Shared;
using Common.Logging;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Utils;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Managers
{
    public class ActivationService : IActivationService
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<ActivationService>();

        private readonly IApplicationCoreService _coreService;
        private readonly IAppContext _appContext;
        private readonly ILicensingService _licensingService;
        private readonly ISettingsService _settingsService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISyncContext _syncContext;

        public ActivationService(IApplicationCoreService coreService, IAppContext appContext,
            ILicensingService licensingService, ISettingsService settingsService, IAppWindowManager appWindowManager,
            ISubscriptionService subscriptionService, ISyncContext syncContext)
        {
            _coreService = coreService;
            _appContext = appContext;
            _licensingService = licensingService;
            _settingsService = settingsService;
            _appWindowManager = appWindowManager;
            _subscriptionService = subscriptionService;
            _syncContext = syncContext;
        }

        /// <summary>
        /// Statuses left by a failed activation or an ended session; signing out from one of these
        /// calls ClearActivationError on the core service.
        /// </summary>
        private readonly ApplicationStatus[] _signOutResetStateStatuses =
        {
            ApplicationStatus.ActivationError,
            ApplicationStatus.SubscriptionExpiredError,
            ApplicationStatus.FreeTrialExpired,
            ApplicationStatus.ForcedSignout,
        };
        
        /// <summary>
        /// Statuses reached with a license in place, from connection states to license errors;
        /// signing out from one of these resets the licensing service instead.
        /// </summary>
        private readonly ApplicationStatus[] _signOutLicensingResetStatuses =
        {
            ApplicationStatus.Activated,
            ApplicationStatus.NotConnected,
            ApplicationStatus.Activated,
            ApplicationStatus.EngineUnavailable,
            ApplicationStatus.Connecting,
            ApplicationStatus.Connected,
            ApplicationStatus.Disconnecting,     
            ApplicationStatus.ConnectionError,
            ApplicationStatus.Reconnecting,
            ApplicationStatus.LicenseRevokedError,
            ApplicationStatus.DuplicateLicenseUsedError,
        };
        
        public void SignInWithCode(string activationCode)
        {
            // The watcher must be registered before activating: it skips the status current when
            // it subscribes and reacts only to later changes, so subscribing after the activation
            // call could miss a change that call raises.
            RegisterSuccessActivation();

            _licensingService.ActivateWithCode(activationCode);

            ResetPromos();
        }

        public async Task<SignInWithWebTokenReply> SignInWithTokenAsync(int tokenHash)
        {
            RegisterSuccessActivation();

            // If this throws, ResetPromos is skipped, but the watcher from
            // RegisterSuccessActivation stays subscribed.
            var result = await _licensingService.ActivateWithTokenAsync(tokenHash);

            ResetPromos();

            return result;
        }

        public void SignOut()
        {
            var currentStatus = _appContext.CurrentStatus;

            // A status in neither array throws before anything is reset or closed.
            if (AllSignOutStatuses.Contains(currentStatus) == false)
                throw new Exception($"Cannot sign out from {currentStatus} state");

            // The two checks are independent: for example, from SubscriptionExpiredError only
            // ClearActivationError runs, and from Connected only Reset runs.
            if (currentStatus.IsOneOf(_signOutResetStateStatuses))
                _coreService.ClearActivationError();

            if (currentStatus.IsOneOf(_signOutLicensingResetStatuses))
                _licensingService.Reset();

            // close all secondary windows
            Execute.OnUIThreadAsync(async () => _appWindowManager.CloseSecondaryWindows());
        }
        
        public void StartFreeTrial(string email)
        {
            // Subscribed first; the free-trial settings are saved only if activation reaches
            // NotConnected.
            SuccessfulActivation()
                .Subscribe(x =>
                {
                    _settingsService.SetFreeTrialEmail(email);
                    _settingsService.FreeTrialActivationTime = DateTime.UtcNow;
                    _settingsService.IsFirstTimeInstallation = false;
                });

            // The OEM manufacturer enum is sent as its name string, alongside the email.
            _licensingService.StartFreeTrial(email, _settingsService.Oem.Manufacturer.ToString());

            // Promos are reset as soon as the trial request is made, not when activation
            // completes.
            ResetPromos();
        }

        public Task<SendSignInLinkResponse> SendSignInLinkAsync(string email)
        {
            // The licensing task is returned without awaiting, so its exceptions reach the caller
            // when the caller awaits it.
            return _licensingService.SendWebSignInRequest(email);
        }

        /// <summary>
        /// Skips the current value and follows later status changes while they stay Activated or
        /// NotConnected, ending at the first NotConnected. Any other status ends it with nothing
        /// emitted, so callers' handlers never run.
        /// </summary>
        private IObservable<ApplicationStatus> SuccessfulActivation()
        {
            return _appContext.ObserveProperty(x => x.CurrentStatus)
                .Skip(1)
                .TakeWhile(x => x.IsOneOf(ApplicationStatus.NotConnected, ApplicationStatus.Activated))
                .FirstOrEmpty(x => x == ApplicationStatus.NotConnected);
        }
        
        private void ResetPromos()
        {
            _settingsService.IsBrowserExtensionNotificationClosed = false;

            // The counter restarts at 3. The debug message hardcodes the same number, so change
            // both together.
            _settingsService.TimesToLaunchBeforeBrowserPromo = 3;

            Log.Debug("Times to launch for browser promo are reset to 3");
        }

        private void RegisterSuccessActivation()
        {
            SuccessfulActivation()
                .Subscribe(status =>
                {
                    // Every successful sign-in marks the install as no longer first-time.
                    _settingsService.IsFirstTimeInstallation = false;

                    // Reads the subscription when NotConnected is reached; a status other than trial or
                    // paid records no time.
                    if (_subscriptionService.Subscription.Status == SubscriptionStatusType.FREE_TRIAL_ACTIVE)
                    {
                        _settingsService.FreeTrialActivationTime = _syncContext.UtcNow;
                    }
                    else if (_subscriptionService.Subscription.Status == SubscriptionStatusType.ACTIVE)
                    {
                        _settingsService.KnownPaidActivationTime = _syncContext.Now;
                    }
                });
        }

        /// <summary>
        /// Recomputed on each access; Union also drops repeated statuses, so each allowed status
        /// appears once.
        /// </summary>
        private IEnumerable<ApplicationStatus> AllSignOutStatuses =>
            _signOutResetStateStatuses.Union(_signOutLicensingResetStatuses);
    }
}
