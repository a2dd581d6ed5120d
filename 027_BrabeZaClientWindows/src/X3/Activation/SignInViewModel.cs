/*
 * Holds the sign-in screen's state as one screen of the application state machine. That state is
 * the typed activation code, flags for which prompt or progress indicator is visible, and commands
 * that open support or purchase pages. Links go through BrowserHelper, so a missing browser shows
 * a dialog instead of failing. The default button fires the current state's unnamed transition,
 * with the parent screen as the sender.
 */
using System;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public partial class SignInViewModel : StateDrivenViewModelBase, ISignInViewModel
    {
        private readonly IUserWebBrowser _browser;
        /// <summary>
        /// Matches every run of whitespace, including tabs and line breaks, so a pasted code can be
        /// normalized.
        /// </summary>
        private readonly Regex _codeCleanupRegex = new Regex(@"\s+", RegexOptions.Compiled);

        private string _activationCode;
        private bool _activationProgressVisible;
        private bool _defaultPromptVisible;
        private bool _networkErrorPromptVisible;
        private bool _invalidPasswordPromptVisible;

        public SignInViewModel(IUserWebBrowser browser, IStillActivatingHintViewModel stillActivatingHint)
        {
            StillActivatingHint = stillActivatingHint;
            _browser = browser;
        }

        public IStillActivatingHintViewModel StillActivatingHint { get; }

        public string ActivationCode
        {
            get { return _activationCode; }
            set
            {
                // The early return skips both notifications when the text has not changed.
                if (_activationCode == value)
                {
                    return;
                }
                ViewModelUtils.SetProperty(this, ref _activationCode, value);
                // DefaultButtonIsEnabled is announced again on every real change, so bound
                // controls read it again.
                NotifyOfPropertyChange(() => DefaultButtonIsEnabled);
            }
        }

        public bool ActivationProgressVisible
        {
            get { return _activationProgressVisible; }
            set { ViewModelUtils.SetProperty(this, ref _activationProgressVisible, value); }
        }

        public bool DefaultPromptVisible
        {
            get { return _defaultPromptVisible; }
            set { ViewModelUtils.SetProperty(this, ref _defaultPromptVisible, value); }
        }

        public bool NetworkErrorPromptVisible
        {
            get { return _networkErrorPromptVisible; }
            set { ViewModelUtils.SetProperty(this, ref _networkErrorPromptVisible, value); }
        }

        public bool InvalidPasswordPromptVisible
        {
            get { return _invalidPasswordPromptVisible; }
            set { ViewModelUtils.SetProperty(this, ref _invalidPasswordPromptVisible, value); }
        }


        /// <summary>
        /// Example: " AB12 CD34\n" becomes "AB12CD34". Null or whitespace-only input returns an
        /// empty string, never null.
        /// </summary>
        public string CleanActivationCode
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ActivationCode))
                {
                    return "";
                }
                return _codeCleanupRegex.Replace(ActivationCode, "");
            }
        }

        public void CheckConnection()
        {
            BrowserHelper.OpenUrl(_browser, u => u.CheckConnection);
        }

        public void ActivationCodeSupport()
        {
            BrowserHelper.OpenUrl(_browser, u => u.ActivationCodeSupport);
        }


        public void ContactSupportSignIn()
        {
            BrowserHelper.OpenUrl(_browser, u => u.ContactSupportSignIn);
        }

        public void ContactSupportNetwork()
        {
            BrowserHelper.OpenUrl(_browser, u => u.ContactSupportNetwork);
        }

        public void BuyASubscription()
        {
            BrowserHelper.OpenUrl(_browser, u => u.NotActivatedBuyASubscription);
        }

        public void DefaultButton()
        {
            // GetTransition(null) finds the transition registered under a null or empty alias. The
            // parent screen is passed as the sender, which the state machine logs.
            CurrentState.GetTransition(null).Execute((IScreen)Parent);
        }

        private bool IsActivationCodeValid
        {
            get
            {
                // A code counts as valid only if at least one non-whitespace character remains
                // after cleanup.
                return CleanActivationCode.Length > 0;
            }
        }
    }
}
