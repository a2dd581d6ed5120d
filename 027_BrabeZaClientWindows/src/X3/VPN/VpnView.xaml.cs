/*
 * Code-behind for the VPN view. Its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.X3.Activation.Shared;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN
{
  /// <summary>
  /// Interaction logic for VpnView.xaml
  /// </summary>
  public partial class VpnView : UserControl
  {
    public VpnView()
    {
      InitializeComponent();
    }
  }
}
