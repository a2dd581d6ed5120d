namespace BrabeZa.VpnService.Implementation.OpenVPN;

/// <summary>
/// Keeps only the directives of a server-supplied OpenVPN config that the client allows.
/// </summary>
public interface IOpenVPNConfigSanitizer
{
    string SanitizeConfig(string ovpnConfig, bool useDco = false);
}
