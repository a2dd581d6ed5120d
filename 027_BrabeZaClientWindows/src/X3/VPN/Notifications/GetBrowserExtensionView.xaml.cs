/*
 * Code-behind for the browser-extension notification; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class GetBrowserExtensionView : UserControl
    {
        public GetBrowserExtensionView()
        {
            InitializeComponent();
        }
    }
}
