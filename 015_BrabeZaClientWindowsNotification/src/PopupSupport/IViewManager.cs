using System.Windows;
using BrabeZa.Client.Windows.Notification.App.Popups;

namespace BrabeZa.Client.Windows.Notification.App.PopupSupport;

/// <summary>
/// Creates, shows and hides the window of a popup view model.
/// </summary>
public interface IViewManager
{
    Window? CreateViewFromViewModel(PopupMessage popupMessage);
    void ShowView(Window window);
    void Close(Window window);
}
