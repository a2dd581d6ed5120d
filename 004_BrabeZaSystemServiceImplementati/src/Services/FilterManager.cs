/*
 * Wraps native packet-filter calls and turns each one into an ApiResult that pairs the native
 * return value with the error code read right after it. Every public method takes the same
 * instance lock, makes one native call, reads GetLastFilterApiError, logs both values and returns
 * them. The lock keeps each call together with its error read, so no other call on this instance
 * can run between them. Calls that add a filter yield an int, removals yield a bool, and the
 * interfering-filter query yields text. Arguments are converted here before the native call, for
 * example by splitting endpoints or packing addresses.
 */
using System.Net.Sockets;

using Microsoft.Extensions.Logging;
using System.Net;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class FilterManager : IFilterManager
    {
        public FilterManager(
            ILogger<FilterManager> logger)
        {
            _logger = logger;
        }

        private readonly ILogger<FilterManager> _logger;

        /// <summary>
        /// Shared by every method, so native filter calls from concurrent callers run one at a
        /// time.
        /// </summary>
        private object _sync = new object();

        public ApiResult<int> BlockAll()
        {
            lock (_sync)
            {
                var result = NativeMethods.AddBlockAllFilter();
                var error = NativeMethods.GetLastFilterApiError();
                // Every method logs the raw result and error together, which gives each native
                // call one log line that carries both values.
                _logger.LogInformation($"FilterManager::BlockAll, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> BlockDns()
        {
            lock (_sync)
            {
                var result = NativeMethods.AddBlockAllDnsFilter();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::BlockDns, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowTunnel(string adapterID)
        {
            lock (_sync)
            {
                var result = NativeMethods.AddAllowTunnelFilter(adapterID);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowTunnel, adapterID : {adapterID}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowLoopback()
        {
            lock (_sync)
            {
                var result = NativeMethods.AddAllowLoopbackFilter();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowLoopback, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowOutboundDhcp()
        {
            lock (_sync)
            {
                var result = NativeMethods.AddAllowOutboundDhcpFilter();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowOutboundDhcp, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<string> GetInterferingFilterLogs()
        {
            lock (_sync)
            {
                // Returns text instead of a filter result. The log line records only the error
                // code, not the returned text.
                var result = NativeMethods.GetInterferingFilterLogs();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::GetInterferingFilterLogs, error : {error}");
                return new ApiResult<string>(result, error);
            }
        }

        public ApiResult<int> AllowDnsServer(string ip)
        {
            lock (_sync)
            {
                if (string.IsNullOrEmpty(ip))
                {
                    // Null or empty input returns -1 for both the result and the error, without
                    // calling native code or logging. A caller therefore sees -1 instead of a
                    // native error code.
                    return new ApiResult<int>(-1, -1);
                }

                var result = NativeMethods.AddAllowDnsServerFilter(ip);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowDnsServer, ip : {ip}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowDnsOnInterface(string adapterId)
        {
            lock (_sync)
            {
                var result = NativeMethods.AddAllowDnsForInterfaceFilter(adapterId);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowDnsOnInterface, adapterId : {adapterId}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowDNS()
        {
            lock (_sync)
            {
                var result = NativeMethods.AddAllowDnsFilter();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowDns, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowSpecificIP(string ip)
        {
            lock (_sync)
            {
                // Passes 0 for both trailing arguments, so the address is the only value supplied
                // to the native filter.
                var result = NativeMethods.AddAllowSpecificFilter(ip, 0, 0);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowSpecificIp, ip : {ip}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowSpecificProtocol(ProtocolType protocol, IPEndPoint src, IPEndPoint dst)
        {
            lock (_sync)
            {
                // The ProtocolType enum is cast to its number, so Tcp becomes 6 and Udp becomes
                // 17. Each endpoint is split into address text and port. src and dst must not be
                // null, or the dereference throws inside the lock.
                var result = NativeMethods.AddAllowSpecificProtocolFilter((int)protocol, src.Address.ToString(), src.Port, dst.Address.ToString(), dst.Port);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowSpecificProtocol, protocol : {protocol}, src : {src}, dst : {dst}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowSpecificSource(IPEndPoint endpoint)
        {
            lock (_sync)
            {
                // Passes, in order, the address text, the numeric AddressFamily (InterNetwork is
                // 2), 0, and the port.
                var result = NativeMethods.AddAllowApiAccessFilter(endpoint.Address.ToString(), (int)endpoint.AddressFamily, 0, endpoint.Port);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::AllowSpecificSource, endpoint : {endpoint}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<int> AllowSubnet(string ip, string subnet)
        {
            lock (_sync)
            {
                // Parse throws FormatException on text that is not an address, before any native
                // call is made. The exception leaves the lock normally.
                var ipAddress = IPAddress.Parse(ip);
                byte[] ipSplit = ipAddress.GetAddressBytes();
                int ipValue = (ipSplit[0] << 24) | (ipSplit[1] << 16) | (ipSplit[2] << 8) | ipSplit[3];

                var subnetAddress = IPAddress.Parse(subnet);
                byte[] subnetSplit = subnetAddress.GetAddressBytes();
                int subnetValue = (subnetSplit[0] << 24) | (subnetSplit[1] << 16) | (subnetSplit[2] << 8) | subnetSplit[3];

                var result = NativeMethods.AddAllowSubnet(ipValue, subnetValue);
                var error = NativeMethods.GetLastFilterApiError();
                // Logs the packed int values exactly as passed to native code. The next line logs
                // the original text together with the result.
                _logger.LogInformation($"FilterManager::AllowSubnet in Network Order, ip : {ipValue}, subnet : {subnetValue}");
                _logger.LogInformation($"FilterManager::AllowSubnet, ip : {ip}, subnet : {subnet}, result : {result}, error : {error}");
                return new ApiResult<int>(result, error);
            }
        }

        public ApiResult<bool> RemoveFilter(int filterHandle)
        {
            lock (_sync)
            {
                // The handle is passed through without checks, and the native bool and error code
                // are returned unchanged.
                var result = NativeMethods.RemoveFilter(filterHandle);
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::RemoveFilter, filterHandle : {filterHandle}, result : {result}, error : {error}");
                return new ApiResult<bool>(result, error);
            }
        }

        public ApiResult<bool> RemoveAllFilters()
        {
            lock (_sync)
            {
                // Logged before the call as well as after, so a native call that never returns
                // still leaves a trace.
                _logger.LogInformation("Attempting to remove all filters");
                var result = NativeMethods.RemoveAllFilters();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"FilterManager::RemoveAllFilters, result : {result}, error : {error}");
                return new ApiResult<bool>(result, error);
            }
        }
    }
}
