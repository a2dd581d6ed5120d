/*
 * Button for a single location, built from its markup on top of LocationButtonBase.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.X3.VPN.Locations
{
    public partial class LocationButton : LocationButtonBase
    {
        public LocationButton()
        {
            InitializeComponent();
        }
    }
}
