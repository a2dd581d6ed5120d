/*
 * Code-behind for the already-running error view; it only loads the view's XAML content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class AlreadyRunningView : UserControl
    {
        public AlreadyRunningView()
        {
            InitializeComponent();
        }
    }
}
