/*
 * Code-behind for a plain user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public partial class SetupOtherDevicesBumpView : UserControl
    {
        public SetupOtherDevicesBumpView()
        {
            InitializeComponent();
        }
    }
}
