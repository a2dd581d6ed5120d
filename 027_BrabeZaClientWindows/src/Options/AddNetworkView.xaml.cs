/*
 * Code-behind for the add-network window; it only loads the XAML layout.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Options
{
    public partial class AddNetworkView : Window
    {
        public AddNetworkView()
        {
            InitializeComponent();
        }
    }
}
