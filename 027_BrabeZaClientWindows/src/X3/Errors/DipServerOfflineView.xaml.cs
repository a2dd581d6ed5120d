using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for DipServerOfflineView.xaml
    /// </summary>
    public partial class DipServerOfflineView : UserControl
    {
        /// <summary>
        /// Paired with DipServerOfflineView by naming convention; its buttons bind to Ok and
        /// ContactSupport.
        /// </summary>
        public DipServerOfflineView()
        {
        }
    }
}
