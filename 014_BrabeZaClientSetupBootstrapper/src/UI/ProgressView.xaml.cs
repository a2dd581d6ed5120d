/*
 * Code-behind that only loads the view's markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
