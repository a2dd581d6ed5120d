/*
 * Code-behind for the reboot-required view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class RebootRequiredView : UserControl
    {
        public RebootRequiredView()
        {
            InitializeComponent();
        }
    }
}
