/*
 * Coordinates the single active VPN session behind the connect, restart, retry and disconnect
 * requests. Each request runs under one lock and updates the shared connection state manager. It
 * then hands the session work to RunConnectionTask, which runs it on a background task and returns
 * to the caller at once. That task waits for internet reachability and maps the session's result
 * to a manager state before raising ConnectionTaskComplete. When a session exists, Connect and
 * Disconnect both cancel the running task, end the connection and wait for NotConnected: Connect
 * then changes location, while Disconnect clears the session.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.AppService.Implementation.Vpn.Session;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;
using Place = BrabeZa.AppService.Grpc.Place;
using ConnectRequest = BrabeZa.AppService.Grpc.ConnectRequest;
using ConnectReply = BrabeZa.AppService.Grpc.ConnectReply;
using DisconnectRequest = BrabeZa.AppService.Grpc.DisconnectRequest;
using DisconnectReply = BrabeZa.AppService.Grpc.DisconnectReply;
using IVpnSession = BrabeZa.AppService.Implementation.Vpn.Session.IVpnSession;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class VpnConnectionManager : IVpnConnectionManager
    {
        /// <summary>
        /// Raised with true after a background task finishes handling its result. It is not raised
        /// if the task throws before or during that handling.
        /// </summary>
        public event Action<bool> ConnectionTaskComplete;

        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly IVpnDiagnosticsService _vpnDiagnosticsService;
        private readonly IVpnFallbackService _fallbackService;
        private readonly IVpnLocationManager _locationManager;
        private readonly IVpnSessionFactory _vpnSessionFactory;
        private readonly IInternetReachabilityService _internetReachabilityService;
        private readonly IVpnConnectionStateManager _stateManager;
        private readonly ILogger<VpnConnectionManager> _logger;

        /// <summary>
        /// 30 seconds: the longest that Connect and Disconnect block waiting for a cancelled
        /// connection task.
        /// </summary>
        private const int _taskCancellationTimeout = 30000; // Must be longer than the connection timeout
        /// <summary>
        /// Guards _currentVpnSession, _cts and _connectionTask. Connect and Disconnect hold it
        /// while waiting for tasks and for state, so HasSession and Dispose block during that time.
        /// </summary>
        private readonly object _sessionSync = new object();
        private IVpnSession _currentVpnSession;
        private CancellationTokenSource _cts;
        private Task _connectionTask;

        public VpnConnectionManager(
            ILogger<VpnConnectionManager> logger,
            IXcClientManager xcClientManager,
            IVpnDiagnosticsService vpnDiagnosticsService,
            IVpnConnectionStateManager connectionStateManager,
            IVpnLocationManager locationManager,
            IVpnSessionFactory vpnSessionFactory,
            IInternetReachabilityService internetReachabilityService,
            IVpnFallbackService fallbackService
        )
        {
            if (xcClientManager == null)
            {
                throw new ArgumentNullException(nameof(xcClientManager));
            }

            _vpnDiagnosticsService = vpnDiagnosticsService ?? throw new ArgumentNullException(nameof(vpnDiagnosticsService));
            _locationManager = locationManager ?? throw new ArgumentNullException(nameof(locationManager));
            _vpnSessionFactory = vpnSessionFactory ?? throw new ArgumentNullException(nameof(vpnSessionFactory));
            _internetReachabilityService = internetReachabilityService;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _fallbackService = fallbackService;

            // Fetched once here and reused for every place lookup.
            _clientAdapter = xcClientManager.GetClient();

            _stateManager = connectionStateManager ?? throw new ArgumentNullException(nameof(connectionStateManager));
        }

        public void Dispose()
        {
            lock (_sessionSync)
            {
                // Only signals cancellation; the session and the running task are left as they
                // are.
                _cts?.Cancel();
            }
        }

        public bool HasSession
        {
            get
            {
                lock (_sessionSync)
                {
                    return _currentVpnSession != null;
                }
            }
        }

        public ConnectReply Connect(ConnectRequest request)
        {
            _logger.LogInformation("ConnectRequest received");

            lock (_sessionSync)
            {
                // A country with no locations throws here, before any session is created or any
                // state is changed.
                var place = SetupPlace(request);

                var changeLocation = false;

                if (_currentVpnSession != null)
                {
                    var infoMessage = "Session already active, let\'s switch location";
                    _logger.LogInformation(infoMessage);
                    changeLocation = true;
                }
                else
                {
                    _currentVpnSession = _vpnSessionFactory.Create(place);
                }

                if (changeLocation == true)
                {
                    // Switching location on an active session tears the old connection down in
                    // order: cancel the running task, end the connection, then wait for the
                    // service to report NotConnected.
                    _stateManager.SetState(ManagerState.BeginAutomatedDisconnecting);

                    // Cancel the existing connection attempt
                    if (_cts != null)
                    {
                        _logger.LogInformation("Cancelling Cancellation Token");
                        _cts.Cancel();

                        if (_connectionTask != null)
                        {
                            // If this 30-second wait gives up, the old task may still be running
                            // when the new one starts.
                            if (!_connectionTask.Wait(_taskCancellationTimeout))
                            {
                                _logger.LogError("Proceeding without cancelling task. might have errors ahead.");
                            }
                        }

                        _cts = null;
                    }

                    // Making sure that that the vpn session is cancelled and all errors are reported here
                    _currentVpnSession.EndConnection(DisconnectReason.NetworkChanged);

                    // Waits unless the latest status is already NotConnected. A missing status
                    // also compares unequal, so it waits in that case too.
                    if (_stateManager.LatestVpnServiceState?.State?.Status != ConnectionState.Types.Status.NotConnected)
                    {
                        _stateManager.WaitFor(ManagerState.NotConnected);
                    }
                }

                // A source that is still live here belongs to an earlier task. It is cancelled
                // before being replaced so that task stops.
                if (_cts != null && !_cts.IsCancellationRequested)
                {
                    _logger.LogError("cts should have been cancelled at this moment");
                    _cts.Cancel();
                }

                _logger.LogInformation("Creating cts");
                // The lambdas below read _cts.Token only when the background task calls them, so
                // they use whichever source the field holds at that moment.
                _cts = new CancellationTokenSource();

                _stateManager.SetState(ManagerState.StartingConnection);

                if (changeLocation == true)
                {
                    // Passing the current location, which SetupPlace stored above, lets a
                    // successful result add it to the recents list.
                    RunConnectionTask(() => _currentVpnSession.ChangeLocationAsync(place, _cts.Token), _locationManager.CurrentLocation);
                }
                else
                {
                    RunConnectionTask(() => _currentVpnSession.StartAsync(ConnectReason.User, _cts.Token), _locationManager.CurrentLocation);
                }
            }

            // Returns before the connection finishes; the outcome is reported through the state
            // manager and ConnectionTaskComplete.
            return new ConnectReply();
        }

        public ConnectReply Restart(DisconnectReason restartReason, string reasonDetails)
        {
            lock (_sessionSync)
            {
                _cts = new CancellationTokenSource();
                _logger.LogInformation("Restarting Session");
                // With no session the lambda returns null, and awaiting null throws. The inner
                // catch in RunConnectionTask then turns that into an Error result.
                RunConnectionTask(() => _currentVpnSession?.RestartAsync(restartReason, reasonDetails, _cts.Token));
            }

            return new ConnectReply();
        }
        public ConnectReply RetryConnect(ConnectRequest request)
        {
            lock (_sessionSync)
            {
                _stateManager.SetState(ManagerState.StartingConnection);
                _cts = new CancellationTokenSource();
                // Restarts the existing session with ConnectionError as the reason. No place is
                // passed, so success does not touch the recents list.
                RunConnectionTask(() => _currentVpnSession?.RestartAsync(DisconnectReason.ConnectionError, string.Empty, _cts.Token));
                return new ConnectReply();
            }
        }

        public DisconnectReply Disconnect(DisconnectRequest request)
        {
            _logger.LogInformation("DisconnectRequest received");

            lock (_sessionSync)
            {
                _stateManager.SetState(ManagerState.BeginManualDisconnecting);

                // With no session there is nothing to cancel or end, so the VPN service is forced
                // to disconnect and the state is reset.
                if (_currentVpnSession == null)
                {
                    _fallbackService.ForceDisconnect(true);
                    _stateManager.Reset();
                    return new DisconnectReply { ErrorMessage = "Forcing disconnect to vpn service" };
                }

                if (_cts != null)
                {
                    _logger.LogInformation("Cancelling Cancellation Token");
                    _cts.Cancel();
                    if (!_connectionTask.Wait(_taskCancellationTimeout))
                    {
                        _logger.LogError("Proceeding without cancelling task. might have errors ahead.");
                    }

                    _cts = null;
                }

                var reply = _currentVpnSession != null ? _currentVpnSession.End() : new DisconnectReply();

                if (_stateManager.LatestVpnServiceState?.State?.Status != ConnectionState.Types.Status.NotConnected)
                {
                    _stateManager.WaitFor(ManagerState.NotConnected);
                }

                // The state is reset and the session cleared only after the wait for NotConnected,
                // so the next Connect creates a fresh session.
                _stateManager.Reset();

                _currentVpnSession = null;
                return reply;
            }
        }

        private void RunConnectionTask(Func<Task<VpnConnectionResult>> vpnSessionAction, Place newPlace = null)
        {
            // Assigned as soon as the task is queued, so Connect and Disconnect can wait on it;
            // only the latest task is tracked.
            _connectionTask = Task.Run(async () =>
            {
                try
                {
                    _logger.LogInformation("Ensuring internet connection is up.");
                    // Runs before the session action, so no connection starts until this wait
                    // returns.
                    _internetReachabilityService.WaitForInternetConnection(_cts.Token);

                    _logger.LogInformation("Connection Task Started!");

                    VpnConnectionResult result;
                    try
                    {
                        result = await vpnSessionAction();
                    }
                    catch (Exception e)
                    {
                        // Every exception from the session action is mapped to Error, cancellation
                        // exceptions included. Such a failure is therefore reported as a
                        // connection error rather than Cancelled.
                        _logger.LogError(e, "Error running VPN session action");
                        result = VpnConnectionResult.Error;
                    }

                    await ProcessConnectionResult(result, newPlace);

                    _logger.LogInformation("Connection Task Complete!");
                    ConnectionTaskComplete?.Invoke(true);
                }
                catch (Exception e)
                {
                    // Failures from the reachability wait or from result handling end up here;
                    // they are logged, and ConnectionTaskComplete is not raised.
                    _logger.LogError(e, "Error running connection task");
                }


            });
        }

        private async Task ProcessConnectionResult(VpnConnectionResult result, Place newPlace)
        {
            switch (result)
            {
                case VpnConnectionResult.Success:

                    if (newPlace != null)
                    {
                        _logger.LogInformation("Connected successfully, adding location to recents list");
                        _locationManager.AddRecentLocation(newPlace);
                    }

                    // After success the session must still get permission. A refusal ends the
                    // connection with ConnRequestDenied and leaves the state at
                    // ConnectionLimitReached.
                    bool connectionReady = await _currentVpnSession.RequestPermissionAsync(_cts.Token);

                    if (!connectionReady) {
                        _stateManager.SetState(ManagerState.BeginAutomatedDisconnecting);
                        _currentVpnSession.EndConnection(DisconnectReason.ConnRequestDenied);
                        _stateManager.SetState(ManagerState.ConnectionLimitReached);
                    }

                    break;

                case VpnConnectionResult.Cancelled:
                    // Maps to NotConnected only when the service already reports NotConnected;
                    // otherwise, including when no status is known, it maps to NoConnection.
                    _stateManager.SetState(_stateManager.LatestVpnServiceState?.State?.Status == ConnectionState.Types.Status.NotConnected
                        ? ManagerState.NotConnected
                        : ManagerState.NoConnection);
                    _vpnDiagnosticsService.Send("Connection Cancelled.");
                    
                    _logger.LogInformation("Connection Cancelled.");
                    break;

                case VpnConnectionResult.Error:
                case VpnConnectionResult.NoEndpoint:
                case VpnConnectionResult.NoEndpointLeft:
                // Error, both endpoint failures and any result not listed above all lead to
                // ConnectionError.
                default:
                    _vpnDiagnosticsService.Send("Unable to connect.");
                    _stateManager.SetState(ManagerState.ConnectionError);
                    break;
            }
        }

        private Xc.IPlace SetupPlace(ConnectRequest request)
        {
            var place = _clientAdapter.GetPlace(request.Place);

            // A location is used as given, a country resolves to its first location, and any other
            // place gives null.
            var locationToSave = place switch
            {
                ILocation location => location,
                ICountry country => GetFirstLocation(country),
                _ => null,
            };

            // Stored as the current location before connecting; Connect reads it back through
            // CurrentLocation for the recents list.
            _locationManager.SetCurrentLocation(new Place { Location = locationToSave.ToGrpcObject() });

            return locationToSave;
        }

        private ILocation GetFirstLocation(ICountry country)
        {
            var location = System.Linq.Enumerable.FirstOrDefault(country.Locations);

            // Logged before the null check, so a country with no locations is logged with a blank
            // location name just before the exception.
            _logger.LogInformation("From country of " + country.Name + ", connecting to " + location?.Name);
            if (location == null)
            {
                throw new Exception("Country of " + country.Name + " appears to have no locations specified.");
            }
            return location;
        }
    }
}
