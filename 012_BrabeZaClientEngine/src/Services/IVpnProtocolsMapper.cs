/*
 * Converts one protocol to a string, and a string to a protocol array.
 */
namespace BrabeZa.Client.Engine.Services
{
    public interface IVpnProtocolsMapper
    {
        string VpnProtocolToString(VpnProtocol protocol);

        VpnProtocol[] StringToVpnProtocols(string protocols);
    }
}
