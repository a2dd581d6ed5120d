/*
 * Declares an asynchronous, cancellable lookup of the VPN endpoints that serve a given place.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public interface IVpnEndpointProvider
    {
        Task<List<IVpnEndpoint>> GetEndpointsAsync(IPlace place, CancellationToken cancellationToken);
    }
}
