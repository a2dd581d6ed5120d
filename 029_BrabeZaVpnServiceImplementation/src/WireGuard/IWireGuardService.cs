using BrabeZa.VpnService.Implementation.Services;

namespace BrabeZa.VpnService.Implementation.WireGuard;

/// <summary>
/// WireGuard's connector service, as the handler and the controller reach it.
/// </summary>
public interface IWireGuardService : IVPNConnectorService
{
}
