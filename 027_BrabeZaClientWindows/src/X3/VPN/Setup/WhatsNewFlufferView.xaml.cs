/*
 * Code-behind for the what's-new view; its constructor only loads the XAML layout, and coverage
 * tools skip it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    /// <summary>
    /// Interaction logic for WhatsNewFlufferView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class WhatsNewFlufferView : UserControl 
    {
        public WhatsNewFlufferView()
        {
            InitializeComponent();
        }
    }
}
