/*
 * Code-behind whose constructor only calls InitializeComponent to load the expired-subscription
 * hint markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public partial class SubscriptionExpiredHintView : UserControl
    {
        public SubscriptionExpiredHintView()
        {
            InitializeComponent();
        }
    }
}
