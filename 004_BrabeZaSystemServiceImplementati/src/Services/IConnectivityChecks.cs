/*
 * Contract for the three internet probes. The HTTP probe returns null when the request itself
 * failed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IConnectivityChecks
    {
        bool HasInternet();

        Task<bool> DnsWorkingAsync();

        Task<bool?> HttpRequestWorkingAsync(CancellationToken cancellationToken);
    }
}
