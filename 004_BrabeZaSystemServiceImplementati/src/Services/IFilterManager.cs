/*
 * Contract for the packet-filter operations. Each call returns an ApiResult that pairs a native
 * result with the error code read after it. The result is an int for adding filters, a bool for
 * removals, and a string for the interfering-filter log text.
 */
using System.Net;
using System.Net.Sockets;

namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IFilterManager
    {
        ApiResult<int> BlockAll();
        ApiResult<int> BlockDns();
        ApiResult<int> AllowTunnel(string adapterID);
        ApiResult<int> AllowLoopback();
        ApiResult<int> AllowOutboundDhcp();
        ApiResult<string> GetInterferingFilterLogs();
        ApiResult<int> AllowDnsServer(string ip);
        ApiResult<int> AllowDnsOnInterface(string adapterId);
        ApiResult<int> AllowDNS();
        ApiResult<int> AllowSpecificIP(string ip);
        ApiResult<int> AllowSpecificProtocol(ProtocolType protocol, IPEndPoint src, IPEndPoint dst);
        ApiResult<int> AllowSpecificSource(IPEndPoint endpoint);
        ApiResult<int> AllowSubnet(string ip, string subnet);
        ApiResult<bool> RemoveFilter(int filterHandle);
        ApiResult<bool> RemoveAllFilters();
    }
}
