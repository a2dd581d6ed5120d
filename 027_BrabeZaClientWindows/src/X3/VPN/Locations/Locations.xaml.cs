/*
 * Code-behind for the Locations view; it only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Locations
{
    public partial class Locations
    {
        public Locations()
        {
            InitializeComponent();
        }
    }
}
