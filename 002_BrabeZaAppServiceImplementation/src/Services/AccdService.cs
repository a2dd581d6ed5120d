/*
 * Runs and cancels ACCD tests through the client adapter's SOLDAVEL manager, but only when the
 * backend-parameters entry reports SOLDAVEL as enabled. Both entry points read that flag first and
 * return silently when it is off. Both log any exception instead of rethrowing it, so callers
 * never see a failure from either method.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services;

public class AccdService : IAccdService
{
    private readonly ILogger<AccdService> _logger;
    private readonly IWindowsClientAdapter _client;
    private readonly IParameterService _parameterService;

    public AccdService(ILogger<AccdService> logger, IWindowsClientAdapter client, IParameterService parameterService)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _client = client ?? throw new ArgumentNullException(nameof(client));
        _parameterService = parameterService;
    }

    public async Task RunTestAsync(IVpnEndpoint endpoint)
    {
        try
        {
            // The test runs only when backend parameters have loaded with SOLDAVEL enabled. A null
            // parameter throws, which the catch logs.
            var areParametersLoaded = _parameterService.GetParameter(ParameterName.BackendParametersLoaded).EnableSoldavel;
            if (!areParametersLoaded) return;

            // The test result is only written to the log and the caller gets no value back.
            // Awaiting here keeps any exception from the test inside the try, where it is logged.
            var result = await _client.SoldavelManager.StartAccdTestAsync(endpoint);
            _logger.LogInformation($"ACCD test finished with result: {result}");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error running ACCD test");
        }
    }

    public void CancelTest(global::Xc.Soldavel.DisconnectReason reason)
    {
        try
        {
            // Same gate as RunTestAsync: cancelling does nothing while SOLDAVEL is off, and a
            // missing parameter throws, which the catch below logs.
            var areParametersLoaded = _parameterService.GetParameter(ParameterName.BackendParametersLoaded).EnableSoldavel;
            if (!areParametersLoaded) return;
            
            _client.SoldavelManager.CancelAccdTest(reason);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error cancelling ACCD test");
        }
    }
}
