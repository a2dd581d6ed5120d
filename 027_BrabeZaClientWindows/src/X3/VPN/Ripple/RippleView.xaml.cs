using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Ripple
{
    /// <summary>
    /// Interaction logic for RippleView.xaml
    /// </summary>
    public partial class RippleView : UserControl
    {
        /// <summary>
        /// Builds the named circles declared in the markup; the ripple has no logic of its own.
        /// </summary>
        public RippleView()
        {
            this.InitializeComponent();
        }
    }
}
