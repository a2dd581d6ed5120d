/*
 * UpdateCache fills the entries for a location id, and the two getters read back its WireGuard
 * endpoints and its full endpoint order.
 */
using System.Collections.Generic;
using EndpointConfiguration = uniffi.dalnelor_shared_types.EndpointConfiguration;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    public interface IVpnInstanceCache
    {
        void UpdateCache(uint locationId);

        IEnumerable<WireGuardEndpoint> GetInstances(uint locationId);

        IEnumerable<EndpointConfiguration> GetPeckingOrder(uint locationId);
    }
}
