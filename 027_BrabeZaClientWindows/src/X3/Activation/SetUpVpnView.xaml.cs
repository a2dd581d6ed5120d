/*
 * Code-behind that only loads the VPN setup view's markup.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public partial class SetUpVpnView : UserControl
    {
        public SetUpVpnView()
        {
            InitializeComponent();
        }
    }
}
