/*
 * Shows the bug-report hint once. When the screen activates and settings say the hint has never
 * been shown, Show records it as shown and turns IsEnabled on for the view. Hide only turns
 * IsEnabled off, so the hint stays marked as shown and later activations leave it off.
 * CancelAnimation is a bindable flag that this class exposes but never sets.
 */
using System;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.VPN.BugReport;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    public class BugReportHintViewModel : Screen, IBugReportHintViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<BugReportHintViewModel>();

        private readonly ISettingsService _settingsService;
        private bool _cancelAnimation;
        private bool _isEnabled;

        public BugReportHintViewModel(ISettingsService settingsService)
        {
            // A missing settings service fails here, at construction, rather than at the first
            // activation.
            _settingsService = settingsService ?? throw new NullReferenceException(nameof(settingsService));
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            if (!_settingsService.HasBugReportHintBeenShown)
            {
                Log.Debug("Showing the hint");
                Show();
            }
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
            _settingsService.HasBugReportHintBeenShown = true;
            IsEnabled = true;
        }

        public void Hide()
        {
            Log.Debug("Hiding the hint");
            IsEnabled = false;
        }
    }
}
