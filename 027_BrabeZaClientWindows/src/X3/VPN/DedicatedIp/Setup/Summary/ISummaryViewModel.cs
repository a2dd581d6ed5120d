using System.Windows;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary
{
    /// <summary>
    /// The members of SummaryViewModel that its callers use through the container.
    /// </summary>
    public interface ISummaryViewModel : IScreen
    {
        string AccessCode { get; set; }
        void Continue();
        void CopyAccessCode();
    }
}
