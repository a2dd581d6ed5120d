/*
 * Code-behind that loads the XAML layout of the privacy corner popup window.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public partial class OemNotActivatedPrivacyPupupView : BottomCornerAnimatedPopupWindow
{
    public OemNotActivatedPrivacyPupupView()
    {
        InitializeComponent();
    }
}
