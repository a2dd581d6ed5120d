/*
 * Holds one OpenVPN output line with its timestamp prefix removed.
 */
namespace BrabeZa.VpnService.Implementation.OpenVPN.Data;

public class OpenVPNLogMessage
{
    public string Message { get; set; }
}
