using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Shared
{
    /// <summary>
    /// Interaction logic for LoadingBusyOverlay.xaml
    /// </summary>
    public partial class LoadingBusyOverlay : UserControl
    {
        /// <summary>
        /// Code-behind only; the overlay's look is defined in the XAML.
        /// </summary>
        public LoadingBusyOverlay()
        {
            InitializeComponent();
        }
    }
}
