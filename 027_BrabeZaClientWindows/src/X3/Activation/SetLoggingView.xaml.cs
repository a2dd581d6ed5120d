using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// Interaction logic for SetLoggingView.xaml
    /// </summary>
    public partial class SetLoggingView : UserControl
    {
        /// <summary>
        /// View for the busy overlay declared in SetLoggingView.xaml.
        /// </summary>
        public SetLoggingView()
        {
        }
    }
}
