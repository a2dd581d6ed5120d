/*
 * View model for the access-content popup. Its behaviour comes entirely from the OEM base class,
 * and ViewManager maps it to the matching View type by dropping "Model".
 */
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public class OemNotActivatedAccessContentPupupViewModel : OemNotActivatedPopupViewModelBase, IOemNotActivatedAccessContentPupupViewModel
{
    public OemNotActivatedAccessContentPupupViewModel(NotificationProviders.IPopupNotificationProvider notificationProvider, IClientUIService clientUIService, ISettingsService settingsService)
        : base(notificationProvider, clientUIService, settingsService)
    {
    }
}
