/*
 * Code-behind for the unsupported-OS-build view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class OsBuildNotSupportedView : UserControl
    {
        public OsBuildNotSupportedView()
        {
            InitializeComponent();
        }
    }
}
