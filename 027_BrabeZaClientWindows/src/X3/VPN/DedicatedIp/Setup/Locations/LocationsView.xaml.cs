/*
 * Code-behind for the location-selection setup view, marked TransientDependency, that just loads
 * its XAML.
 */
using System.Windows.Controls;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    [TransientDependency]
    public partial class LocationsView : Grid
    {
        public LocationsView()
        {
            InitializeComponent();
        }
    }
}
