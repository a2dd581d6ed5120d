/*
 * Code-behind that only loads the view's markup through InitializeComponent in its constructor.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public partial class MaintenanceView : UserControl
    {
        public MaintenanceView()
        {
            InitializeComponent();
        }
    }
}
