/*
 * Picks which activation screen is shown, as a Caliburn.Micro conductor over the sign-in,
 * sign-in-link, free-trial, startup-option and logging screens. Two paths drive it. Assigning
 * CurrentState pushes the new state into the child screens and picks a screen from its
 * ApplicationStatus. When a child deactivates, DeactivateItemAsync picks its successor. The OEM
 * flags IsNewTrialFlow and CanActivateFreeTrial and the build configuration change the route. At
 * the end of the chain, ExecuteNextTransition hands control back to the state's own transition.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Managers.Settings;
using System;
using BrabeZa.Client.Windows.X3.Activation.SignIn;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.Activation.FreeTrial;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Windows.X3.Activation.SignInLink;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class ActivationViewModel : Conductor<IScreen>, IActivationViewModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly ISignInViewModel _signIn;
        private readonly IFreeTrialSignUpViewModel _freeTrialSignUp;
        private readonly ILaunchOnStartupViewModel _launchOnStartup;
        private readonly IHelpImproveViewModel _helpImprove;
        private readonly ISetLoggingViewModel _setLogging;
        private readonly IFreeTrialStartupViewModel _freeTrialStartupViewModel;
        private readonly ISignInLinkViewModel _signInLink;

        /// <summary>
        /// Compares by reference against the injected free-trial sign-up screen, so it is true only
        /// while that exact instance is the conductor's active item.
        /// </summary>
        public bool IsActiveScreenFreeTrialSignup => ActiveItem == _freeTrialSignUp;

        public ActivationViewModel(
            ISettingsService settingsService,
            IBuildConfigurationHelper buildConfigurationHelper,
            ISignInViewModel signIn,
            IFreeTrialSignUpViewModel freeTrialSignUp,
            ILaunchOnStartupViewModel launchOnStartup,
            IHelpImproveViewModel helpImprove,
            ISetLoggingViewModel setLogging,
            IFreeTrialStartupViewModel freeTrialStartupViewModel,
            ISignInLinkViewModel signInLink)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));
            _signIn = signIn ?? throw new ArgumentNullException(nameof(signIn));
            _freeTrialSignUp = freeTrialSignUp ?? throw new ArgumentNullException(nameof(freeTrialSignUp));
            _launchOnStartup = launchOnStartup ?? throw new ArgumentNullException(nameof(launchOnStartup));
            _helpImprove = helpImprove ?? throw new ArgumentNullException(nameof(helpImprove));
            _setLogging = setLogging ?? throw new ArgumentNullException(nameof(setLogging));
            _freeTrialStartupViewModel = freeTrialStartupViewModel ?? throw new ArgumentNullException(nameof(freeTrialStartupViewModel));
            _signInLink = signInLink ?? throw new ArgumentNullException(nameof(signInLink));
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // Cleared on every activation of this conductor, so the free-trial startup screen can
            // be offered again for a NotActivated status after the conductor has been away.
            IsFreeTrialStartupScreenClosed = false;
        }

        private IState<ApplicationStatus, StatusParams> _currentState;
        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                // When SetProperty reports no change, routing is skipped, so assigning the same
                // state again does not reshuffle the screens.
                if (!this.SetProperty(ref _currentState, value))
                {
                    return;
                }
                ActivateCurrentState();
            }
        }

        /// <summary>
        /// Set once the free-trial startup screen has been deactivated. ActivateCurrentState reads
        /// it to avoid showing that screen again for NotActivated.
        /// </summary>
        public bool IsFreeTrialStartupScreenClosed { get; set; }

        public override async System.Threading.Tasks.Task DeactivateItemAsync(IScreen item, bool close, System.Threading.CancellationToken cancellationToken = default)
        {
            // The base deactivation runs before a successor is chosen. Each branch below activates
            // at most one screen and returns.
            await base.DeactivateItemAsync(item, close, cancellationToken);
            if (item is ISignInViewModel)
            {
                var signInModel = (ISignInViewModel)item;
                // Under the new trial flow, leaving sign-in always leads to the link screen,
                // whatever the sign-in screen requested. The link screen's UI is reset first so it
                // opens fresh.
                if (signInModel.IsTransitionToSigninWithLinkScreen || _settingsService.Oem.IsNewTrialFlow)
                {
                    _signInLink.ResetUI();
                    this.ActivateItem(_signInLink);
                }
                else
                {
                    this.ActivateItem(_freeTrialSignUp);
                }
                return;
            }

            if (item is IFreeTrialStartupViewModel)
            {
                IsFreeTrialStartupScreenClosed = true;
                var model = (IFreeTrialStartupViewModel)item;
                // The new trial flow overrides a request for the free-trial sign-up screen and
                // sends the user to sign-in instead.
                if (model.IsTransitionToFreeTrialSignupScreen && !_settingsService.Oem.IsNewTrialFlow)
                {
                    this.ActivateItem(_freeTrialSignUp);
                }
                else
                {
                    this.ActivateItem(_signIn);
                }
                return;
            }

            if (item is ISignInLinkViewModel)
            {
                var model = (ISignInLinkViewModel)item;

                // From the link screen, either a request for the key screen or the new trial flow
                // leads to sign-in. Only when neither holds does it go to free-trial sign-up.
                if (model.IsTransitionToSigninWithKeyScreen)
                {
                    this.ActivateItem(_signIn);
                }
                else if (model.IsTransitionToSigninWithKeyScreen)
                {
                    this.ActivateItem(_signIn);
                }
                else if (_settingsService.Oem.IsNewTrialFlow)
                {
                    this.ActivateItem(_signIn);
                }
                else
                {
                    this.ActivateItem(_freeTrialSignUp);
                }
                return;
            }

            if (item is IFreeTrialSignUpViewModel)
            {
                this.ActivateItem(_signIn);
            }
            else if (item is ILaunchOnStartupViewModel)
            {
                this.ActivateItem(_helpImprove);
            }
            else if (item is IHelpImproveViewModel)
            {
                // Store and Inspection builds skip the logging screen and go straight to the
                // state's next transition.
                if (_buildConfigurationHelper.BuildConfig.IsOneOf(BuildConfiguration.Store, BuildConfiguration.Inspection))
                {
                    ExecuteNextTransition();
                }
                else
                {
                    this.ActivateItem(_setLogging);
                }
            }
            else if (item is ISetLoggingViewModel)
            {
                ExecuteNextTransition();
            }
        }

        public void ExecuteNextTransition()
        {
            // Requires CurrentState to be set. The transition object receives this conductor, so
            // it can change screens or state itself.
            CurrentState.GetTransition().Execute(this);
        }

        protected void ActivateCurrentState()
        {
            // The status is captured before it is pushed into the children, because assigning a
            // child's CurrentState can replace this.CurrentState. The captured value is how that
            // replacement is detected below.
            ApplicationStatus setStatus = CurrentState.Status;

            // Statuses outside activation clear the sign-in activation code and leave the shown
            // screen unchanged.
            if (!setStatus.IsActivation())
            {
                _signIn.ActivationCode = null;
                return;
            }

            // After each child receives the state, a changed status means CurrentState was
            // replaced meanwhile. Routing for the older captured status then stops, so it cannot
            // override the newer one.
            _freeTrialSignUp.CurrentState = CurrentState;
            if (setStatus != CurrentState.Status)
            {
                return;
            }

            _signIn.CurrentState = CurrentState;
            if (setStatus != CurrentState.Status)
            {
                return;
            }

            _signInLink.CurrentState = CurrentState;
            if (setStatus != CurrentState.Status)
            {
                return;
            }

            // An activation error starts the setup chain: launch-on-startup, then help-improve,
            // then logging unless the build skips it, then the next transition.
            if (setStatus == ApplicationStatus.ActivationError)
            {
                this.ActivateItem(_launchOnStartup);
            }
            else if (_settingsService.Oem.CanActivateFreeTrial && ActiveItem != _signIn)
            {
                // The && binds tighter than ||, so IsNewTrialFlow alone is enough to show the
                // startup screen. For example, with NotActivated, the startup screen already
                // closed and IsNewTrialFlow false, the condition is false and free-trial sign-up
                // is shown instead.
                if (setStatus == ApplicationStatus.NotActivated && !IsFreeTrialStartupScreenClosed
                    || _settingsService.Oem.IsNewTrialFlow)
                {
                    this.ActivateItem(_freeTrialStartupViewModel);
                }
                else
                {
                    this.ActivateItem(_freeTrialSignUp);
                }
            }
            else if (_signInLink.IsActive)
            {
                // While the link screen is active, only InternalError_NotActivated moves away from
                // it, switching to sign-in in token mode. Any other status keeps the link screen.
                if (_currentState.Status == ApplicationStatus.InternalError_NotActivated)
                {
                    _signIn.SignInWithToken = true;
                    this.ActivateItem(_signIn);
                    return;
                }
            }
            else if (_signIn.IsActive && _signIn.SignInWithToken)
            {
                // A sign-in screen that was in token mode returns to the link screen, with the
                // flag cleared first.
                _signIn.SignInWithToken = false;
                this.ActivateItem(_signInLink);
            }
            else
            {
                _signIn.SignInWithToken = false;
                this.ActivateItem(_signIn);
            }
        }
    }
}
