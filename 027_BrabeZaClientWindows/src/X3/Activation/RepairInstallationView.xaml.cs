/*
 * Code-behind for the repair installation view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// Interaction logic for RepairInstallationView.xaml
    /// </summary>
    public partial class RepairInstallationView : UserControl
    {
        public RepairInstallationView()
        {
            InitializeComponent();
        }
    }
}
