/*
 * Code-behind that builds the XAML-defined network options view.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Network
{
    /// <summary>
    /// Interaction logic for NetworkOptionsView.xaml.
    /// </summary>
    public partial class NetworkOptionsView : UserControl
    {
        public NetworkOptionsView()
        {
            InitializeComponent();
        }
    }
}
