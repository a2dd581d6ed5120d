/*
 * Connects to a location chosen by the user, or to the smart location when none is given, and
 * waits for the connection. Handle checks that the app service reports NotConnected, opens a
 * managed connection state subscription, resolves the argument to a Location, sends Connect and
 * waits up to 30 seconds for a Connected update. It then confirms the state and prints the current
 * location name. Every failure, thrown or returned, yields exit code 1, and the finally block
 * detaches and disposes the subscription whenever one was created.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Common.Shared.Threading;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers
{
    public class ConnectHandler : IConnectHandler
    {
        private readonly IAppServiceClientFactory _appServiceClientFactory;
        private readonly IManagedSubscriptionFactory _managedSubscriptionFactory;
        private readonly ILogger<ConnectHandler> _logger;
        /// <summary>
        /// Wait limit for the Connected update: 30 * 1000 ms is 30 seconds.
        /// </summary>
        private const int TimeoutMs = 30 * 1000;

        public ConnectHandler(
            IAppServiceClientFactory appServiceClientFactory,
            IManagedSubscriptionFactory managedSubscriptionFactory,
            ILogger<ConnectHandler> logger)
        {
            // Each dependency is required; a null one throws ArgumentNullException at
            // construction.
            _appServiceClientFactory =
                appServiceClientFactory ?? throw new ArgumentNullException(nameof(appServiceClientFactory));
            _managedSubscriptionFactory =
                managedSubscriptionFactory ?? throw new ArgumentNullException(nameof(managedSubscriptionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<int> Handle(string location)
        {
            _logger.LogInformation("\nStarting Connect");

            IManagedSubscription<ConnectionStateReply> subscription = null;
            var completionSource = new TaskCompletionSource<object>();
            Location connectToLocation = null;
            // Completes the wait on the first Connected update; later Connected updates are
            // ignored.
            Action<ConnectionStateReply> onNewReply = reply =>
            {
                if (reply?.State?.Status == ConnectionState.Types.Status.Connected)
                {
                    completionSource.TrySetResult(null);
                }
            };

            try
            {
                _logger.LogDebug("Creating App Service client");
                var client = _appServiceClientFactory.GetClient();

                _logger.LogDebug("Getting current connection state from App Service");
                var currentStateReply = await client.GetConnectionStateAsync(new ConnectionStateRequest());
                // A null reply or state also fails this check, so anything other than an explicit
                // NotConnected is reported as already connected; the subscription is still null
                // here, so finally has nothing to release.
                if (currentStateReply?.State?.Status != ConnectionState.Types.Status.NotConnected)
                {
                    _logger.LogError("Not in NotConnected state");
                    Console.WriteLine("Already connected, please disconnect first");
                    return 1;
                }

                _logger.LogDebug("Subscribing to connection state updates");
                // The stream is subscribed and started before Connect is sent, so a Connected
                // update pushed right after the request is not missed.
                subscription = _managedSubscriptionFactory.Create(
                    "AppService->ConnectionState",
                    () => client.GetConnectionStateStream(new ConnectionStateRequest()));
                subscription.NewReply += onNewReply;

                subscription.Start();

                // Null, empty or whitespace-only arguments, and "smart" in any letter case with
                // surrounding spaces, select the smart location.
                if (location == null || location.Trim() == "" || location.ToLower().Trim() == "smart")
                {
                    _logger.LogDebug("Finding smart location");
                    var smartLocationReply = client.GetSmartLocation(new GetSmartLocationRequest());
                    connectToLocation = smartLocationReply?.Location;
                    _logger.LogDebug("Smart location: " + connectToLocation.Name);
                }
                else
                {
                    _logger.LogDebug("Getting location id for argument");
                    var vpnRootReply = client.GetVpnRoot(new VpnRootRequest());
                    var matched = false;
                    // An argument that parses as an unsigned 64-bit number is matched only against
                    // ids, so a location whose name is all digits cannot be chosen by name; names
                    // are compared exactly, case-sensitive and untrimmed.
                    var argIsId = ulong.TryParse(location, out var locationId);
                    var argIsName = !argIsId;
                    foreach (var continent in vpnRootReply.VpnRoot.Continents)
                    {
                        foreach (var country in continent.Countries)
                        {
                            foreach (var loc in country.Locations)
                            {
                                if (argIsId && locationId == loc.Id)
                                {
                                    matched = true;
                                    // Only the id goes into the request; the name is fetched again
                                    // after connecting.
                                    connectToLocation = new Location { Id = loc.Id };
                                    break;
                                }
                                else if (argIsName && location == loc.Name)
                                {
                                    matched = true;
                                    connectToLocation = new Location { Id = loc.Id };
                                    break;
                                }
                            }
                            // The matched flag carries the inner break out through the country and
                            // continent loops, so the first match in walk order wins.
                            if (matched) break;
                        }
                        if (matched) break;
                    }
                    if (!matched)
                    {
                        _logger.LogError("Invalid location name or id: " + location);
                        Console.WriteLine("Invalid location name or id, please use the \"list\" command to view the available locations");
                        return 1;
                    }
                }

                // This exception lands in the catch below, which prints the generic failure
                // message.
                if (connectToLocation == null)
                    throw new Exception("connectToLocation is null, should not happen!");

                _logger.LogDebug("Calling Connect RPC method");
                client.Connect(new ConnectRequest { Place = new Place { Location = connectToLocation } });

                _logger.LogDebug("Waiting for state change");
                // On timeout Disconnect is sent before throwing; the exception then reaches the
                // catch and yields exit code 1.
                if (await completionSource.Task.HasTimedOut(TimeoutMs))
                {
                    _logger.LogDebug("Connection timeout, calling disconnect to ensure clean state");
                    client.Disconnect(new DisconnectRequest());
                    throw new Exception("Connection timed out");
                }

                _logger.LogDebug("Getting current connection state from App Service");
                // The state is read again after the update, and anything but Connected is treated
                // as a failure.
                currentStateReply = await client.GetConnectionStateAsync(new ConnectionStateRequest());
                if (currentStateReply?.State?.Status != ConnectionState.Types.Status.Connected)
                    throw new Exception("Not in Connected state after ConnectRequest completed");

                var getCurrentLocationReply = await client.GetCurrentLocationAsync(new GetCurrentLocationRequest());
                // A missing place or location leaves placeName null, which prints as "Connected to
                // " with nothing after it.
                var placeName = getCurrentLocationReply?.Place?.Location?.Name;

                _logger.LogInformation("Connected");
                Console.WriteLine("Connected to " + placeName);
                return 0;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                _logger.LogError(ex.StackTrace);
                Console.WriteLine("Unable to connect, please try again");
                return 1;
            }
            finally
            {
                // Runs after every return in the try, including the early ones; the handler is
                // removed before Dispose.
                if (subscription != null)
                {
                    subscription.NewReply -= onNewReply;
                    subscription.Dispose();
                }
            }
        }
    }
}
