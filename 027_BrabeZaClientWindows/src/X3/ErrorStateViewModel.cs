/*
 * Drives an error screen in a state-machine UI: when an error state becomes current,
 * ActivateCurrentState reads the state's status and transitions and fills bindable properties that
 * decide which error panels and buttons show. Each property setter routes through SetProperty so
 * bound views get change notice. The default button runs the base class's default transition, a
 * second button runs the first keyed transition found on the state, and the other actions open the
 * help-error page or the options window through injected services.
 */
using System;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class ErrorStateViewModel : StateWithDefaultTransitionViewModel
    {
        private readonly IUserWebBrowser _webBrowser;
        private readonly IPreferencesService _preferencesService;
        private readonly IAppWindowManager _appWindowManager;

        /// <summary>
        /// Taken from the current state on each activation; null when the state has no transition
        /// with a non-empty key, which also hides the second button.
        /// </summary>
        private IStateTransition<ApplicationStatus> _secondTransition;
        private string _secondButtonText;
        private bool _secondButtonVisible;
        private string _errorMessage;

        /// <summary>
        /// Starts as an empty string while the other text fields start null; within this class only
        /// the ErrorMessage2 setter changes it.
        /// </summary>
        private string _errorMessage2 = string.Empty;

        private bool _connectionErrorVisible;
        private bool _activationErrorVisible;
        private bool _trafficGuardEnabled;
        private bool _hasContactUsLink;
        private string _errorTitle;

        public ErrorStateViewModel(IUserWebBrowser webBrowser, IPreferencesService preferencesService,
            IAppWindowManager appWindowManager)
        {
            _webBrowser = webBrowser;
            _preferencesService = preferencesService;
            _appWindowManager = appWindowManager;
        }

        /// <summary>
        /// Reads the inherited backing field directly but hands writes to the base setter.
        /// </summary>
        public override string DefaultButtonText
        {
            get => _defaultButtonText;
            set => base.DefaultButtonText = value;
        }

        /// <summary>
        /// Flags are recomputed from the state on each activation. If any step throws, ErrorTitle
        /// is set and ErrorMessage is replaced with the state and exception text, and the base
        /// activation still runs afterward, so the state is entered either way.
        /// </summary>
        protected override void ActivateCurrentState()
        {
            try
            {
                ConnectionErrorVisible = 
                    CurrentState.Status == ApplicationStatus.ConnectionSetupError ||
                    CurrentState.Status == ApplicationStatus.EngineUnavailable;

                ActivationErrorVisible =
                    CurrentState.Status == ApplicationStatus.NotConnected;

                // A level of 0 gives false; any positive level, such as 2, gives true.
                TrafficGuardEnabled = _preferencesService.Preferences.TrafficGuardLevel > 0;

                // Transitions with a null or empty key are skipped; of the rest, the first in
                // enumeration order becomes the second button, so with keys "" and "Retry" the
                // "Retry" one is chosen.
                var namedTransitions =
                    CurrentState.AllTransitions.Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.Value);
                // Title and visibility are derived from the chosen transition, so a null
                // transition leaves the button text null and the button hidden.
                SecondTransition = namedTransitions.FirstOrDefault();
                SecondButtonText = SecondTransition?.Title;
                SecondButtonVisible = SecondTransition != null;
            }
            catch (Exception e)
            {
                ErrorTitle = "Internal Eror";
                ErrorMessage = $"Failed to handle an error for state {CurrentState}:\r\n{e}";
            }

            base.ActivateCurrentState();
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                // The early return skips SetProperty when the text is unchanged; the other guarded
                // setters below follow the same pattern.
                if (_errorMessage == value) return;
                this.SetProperty(ref _errorMessage, value);
            }
        }

        public bool ConnectionErrorVisible
        {
            get => _connectionErrorVisible;
            set => this.SetProperty(ref _connectionErrorVisible, value);
        }

        public bool ActivationErrorVisible
        {
            get => _activationErrorVisible;
            set => this.SetProperty(ref _activationErrorVisible, value);
        }

        public bool TrafficGuardEnabled
        {
            get => _trafficGuardEnabled;
            set => this.SetProperty(ref _trafficGuardEnabled, value);
        }

        public bool HasContactUsLink
        {
            get => _hasContactUsLink;
            set
            {
                if (_hasContactUsLink == value) return;
                this.SetProperty(ref _hasContactUsLink, value);
            }
        }

        public string ErrorMessage2
        {
            get => _errorMessage2;
            set
            {
                if (_errorMessage2 == value) return;
                this.SetProperty(ref _errorMessage2, value);
            }
        }

        public string ErrorTitle
        {
            get => _errorTitle;
            set
            {
                if (_errorTitle == value) return;
                this.SetProperty(ref _errorTitle, value);
            }
        }

        public bool SecondButtonVisible
        {
            get => _secondButtonVisible;
            set
            {
                if (value.Equals(_secondButtonVisible)) return;
                this.SetProperty(ref _secondButtonVisible, value);
            }
        }

        public string SecondButtonText
        {
            get => _secondButtonText;
            set
            {
                if (value == _secondButtonText) return;
                this.SetProperty(ref _secondButtonText, value);
            }
        }

        public IStateTransition<ApplicationStatus> SecondTransition
        {
            get => _secondTransition;
            set
            {
                if (Equals(value, _secondTransition)) return;
                this.SetProperty(ref _secondTransition, value);
            }
        }

        public void DoExecuteDefaultTransition()
        {
            ExecuteDefaultTransition();
        }

        /// <summary>
        /// Executes whatever SecondTransition holds, passing this view model; it depends on
        /// activation having found a keyed transition.
        /// </summary>
        public void SecondButton()
        {
            SecondTransition.Execute(this);
        }

        public void ContactUs()
        {
            // The URL is picked from the browser service's URL set by the selector lambda rather
            // than passed as text.
            _webBrowser.OpenUrl(urls => urls.HelpError);
        }

        public void ShowPreferences()
        {
            _appWindowManager.ShowOptions(false);
        }
    }
}
