/*
 * Keeps one long-lived client adapter and swaps the shared library client beneath it when the API
 * environment changes. The constructor fits a first client built from the bound options.
 * SwitchApiHost stops the adapter, fits a new factory-made client and records its options. It
 * restarts the adapter and the refresh loop only if the adapter was running. GetClient returns the
 * same adapter each time, so references callers hold stay valid across switches.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    /// <summary>
    /// Holds the one client adapter and the API environment its client was made for; switching the API host makes
    /// a new client for the new environment and puts it behind the same adapter.
    /// </summary>
    public class XcClientManager : IXcClientManager
    {
        private readonly ILogger<XcClientManager> _logger;
        private readonly IXcClientFactory _clientFactory;
        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly ISharedLibraryRefreshCaller _refreshCaller;
        private readonly object _lock = new object();

        /// <summary>
        /// The first client is built here, but this constructor never calls Run, so the adapter is
        /// not started by construction.
        /// </summary>
        public XcClientManager(ILogger<XcClientManager> logger, IXcClientFactory clientFactory, IWindowsClientAdapter clientAdapter,
            IOptions<ApiEndpointOptions> apiEndpointOptions, ISharedLibraryRefreshCaller refreshCaller)
        {
            _logger = logger;
            _clientFactory = clientFactory;
            _clientAdapter = clientAdapter;
            _refreshCaller = refreshCaller;

            // With no bound value, default options are used, so a first client is still built.
            var options = apiEndpointOptions.Value ?? new ApiEndpointOptions();
            _clientAdapter.Switch(_clientFactory.GetClient(options));
            _clientAdapter.CurrentEnvironmentOptions = options;
        }

        public ApiEndpointOptions CurrentEnvironmentOptions => _clientAdapter.CurrentEnvironmentOptions;

        public IWindowsClientAdapter GetClient() => _clientAdapter;

        public void SwitchApiHost(ApiEndpointOptions apiEndpointOptions)
        {
            // Without the lock, two concurrent switches could interleave stop, swap and restart,
            // leaving the client and the recorded options for different environments.
            lock (_lock)
            {
                _logger.LogInformation($"Switching shared library client to {apiEndpointOptions.Environment} at {apiEndpointOptions.ApiHost}");
                // Read before Stop, so only an adapter that was running is restarted; one already
                // stopping stays stopped with the new client.
                var wasRunning = !_clientAdapter.IsStopping;
                _clientAdapter.Stop();
                _clientAdapter.Switch(_clientFactory.GetClient(apiEndpointOptions));
                _clientAdapter.CurrentEnvironmentOptions = apiEndpointOptions;
                if (wasRunning)
                {
                    _clientAdapter.Run();
                    // The loop's period follows the environment, and a new loop replaces the old one.
                    _refreshCaller.BeginRefreshLoop(_clientAdapter);
                }
            }
        }

        public async Task<SendSetupDevicesEmailReply> SendSetupDevicesEmailAsync()
        {
            var error = await _clientAdapter.SendSetupDevicesEmailAsync();
            // Null or Success gives an empty ErrorMessage; any other reason becomes its ToString
            // text.
            return new SendSetupDevicesEmailReply { ErrorMessage = error == null || error == Xc.Reason.Success ? string.Empty : error.ToString() };
        }

        public void Dispose()
        {
            _clientAdapter.Stop();
        }
    }
}
