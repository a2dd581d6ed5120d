/*
 * Code-behind for the still-activating hint; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public partial class StillActivatingHintView : UserControl
    {
        public StillActivatingHintView()
        {
            InitializeComponent();
        }
    }
}
