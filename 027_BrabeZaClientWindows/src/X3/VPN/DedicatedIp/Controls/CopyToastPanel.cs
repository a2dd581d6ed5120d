using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    /// <summary>
    /// The panel of the DIP set-up summary that holds the "copied" toast shown after
    /// SummaryViewModel.CopyAccessCode.
    /// </summary>
    public class CopyToastPanel : ContentControl
    {
    }
}
