using System;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.VPN.BugReport;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    /// <summary>
    /// The members of BugReportHintViewModel, as its callers use them.
    /// </summary>
    public interface IBugReportHintViewModel : IScreen
    {
        bool CancelAnimation { get; set; }
        bool IsEnabled { get; set; }
        void Show();
        void Hide();
    }
}
