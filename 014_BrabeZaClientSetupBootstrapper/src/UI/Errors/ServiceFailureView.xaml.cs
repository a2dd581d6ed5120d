/*
 * Code-behind for the service-failure view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class ServiceFailureView : UserControl
    {
        public ServiceFailureView()
        {
            InitializeComponent();
        }
    }
}
