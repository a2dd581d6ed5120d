using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiredRegularView.xaml
    /// </summary>
    public partial class SubscriptionExpiredRegularView : UserControl
    {
        /// <summary>
        /// Paired with SubscriptionExpiredRegularViewModel by naming convention in Caliburn.Micro.
        /// </summary>
        public SubscriptionExpiredRegularView()
        {
        }
    }
}
