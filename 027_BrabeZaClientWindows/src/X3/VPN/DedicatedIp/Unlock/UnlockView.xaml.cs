/*
 * Code-behind for the unlock dialog, a GenericDialog that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock
{
    public partial class UnlockView : GenericDialog
    {
        public UnlockView()
        {
            InitializeComponent();
        }
    }
}
