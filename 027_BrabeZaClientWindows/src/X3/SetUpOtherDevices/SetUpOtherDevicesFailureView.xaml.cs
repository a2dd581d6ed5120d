/*
 * Code-behind for a GenericDialog view whose content comes from its XAML; the constructor only
 * loads that markup.
 */
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    /// <summary>
    /// Interaction logic for SetUpOtherDevicesFailureView.xaml
    /// </summary>
    public partial class SetUpOtherDevicesFailureView : GenericDialog
    {
        public SetUpOtherDevicesFailureView()
        {
            InitializeComponent();
        }
    }
}
