/*
 * Asks asynchronously, with cancellation, whether connecting is permitted, and reports
 * disconnects; it is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IDeviceConnectionLimitHelper : IDisposable
    {
        public Task<bool> PermittedToConnectAsync(CancellationToken token);

        public Task<bool> DisconnectedAsync();
    }
}
