/*
 * Code-behind for the advanced protection bump view; its constructor only loads the XAML-defined
 * component tree.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for AdvancedProtectionBumpView.xaml
    /// </summary>
    public partial class AdvancedProtectionBumpView : UserControl
    {
        public AdvancedProtectionBumpView()
        {
            InitializeComponent();
        }
    }
}
