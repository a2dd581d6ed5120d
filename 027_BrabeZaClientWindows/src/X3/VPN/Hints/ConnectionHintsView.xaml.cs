using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Transitions;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public partial class ConnectionHintsView
    {
    }
}
