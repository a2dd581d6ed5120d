/*
 * Tests the sign-in work of the Windows client against recording fakes. ActivationService's
 * effects depend on the current state held in TestAppContext. SignInLinkPoller calls
 * SignInWithTokenAsync repeatedly and publishes its failures on an EventAggregator.
 * SetLoggingViewModel lets only one logging change run at a time. The constructor registers a
 * state for every ApplicationStatus, and Status swaps the context's current state to one of them,
 * which is how a test walks the client through screens. Fakes are read back by member name for the
 * arguments of each call, and background work is waited on with bounded SpinUntil or Wait calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Windows.X3.Activation.SignInLink;
using BrabeZa.Client.Windows.X3.Activation.SignInLink.Events;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Common.Shared.BuildConfig;
using Caliburn.Micro;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// Sign-in jobs: what the sign-in transitions call (ActivationService) against the engine's
    /// licensing service, the e-mail link poller, and the logging choice of the activation screens.
    /// </summary>
    public class ActivationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the state machine, settings and call
        /// records start empty every time.
        /// </summary>
        private readonly XvStateMachine _sm = new XvStateMachine();
        private readonly TestAppContext _context = new TestAppContext();
        /// <summary>
        /// The same sync context goes to ActivationService and to the poller; its UtcNow is the
        /// value the trial-start assertion expects.
        /// </summary>
        private readonly ImmediateSyncContext _sync = new ImmediateSyncContext();
        private readonly Fake<ILicensingService> _licensing = Fake<ILicensingService>.New();
        private readonly Fake<IApplicationCoreService> _core = Fake<IApplicationCoreService>.New();
        private readonly Fake<ISettingsService> _settings = Fake<ISettingsService>.New();
        private readonly Fake<IAppWindowManager> _windows = Fake<IAppWindowManager>.New();
        private readonly Fake<ISubscriptionService> _subscription = Fake<ISubscriptionService>.New();
        private readonly ActivationService _activation;

        public ActivationTests()
        {
            // A state is registered for every status so that StateSpace has an entry for any
            // status a test passes to Status.
            foreach (ApplicationStatus status in Enum.GetValues(typeof(ApplicationStatus)))
                _sm.RegisterStatus<Screen>(status);
            _activation = new ActivationService(_core.Object, _context, _licensing.Object, _settings.Object,
                _windows.Object, _subscription.Object, _sync);
        }

        /// <summary>
        /// Assigning CurrentState is the only way these tests move the client, and
        /// ActivationService acts on the sequence of assignments.
        /// </summary>
        private void Status(ApplicationStatus status) => _context.CurrentState = _sm.StateSpace[status];

        [Fact]
        public void SignInWithCodeActivatesAndRecordsTheTrialStartOnceTheMainScreenIsReached()
        {
            // The subscription reports an active free trial; the trial start time is asserted from
            // it later.
            _subscription.Results["get_Subscription"] = _ => new SubscriptionData { Status = SubscriptionStatusType.FREE_TRIAL_ACTIVE };
            Status(ApplicationStatus.Activating);

            _activation.SignInWithCode("ABCD1234");

            // The code typed by the user is passed unchanged as the first argument of
            // ActivateWithCode.
            Assert.Equal("ABCD1234", Assert.Single(_licensing.CallsTo(nameof(ILicensingService.ActivateWithCode)))[0]);
            // The browser promo counter is set to 3 straight away, but the trial start stays unset
            // until the screens below are reached.
            Assert.Equal(3, _settings["TimesToLaunchBeforeBrowserPromo"]);
            Assert.Null(_settings["FreeTrialActivationTime"]);

            Status(ApplicationStatus.Activated);
            // The trial start is recorded only after Activated is followed by NotConnected, and
            // IsFirstTimeInstallation is then cleared.
            Status(ApplicationStatus.NotConnected);

            Assert.Equal(_sync.UtcNow, _settings["FreeTrialActivationTime"]);
            Assert.Equal(false, _settings["IsFirstTimeInstallation"]);
        }

        [Fact]
        public void FailedSignInRecordsNothing()
        {
            Status(ApplicationStatus.Activating);
            _activation.SignInWithCode("WRONG");

            // The failure path goes through ActivationError and NotActivated; reaching
            // NotConnected by this route writes neither setting.
            Status(ApplicationStatus.ActivationError);
            Status(ApplicationStatus.NotActivated);
            Status(ApplicationStatus.NotConnected);

            Assert.Null(_settings["IsFirstTimeInstallation"]);
            Assert.Null(_settings["FreeTrialActivationTime"]);
        }

        [Fact]
        public void SignOutResetsLicensingWhenSignedInClearsTheErrorAfterAFailureAndIsRefusedMidActivation()
        {
            Status(ApplicationStatus.Connected);
            _activation.SignOut();
            Assert.Single(_licensing.CallsTo(nameof(ILicensingService.Reset)));
            // Closing the secondary windows happens asynchronously, so the test polls for up to
            // five seconds for exactly one call.
            Assert.True(SpinWait.SpinUntil(() => _windows.CallsTo(nameof(IAppWindowManager.CloseSecondaryWindows)).Length == 1, TimeSpan.FromSeconds(5)));

            Status(ApplicationStatus.ActivationError);
            _activation.SignOut();
            Assert.Single(_core.CallsTo(nameof(IApplicationCoreService.ClearActivationError)));
            // Signing out from ActivationError clears the error instead; Reset still counts one,
            // from the Connected sign-out above.
            Assert.Single(_licensing.CallsTo(nameof(ILicensingService.Reset)));

            Status(ApplicationStatus.Activating);
            // While activation is running, SignOut is refused with an Exception.
            Assert.Throws<Exception>(() => _activation.SignOut());
        }

        [Fact]
        public void SignOutFromARevokedOrDuplicateLicenseResetsLicensingAndFromAForcedSignoutClearsTheError()
        {
            Status(ApplicationStatus.LicenseRevokedError);
            _activation.SignOut();
            Status(ApplicationStatus.DuplicateLicenseUsedError);
            _activation.SignOut();
            // Revoked and duplicate-license errors each lead to one Reset, so two in all.
            Assert.Equal(2, _licensing.CallsTo(nameof(ILicensingService.Reset)).Length);

            Status(ApplicationStatus.ForcedSignout);
            _activation.SignOut();
            Assert.Single(_core.CallsTo(nameof(IApplicationCoreService.ClearActivationError)));
            // A forced signout clears the activation error and adds no Reset.
            Assert.Equal(2, _licensing.CallsTo(nameof(ILicensingService.Reset)).Length);
        }

        [Fact]
        public void SetLoggingIgnoresEveryFurtherClickWhileAChangeIsRunning()
        {
            var logging = Fake<ILoggingService>.New();
            // The change stays pending until SetResult below, which keeps the first call in
            // progress for the length of the test.
            var change = new TaskCompletionSource<SetLoggingResult>();
            logging.Results[nameof(ILoggingService.SetLogging)] = _ => change.Task;
            var setLogging = new SetLoggingViewModel(logging.Object, _windows.Object, new EventAggregator());

            var first = setLogging.SetLogging(true);
            Assert.True(SpinWait.SpinUntil(() => logging.CallsTo(nameof(ILoggingService.SetLogging)).Length == 1, TimeSpan.FromSeconds(5)));
            // A second click while the change is running returns a task that finishes within five
            // seconds, without waiting for the pending change.
            Assert.True(setLogging.SetLogging(true).Wait(TimeSpan.FromSeconds(5)));
            _ = setLogging.SetLogging(true);

            // Over half a second no further SetLogging reaches the service, so both extra clicks
            // were dropped rather than queued.
            Assert.False(SpinWait.SpinUntil(() => logging.CallsTo(nameof(ILoggingService.SetLogging)).Length > 1, TimeSpan.FromMilliseconds(500)));
            Assert.True(setLogging.IsSetLoggingStateInProgress);
            change.SetResult(SetLoggingResult.Success);
            Assert.True(first.Wait(TimeSpan.FromSeconds(5)));
            // Completing the pending change ends the first call and clears the in-progress flag.
            Assert.False(setLogging.IsSetLoggingStateInProgress);
        }

        /// <summary>
        /// Keeps the last unknown-error event and counts timeout events. Received is set only on an
        /// error, so tests can block until the poller reports one.
        /// </summary>
        public class PollerEvents : IHandle<SignInLinkPollerUnknownError>, IHandle<SignInLinkPollerTimeoutEvent>
        {
            public SignInLinkPollerUnknownError Error;
            public int Timeouts;
            public readonly ManualResetEventSlim Received = new ManualResetEventSlim();

            public Task HandleAsync(SignInLinkPollerUnknownError message, CancellationToken cancellationToken)
            {
                Error = message;
                Received.Set();
                return Task.CompletedTask;
            }

            public Task HandleAsync(SignInLinkPollerTimeoutEvent message, CancellationToken cancellationToken)
            {
                Timeouts++;
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Builds a poller whose SignInWithTokenAsync answers from the given replies in call order
        /// and whose events land in a PollerEvents handler.
        /// </summary>
        private (SignInLinkPoller Poller, Fake<IActivationService> Activation, PollerEvents Events) Poller(params SignInWithWebTokenReply[] replies)
        {
            var activation = Fake<IActivationService>.New();
            var calls = 0;
            activation.Results[nameof(IActivationService.SignInWithTokenAsync)] =
                _ => Task.FromResult(replies[Math.Min(Interlocked.Increment(ref calls), replies.Length) - 1]);
            var events = new EventAggregator();
            var handler = new PollerEvents();
            // Handlers run on the publishing thread, so events are delivered without a UI
            // dispatcher.
            events.SubscribeOnPublishedThread(handler);
            var poller = new SignInLinkPoller(_core.Object, _sync, activation.Object,
                Fake<IBuildConfigurationHelper>.New().Object, events, _licensing.Object);
            return (poller, activation, handler);
        }

        [Fact]
        public void LinkPollerSignsInWithTheTokenUntilTheLinkIsClicked()
        {
            var notYet = new SignInWithWebTokenReply { Error = SignInWithWebTokenError.NotSignedIn };
            // Two NotSignedIn replies are followed by an activation, so polling should end after
            // the third call.
            var (poller, activation, events) = Poller(notYet, notYet, new SignInWithWebTokenReply { HasActivated = true });

            poller.StartPolling(4242);

            Assert.True(SpinWait.SpinUntil(() => activation.CallsTo(nameof(IActivationService.SignInWithTokenAsync)).Length == 3, TimeSpan.FromSeconds(5)));
            // A short pause and a recount show that no fourth call followed the activation; every
            // call carried the token given to StartPolling.
            Thread.Sleep(100);
            Assert.All(activation.CallsTo(nameof(IActivationService.SignInWithTokenAsync)), args => Assert.Equal(4242, args[0]));
            Assert.Equal(3, activation.CallsTo(nameof(IActivationService.SignInWithTokenAsync)).Length);
            Assert.Null(events.Error);
            poller.StopPolling();
        }

        [Fact]
        public void LinkPollerReportsAnExpiredTokenAndStops()
        {
            // A single InvalidToken reply is enough to end polling.
            var (poller, activation, events) = Poller(new SignInWithWebTokenReply { Error = SignInWithWebTokenError.InvalidToken });

            poller.StartPolling(7);

            Assert.True(events.Received.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal(ServiceStateChangeReason.SignInTokenExpired, events.Error.Reason);
            Assert.True(SpinWait.SpinUntil(() => !poller.IsPolling, TimeSpan.FromSeconds(5)));
            Assert.Single(activation.CallsTo(nameof(IActivationService.SignInWithTokenAsync)));
            // An invalid token is reported as SignInTokenExpired through the unknown-error event,
            // with one call and no timeout event.
            Assert.Equal(0, events.Timeouts);
        }
    }
}
