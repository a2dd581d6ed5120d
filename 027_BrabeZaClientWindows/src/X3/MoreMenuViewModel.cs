/*
 * Backs the More menu, where each command opens an app window through the window manager, opens a
 * web page through the user browser, or clears hints. Flags for binding come from two sources. The
 * subscription stream sets IsNonBusinessAndActive whenever a non-null subscription arrives.
 * ActivateCurrentState recomputes SpeedTestIsEnabled and IsWindows7 each time a state is
 * activated.
 */
using System;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Utils;
using Microsoft.HockeyApp;
using System.Reactive.Linq;

namespace BrabeZa.Client.Windows.X3
{
    public class MoreMenuViewModel : StateDrivenViewModelBase
    {
        private readonly IAppWindowManager _appWindowManager;
        private readonly IUserWebBrowser _browser;
        private readonly IHintsManagerPropertySetter _hintsManagerPropertySetter;
        private readonly IHintsManager _hintsManager;

        public MoreMenuViewModel(ISubscriptionService subscriptionService, IAppWindowManager appWindowManager, IUserWebBrowser browser, IHintsManagerPropertySetter hintsManagerPropertySetter, IHintsManager hintsManager)
        {
            _appWindowManager = appWindowManager;
            _browser = browser;
            _hintsManagerPropertySetter = hintsManagerPropertySetter;
            _hintsManager = hintsManager;

            // Null subscription values are filtered out, so the flag keeps its last computed value
            // until a real subscription arrives. Both conditions must hold, so an ACTIVE business
            // plan and an expired non-business plan both give false.
            subscriptionService.ObserveProperty(x => x.Subscription)
                .Where(x=>x != null)
                .Subscribe(x => IsNonBusinessAndActive = x.Status == SubscriptionStatusType.ACTIVE && x.PlanType == SubscriptionPlanType.NonBusiness);
        }

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();
            
            var status = CurrentState.Status;
            // The speed test is offered only while the status is Connected, and every other
            // ApplicationStatus value disables it.
            SpeedTestIsEnabled = status == ApplicationStatus.Connected;
            // The OS check runs again on every activation, and the setter sends no notification
            // when the result has not changed.
            IsWindows7 = MiscUtils.IsWindows7();
        }

        private bool _isNonBusinessAndActive;
        public bool IsNonBusinessAndActive
        {
            get { return _isNonBusinessAndActive; }
            set { this.SetProperty(ref _isNonBusinessAndActive, value, "IsNonBusinessAndActive"); }
        }

        private bool _speedTestIsEnabled;
        public bool SpeedTestIsEnabled
        {
            get { return _speedTestIsEnabled; }
            set
            {
                // Equal values return early, so bindings are notified only when the value actually
                // changes.
                if (value.Equals(_speedTestIsEnabled)) return;
                _speedTestIsEnabled = value;
                NotifyOfPropertyChange(() => SpeedTestIsEnabled);
            }
        }

        public void ShowHelp()
        {
            _appWindowManager.ShowHelp();
        }

        public void ShowOptions()
        {
            _appWindowManager.ShowOptions(false);
        }

        public void ShowDiagnostics()
        {
            _appWindowManager.ShowDiagnostics();
        }

        public void ShowAbout()
        {
            _appWindowManager.ShowAbout();
        }

        public void ShowSimulator()
        {
            _appWindowManager.ShowSimulator();
        }

        private bool _shouldShowSimulator;
        public bool ShouldShowSimulator
        {
            get { return _shouldShowSimulator; }
            set
            {
                if (_shouldShowSimulator == value)
                    return;
                _shouldShowSimulator = value; 
                NotifyOfPropertyChange(() => ShouldShowSimulator);
            }
        }

        /// <summary>
        /// This is hard-coded, so anything bound to it always sees false.
        /// </summary>
        public bool IsBeta { get { return false; } }

        private bool _isWindows7;
        public bool IsWindows7
        {
            get { return _isWindows7; }
            set
            {
                if (_isWindows7 == value)
                    return;

                _isWindows7 = value;
                NotifyOfPropertyChange(() => IsWindows7);
            }
        }

        public void ReferToFriends()
        {
            // The selector picks the referral entry from the URL object it is given, and the
            // browser and this view model are passed with it.
            BrowserHelper.OpenUrl(_browser, this, urls => urls.Referral);
        }

        public void MoreMenuButton()
        {
            // Pressing the menu button turns off all hints and then hides the connecting hints, in
            // the same order DownloadNewVersion uses.
            _hintsManagerPropertySetter.DisableAllHints();
            _hintsManager.MakeUnvisibleConnectingHints();
        }

        public void SetUpOtherDevices()
        {
            BrowserHelper.OpenUrl(_browser, this, urls => urls.SetUpOtherDevices);
        }
    }
}
