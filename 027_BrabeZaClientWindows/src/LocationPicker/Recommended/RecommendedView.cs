/*
 * Code-behind for the recommended-locations view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.LocationPicker.Recommended
{
    /// <summary>
    /// Interaction logic for RecommendedView.xaml
    /// </summary>
    public partial class RecommendedView : UserControl
    {
        public RecommendedView()
        {
            InitializeComponent();
        }
    }
}
