/*
 * Switches saved preferences to LightwayUdp with the chacha20 cipher and keeps them that way for a
 * limited time. SetProtocolToLightwayTcp applies the change once, then reapplies it each time the
 * locations service raises SwitchedBackToAutomatic, until a one-shot timer fires. The timer
 * callback detaches that handler through Dispose and raises FinishedWatching.
 */
using System;
using System.Timers;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using Preferences = BrabeZa.Client.Engine.Preferences;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    public class SetUpLightwayViewModel : Screen, ISetUpLightwayViewModel, IDisposable
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<SetUpLightwayViewModel>();

        private readonly ILocationsService _locationsService;
        private readonly IPreferencesService  _preferencesService;
        private readonly IUserWebBrowser _browser;
        /// <summary>
        /// Set by SetProtocolToLightwayTcp and nulled when it fires; it stays null if no watch was
        /// started.
        /// </summary>
        private Timer _timeoutEngineLoadDetection;
        private bool _isBusy;
        /// <summary>
        /// Watch length in milliseconds; the default 30000 keeps reapplying the protocol for 30
        /// seconds.
        /// </summary>
        public int EngineWatcherTimeout { get; set; } = 30000;

        /// <summary>
        /// Raised after the handler is detached, with null sender and args.
        /// </summary>
        public event EventHandler FinishedWatching;

        public SetUpLightwayViewModel(ILocationsService locationsService, IPreferencesService preferencesService, IUserWebBrowser browser)
        {
            _locationsService = locationsService ?? throw new ArgumentNullException(nameof(locationsService));
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetProperty(ref _isBusy, value);
        }

        public void SetUpLightway()
        {
            this.TryClose(null);
        }

        public void OpenLearnMoreLink()
        {
            _browser.OpenUrl(output => output.LearnMoreLightway);
        }

        public void SetProtocolToLightwayTcp()
        {
            var preferences = Preferences.CloneFrom(_preferencesService.Preferences);

            // If the protocol is already LightwayUdp, no timer starts and no handler is attached.
            if (preferences.Protocol == VpnProtocol.LightwayUdp)
            {
                Log.Info("Lightway is already selected - not updating");
                return;
            }

            // With AutoReset false the timer fires once, and System.Timers.Timer raises Elapsed on
            // a thread-pool thread, not the UI thread.
            _timeoutEngineLoadDetection = new Timer(EngineWatcherTimeout);
            _timeoutEngineLoadDetection.AutoReset = false;
            _timeoutEngineLoadDetection.Elapsed += StopCheckingAutoReset;
            _timeoutEngineLoadDetection.Enabled = true;

            _locationsService.SwitchedBackToAutomatic += SwitchedBackToLightway;
            // Applies the preferences immediately instead of waiting for the first event.
            SwitchedBackToLightway(null, null);
        }

        public void Dispose()
        {
            // Only detaches the handler; a running timer still fires and raises FinishedWatching.
            _locationsService.SwitchedBackToAutomatic -= SwitchedBackToLightway;
        }

        private void StopCheckingAutoReset(object sender, ElapsedEventArgs e)
        {
            Log.Debug("Stopping watching for invalid engine location data");
            _timeoutEngineLoadDetection.Enabled = false;
            _timeoutEngineLoadDetection = null;

            // After this, SwitchedBackToAutomatic no longer overwrites the preferences.
            Dispose();
            FinishedWatching?.Invoke(null, null);
        }

        /// <summary>
        /// Ignores sender and e, so the direct call can pass nulls; protocol and cipher are saved
        /// together.
        /// </summary>
        private void SwitchedBackToLightway(object sender, EventArgs e)
        {
            Log.Debug("Attempting to switch to lightway");

            Preferences preferences = Preferences.CloneFrom(_preferencesService.Preferences);
            preferences.Protocol = VpnProtocol.LightwayUdp;
            preferences.LightwayCipher = LightwayCipher.chacha20;

            _preferencesService.SetPreferences(preferences);
            Log.Debug("Preferences saved");
        }

    }

    public interface ISetUpLightwayViewModel : IScreen
    {
        bool IsBusy { get; }
        void SetUpLightway();
        void OpenLearnMoreLink();
        void SetProtocolToLightwayTcp();
    }
}
