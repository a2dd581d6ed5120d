/*
 * Code-behind of the downgrade dialog; it only loads its XAML.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class DowngradeView : UserControl
    {
        public DowngradeView()
        {
            InitializeComponent();
        }
    }
}
