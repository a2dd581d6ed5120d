using System.Windows;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for AboutBrabeZaView.xaml
    /// </summary>
    public partial class AboutBrabeZaView : Window
    {
        public AboutBrabeZaView()
        {
            // Loads the XAML layout; the view model supplies all content.
            InitializeComponent();
        }
    }
}
