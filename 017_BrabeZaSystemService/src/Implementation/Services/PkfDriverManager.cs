using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Implementation.Services
{
    /// <summary>
    /// Removes the filters the PKF driver holds, through the same native filter API and error reading as
    /// FilterManager.
    /// </summary>
    public class PkfDriverManager : IPkfDriverManager
    {
        private readonly ILogger<PkfDriverManager> _logger;
        private readonly object _sync = new object();

        public PkfDriverManager(ILogger<PkfDriverManager> logger)
        {
            _logger = logger;
        }

        public ApiResult<bool> RemoveAllFilters()
        {
            lock (_sync)
            {
                var result = NativeMethods.PkfRemoveAllFilters();
                var error = NativeMethods.GetLastFilterApiError();
                _logger.LogInformation($"PkfDriverManager::RemoveAllFilters, result : {result}, error : {error}");
                return new ApiResult<bool>(result, error);
            }
        }
    }
}
