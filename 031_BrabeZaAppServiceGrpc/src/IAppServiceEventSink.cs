/*
 * Declares a disposable source of app-service notifications, with one event for each kind of
 * pushed update: VPN root and connection state, diagnostics, activation, subscription, pings,
 * current, recent, smart and favorite locations, versions, reachability, messages, service status,
 * parameters, features, updates, native and Braze notifications, and dedicated IPs. Most events
 * pass the generated reply message as received. ServiceAvailableChanged and
 * DedicatedIpStatusChanged pass only a bool. Start is its only method.
 */
using System;

namespace BrabeZa.AppService.Grpc
{
    public interface IAppServiceEventSink : IDisposable
    {
        event Action<VpnRootReply> VpnRootChanged;
        event Action<ConnectionStateReply> VpnConnectionStateChanged;
        event Action<DiagnosticsReply> NewDiagnosticsMessage;
        event Action<ActivationStateReply> ActivationStateChanged;
        event Action<GetSubscriptionReply> SubscriptionChanged;
        event Action<bool> ServiceAvailableChanged;
        event Action<AppPingReply> PingReceived;
        event Action<GetCurrentLocationReply> CurrentLocationChanged;
        event Action<GetRecentLocationsReply> RecentLocationsChanged;
        event Action<GetSmartLocationReply> SmartLocationChanged;
        event Action<GetFavoriteLocationsReply> FavoriteLocationsChanged;
        event Action<GetLatestVersionReply> LatestVersionChanged;
        event Action<GetInternetReachabilityReply> InternetReachabilityChanged;
        event Action<GetInAppMessagesReply> InAppMessagesChanged;
        event Action<GetServicesStatusReply> ServicesStatusChanged;
        event Action<GetParametersReply> ParametersChanged;
        event Action<GetAllFeaturesReply> FeaturesChanged;
        event Action<UpdatesAvailableReply> UpdatesAvailableChanged;
        event Action<GetNativeNotificationsReply> NativeNotificationsChanged;
        event Action<GetBrazeInAppMessageReply> BrazeInAppMessageChanged;
        event Action<bool> DedicatedIpStatusChanged;

        /// <summary>
        /// Opens the service's streams; false when there is no client yet, or when already started or disposed.
        /// </summary>
        bool Start();
    }
}
