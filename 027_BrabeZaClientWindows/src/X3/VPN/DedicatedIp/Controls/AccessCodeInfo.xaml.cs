/*
 * Code-behind for a Grid-based control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    public partial class AccessCodeInfo : Grid
    {
        public AccessCodeInfo()
        {
            InitializeComponent();
        }
    }
}
