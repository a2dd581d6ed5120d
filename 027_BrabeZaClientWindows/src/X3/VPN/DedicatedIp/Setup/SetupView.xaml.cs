/*
 * Code-behind for the setup window; it only loads its XAML.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup
{
    public partial class SetupView : Window
    {
        public SetupView()
        {
            InitializeComponent();
        }
    }
}
