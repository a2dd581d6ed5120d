/*
 * Code-behind for the set-up-other-devices view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    public partial class SetUpOtherDevicesView
    {
        public SetUpOtherDevicesView()
        {
            InitializeComponent();
        }
    }
}
