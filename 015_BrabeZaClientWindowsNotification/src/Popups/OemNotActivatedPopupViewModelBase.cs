/*
 * Shared logic for the OEM not-activated popups. The constructor picks the display duration from
 * the OEM manufacturer, and FreeTrialPeriod supplies the trial text. Both actions close the popup
 * through the provider using the message's Identifier.
 */
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public abstract class OemNotActivatedPopupViewModelBase : PopupMessage
{
    private readonly IClientUIService _clientUIService;
    private readonly IPopupNotificationProvider _notificationProvider;
    private readonly ISettingsService _settingsService;

    public OemNotActivatedPopupViewModelBase(IPopupNotificationProvider notificationProvider, IClientUIService clientUIService, ISettingsService settingsService)
    {
        _clientUIService = clientUIService;
        _notificationProvider = notificationProvider;
        _settingsService = settingsService;
        // Dell keeps AlwaysOpen; every other manufacturer gets Long.
        Duration = settingsService.Oem.Manufacturer == OemManufacturer.Dell ? PopupDuration.AlwaysOpen : PopupDuration.Long;
    }

    /// <summary>
    /// Empty when the settings report a non-OEM device.
    /// </summary>
    public string FreeTrialPeriod => _settingsService.Oem.IsOem ? _settingsService.Oem.FreeTrialPeriod.ToString() : string.Empty;

    public void OpenClientApp()
    {
        _clientUIService.OpenClientApp();
        // The client app is opened before the popup is closed.
        _notificationProvider.Close(Identifier);
    }

    public void ClosePopup()
    {
        _notificationProvider.Close(Identifier);
    }
}
