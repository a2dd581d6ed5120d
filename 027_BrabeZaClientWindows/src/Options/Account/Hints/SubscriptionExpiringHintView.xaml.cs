/*
 * Code-behind for the expiring-subscription hint control; its constructor only loads the markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiringHintView.xaml
    /// </summary>
    public partial class SubscriptionExpiringHintView : UserControl
    {
        public SubscriptionExpiringHintView()
        {
            InitializeComponent();
        }
    }
}
