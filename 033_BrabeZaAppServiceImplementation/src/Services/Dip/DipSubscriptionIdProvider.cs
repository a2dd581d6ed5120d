using System;
using System.Linq;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// The subscriptions that hold the dedicated IP entitlement, as last fetched from the subscription service.
    /// </summary>
    internal class DipSubscriptionIdProvider : IDipSubscriptionIdProvider
    {
        private const string _dipEntitlement = "xv.vpn.dip";

        private readonly ILogger<DipSubscriptionIdProvider> _logger;
        private readonly ITokenApiCaller _tokenApiCaller;
        private DipSubscriptionId[] _ids = Array.Empty<DipSubscriptionId>();

        public DipSubscriptionIdProvider(ILogger<DipSubscriptionIdProvider> logger, ITokenApiCaller tokenApiCaller)
        {
            _logger = logger;
            _tokenApiCaller = tokenApiCaller;
        }

        public DipSubscriptionId[] GetDipSubscriptionIds() => _ids;

        /// <summary>
        /// Fetches the ids again; false when the fetch failed (the last known ids stay).
        /// </summary>
        public bool RefreshSubscriptions()
        {
            try
            {
                _ids = _tokenApiCaller.SearchEntitlement(_dipEntitlement).Select(id => new DipSubscriptionId(id)).ToArray();
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to fetch the dedicated IP subscriptions");
                return false;
            }
        }
    }
}
