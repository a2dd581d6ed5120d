/*
 * Code-behind for the network error view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class NetworkErrorView : UserControl
    {
        public NetworkErrorView()
        {
            InitializeComponent();
        }
    }
}
