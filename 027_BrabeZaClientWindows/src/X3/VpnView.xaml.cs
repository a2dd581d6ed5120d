using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Platform;
using Screen = Caliburn.Micro.Screen;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for VpnView.xaml
    /// </summary>
    public partial class VpnView : UserControl
    {
    }
}
