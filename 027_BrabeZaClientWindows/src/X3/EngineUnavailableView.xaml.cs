/*
 * Code-behind for the engine-unavailable control, which only loads its XAML content in the
 * constructor.
 */
using System.Windows.Controls; 

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for EngineUnavailableView.xaml
    /// </summary>
    public partial class EngineUnavailableView : UserControl
    {
        public EngineUnavailableView()
        {
            InitializeComponent();
        }
    }
}
