using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.ErrorState
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiredError.xaml
    /// </summary>
    public partial class SubscriptionExpiredError : UserControl
    {
        /// <summary>
        /// Shows an error title and message with two buttons, wired by Caliburn.Micro naming.
        /// </summary>
        public SubscriptionExpiredError()
        {
            // ncrunch: no coverage start
            InitializeComponent();
            // ncrunch: no coverage end
        }
    }
}
