/*
 * Drives the pre-connection hint's visibility through IsEnabled and records in settings that the
 * hint has been shown. From construction it watches the app context's current state and passes
 * each status to OnApplicationStatusChange. Show and Hide both pulse CancelAnimation before
 * changing IsEnabled, and both set the shown flag.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public partial class PreConnectionHintViewModel : Screen, IPreConnectionHintViewModel
    {
        private readonly ISettingsService _settingsService;
        private bool _cancelAnimation;
        private bool _isEnabled;


        public PreConnectionHintViewModel(
            IAppContext context,
            ISettingsService settingsService)
        {
            _settingsService = settingsService;
            // A null current state is reported as InternalError, so the handler always receives a
            // status value.
            context.ObserveProperty(x => x.CurrentState)
                .Select(state => state?.Status ?? ApplicationStatus.InternalError)
                .Subscribe(OnApplicationStatusChange);
        }

        public bool CancelAnimation
        {
            get => _cancelAnimation;
            set => this.SetProperty(ref _cancelAnimation, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => this.SetProperty(ref _isEnabled, value);
        }

        public void Show()
        {
            // Setting CancelAnimation to true and then back to false gives a bound view a rising
            // edge. The view can use it to stop a running animation before visibility changes, and
            // the flag always ends as false.
            CancelAnimation = true;
            CancelAnimation = false;

            IsEnabled = true;

            _settingsService.HasPreConnectionHintBeenShown = true;
        }

        public void Hide()
        {
            CancelAnimation = true;
            CancelAnimation = false;

            IsEnabled = false;
            _settingsService.HasPreConnectionHintBeenShown = true;
        }
    }
}
