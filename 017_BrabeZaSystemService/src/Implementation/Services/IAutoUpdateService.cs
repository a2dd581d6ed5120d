/*
 * Declares auto-update setup and one update run from a base URL.
 */
namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IAutoUpdateService
    {
        void SetupAutoUpdate();

        void PerformUpdate(bool foregroundUpdate, string autoUpdateBaseUrl);
    }
}
