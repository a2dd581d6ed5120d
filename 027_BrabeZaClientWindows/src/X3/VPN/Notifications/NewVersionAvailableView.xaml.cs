/*
 * Code-behind for the new-version notification control; its constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// Interaction logic for NewVersionAvailableView.xaml
    /// </summary>
    public partial class NewVersionAvailableView : UserControl
    {
        public NewVersionAvailableView()
        {
            InitializeComponent();
        }
    }
}
