/*
 * Tracks internet reachability reported by the system service and lets callers block until a
 * connection is available. Each system-service event converts the state to the app's enum and
 * stores it. It then sets or resets a manual-reset event to match and re-raises the change for
 * app-side subscribers. WaitForInternetConnection returns at once when the stored state counts as
 * connected. Otherwise it waits on that event until a connected state arrives or the token is
 * cancelled.
 */
using System;
using System.Threading;
using BrabeZa.AppService.Grpc;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services;

public class InternetReachabilityService : IInternetReachabilityService
{
    private readonly ILogger<InternetReachabilityService> _logger;
    private readonly IVpnDiagnosticsService _vpnDiagnosticsService;
    /// <summary>
    /// Starts unset, so waiting blocks until the first event that reports a connected state.
    /// </summary>
    private readonly ManualResetEventSlim _waiter = new ManualResetEventSlim(false);

    public event Action<AppService.Grpc.GetInternetReachabilityReply> InternetReachabilityChanged;
    public AppInternetConnectivityState InternetConnectivityState { get; private set; }

    public InternetReachabilityService(ISystemServiceEventSink systemServiceEventSink,
                                       ILogger<InternetReachabilityService> logger,
                                       IVpnDiagnosticsService vpnDiagnosticsService)
    {
        _logger = logger;
        _vpnDiagnosticsService = vpnDiagnosticsService;

        systemServiceEventSink.InternetReachabilityChanged += SystemServiceEventSink_InternetReachabilityChanged;
    }

    public void WaitForInternetConnection(CancellationToken cancellationToken)
    {
        if (HasInternet(InternetConnectivityState))
        {
            return;
        }

        _vpnDiagnosticsService.Send("Waiting for available network connection");

        try
        {
            // Cancellation is logged and swallowed, so the method returns normally either way.
            // Callers that need to know whether it was cancelled must check the token themselves.
            _waiter.Wait(cancellationToken);
        }
        catch (OperationCanceledException)
        {
            _logger.LogInformation("Stop waiting for internet connection as attempts ahs been cancelled.");
        }
    }

    private void SystemServiceEventSink_InternetReachabilityChanged(SystemService.Grpc.GetInternetReachabilityReply obj)
    {
        var appStateEnum = Converters.ToAppGrpcObject(obj.State);
        InternetConnectivityState = appStateEnum;

        if (HasInternet(appStateEnum))
        {
            _waiter.Set();
        }
        else
        {
            _waiter.Reset();
        }

        var msg = new AppService.Grpc.GetInternetReachabilityReply
                  {
                      ErrorMessage = obj.ErrorMessage,
                      State = appStateEnum
                  };

        InternetReachabilityChanged?.Invoke(msg);
    }

    private bool HasInternet(AppInternetConnectivityState state)
    {
        switch (state)
        {
            case AppInternetConnectivityState.Unknown:
            case AppInternetConnectivityState.AppLocalNetworkUnreachable:
            case AppInternetConnectivityState.AppInternetUnreachable:
                return false;
            // A reachable local network counts as connected here, even without confirmed internet
            // access.
            case AppInternetConnectivityState.AppLocalNetworkReachable:
            case AppInternetConnectivityState.AppInternetReachable:
                return true;
            default:
                // Any other value is treated as not connected.
                return false;
        }
    }
}
