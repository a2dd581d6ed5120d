/*
 * Code-behind for the web-link dialog window; it only loads its XAML.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    using System.Windows;

    public partial class AddWebShortcutView : Window
    {
        public AddWebShortcutView()
        {
            InitializeComponent();
        }
    }
}
