/*
 * Polls the activation service in the background until a sign-in token is accepted, rejected, or a
 * timeout passes. StartPolling cancels any earlier poll, arms a one-shot timeout timer through
 * Setup, then runs a loop that calls SignInWithTokenAsync every five seconds. A NotSignedIn answer
 * keeps the loop going; any other error is mapped to a ServiceStateChangeReason and published as
 * SignInLinkPollerUnknownError. If the timer fires first it stops polling and publishes
 * SignInLinkPollerTimeoutEvent with the same token hash. StopPolling disposes the timer and
 * cancels the loop, and is called by callers, the error path and the timer alike.
 */
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.X3.Activation.SignInLink.Events;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink;

public class SignInLinkPoller : ISignInLinkPoller
{
    private static readonly ILog Log = LogManager.GetLogger<SignInLinkPoller>();

    private const int PollingIntervalSeconds = 5;
    private const int PollingTimeoutSeconds = 240;
    private const int PollingTimeoutSecondsQa = 15;

    private readonly IApplicationCoreService _applicationCoreService;
    private readonly ISyncContext _syncContext;
    private readonly IBuildConfigurationHelper _buildConfigurationHelper;
    private readonly IActivationService _activationService;
    private readonly IEventAggregator _eventAggregator;
    private readonly ILicensingService _licensingService;

    private IDisposable _timeoutTimer;
    private CancellationTokenSource _cancellationToken;
    public bool IsPolling { get; private set; }

    /// <summary>
    /// Live and Staging builds give up after 15 seconds and every other build after 240; at the
    /// 5-second interval, 240 seconds allows roughly 48 attempts.
    /// </summary>
    public int TimeoutSeconds => _buildConfigurationHelper.BuildConfig.IsOneOf(BuildConfiguration.Live, BuildConfiguration.Staging)
        ? PollingTimeoutSecondsQa
        : PollingTimeoutSeconds;

    public SignInLinkPoller(
        IApplicationCoreService applicationCoreService,
        ISyncContext syncContext,
        IActivationService activationService,
        IBuildConfigurationHelper buildConfigurationHelper,
        IEventAggregator eventAggregator,
        ILicensingService licensingService)
    {
        _activationService = activationService ?? throw new ArgumentNullException(nameof(activationService));
        _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
        _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));
        _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        _licensingService = licensingService;
        _applicationCoreService = applicationCoreService ?? throw new ArgumentNullException(nameof(applicationCoreService));
    }

    public void StartPolling(int tokenHash)
    {
        // Cancels any earlier loop and disposes its timer, so the old loop exits at its next check
        // and its timeout cannot fire.
        StopPolling();

        // The loop checks this local source, not the field, so a later StartPolling that replaces
        // _cancellationToken cannot keep this loop alive.
        var currentToken = _cancellationToken = new CancellationTokenSource();

        IsPolling = true;
        Setup(tokenHash);

        Task.Run(async () =>
        {
            do
            {
                try
                {
                    //attempt activation
                    Log.Debug("Attempting activation with email tokenHash...");
                    var response = await _activationService.SignInWithTokenAsync(tokenHash);

                    if (response.HasActivated)
                    {
                        Log.Info($"Sign in with web token successful, stopping poll");
                        break;
                    }

                    // NotSignedIn is the only error that keeps polling; it falls through to the
                    // delay.
                    if (response?.Error != SignInWithWebTokenError.NotSignedIn)
                    {
                        Log.InfoFormat($"Failure activating with token: {response?.Error}");

                        // InvalidToken becomes SignInTokenExpired, AppNotReady becomes
                        // AccountManagerInitializing, and every other error becomes Unknown.
                        var err = response?.Error switch
                        {
                            SignInWithWebTokenError.AppNotReady => ServiceStateChangeReason.AccountManagerInitializing,
                            SignInWithWebTokenError.InvalidToken => ServiceStateChangeReason.SignInTokenExpired,
                            _ => ServiceStateChangeReason.Unknown
                        };

                        _eventAggregator.PublishOnUIThread(new SignInLinkPollerUnknownError(err));
                        StopPolling();
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and polling continues after the usual delay until
                    // cancellation or timeout.
                    Log.Warn("Error polling for web sign in", ex);
                }

                // Cancellation is checked only after this delay, so an attempt already in flight
                // and its delay finish before the loop exits.
                await _syncContext.Delay(TimeSpan.FromSeconds(PollingIntervalSeconds));
            }
            while (!currentToken.IsCancellationRequested);
        }, currentToken.Token);
    }

    public void StopPolling()
    {
        // Disposing the subscription keeps a pending timeout from firing; the null checks cover a
        // call made before any poll started.
        _timeoutTimer?.Dispose();
        _cancellationToken?.Cancel();
        IsPolling = false;
    }

    protected void Setup(int tokenHash)
    {
        // Fires once after TimeoutSeconds on the timer scheduler, is handed to the default
        // scheduler, then stops polling and publishes the timeout with the original token hash so
        // a handler can restart with it.
        _timeoutTimer = Observable
            .Timer(TimeSpan.FromSeconds(TimeoutSeconds), _syncContext.TimerScheduler)
            .FirstAsync()
            .ObserveOn(_syncContext.DefaultScheduler)
            .Subscribe(x =>
            {
                Log.Warn($"Timeout waiting for sign in to be clicked from email after {TimeoutSeconds} seconds");
                StopPolling();
                _eventAggregator.PublishOnUIThread(new SignInLinkPollerTimeoutEvent { TokenHash = tokenHash });
            });
    }
}
