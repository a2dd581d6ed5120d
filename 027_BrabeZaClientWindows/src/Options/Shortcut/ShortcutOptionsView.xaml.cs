/*
 * Code-behind for the shortcut options control; it only loads its XAML.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut
{
    using System.Windows.Controls;

    public partial class ShortcutOptionsView : UserControl
    {
        public ShortcutOptionsView()
        {
            InitializeComponent();
        }
    }
}
