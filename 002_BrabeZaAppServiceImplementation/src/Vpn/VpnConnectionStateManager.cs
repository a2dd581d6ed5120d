/*
 * Tracks the app's own connection state machine (ManagerState) and decides which VPN service
 * status updates reach the UI through AppServiceStateChanged. Callers drive transitions with
 * SetState. Status replies from the VPN service event sink arrive in ProcessVpnState, are
 * converted to app ConnectionState objects, and are then filtered by ProcessState according to the
 * current manager state. One lock guards both the manager state and the latest reply, and SetState
 * pulses it so WaitFor can block until a given state is reached. LatestUiConnectionState keeps the
 * last state sent to the UI, whether it came from a manager transition or a filtered service
 * update.
 */
using System;
using Xc;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using VpnConnectionStateReply = BrabeZa.VpnService.Grpc.ConnectionStateReply;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class VpnConnectionStateManager :  IVpnConnectionStateManager
    {
        /// <summary>
        /// Upper bound in milliseconds for a single Monitor.Wait in WaitFor. Each pulse that does
        /// not bring the wanted state starts a new wait, so the total wait can exceed it.
        /// </summary>
        private const int _maxWaitTimeout = 5000; //5 sec timeout

        private readonly ILogger<VpnConnectionStateManager> _logger;
        /// <summary>
        /// Guarded by _managerStateLock and assigned only in SetState.
        /// </summary>
        private ManagerState _managerState;
        /// <summary>
        /// Serves as the mutual-exclusion lock and as the Monitor object used by PulseAll in
        /// SetState and by Wait in WaitFor.
        /// </summary>
        private readonly object _managerStateLock = new object();
        /// <summary>
        /// Last raw reply from the VPN service, stored before any filtering so callers can read the
        /// real service status even when the UI was not told. It is null until the first reply
        /// arrives.
        /// </summary>
        private VpnConnectionStateReply _latestVpnState;
        /// <summary>
        /// Raised with the UI-facing state from SetState, for manager states that map to a UI
        /// state, and from ProcessState, when an update is propagated.
        /// </summary>
        public event Action<ConnectionState> AppServiceStateChanged;

        /// <summary>
        /// The initial SetState runs before any handler can be attached, and NotConnected maps to
        /// no UI state, so no event is raised and LatestUiConnectionState is not set here.
        /// </summary>
        public VpnConnectionStateManager(ILogger<VpnConnectionStateManager> logger, BrabeZa.VpnService.Grpc.IVpnServiceEventSink eventSink)
        {
            _logger = logger;
            SetState(ManagerState.NotConnected);
            // From here on every service status reply flows into ProcessVpnState.
            eventSink.VpnConnectionStateChanged += ProcessVpnState;
        }

        public VpnConnectionStateReply LatestVpnServiceState
        {
            get
            {
                lock (_managerStateLock)
                {
                    return _latestVpnState;
                }
            }
        }

        /// <summary>
        /// Set by SetState and ProcessState just before AppServiceStateChanged is raised, so it
        /// matches the last state sent to subscribers.
        /// </summary>
        public ConnectionState LatestUiConnectionState { get; set; }

        public IVpnEndpoint CurrentEndpoint { get; private set; }

        /// <summary>
        /// The endpoint of the connection now being made or held, reported with each state change.
        /// </summary>
        public void SetCurrentEndpoint(IVpnEndpoint endpoint) => CurrentEndpoint = endpoint;

        /// <summary>
        /// Sets State and raises AppServiceStateChanged
        /// </summary>
        public void SetState(ManagerState state)
        {
            // PulseAll wakes every thread blocked in WaitFor so each can recheck its target state.
            // Monitor requires it to run while the lock is held.
            lock (_managerStateLock)
            {
                _logger.LogInformation($"[StateManager] Setting Manager State to {state}");
                _managerState = state;
                System.Threading.Monitor.PulseAll(_managerStateLock);
            }

            // Only ConnectionError, Reconnecting and ConnectionLimitReached yield a UI state.
            // Other manager states return null and raise nothing here, leaving UI updates to
            // ProcessState. For example, SetState(Reconnecting) raises a Reconnecting status with
            // reason AdUserRequest.
            var connectionState = GetAssociatedAppState(_managerState); 
            if (!(connectionState is null))
            {
                LatestUiConnectionState = connectionState ;
                AppServiceStateChanged?.Invoke(connectionState);
            }
        }

        /// <summary>
        /// Gets current State
        /// </summary>
        public ManagerState GetManagerState()
        {
            lock (_managerStateLock)
            {
                return _managerState;
            }
        }

        /// <summary>
        /// Waits for state setting with a timeout
        /// </summary>
        /// <param name="managerState">Managed State</param>
        public void WaitFor(ManagerState managerState)
        {
            _logger.LogInformation($"[StateManager] waiting State {managerState}. Current state is {_managerState}");
            // The loop rechecks after each wake-up because PulseAll fires on every state change,
            // not only on the wanted one. The second check inside the lock stops a change that
            // landed before the lock was taken from causing a needless wait.
            while (_managerState != managerState)
            {
                lock (_managerStateLock)
                {
                    if (_managerState != managerState)
                    {
                        // Wait releases the lock while blocking and retakes it before returning. A
                        // false result means no pulse came within 5 seconds, which ends the wait
                        // with a TimeoutException.
                        var waitSuccessful = System.Threading.Monitor.Wait(_managerStateLock, _maxWaitTimeout);
                        if (!waitSuccessful)
                        {
                            throw new TimeoutException($"Failed timeout waiting for {managerState}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces the manager to NotConnected, then pushes a user-requested NotConnected state
        /// through ProcessState. In the NotConnected manager state ProcessState always propagates
        /// that status, so the UI is told it is disconnected.
        /// </summary>
        public void Reset()
        {
            SetState(ManagerState.NotConnected);

            lock (_managerStateLock)
            {
                // ProcessState runs under the lock here, as in ProcessVpnState, so the manager
                // state cannot change while the decision is made. Monitor locks are reentrant, so
                // SetState calls inside it do not block.
                ProcessState(new ConnectionState()
                {
                    Reason = ConnectionState.Types.Reason.AdUserRequest,
                    Status = ConnectionState.Types.Status.NotConnected
                });
            }

        }

        /// <summary>
        /// Handler for the VPN service event sink. The reply is stored even when ProcessState
        /// decides not to show it.
        /// </summary>
        private void ProcessVpnState(VpnConnectionStateReply reply)
        {
            lock (_managerStateLock)
            {
                _logger.LogInformation($"[StateManager] Processing vpn state {reply.State}");
                _latestVpnState = reply;
                // Converts the service status into the app's ConnectionState before the state
                // machine filters it.
                var assocUiState = Converters.ToAppGrpcObject(reply.State);
                ProcessState(assocUiState);
            }
        }

        /// <summary>
        /// Chooses whether an incoming status becomes a UI update based on the current manager
        /// state, and for some statuses also moves the manager state. It is called with the lock
        /// held, so AppServiceStateChanged subscribers run inside the lock too.
        /// </summary>
        private void ProcessState(ConnectionState state)
        {
            _logger.LogInformation($"[StateManager] Processing state {state.Status} reason: {state.Reason}. Current Manager state is {_managerState}");

            bool shouldPropagateState = false;
            ConnectionState updatedUIState = null;
            //If we allow all statuces of shared lib to pass through us, the state machine is the parameter. Below we map from the state e.g. NotConnected to an appropriate UI state
            switch (_managerState)
            {
                // A user-started disconnect shows both Disconnecting and NotConnected to the UI,
                // and the final NotConnected returns the manager to NotConnected.
                case ManagerState.BeginManualDisconnecting:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connecting:
                        case ConnectionState.Types.Status.Connected:
                            _logger.LogError($"[StateManager] Invalid state received. {state.Status} reason: {state.Reason} on manager state {_managerState}");                            
                            break;

                        case ConnectionState.Types.Status.Disconnecting:
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.NotConnected:
                            SetState(ManagerState.NotConnected);
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;
                    }
                    break;
                // An automated disconnect shows Disconnecting, but the final NotConnected only
                // resets the manager state and is not shown to the UI.
                case ManagerState.BeginAutomatedDisconnecting:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connecting:
                        case ConnectionState.Types.Status.Connected:
                            //This is a smallish window for us and generally harmless, but should not occur.
                            _logger.LogError($"[StateManager] Invalid state received. {state.Status} reason: {state.Reason} on manager state {_managerState}");
                            break;

                        case ConnectionState.Types.Status.Disconnecting:
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.NotConnected:
                            SetState(ManagerState.NotConnected);
                            break;
                    }
                    break;
                // While a cancelled connect settles, intermediate statuses are dropped silently,
                // and NotConnected resets the manager without telling the UI.
                case ManagerState.CancellationResultPending:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connected:
                            _logger.LogError($"[StateManager] Invalid state received. {state.Status} reason: {state.Reason} on manager state {_managerState}");
                            break;

                        //This is possible, e.g. on Android if connect is in slow verification state
                        case ConnectionState.Types.Status.Connecting:
                        case ConnectionState.Types.Status.Disconnecting:
                            break;

                        case ConnectionState.Types.Status.NotConnected:
                            SetState(ManagerState.NotConnected);
                            break;
                    }
                    break;
                // Once Connected, no incoming status changes the manager state or reaches the UI.
                // Leaving Connected is driven from outside through SetState, for example
                // Reconnecting set by the reconnection handlers.
                case ManagerState.Connected:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.NotConnected:
                        case ConnectionState.Types.Status.Connecting:
                        case ConnectionState.Types.Status.Connected:
                            _logger.LogWarning($"Unexpected transition from Connected State");
                            break;
                        case ConnectionState.Types.Status.Disconnecting:
                            break;
                    }
                    //Do nothing, stay as is. Although we would expect to get further updates, they should not change or affect our state
                    break;
                // For example, a Connected status here moves the manager to Connected. SetState
                // raises nothing, because Connected has no mapped UI state, and the status is then
                // propagated once below.
                case ManagerState.NotConnected:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connected:
                            SetState(ManagerState.Connected);
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.Connecting:
                        case ConnectionState.Types.Status.Disconnecting:
                            _logger.LogError($"[StateManager] Invalid state received. {state.Status} reason: {state.Reason} on manager state {_managerState}");
                            break;

                        case ConnectionState.Types.Status.NotConnected:
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;
                    }
                    break;
                // While starting, Connecting and Connected are shown. Drops to Disconnecting or
                // NotConnected are hidden so the UI does not flicker while endpoints are tried.
                case ManagerState.StartingConnection:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connected:
                            SetState(ManagerState.Connected);
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.Connecting:
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.Disconnecting:
                            //We should not propagate state because we are cycling endpoints if we have a disconnection, but we must not report NotConnected to the UI
                        case ConnectionState.Types.Status.NotConnected:
                            _logger.LogInformation($"Cycling endpoints, do not propagate real vpn status");
                            break;
                    }
                    break;
                // The UI already saw Reconnecting via SetState, so only the final Connected is
                // propagated and every intermediate status is kept from it.
                case ManagerState.Reconnecting:
                    switch (state.Status)
                    {
                        case ConnectionState.Types.Status.Connected:
                            SetState(ManagerState.Connected);
                            shouldPropagateState = true;
                            updatedUIState = state;
                            break;

                        case ConnectionState.Types.Status.Connecting:
                            _logger.LogInformation($"Not propagating real vpn status Connecting");
                            break;

                        //We should not propagate state because we are cycling endpoints if we have a disconnection, but we must not report NotConnected to the UI
                        case ConnectionState.Types.Status.Disconnecting:
                        case ConnectionState.Types.Status.NotConnected:
                            _logger.LogInformation($"Cycling endpoints, do not propagate real vpn status");
                            break;

                    }
                    break;
            }

            // The cached UI state and the event use the same object, so LatestUiConnectionState
            // equals the last value propagated from here.
            if (shouldPropagateState)
            {
                LatestUiConnectionState = updatedUIState;
                AppServiceStateChanged?.Invoke(updatedUIState);
            }
        }

        /// <summary>
        /// Get associated ConnectionState for the VpnStateManager state. Return null if we should not propagate state to the UI
        /// </summary>
        private ConnectionState GetAssociatedAppState(ManagerState managerState)
        {
            // These three manager states have no matching service status, so their UI state is
            // built here. ConnectionError and ConnectionLimitReached both appear as NotConnected
            // and differ only by Reason.
            switch (managerState)
            {
                case ManagerState.ConnectionError:
                    var errorState = new ConnectionState()
                    {
                        Status = ConnectionState.Types.Status.NotConnected,
                        Reason = ConnectionState.Types.Reason.AdCannotconnect
                    };
                    return errorState;

                case ManagerState.Reconnecting:
                    var reconnectingState = new ConnectionState()
                    {
                        Status = ConnectionState.Types.Status.Reconnecting,
                        Reason = ConnectionState.Types.Reason.AdUserRequest
                    };
                    return reconnectingState;

                case ManagerState.ConnectionLimitReached:
                    var limitReachedState = new ConnectionState()
                    {
                        Status = ConnectionState.Types.Status.NotConnected,
                        Reason = ConnectionState.Types.Reason.AdErrorRestrictionDeviceLimit
                    };
                    return limitReachedState;
                default:
                    return null;
            }
        }
    }
}
