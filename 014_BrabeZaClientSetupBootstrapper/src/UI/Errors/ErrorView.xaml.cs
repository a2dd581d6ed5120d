/*
 * Code-behind of the error dialog; it only loads its XAML.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class ErrorView : UserControl
    {
        public ErrorView()
        {
            InitializeComponent();
        }
    }
}
