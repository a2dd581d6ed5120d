/*
 * Declares the asynchronous dedicated-IP operations: refreshing the subscription, reading status,
 * listing recommended and all locations for a subscription id, setting up a location with an
 * access code, listing locations and unlocking. Every member returns a Task, so each one is
 * awaited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;
using Google.Protobuf.WellKnownTypes;
using GetSupportedDipLocationsReply = BrabeZa.AppService.Grpc.GetSupportedDipLocationsReply;
using GetSupportedDipLocationsRequest = BrabeZa.AppService.Grpc.GetSupportedDipLocationsRequest;
using Location = BrabeZa.Client.Engine.Services.Location;
using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;
using LocationType = BrabeZa.Client.Engine.Services.LocationType;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    /// <summary>
    /// The members of DedicatedIpService, as its callers use them.
    /// </summary>
    public interface IDedicatedIpService
    {
        /// <summary>
        /// The tuple carries two separate flags, so a caller can tell a found subscription apart
        /// from a timeout.
        /// </summary>
        Task<(bool IsDipFound, bool IsTimeout)> RefreshSubscription();
        Task<DedicatedIpInfo> GetStatusAsync();
        /// <summary>
        /// Each list call pairs its data with IsSuccessful; check that flag before using the array.
        /// </summary>
        Task<(bool IsSuccessful, Location[] Locations)> GetRecommendedLocationsAsync(
            string dipSubscriptionId);
        Task<(bool IsSuccessful, Country[] Countries)> GetAllLocationsAsync(string dipSubscriptionId);
        /// <summary>
        /// The only member that takes a CancellationToken, so a caller can abandon a set-up that is
        /// in progress.
        /// </summary>
        Task<SetUpDipLocationReply> SetUpLocation(
            string dipSubscriptionId,Location location,string accessCode,CancellationToken cancellationToken);
        Task<IEnumerable<DipLocation>> GetLocationsAsync();
        Task<UnlockDipReply> Unlock(string dipSubscriptionId,string accessCode);
    }
}
