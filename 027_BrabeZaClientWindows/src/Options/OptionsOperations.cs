/*
 * This gates settings changes on tunnel state. When the core service reports Connected, Connecting
 * or Reconnecting, CanUpdateSettings shows a localized dialog with only an OK button asking the
 * user to disconnect, and returns false. Otherwise it returns true without any dialog.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.Options
{
    public partial class OptionsOperations : IOptionsOperations
    {
        private readonly IApplicationCoreService _coreService;

        // Connected here means the tunnel is up or being brought up.
        private bool IsConnected() => _coreService.CurrentStatus == Engine.ApplicationStatus.Connected || _coreService.CurrentStatus == Engine.ApplicationStatus.Connecting || _coreService.CurrentStatus == Engine.ApplicationStatus.Reconnecting;

        private readonly IDialogService _dialogs;

        public OptionsOperations(IApplicationCoreService coreService, IDialogService dialogs)
        {
            _coreService = coreService;
            _dialogs = dialogs;
        }

        public bool CanUpdateSettings()
        {
            // The status is read at call time, so the answer changes as soon as the tunnel moves
            // to another state.
            if (IsConnected())
            {
                _dialogs.ShowGenericDialog(new GenericDialogParams
                {
                    MessageText = LanguageHelper.ReadKey("options.error_disconnect_before_updating_setting.text"),
                    WindowTitleText = LanguageHelper.ReadKey("options.error_disconnect_before_updating_setting.title"),
                    OkText = LanguageHelper.ReadKey("options.error_disconnect_before_updating_setting.ok.button_label"),
                    IsOkDefault = true,
                    IsCancelVisible = false
                });
                // The dialog has already been shown by this point, so a caller that gets false
                // needs no message of its own.
                return false;
            }
            return true;
        }
    }
}
