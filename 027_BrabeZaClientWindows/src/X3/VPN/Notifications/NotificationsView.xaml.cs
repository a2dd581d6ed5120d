/*
 * Code-behind for the notifications container control; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for NotificationsView.xaml
    /// </summary>
    public partial class NotificationsView : UserControl
    {
        public NotificationsView()
        {
            InitializeComponent();
        }
    }
}
