using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiredRegularView.xaml
    /// </summary>
    public partial class FreeTrialExpiredRegularView : UserControl
    {
        /// <summary>
        /// Paired with FreeTrialExpiredRegularViewModel by naming convention.
        /// </summary>
        public FreeTrialExpiredRegularView()
        {
        }
    }
}
