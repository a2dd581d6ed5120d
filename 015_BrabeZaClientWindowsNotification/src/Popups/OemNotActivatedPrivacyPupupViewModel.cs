/*
 * View model for the privacy popup. Everything, including duration and the close actions, is
 * inherited from the OEM base class.
 */
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public class OemNotActivatedPrivacyPupupViewModel : OemNotActivatedPopupViewModelBase, IOemNotActivatedPrivacyPupupViewModel
{
    public OemNotActivatedPrivacyPupupViewModel(NotificationProviders.IPopupNotificationProvider notificationProvider, IClientUIService clientUIService, ISettingsService settingsService)
        : base(notificationProvider, clientUIService, settingsService)
    {
    }
}
