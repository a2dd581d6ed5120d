using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Shared
{
    /// <summary>
    /// Interaction logic for UnsecuredNetwork.xaml
    /// </summary>
    public partial class UnsecuredNetwork : UserControl
    {
        /// <summary>
        /// Code-behind only; the notice's content is in the XAML.
        /// </summary>
        public UnsecuredNetwork()
        {
            InitializeComponent();
        }
    }
}
