/*
 * Drives an XvStateMachine with two minimal screens and records which screen types it activates
 * and which exceptions it reports, checking registered statuses, external status changes,
 * transitions and their conditions. xUnit builds the class anew for each test, so the machine and
 * both lists start empty every time. The constructor wires ActivateScreen and UnhandledException
 * before any test registers a status. A test then registers the statuses it uses, activates one
 * from outside, and drives further changes through the current state's transitions. A status that
 * was never registered is reported through UnhandledException rather than thrown, as the last test
 * shows.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Client.Windows.X3.SM;
using Caliburn.Micro;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// The state machine (X3/SM) that the shell drives from the engine's statuses: each status
    /// activates its registered screen, and the screens' commands run transitions. The shell's own
    /// table (ShellViewModel.Define) reads its titles through WPF resources and can't run here.
    /// </summary>
    public class StateMachineTests
    {
        /// <summary>
        /// A screen only needs IStateDriven's CurrentState, which the tests expect the machine to
        /// set on the screen it activates and on the one it leaves.
        /// </summary>
        public class MainScreen : Screen, IStateDriven
        {
            public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }
        }

        public class SignInScreen : Screen, IStateDriven
        {
            public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }
        }

        private readonly XvStateMachine _sm = new XvStateMachine();
        /// <summary>
        /// Screen types in activation order, appended by the ActivateScreen callback, so repeated
        /// activations of one type appear twice.
        /// </summary>
        private readonly List<Type> _activated = new List<Type>();
        /// <summary>
        /// Exceptions the machine reports instead of throwing; each test checks it is empty or
        /// holds exactly the expected failures.
        /// </summary>
        private readonly List<Exception> _errors = new List<Exception>();
        private readonly MainScreen _main = new MainScreen();
        private readonly SignInScreen _signIn = new SignInScreen();

        public StateMachineTests()
        {
            // As ShellViewModel.SetupStateMachine: the state's screen type is resolved and activated.
            _sm.ActivateScreen = state =>
            {
                // Any state whose screen type isn't MainScreen gets the sign-in screen, so these
                // two instances are the only screens ever returned.
                _activated.Add(state.ScreenType);
                return state.ScreenType == typeof(MainScreen) ? (IScreen)_main : _signIn;
            };
            // The event argument's ExceptionObject is cast to Exception, which the tests then
            // inspect by type and message.
            _sm.UnhandledException += (s, e) => _errors.Add((Exception)e.ExceptionObject);
        }

        [Fact]
        public void EngineStatusActivatesItsScreenWhichLearnsTheState()
        {
            _sm.RegisterStatus<SignInScreen>(ApplicationStatus.NotActivated);
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.NotConnected, "Not connected");

            // Only the activated status's screen is requested; SignInScreen is registered for
            // NotActivated but not activated by this call.
            _sm.ActivateStatusExternally(ApplicationStatus.NotConnected, new StatusParams(ServiceStateChangeReason.Success));

            Assert.Equal(new[] { typeof(MainScreen) }, _activated);
            Assert.Equal(ApplicationStatus.NotConnected, _sm.CurrentState.Status);
            Assert.Same(_sm.CurrentState, _main.CurrentState);
            Assert.Equal(ServiceStateChangeReason.Success, _main.CurrentState.StatusParams.Reason);
            // The title passed at registration becomes the state's Title.
            Assert.Equal("Not connected", _main.CurrentState.Title);

            // The screen left behind also learns the new state, so it stops acting on the old one.
            _sm.ActivateStatusExternally(ApplicationStatus.NotActivated);
            Assert.Equal(ApplicationStatus.NotActivated, _main.CurrentState.Status);
            Assert.Same(_sm.CurrentState, _signIn.CurrentState);
        }

        [Fact]
        public void CommandRunsTheTransitionActionAndSwitchesAtOnce()
        {
            var connected = new ManualResetEventSlim();
            // The first transition has no id, which makes it the state's default; the second is
            // addressed by its id SignOut.
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.NotConnected)
                .AddTransition(label: "CONNECT", nextStatus: ApplicationStatus.Connecting, action: () => connected.Set())
                .AddTransition(id: "SignOut", label: "Sign Out", nextStatus: ApplicationStatus.NotActivated, action: () => { });
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.Connecting);
            _sm.ActivateStatusExternally(ApplicationStatus.NotConnected);

            // What the big button does: the state's default (unnamed) transition.
            _main.CurrentState.GetTransition().Execute();

            Assert.Equal(ApplicationStatus.Connecting, _sm.CurrentState.Status);
            // The status check before this wait already sees Connecting, while the action may
            // complete later, so the test allows up to five seconds for it.
            Assert.True(connected.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal("Sign Out", _sm.StateSpace[ApplicationStatus.NotConnected].GetTransition("SignOut").Title);
            // Transitions belong to the state they were added to, so Connecting has no SignOut
            // even though it shows the same screen type.
            Assert.Null(_sm.CurrentState.GetTransition("SignOut"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void TransitionWhoseConditionIsFalseIsDropped()
        {
            // As Connecting's cancel, offered only while the progress is below 75 percent.
            var canCancel = new BehaviorSubject<bool>(true);
            var cancels = 0;
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.Connecting)
                .AddTransition(label: "Cancel", nextStatus: ApplicationStatus.NotConnected,
                    action: () => Interlocked.Increment(ref cancels), conditionObservable: canCancel);
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.NotConnected);
            _sm.ActivateStatusExternally(ApplicationStatus.Connecting);

            canCancel.OnNext(false);
            // The test expects executing the default transition after the condition turns false to
            // leave both the status and the counter unchanged.
            _sm.CurrentState.GetTransition().Execute();

            Assert.Equal(ApplicationStatus.Connecting, _sm.CurrentState.Status);
            Assert.Equal(0, cancels);
        }

        [Fact]
        public void UnregisteredStatusAndFailingActionAreReportedNotThrown()
        {
            _sm.RegisterStatus<MainScreen>(ApplicationStatus.NotConnected)
                .AddLoopback(id: "Back", title: "Back", perform: () => throw new InvalidOperationException("engine down"));
            _sm.ActivateStatusExternally(ApplicationStatus.NotConnected);

            // Guest was never registered; the test expects a KeyNotFoundException delivered to the
            // handler and the current state kept.
            _sm.ActivateStatusExternally(ApplicationStatus.Guest);
            Assert.IsType<KeyNotFoundException>(Assert.Single(_errors));
            Assert.Equal(ApplicationStatus.NotConnected, _sm.CurrentState.Status);

            // A loopback re-enters its own status; its action's failure goes to the handler.
            _sm.CurrentState.GetTransition("Back").Execute();
            // The loopback's action fails after Execute returns, so the test polls up to five
            // seconds for the second error instead of checking at once.
            SpinWait.SpinUntil(() => _errors.Count == 2, TimeSpan.FromSeconds(5));
            Assert.Equal("engine down", Assert.IsType<InvalidOperationException>(_errors[1]).Message);
            Assert.Equal(ApplicationStatus.NotConnected, _sm.CurrentState.Status);
            // Two MainScreen activations: one from entering NotConnected and one from the loopback
            // re-entering it; the failed Guest switch added none.
            Assert.Equal(new[] { typeof(MainScreen), typeof(MainScreen) }, _activated);
        }
    }
}
