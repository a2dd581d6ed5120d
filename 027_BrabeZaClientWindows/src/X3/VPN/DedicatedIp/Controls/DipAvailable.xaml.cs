/*
 * Code-behind for a Grid-based control that just loads its XAML layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    public partial class DipAvailable : Grid
    {
        public DipAvailable()
        {
            InitializeComponent();
        }
    }
}
