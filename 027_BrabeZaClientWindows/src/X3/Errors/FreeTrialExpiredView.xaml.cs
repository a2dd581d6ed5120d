using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiredView.xaml
    /// </summary>
    public partial class FreeTrialExpiredView : UserControl
    {
        /// <summary>
        /// Hosts the active child screen through the ActiveItem content control.
        /// </summary>
        public FreeTrialExpiredView()
        {
        }
    }
}
