/*
 * Code-behind for the access-code setup view, marked TransientDependency, that just loads its
 * XAML.
 */
using System.Windows.Controls;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.AccessCode
{
    [TransientDependency]
    public partial class AccessCodeView : Grid
    {
        public AccessCodeView()
        {
            InitializeComponent();
        }
    }
}
