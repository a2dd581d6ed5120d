/*
 * Declares the app's VPN session, its factory and a network-lock session. A session is bound to
 * one place and exposes lock, LAN and DNS flags. It can start, restart for a disconnect reason,
 * change place, request permission, end the current connection, or end itself. The factory's start
 * reason defaults to the user. The network-lock session extends the network lock service with
 * state flags and switches between two lock implementations.
 */
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    /// <summary>
    /// The app's VPN session (not the shared library's Xc.IVpnSession).
    /// </summary>
    public interface IVpnSession
    {
        bool EnforceXvDns { get; }

        bool NetworkLockEnabled { get; }

        bool UnblockLanEnabled { get; }

        IPlace Place { get; }

        Task<VpnConnectionResult> StartAsync(ConnectReason connectReason, CancellationToken cancellationToken = default);

        Task<VpnConnectionResult> RestartAsync(DisconnectReason disconnectReason, string reasonDetails, CancellationToken cancellationToken = default);

        DisconnectReply EndConnection(DisconnectReason disconnectReason = DisconnectReason.UserDisconnect, string reasonDetails = "");

        Task<VpnConnectionResult> ChangeLocationAsync(IPlace place, CancellationToken cancellationToken = default);

        Task<bool> RequestPermissionAsync(CancellationToken cancellationToken = default);

        DisconnectReply End();
    }

    public interface IVpnSessionFactory
    {
        IVpnSession Create(IPlace place, ConnectReason sessionStartReason = ConnectReason.User);
    }

    public interface INetworkLockSession : Services.INetworkLockService
    {
        bool IsEnabled { get; }

        bool EnforceXvDns { get; }

        bool IsUnblockLanEnabled { get; }

        bool SwitchToPkfNetworkLock();

        bool SwitchToHeNetworkLock();
    }
}
