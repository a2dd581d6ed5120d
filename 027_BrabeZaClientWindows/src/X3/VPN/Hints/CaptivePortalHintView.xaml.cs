using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public partial class CaptivePortalHintView
    {
    }
}
