/*
 * Code-behind for the Lightway setup view; its constructor only loads the XAML layout, and
 * coverage tools skip it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    /// <summary>
    /// Interaction logic for SetUpLightwayView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SetUpLightwayView : UserControl
    {
        public SetUpLightwayView()
        {
            InitializeComponent();
        }
    }
}
