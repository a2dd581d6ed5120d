/*
 * Code-behind for the installation error view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// Interaction logic for InstallationErrorView.xaml
    /// </summary>
    public partial class InstallationErrorView : UserControl
    {
        public InstallationErrorView()
        {
            InitializeComponent();
        }
    }
}
