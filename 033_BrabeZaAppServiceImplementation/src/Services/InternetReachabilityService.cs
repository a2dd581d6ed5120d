/*
 * Tracks internet connectivity reported by the system service and lets callers block until a
 * connection exists. Each reachability event from the sink stores the converted state and sets or
 * resets a ManualResetEventSlim. It then re-raises the reply as the app-side gRPC type.
 * WaitForInternetConnection returns at once if the stored state counts as connected. Otherwise it
 * waits on that event until it is set or the token is cancelled. Dispose releases the event, and
 * the handler catches ObjectDisposedException from it.
 */
using System;
using System.Threading;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using InternetConnectivityState = BrabeZa.AppService.Grpc.AppInternetConnectivityState;
using GetInternetReachabilityReply = BrabeZa.AppService.Grpc.GetInternetReachabilityReply;
namespace BrabeZa.AppService.Implementation.Services
{
    public class InternetReachabilityService : IInternetReachabilityService, IDisposable
    {
        private readonly ILogger<InternetReachabilityService> _logger;
        private readonly IVpnDiagnosticsService _vpnDiagnosticsService;
        /// <summary>
        /// Set while the last reported state counts as connected and reset otherwise, so blocked
        /// callers of WaitForInternetConnection wake when connectivity returns.
        /// </summary>
        private readonly ManualResetEventSlim _waiter;

        public InternetReachabilityService(
            ISystemServiceEventSink systemServiceEventSink,
            ILogger<InternetReachabilityService> logger,
            IVpnDiagnosticsService vpnDiagnosticsService,
            IFactory<ManualResetEventSlim> waiterFactory)
        {
            _logger = logger;
            _vpnDiagnosticsService = vpnDiagnosticsService;
            _waiter = waiterFactory.Create();
            systemServiceEventSink.InternetReachabilityChanged += SystemServiceEventSink_InternetReachabilityChanged;
        }

        private void SystemServiceEventSink_InternetReachabilityChanged(BrabeZa.SystemService.Grpc.GetInternetReachabilityReply obj)
        {
            var connectivityState = Converters.ToAppGrpcObject(obj.State);
            // The state is stored before the waiter is signalled, so a caller woken by Set, or
            // arriving just after, sees the new value in its fast-path check.
            InternetConnectivityState = connectivityState;

            try
            {
                // For example, a TrafficBlocked state counts as connected, so it sets the waiter
                // and releases any blocked callers.
                if (HasInternet(connectivityState))
                {
                    _waiter.Set();
                }
                else
                {
                    _waiter.Reset();
                }
            }
            catch (ObjectDisposedException ex)
            {
                // The handler can still fire after Dispose, because the sink subscription is left
                // in place. Logging here lets the event below still be raised.
                _logger.LogError(ex.Message);
            }

            var reply = new GetInternetReachabilityReply()
            {
                ErrorMessage = obj.ErrorMessage,
                State = connectivityState,
            };

            InternetReachabilityChanged?.Invoke(reply);
        }

        public void WaitForInternetConnection(CancellationToken cancellationToken)
        {
            if (HasInternet(InternetConnectivityState))
            {
                return;
            }

            // The message goes to diagnostics only, not to the UI, and it is sent only when the
            // caller is about to block.
            _vpnDiagnosticsService.Send(
                "Waiting for available network connection",
                sendToUi: false);

            try
            {
                // The method returns normally whether the waiter was set or the token was
                // cancelled. Callers must check the token or the state afterwards to tell which
                // happened.
                _waiter.Wait(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                _logger.LogInformation("Stop waiting for internet connection as attempts ahs been cancelled.");
            }
        }

        /// <summary>
        /// Counts every state that reports a network as connected, including WrongNetworkDetected
        /// and TrafficBlocked. Unknown, Offline and any unlisted value count as no internet.
        /// </summary>
        private bool HasInternet(InternetConnectivityState state)
        {
            switch (state)
            {
                case InternetConnectivityState.Unknown:
                case InternetConnectivityState.Offline:
                    return false;
                case InternetConnectivityState.Online:
                case InternetConnectivityState.WrongNetworkDetected:
                case InternetConnectivityState.TrafficBlocked:
                    return true;
                default:
                    return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the waiter is released here, and there is no finalizer-side work. Calling
        /// WaitForInternetConnection afterwards while offline makes Wait throw
        /// ObjectDisposedException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _waiter.Dispose();
            }
        }

        public InternetConnectivityState InternetConnectivityState { get; private set; }

        public event Action<GetInternetReachabilityReply> InternetReachabilityChanged;
    }
}
