/*
 * Thin adapter that passes auto-update setup and update requests unchanged to an injected update
 * executor, adding no logic of its own.
 */
using KAPE.Updater.Interfaces;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class AutoUpdateService : IAutoUpdateService
    {
        private readonly IUpdateExecutor _updateExecutor;

        public AutoUpdateService(IUpdateExecutor updateExecutor)
        {
            _updateExecutor = updateExecutor;
        }

        public void SetupAutoUpdate()
        {
            _updateExecutor.Start();
        }

        /// <summary>
        /// Both arguments go straight through with no checks here.
        /// </summary>
        public void PerformUpdate(bool foregroundUpdate, string autoUpdateBaseUrl)
        {
            _updateExecutor.PerformUpdate(foregroundUpdate, autoUpdateBaseUrl);
        }
    }
}
