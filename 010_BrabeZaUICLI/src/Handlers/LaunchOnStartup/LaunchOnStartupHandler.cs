/*
 * Handles the launch_on_startup value and turns the outcome into an exit code: 0 when both writes
 * and the read-back succeed, and 1 after any exception. Nothing is rolled back between the steps.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers.LaunchOnStartup
{
    /// <summary>
    /// Sets the UI's autostart entry and the App Service's launch-on-startup preference to the
    /// value, then prints the preference as the service holds it.
    /// </summary>
    public class LaunchOnStartupHandler : ILaunchOnStartupHandler
    {
        private readonly ILaunchOnStartUpSettingService _settingService;
        private readonly ILaunchOnStartupRegistryService _registryService;
        private readonly ILogger<LaunchOnStartupHandler> _logger;

        public LaunchOnStartupHandler(ILaunchOnStartUpSettingService settingService,
            ILaunchOnStartupRegistryService registryService, ILogger<LaunchOnStartupHandler> logger)
        {
            _settingService = settingService ?? throw new ArgumentNullException(nameof(settingService));
            _registryService = registryService ?? throw new ArgumentNullException(nameof(registryService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<int> Handle(bool value)
        {
            _logger.LogInformation("\nStarting LaunchOnStartup");
            try
            {
                // The autostart entry is written before the service call. If the service then
                // fails, the entry already holds the new value and the exit code is still 1.
                _registryService.Set(value);
                await _settingService.Set(value);

                // The printed state comes from reading the value back, not from the value
                // argument: true prints "Enabled" and false prints "Disabled".
                var state = await _settingService.Get() ? "Enabled" : "Disabled";
                _logger.LogInformation($"Launch on startup is {state}");
                Console.WriteLine($"Launch on startup is {state}");
                return 0;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message, and the console gets
                // a generic retry line.
                _logger.LogError(ex.StackTrace);
                Console.WriteLine("Unable to set launch on startup, please try again");
                return 1;
            }
        }
    }
}
