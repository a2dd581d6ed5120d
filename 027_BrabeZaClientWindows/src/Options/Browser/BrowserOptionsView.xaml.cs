/*
 * Code-behind that builds the XAML-defined browser options view.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Browser
{
    /// <summary>
    /// Interaction logic for BrowserOptionsView.xaml.
    /// </summary>
    public partial class BrowserOptionsView : UserControl
    {
        public BrowserOptionsView()
        {
            InitializeComponent();
        }
    }
}
