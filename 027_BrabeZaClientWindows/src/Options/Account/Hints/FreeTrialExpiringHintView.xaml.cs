/*
 * Code-behind for the expiring-trial hint control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// Interaction logic for FreeTrialExpiringHintView.xaml
    /// </summary>
    public partial class FreeTrialExpiringHintView : UserControl
    {
        public FreeTrialExpiringHintView()
        {
            InitializeComponent();
        }
    }
}
