using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock 
{ 
    /// <summary>
    /// Interaction logic for ForgotView.xaml
    /// </summary>
    public partial class ForgotView : GenericDialog
    {
        /// <summary>
        /// Shell for the forgotten access code dialog.
        /// </summary>
        public ForgotView()
        {
            InitializeComponent();
        }
    }
}
