/*
 * Keeps at most one active protocol connector, chosen by the protocol in each Connect request, and
 * republishes that connector's state changes as the handler's own. Connect, Disconnect and the
 * state callback all run under _serviceLock. Connecting subscribes the handler to the connector's
 * state event, and a Disconnected or NotConnected state unsubscribes it and empties the slot. At
 * construction, the handler adopts a Lightway or OpenVPN connector that is already in an active
 * state.
 */
using System;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Services;
using BrabeZa.VpnService.Implementation.WireGuard;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;

namespace BrabeZa.VpnService.Implementation
{
    public class VpnServiceHandler : IVpnServiceHandler
    {
        private readonly ILightwayService _lightwayService;
        private readonly IOpenVPNService _openVPNService;
        private readonly IWireGuardService _wireGuardService;
        private readonly ILogger<VpnServiceHandler> _logger;

        /// <summary>
        /// Null means there is no connection. Connect or GetInitialState set it, and it is cleared
        /// when a connect fails or a connector reports a terminal state.
        /// </summary>
        private IVPNConnectorService _currentService;

        private readonly object _serviceLock = new object();

        /// <summary>
        /// This initializer is needed because the setter compares against _state and logs
        /// _state.Status during the constructor's first assignment. A null _state would throw
        /// there.
        /// </summary>
        private ConnectionState _state = new ConnectionState
        {
            Status = ConnectionState.Types.Status.Disconnected,
            Reason = ConnectionState.Types.Reason.Success
        };

        public VpnServiceHandler(
            ILightwayService lightwayService,
            IOpenVPNService openVPNService,
            IWireGuardService wireGuardService,
            ILogger<VpnServiceHandler> logger)
        {
            _lightwayService = lightwayService;
            _openVPNService = openVPNService;
            _wireGuardService = wireGuardService;
            _currentService = null;
            _logger = logger;
            // Assigning a default Disconnected/Success state equal to the initializer raises
            // nothing, because protobuf messages compare by value.
            LastStateChange = GetInitialState();
        }

        public event Action<ConnectionState> ConnectionStateChanged;

        public ConnectionState LastStateChange
        {
            get => _state;
            private set
            {
                // Protobuf Equals compares field values, so a repeat of the same status and reason
                // neither logs nor notifies subscribers. When the change comes from
                // OnConnectionStateChange, subscribers run while _serviceLock is held.
                if (!Equals(_state, value))
                {
                    _logger.LogInformation($"Connection state changed: {_state.Status} => {value.Status}, reason: {value.Reason}");

                    _state = value;
                    ConnectionStateChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the connector accepts the request. An existing connection,
        /// an unsupported protocol or a connector that throws each produce an error string instead
        /// of an exception.
        /// </summary>
        public string Connect(ConnectRequest request)
        {
            lock(_serviceLock)
            {
                if (null != _currentService)
                {
                    return "API: Error: Connect called when connection already exists!";
                }

                var protocol = request.Endpoint.Protocol;

                // The UDP and TCP variants share one connector per family. The default case
                // returns while _currentService is still null, so no cleanup is needed.
                switch (protocol)
                {
                    case VpnProtocol.LightwayUdp:
                    case VpnProtocol.LightwayTcp:
                        _currentService = _lightwayService;
                        break;
                    case VpnProtocol.OpenvpnUdp:
                    case VpnProtocol.OpenvpnTcp:
                        _currentService = _openVPNService;
                        break;
                    case VpnProtocol.WireGuard:
                        _currentService = _wireGuardService;
                        break;
                    default:
                        return $"API: Error: Unsupported protocol: {protocol}";
                }

                try
                {
                    _logger.LogInformation($"API: Connecting to {request.Endpoint?.Ip}, with protocol {request.Endpoint?.Protocol}");
                    // Subscribing before calling Connect means a state the connector raises during
                    // Connect still reaches OnConnectionStateChange.
                    _currentService.ConnectionStateChanged += OnConnectionStateChange;
                    _currentService.Connect(request);
                    return "";
                }
                catch (Exception e)
                {
                    // Unsubscribes and clears _currentService on failure, so a later Connect
                    // call can proceed.
                    _currentService.ConnectionStateChanged -= OnConnectionStateChange;
                    _currentService = null;
                    var error = $"Error connecting to protocol {protocol}, {e.Message}";
                    _logger.LogError(e, error);
                    return error;
                }
            }
        }

        /// <summary>
        /// A successful Disconnect leaves _currentService set. The slot is freed only when the
        /// connector later reports Disconnected or NotConnected through OnConnectionStateChange.
        /// </summary>
        public string Disconnect()
        {
            lock (_serviceLock)
            {
                if (null == _currentService)
                {
                    var nothingString = $"API: Error: Disconnect called without existing connection";
                    _logger.LogWarning(nothingString);
                    return nothingString;
                }
                
                _logger.LogInformation($"API: Requesting service to disconnect");
                if (_currentService.Disconnect())
                {
                    _logger.LogDebug("Service disconnecting successfully");
                    return "";
                }

                var error = "Error: Disconnect failed";
                _logger.LogError(error);
                return error;
            }
        }

        /// <summary>
        /// Takes the same lock as Connect and Disconnect. Monitor locks are reentrant, so a
        /// connector that raises its event synchronously inside those calls does not deadlock.
        /// </summary>
        private void OnConnectionStateChange(ConnectionState state)
        {
            lock (_serviceLock)
            {
                LastStateChange = state;
                // Disconnected, or NotConnected (Idle) where a service ends its run there, frees the slot for the
                // next Connect.
                if (LastStateChange.Status is ConnectionState.Types.Status.Disconnected or ConnectionState.Types.Status.NotConnected)
                {
                    _logger.LogDebug("Service process died, unregistering connection state listener");

                    _currentService.ConnectionStateChanged -= OnConnectionStateChange;
                    _currentService = null;
                }
            }
        }

        /// <summary>
        /// Only Lightway and OpenVPN are examined, Lightway first, and a null State counts as
        /// inactive. For example, if Lightway reports Connected, Lightway is adopted and
        /// subscribed, and its state becomes the initial one.
        /// </summary>
        private ConnectionState GetInitialState()
        {
            if (_lightwayService.State != null &&
                _lightwayService.State.Status is not (ConnectionState.Types.Status.Disconnected or ConnectionState.Types.Status.NotConnected))
            {
                _currentService = _lightwayService;
                _currentService.ConnectionStateChanged += OnConnectionStateChange;
                return _lightwayService.State;
            }

            if (_openVPNService.State != null && _openVPNService.State.Status is not (ConnectionState.Types.Status.Disconnected or ConnectionState.Types.Status.NotConnected))
            {
                _currentService = _openVPNService;
                _currentService.ConnectionStateChanged += OnConnectionStateChange;
                return _openVPNService.State;
            }

            _currentService = null;

            return new ConnectionState
            {
                Status = ConnectionState.Types.Status.Disconnected,
                Reason = ConnectionState.Types.Reason.Success
            };
        }
    }
}
