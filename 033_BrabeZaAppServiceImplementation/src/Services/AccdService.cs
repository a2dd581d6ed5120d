/*
 * Starts and cancels an ACCD test on the Windows client's Soldavel manager for a given VPN
 * endpoint, but only while the EnableSoldavel parameter is set. The parameter is read again on
 * every call, so switching it off stops new starts and cancels without restarting anything.
 * Neither method lets an exception escape, and any failure goes to the log.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Services
{
    public class AccdService : IAccdService
    {
        #region Fields
        private readonly ILogger<AccdService> _logger;
        private readonly IWindowsClientAdapter _client;
        private readonly IParameterService _parameterService;
        #endregion

        #region
        public AccdService(ILogger<AccdService> logger, IWindowsClientAdapter client, IParameterService parameterService)
        {
            // logger and client throw ArgumentNullException when null, while parameterService is
            // stored as given and first used inside the try blocks of RunTestAsync and CancelTest.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _parameterService = parameterService;
        }
        #endregion

        #region IAccdService Implementation

        /// <summary>
        /// Runs the test only when EnableSoldavel is on. Any failure, including a missing parameter or
        /// a null Task from an uninitialised manager, is logged and not rethrown.
        /// </summary>
        public async Task RunTestAsync(IVpnEndpoint endpoint)
        {
            try
            {
                if (_parameterService.GetParameter(ParameterName.EnableSoldavel).EnableSoldavel)
                {
                    // The await keeps any fault of the returned Task inside the try, so it reaches
                    // the catch below and is logged there.
                    var res = await _client.SoldavelManager
                        .StartAccdTestAsync(endpoint);

                    _logger.LogInformation($"ACCD test finished with result: {res}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error running ACCD test");
            }
        }

        public void CancelTest(DisconnectReason reason)
        {
            try
            {
                // Uses the same EnableSoldavel gate as RunTestAsync, and errors are only logged.
                if (_parameterService.GetParameter(ParameterName.EnableSoldavel).EnableSoldavel)
                {
                    _client.SoldavelManager.CancelAccdTest(reason);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error cancelling ACCD test");
            }
        }
        #endregion
    }
}
