/*
 * Handles the new-version notification. When the auto-update feature is enabled and the
 * auto-update service reports an update, it installs the update in place. Otherwise it opens the
 * manual download address in the browser. An in-place update while the tunnel is connected,
 * connecting or reconnecting first asks for confirmation through a generic dialog. Declining that
 * dialog aborts the update.
 */
using System;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public interface INewVersionAvailableViewModel : Caliburn.Micro.IScreen
    {
    }

    public class NewVersionAvailableViewModel : StateDrivenViewModelBase, INewVersionAvailableViewModel
    {
        private readonly IUpdateService _updateService;
        private readonly IUserWebBrowser _browser;
        private readonly IFeatureProvider _featureProvider;
        private readonly IAutoUpdateService _autoUpdateService;
        private readonly IApplicationCoreService _coreService;

        // Connected here means the tunnel is up or being brought up.
        private bool IsConnected() => _coreService.CurrentStatus == Engine.ApplicationStatus.Connected || _coreService.CurrentStatus == Engine.ApplicationStatus.Connecting || _coreService.CurrentStatus == Engine.ApplicationStatus.Reconnecting;

        private readonly IDialogService _dialogs;

        public NewVersionAvailableViewModel(
            IApplicationCoreService coreService,
            IDialogService dialogs,
            IUpdateService updateService,
            IUserWebBrowser browser,
            IFeatureProvider featureProvider,
            IAutoUpdateService autoUpdateService)
        {
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _dialogs = dialogs;
            _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _featureProvider = featureProvider ?? throw new ArgumentNullException(nameof(featureProvider));
            _autoUpdateService = autoUpdateService ?? throw new ArgumentNullException(nameof(autoUpdateService));
        }

        /// <summary>
        /// async void, so callers cannot await it and get no result back. Control returns to the
        /// caller at the first await, while PerformUpdate still runs.
        /// </summary>
        public async void DownloadNewVersionAsync()
        {
            // Both conditions are needed for the in-place path. Example: the feature is on but
            // UpdatesAvailable.Value is false, so the browser download is used.
            if (_featureProvider.HasFeature(Features.AutoUpdate) && _autoUpdateService.UpdatesAvailable.Value)
            {
                // The prompt appears only while a tunnel is up or coming up. When disconnected,
                // the update starts without asking.
                if (IsConnected() && !ConfirmUpdateWhileConnected())
                {
                    return;
                }

                await _autoUpdateService.PerformUpdate();
            }
            else
            {
                // No connection check on this path; the download address opens regardless of
                // tunnel state.
                _browser.OpenUrl(_updateService.ManuallyDownloadUri);
            }
        }

        private bool ConfirmUpdateWhileConnected()
        {
            // Only the MessageBoxResult is used; the second value returned by the dialog is
            // discarded.
            var (result, _) = _dialogs.ShowGenericDialog(new GenericDialogParams
            {
                MessageText = LanguageHelper.ReadKey("options.disconnect_while_updating.text"),
                WindowTitleText = LanguageHelper.ReadKey("options.disconnect_while_updating.title"),
                OkText = LanguageHelper.ReadKey("options.disconnect_while_updating.continue.button_label"),
                WindowHeight = 105,
                IsOkDefault = true,
                IsCancelVisible = true
            });

            // Any result other than Cancel counts as consent, so only a Cancel result stops the
            // update.
            return result != System.Windows.MessageBoxResult.Cancel;
        }
    }
}
