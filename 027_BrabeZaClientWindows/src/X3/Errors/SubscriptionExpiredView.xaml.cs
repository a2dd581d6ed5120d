using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiredView.xaml
    /// </summary>
    public partial class SubscriptionExpiredView : UserControl
    {
        /// <summary>
        /// Hosts whichever child screen the view model made active.
        /// </summary>
        public SubscriptionExpiredView()
        {
        }
    }
}
