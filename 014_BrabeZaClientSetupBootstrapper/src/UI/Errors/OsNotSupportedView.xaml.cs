/*
 * WPF code-behind for the dialog view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public partial class OsNotSupportedView : UserControl
    {
        public OsNotSupportedView() : base()
        {
            InitializeComponent();
        }
    }
}
