namespace BrabeZa.VpnService.Implementation.Services;

/// <summary>
/// OpenVPN's connector service, as the handler and the controller reach it.
/// </summary>
public interface IOpenVPNService : IVPNConnectorService, IDisposable
{
}
