/*
 * Tracks the client's activation state and subscription as gRPC reply objects, republishes changes
 * through its own events, and performs activation by code or by OEM free trial. The constructor
 * hooks the client's events and seeds both values by calling the handlers directly. Activation
 * updates are chained on one task under a lock, so they run in order. A move to Activated from
 * another state first forces a subscription refresh. A fall back to Registered, NotActivated or
 * Activating clears the subscription. Activation failures come back in ErrorMessage instead of
 * being thrown.
 */
using BrabeZa.Common.Shared.Extensions;
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using BrabeZa.Common.Oem;
using BrabeZa.Common.Management;
using BrabeZa.Common.Persistence;

namespace BrabeZa.AppService.Implementation.Vpn.Account
{
    public class VpnAccountManager : IVpnAccountManager
    {
        private readonly IWindowsClientAdapter _client;
        private readonly ILogger<VpnAccountManager> _logger;
        private readonly IOemService _oemService;
        private readonly IWmiService _wmiService;
        private readonly IReadOnlyClassesRegistryStorage _classesStorage;
        private readonly IVpnSignOutManager _signOutManager;
        /// <summary>
        /// Guards replacing _stateChange, so two concurrent state events cannot both chain onto the
        /// same predecessor.
        /// </summary>
        private readonly object _stateChangeLock = new object();
        /// <summary>
        /// Tail of the activation-update chain. It starts completed, so the first update is queued
        /// at once.
        /// </summary>
        private Task _stateChange = Task.CompletedTask;
        public event Action<ActivationStateReply> ActivationStateChanged;
        public event Action<Subscription> SubscriptionChanged;

        /// <summary>
        /// Set inside the queued continuation, so it may still be null right after construction.
        /// </summary>
        public ActivationStateReply CurrentActivationState { get; private set; }
        public Subscription CurrentSubscription { get; private set; }

        public VpnAccountManager(IXcClientManager xcClientManager, ILogger<VpnAccountManager> logger, IOemService oemService, IWmiService wmiService, IReadOnlyClassesRegistryStorage classesStorage, IVpnSignOutManager signOutManager)
        {
            _client = xcClientManager.GetClient();
            _logger = logger;
            _oemService = oemService;
            _wmiService = wmiService;
            _classesStorage = classesStorage;
            _signOutManager = signOutManager;
            // With a null client no events are hooked, and both current values stay null.
            if (_client != null)
            {
                // subscribe to activation state and subscription changed events
                _client.ActivationStateChanged += ClientActivationStateChanged;
                // initialize current states
                ClientActivationStateChanged(_client.ActivationState(), Xc.Reason.Success);
                _client.SubscriptionChanged += ClientSubscriptionChanged;
                ClientSubscriptionChanged(_client.Subscription);
            }
        }

        /// <summary>
        /// An empty reply means the activation call returned without throwing. Any exception
        /// message is copied into ErrorMessage.
        /// </summary>
        public ActivateReply Activate(ActivateWithCodeRequest request)
        {
            try
            {
                var activationRequest = _client.CreateActivationRequestCode(request.ActivationCode);
                _client.Activate(activationRequest);
                return new ActivateReply();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Exception attempting to activate");
                return new ActivateReply { ErrorMessage = ex.Message };
            }
        }

        public ActivateReply Activate(ActivateWithOemFreeTrialRequest request)
        {
            _logger.LogInformation("Free trial activation request received");
            try
            {
                // The request is created before the OEM check. On a machine whose manufacturer is
                // None it is never sent.
                var activationReq = _client.CreateActivationRequestFreeTrial(request.Email);

                var oemSettings = _oemService.GetOemSettings().OemManufacturer;
                if (oemSettings == OemManufacturer.None)
                {
                    return new ActivateReply { ErrorMessage = "Not a valid OEM machine" };
                }

                // An enum member named Alpha becomes ALPHA here, and the UTM campaign becomes
                // ALPHA_trial.
                var oemManufacturer = oemSettings.ToString().ToUpper();
                var idSignature = _classesStorage.LoadKeyName("XDeviceIDSig", 0);
                var manufacturer = _wmiService.GetManufacturer();
                var uuid = _wmiService.GetComputerUuid();
                var platform = _wmiService.GetPlatform();

                activationReq.InstallationIdSignature = idSignature;
                _logger.LogInformation($"Setting device information as below: \nManufacturer:{manufacturer} \nBios:{uuid} \nPlatform:{platform} \nOEM:{oemManufacturer}");
                activationReq.SetDeviceInformation(manufacturer, uuid, platform, oemManufacturer);

                activationReq.UTMCampaign = oemManufacturer + "_trial";
                _client.Activate(activationReq);
                return new ActivateReply();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Exception attempting to activate");
                return new ActivateReply { ErrorMessage = ex.Message };
            }
        }

        public Task<bool> SignOutAsync() => _signOutManager.SignOutAsync();

        /// <summary>
        /// Republishes the client's present state with a Success reason, replacing any failure
        /// reason listeners last saw.
        /// </summary>
        public void ClearActivationError()
        {
            ClientActivationStateChanged(_client.ActivationState(), Xc.Reason.Success);
        }

        private void ClientActivationStateChanged(Xc.ActivationState state, Xc.Reason reason)
        {
            try
            {
                _logger.LogInformation($"Activation state changing {CurrentActivationState?.ActivationState} -> {state}, because {reason}");
                // The work runs on a thread-pool task that nothing awaits, so exceptions inside it
                // do not reach the catch below; it follows the previous change's work, so the last
                // state reported is the one published.
                lock (_stateChangeLock)
                _stateChange = _stateChange.ContinueWith(async _ =>
                {
                    // Compares with the last published state, which is reliable because updates
                    // run one after another. Registered to Activated refreshes, and Activated to
                    // Activated does not. With no state published yet, Activated also refreshes.
                    if (state == Xc.ActivationState.Activated && CurrentActivationState?.ActivationState != ActivationStateReply.Types.ActivationState.Activated)
                        // refresh subscription when transitioning to activated from some other state
                        await _client.MaybeRefreshAsync(Xc.RefreshType.ForceSubscription).ConfigureAwait(false);
                    // The current state is assigned only after the refresh
                    // finishes, so listeners see Activated once subscription data has been
                    // requested.
                    CurrentActivationState = new ActivationStateReply { ActivationState = state.ToGrpcObject(), Reason = reason.ToGrpcObject() };
                    // signal change
                    ActivationStateChanged?.Invoke(CurrentActivationState);
                    // Clears the subscription only when one is held and the new state is one of
                    // these three, publishing null to subscribers.
                    if (CurrentSubscription != null && CurrentActivationState.ActivationState.IsOneOf(ActivationStateReply.Types.ActivationState.Registered, ActivationStateReply.Types.ActivationState.NotActivated, ActivationStateReply.Types.ActivationState.Activating))
                        ClientSubscriptionChanged(null);
                }).Unwrap();
            }
            catch (Exception ex)
            {
                // Only catches failures from logging or chaining the continuation, not from the
                // queued work.
                _logger.LogError(ex, "Error updating activation state");
            }
        }

        /// <summary>
        /// A null subscription maps to a null CurrentSubscription, and SubscriptionChanged is still
        /// raised with null.
        /// </summary>
        private void ClientSubscriptionChanged(Xc.ISubscription subscription)
        {
            try
            {
                _logger.LogInformation(@$"Subscription changing {subscription.ToJson()}");
                CurrentSubscription = subscription?.ToGrpcObject();
                SubscriptionChanged?.Invoke(CurrentSubscription);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error updating subscription");
            }
        }
    }
}
