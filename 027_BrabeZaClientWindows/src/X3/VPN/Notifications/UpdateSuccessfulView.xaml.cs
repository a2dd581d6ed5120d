/*
 * Code-behind for the update-success notice; it only loads the XAML.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class UpdateSuccessfulView : UserControl
    {
        public UpdateSuccessfulView()
        {
            InitializeComponent();
        }
    }
}
