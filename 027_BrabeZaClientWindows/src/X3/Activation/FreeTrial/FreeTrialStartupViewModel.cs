/*
 * Drives the free-trial startup screen: it shows the OEM trial period and offers either getting a
 * trial or signing in, both of which close the screen. When the OEM settings are on, the
 * constructor watches network data on the dispatcher and clears IsUnsecuredNetworkStartup once the
 * network is no longer unsecured Wi-Fi. IsTransitionToFreeTrialSignupScreen is reset on each
 * activation and set by GetFreeTrial, so it tells which choice closed the screen.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public class FreeTrialStartupViewModel : Screen, IFreeTrialStartupViewModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IUserWebBrowser _browser;
        private bool _isUnsecuredNetworkStartup;
        private string _unsecuredNetworkName;

        public FreeTrialStartupViewModel(ISettingsService settingsService, IApplicationCoreService applicationCoreService, ISyncContext syncContext, IUserWebBrowser browser)
        {
            _settingsService = settingsService;
            _browser = browser;

            // Only OEM setups subscribe; elsewhere this class never clears the unsecured-network
            // flag.
            if (settingsService.Oem.IsOem)
            {
                applicationCoreService.ObserveProperty(x => x.NetworkData)
                    .Where(x => x != null)
                    .ObserveOn(syncContext.DispatcherScheduler)
                    .Subscribe(x =>
                    {
                        // For example, secured Wi-Fi or any non-Wi-Fi network makes this true and
                        // clears the flag, while unsecured Wi-Fi leaves the flag as it is.
                        if (!(x.NetworkType == NetworkType.NetworkTypeWifi && !x.Secured))
                        {
                            if (IsUnsecuredNetworkStartup)
                            {
                                IsUnsecuredNetworkStartup = false;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Outside OEM mode the period is an empty string rather than a number.
        /// </summary>
        public string FreeTrialPeriod => _settingsService.Oem.IsOem ? _settingsService.Oem.FreeTrialPeriod.ToString() : string.Empty;

        public bool IsUnsecuredNetworkStartup
        {
            get => _isUnsecuredNetworkStartup;
            set => this.SetProperty(ref _isUnsecuredNetworkStartup, value);
        }

        public string UnsecuredNetworkName
        {
            get => _unsecuredNetworkName;
            set => this.SetProperty(ref _unsecuredNetworkName, value);
        }

        public bool IsTransitionToFreeTrialSignupScreen { get; set; }

        public void GetFreeTrial()
        {
            IsTransitionToFreeTrialSignupScreen = true;

            // With the new trial flow, the paywall page opens in the browser before the screen
            // closes; otherwise the screen only closes.
            if (_settingsService.Oem.IsNewTrialFlow)
            {
                _browser.OpenUrl(urls => urls.AlririoFreeTrialPayWall);
            }
           
            this.TryClose();
        }

        public void Signin()
        {
            this.TryClose();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clearing the flag here stops a choice from an earlier activation carrying into this
            // one, so Signin leaves it false.
            IsTransitionToFreeTrialSignupScreen = false;
            await base.OnActivateAsync(cancellationToken);
        }
    }
}
