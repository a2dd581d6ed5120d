namespace BrabeZa.VpnService.Implementation.OpenVPN;

/// <summary>
/// Material shared by every OpenVPN config. Like the tls-auth, certificate and key constants of
/// OpenVPNConfigManager, the CA is not in the source: this is a placeholder in their style.
/// </summary>
public static class CommonVpnProperties
{
    public const string Ca = "BASE64_CA_PLACEHOLDER";
}
