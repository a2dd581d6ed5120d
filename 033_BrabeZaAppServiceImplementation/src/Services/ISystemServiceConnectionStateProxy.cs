/*
 * Passes a connection state, the connected endpoint and the Vpn-namespace ManagerState together in
 * one asynchronous call.
 */
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Vpn;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface ISystemServiceConnectionStateProxy
    {
        Task ConnectionStateChanged(ConnectionState connectionState, Xc.IVpnEndpoint connectedEndpoint, ManagerState managerState);
    }
}
