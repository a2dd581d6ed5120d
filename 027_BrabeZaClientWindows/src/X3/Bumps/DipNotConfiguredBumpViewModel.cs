/*
 * Decides whether to show a prompt saying the dedicated IP subscription is not configured, and
 * handles that prompt's buttons. The constructor starts an asynchronous status check, and the
 * screen activates only if the status is NotConfigured and the settings flag says the prompt was
 * never shown. Each button goes through Close, which sets that flag so later checks skip the
 * prompt.
 */
using System;
using Common.Logging;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class DipNotConfiguredBumpViewModel : Screen, IDipNotConfiguredBumpViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<DipNotConfiguredBumpViewModel>();

        private readonly IDedicatedIpService _dedicatedIpService;
        private readonly ILanguageService _languageService;
        private readonly ISettingsService _settingsService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IDialogService _dialogService;

        public DipNotConfiguredBumpViewModel(
            IDedicatedIpService dedicatedIpService,
            ILanguageService languageService,
            ISettingsService settingsService,
            IAppWindowManager appWindowManager,
            IDialogService dialogService)
        {
            _dedicatedIpService = dedicatedIpService;
            _languageService = languageService;
            _settingsService = settingsService;
            _appWindowManager = appWindowManager;
            _dialogService = dialogService;
            // This call is not awaited. The constructor returns before the status request
            // finishes, and activation happens later, when it completes.
            ShowPopupIfNeeded();
        }
        /// <summary>
        /// Close runs first and records the prompt as shown. The dedicated IP window then opens.
        /// </summary>
        public void SetupDedicatedIp()
        {
            Close();
            _appWindowManager.ShowDedicatedIp();
        }

        /// <summary>
        /// Close also marks the prompt as shown here. A one-button dialog (cancel hidden) then
        /// appears, with all its texts read from language keys.
        /// </summary>
        public void MaybeLater()
        {
            Close();
            _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                DialogId = "DipNotConfiguredMaybeLaterDialog",
                MessageText = LanguageHelper.ReadKey("dedicatedip.notconfigured.bump.close.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.notconfigured.bump.close.title"),
                OkText = LanguageHelper.ReadKey("dialog.ok.button_label"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.notconfigured.bump.close.caption"),
                IsCancelVisible = false,
            });
        }

        public void Close()
        {
            // ShowPopupIfNeeded checks this flag, so once any button has closed the prompt, later
            // checks skip it.
            _settingsService.DipNotConfiguredBumpShown = true;
            // Passing true asks Caliburn.Micro to close the screen, not only deactivate it. The
            // returned task is not awaited.
            ScreenExtensions.TryDeactivateAsync(this, true);

        }

        private async Task ShowPopupIfNeeded()
        {
            var dipStatus = await _dedicatedIpService.GetStatusAsync();
            // Because of the null-conditional, a null status result does not equal NotConfigured,
            // so nothing is shown.
            if (dipStatus?.Status == DipSubscriptionStatus.NotConfigured && !_settingsService.DipNotConfiguredBumpShown)
            {
                ShowPopup();
            }

        }

        private void ShowPopup()
        {
            Log.Debug("Showing popup");
            ScreenExtensions.TryActivateAsync(this);
        }
    }
}
