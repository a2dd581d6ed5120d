using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  /// <summary>
  /// Interaction logic for SubscriptionErrorView.xaml
  /// </summary>
  public partial class SubscriptionErrorView : UserControl
  {
    /// <summary>
    /// Code-behind only wires up the XAML.
    /// </summary>
    public SubscriptionErrorView()
    {
      InitializeComponent();
    }
  }
}
