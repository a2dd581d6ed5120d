namespace BrabeZa.VpnService.Implementation.Services;

/// <summary>
/// Lightway's connector service, as the handler and the controller reach it.
/// </summary>
public interface ILightwayService : IVPNConnectorService
{
}
