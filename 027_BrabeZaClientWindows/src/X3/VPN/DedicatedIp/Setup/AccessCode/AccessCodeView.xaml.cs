using System.Windows.Controls;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Performance;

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
