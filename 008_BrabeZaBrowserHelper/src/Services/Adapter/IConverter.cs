/*
 * Maps gRPC types such as VpnRoot, Place and Parameter into the adapter's models.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Handlers.Events;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using gRPC = BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter
{
    /// <summary>
    /// Turns the app service's replies into what the extension is sent.
    /// </summary>
    public interface IConverter
    {
        /// <summary>
        /// Takes the previous StateData as well as the new one, and oldData may be null, so the
        /// status can depend on the change and not only on the new state.
        /// </summary>
        ServiceStatus GetStatus(StateData? oldData, StateData newData);

        /// <summary>
        /// Takes the location tree, the recents, the smart location, the protocol and the
        /// DipLocation list together, so that one LocationData holds all of them.
        /// </summary>
        LocationData GetLocations(VpnRoot vpnRoot, IReadOnlyCollection<Place> recents, gRPC.Location smartLocation,
            VpnProtocol protocol, IReadOnlyCollection<DipLocation> dipGrpcLocations);

        CurrentLocation GetCurrentLocation(VpnRoot root, Place place, gRPC.Location smartLocation);

        /// <summary>
        /// The subscription may be null, and the activation state decides whether its data counts,
        /// as CanHaveSubscription shows.
        /// </summary>
        Subscriptions.Subscription GetSubscription(gRPC.Subscription? subscription,
            ActivationStateReply.Types.ActivationState activationState);

        Preferences GetPreferences(Preferences currentPreferences, IEnumerable<Parameter> newParameters);

        NetworkChangeEvent GetNetworkChangeEvent(AppInternetConnectivityState argState);
    }
}
