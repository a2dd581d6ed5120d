/*
 * Periodically sends collected SOLDAVEL events while the user is logged in. In internal builds it
 * also logs each SOLDAVEL event the adapter raises. Each Start call cancels the token of any
 * earlier loop before beginning a new one, so an earlier loop stops at its next check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Service;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;

public class SoldavelLoopRunner : ISoldavelLoopRunner
{
    private readonly IWindowsClientAdapter _clientAdapter;
    private readonly ILogger<SoldavelLoopRunner> _logger;
    private readonly IBuildConfigurationHelper _buildConfigurationHelper;
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Default interval between sends, used when Start is given no interval.
    /// </summary>
    private readonly TimeSpan _soldavelLoopDelay = TimeSpan.FromMinutes(15);

    public SoldavelLoopRunner(IWindowsClientAdapter clientManager, ILogger<SoldavelLoopRunner> logger, IBuildConfigurationHelper buildConfigurationHelper)
    {
        _clientAdapter = clientManager;
        _logger = logger;
        _buildConfigurationHelper = buildConfigurationHelper;

        if (_buildConfigurationHelper.BuildConfig.IsInternal())
        {
            _clientAdapter.SoldavelEvent += OnClientAdapterSoldavelEvent;
        }
    }

    public async Task Start(TimeSpan? loopInterval = null)
    {
        _cancellationTokenSource?.Cancel();
        var cts = new CancellationTokenSource();
        var ct = cts.Token;
        _cancellationTokenSource = cts;

        var delay = loopInterval ?? _soldavelLoopDelay;

        // Cancellation is checked only here, so a cancelled loop finishes its current send and
        // delay before it exits.
        while (!ct.IsCancellationRequested)
        {
            try
            {
                if (_clientAdapter.ActivationState() == ActivationState.Logged_In)
                {
                    var reason = await _clientAdapter.SoldavelManager.SendEventsAsync();
                    _logger.LogInformation($"SOLDAVEL data sent: {reason}");
                }
            }
            catch (Exception e)
            {
                // A failed send is logged, and the loop carries on after the normal delay.
                _logger.LogError(e, "Error sending SOLDAVEL data");
            }
            await Task.Delay(delay);
        }
    }

    private void OnClientAdapterSoldavelEvent(string json)
    {
        _logger.LogDebug($"SOLDAVEL event: {json}");
    }
}
