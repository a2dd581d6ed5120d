using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    ///     Interaction logic for AddShortcutView.xaml
    /// </summary>
    public partial class AddShortcutView : UserControl
    {
        public AddShortcutView()
        {
            // Loads the XAML content defined in AddShortcutView.xaml.
            InitializeComponent();
        }
    }
}
