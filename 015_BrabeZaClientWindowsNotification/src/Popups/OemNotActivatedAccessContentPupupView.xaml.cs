/*
 * Code-behind that loads the XAML layout of the access-content corner popup window.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Notification.App.Popups;

public partial class OemNotActivatedAccessContentPupupView : BottomCornerAnimatedPopupWindow
{
    public OemNotActivatedAccessContentPupupView()
    {
        InitializeComponent();
    }
}
