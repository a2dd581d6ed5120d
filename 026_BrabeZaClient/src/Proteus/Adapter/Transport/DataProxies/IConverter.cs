/*
 * Maps app-service gRPC messages to engine DTOs for service state, subscription, location lists
 * and network status, and converts preferences to and from gRPC parameter lists in both
 * directions.
 */
using System.Collections.Generic;
using BrabeZa.Client.Engine.Dto;
using AppGrpc = BrabeZa.AppService.Grpc;
using Preferences = BrabeZa.Client.Engine.Preferences;
using Subscription = BrabeZa.Client.Engine.Dto.Subscription;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IConverter
    {
        ServiceStateChangedData GetState(StateData oldData, StateData newData);
        Subscription GetSubscription(AppGrpc.Subscription subscription, AppGrpc.ActivationStateReply.Types.ActivationState activationState);
        GetLocationsReply GetLocations(AppGrpc.VpnRoot vpnRoot, IReadOnlyCollection<AppGrpc.Place> recents, IReadOnlyCollection<AppGrpc.Place> favorites, AppGrpc.Location smartLocation);
        /// <summary>
        /// Through the using alias, Preferences here means BrabeZa.Client.Engine.Preferences, not
        /// the Dto class of the same name. The current preferences are passed in alongside the new
        /// parameters.
        /// </summary>
        Preferences GetPreferences(Preferences currentPreferences, IEnumerable<AppGrpc.Parameter> newParameters);
        IEnumerable<AppGrpc.Parameter> GetParameters(Preferences preferences);
        NetworkStatus GetNetworkStatus(AppGrpc.AppInternetConnectivityState state);
    }
}
