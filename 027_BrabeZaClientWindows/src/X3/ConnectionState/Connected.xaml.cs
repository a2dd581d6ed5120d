using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.ConnectionState 
{
    /// <summary>
    /// Interaction logic for Connected.xaml
    /// </summary>
    public partial class Connected : UserControl
    {
        /// <summary>
        /// View for the connected state, with a single default button whose text is named
        /// DefaultButtonText.
        /// </summary>
        public Connected()
        {
            // ncrunch: no coverage start
            InitializeComponent();
            // ncrunch: no coverage end
        }
    }
}
