using System.Windows;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary
{
    /// <summary>
    /// The members of SummaryViewModel, as its callers use them.
    /// </summary>
    public interface ISummaryViewModel : IScreen
    {
        string AccessCode { get; set; }
        void Continue();
        void CopyAccessCode();
    }
}
