/*
 * Declares events for internet reachability, network changes and service availability, plus a
 * Start method.
 */
using System;

namespace BrabeZa.SystemService.Grpc
{
    public interface ISystemServiceEventSink
    {
        event Action<GetInternetReachabilityReply> InternetReachabilityChanged;
        event Action<GetNetworkChangeUpdateReply> NetworkChanged;
        event Action<bool> ServiceAvailableChanged;

        void Start();
    }
}
