using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.Languages;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for SubscriptionExpiredErrorView.xaml
    /// </summary>
    public partial class SubscriptionExpiredErrorView : UserControl
    {
    }
}
