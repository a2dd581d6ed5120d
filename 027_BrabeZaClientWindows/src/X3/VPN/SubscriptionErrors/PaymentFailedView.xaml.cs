using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  /// <summary>
  /// Interaction logic for PaymentFailedView.xaml
  /// </summary>
  public partial class PaymentFailedView : UserControl
  {
    /// <summary>
    /// Code-behind only wires up the XAML.
    /// </summary>
    public PaymentFailedView()
    {
      InitializeComponent();
    }
  }
}
