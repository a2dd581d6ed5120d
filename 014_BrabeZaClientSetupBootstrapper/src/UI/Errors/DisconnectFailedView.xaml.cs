/*
 * Code-behind for the disconnect-failure view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class DisconnectFailedView : UserControl
    {
        public DisconnectFailedView()
        {
            InitializeComponent();
        }
    }
}
