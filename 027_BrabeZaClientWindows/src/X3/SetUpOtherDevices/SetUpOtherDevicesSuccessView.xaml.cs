/*
 * Code-behind for a GenericDialog view defined in XAML; its constructor does nothing but load that
 * markup through InitializeComponent.
 */
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    /// <summary>
    /// Interaction logic for SetUpOtherDevicesSuccessView.xaml
    /// </summary>
    public partial class SetUpOtherDevicesSuccessView : GenericDialog
    {
        public SetUpOtherDevicesSuccessView()
        {
            InitializeComponent();
        }
    }
}
