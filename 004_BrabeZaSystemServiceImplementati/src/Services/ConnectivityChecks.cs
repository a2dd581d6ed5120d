/*
 * Runs three separate probes of internet access that a caller can combine. The first is a
 * synchronous native connected-state query. The second is a DNS lookup of a known name that must
 * resolve to exactly one expected address. The third is an HTTP GET whose body must match a fixed
 * byte sequence exactly. The endpoints and the expected DNS answer are read once in the
 * constructor, and a null configuration simply leaves every default in place. One HttpClient is
 * kept for the object's lifetime and shared by every request, and the probes keep no other state
 * between calls.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class ConnectivityChecks : IConnectivityChecks
    {
        private const string DnsDomain = "dns.msftncsi.com";
        private const string DnsResult = "131.107.255.255";
        private const string CheckUrl = "http://www.msftncsi.com/ncsi.txt";

        private readonly ILogger<ConnectivityChecks> _logger;
        private readonly string _dnsDomain;
        private readonly string _dnsResult;
        private readonly string _checkUrl;
        private readonly byte[] _checkResult = Encoding.ASCII.GetBytes("Microsoft NCSI");
        private readonly TimeSpan _defaultCaptivePortalDetectionTimeout = TimeSpan.FromSeconds(10);
        private readonly TimeSpan _defaultDnsLookupTimeout = TimeSpan.FromSeconds(2);
        private readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Windows-only native import. HasInternet uses only its bool return and discards the out
        /// description value.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public ConnectivityChecks(ILogger<ConnectivityChecks> logger, IConfiguration configuration)
        {
            _logger = logger;
            // Settings under "ConnectivityChecks" can point the checks at other endpoints; the constants are the defaults.
            _dnsDomain = configuration?["ConnectivityChecks:DnsDomain"] ?? DnsDomain;
            _dnsResult = configuration?["ConnectivityChecks:DnsResult"] ?? DnsResult;
            _checkUrl = configuration?["ConnectivityChecks:CheckUrl"] ?? CheckUrl;
        }

        public bool HasInternet()
        {
            return InternetGetConnectedState(out _, default);
        }

        public async Task<bool> DnsWorkingAsync()
        {
            try
            {
                var dnsLookupTask = Dns.GetHostAddressesAsync(_dnsDomain);

                // Races the lookup against a 2-second delay. If the delay finishes first, the
                // method reports failure without waiting for the lookup.
                if (await Task.WhenAny(dnsLookupTask, Task.Delay(_defaultDnsLookupTimeout)) == dnsLookupTask)
                {
                    var dnsLookup = await dnsLookupTask;
                    // Passes only when the lookup returns exactly one address whose text equals
                    // the configured result. Two addresses fail even if one of them matches.
                    if (dnsLookup.Length != 1 || dnsLookup[0].ToString() != _dnsResult)
                    {
                        _logger.LogInformation("We've received an unexpected reply from the DNS server");
                        return false;
                    }

                    _logger.LogInformation("DNS checks passed");
                    return true;
                }

                _logger.LogWarning("DNS timed out");
                return false;
            }
            catch (SocketException socketEx)
            {
                _logger.LogWarning(socketEx, "Dns lookup failure");
                return false;
            }
        }

        public async Task<bool?> HttpRequestWorkingAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The request is cancelled through the caller's token. A non-200 status fails at
                // once, without reading the body.
                var result = await _httpClient.GetAsync(_checkUrl, cancellationToken);
                if (result.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation("HTTP Response not 200");
                    return false;
                }

                var content = await result.Content.ReadAsStreamAsync();
                var buffer = new byte[_checkResult.Length];
                var read = await content.ReadAsync(buffer, 0, buffer.Length, cancellationToken);

                // All three conditions must hold: the body length equals the expected length, a
                // single read filled the buffer, and the bytes match. A longer body that starts
                // with the right bytes still fails the length test.
                var responseCorrect =
                    content.Length == _checkResult.Length &&
                    read == _checkResult.Length &&
                    _checkResult.SequenceEqual(buffer);

                return responseCorrect;
            }
            catch (HttpRequestException)
            {
                // Null rather than false marks a request that failed outright, so a caller can
                // tell an unreachable endpoint from a wrong answer. Only HttpRequestException is
                // mapped this way.
                return null;
            }
        }
    }
}
