using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  /// <summary>
  /// Interaction logic for SubscriptionExpiredView.xaml
  /// </summary>
  public partial class SubscriptionExpiredView : UserControl
  {
    /// <summary>
    /// Code-behind only wires up the XAML.
    /// </summary>
    public SubscriptionExpiredView()
    {
      InitializeComponent();
    }
  }
}
