/*
 * Code-behind for the dedicated IP window; it only loads its XAML layout.
 */
using BrabeZa.Client.Windows.Platform;
using System.Windows;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    /// <summary>
    /// Interaction logic for DedicatedIpView.xaml
    /// </summary>
    public partial class DedicatedIpView : Window
    {
        public DedicatedIpView()
        {
            InitializeComponent();
        }
    }
}
