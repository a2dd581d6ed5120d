/*
 * Declares the bug-report screen's callable surface: two settable flags and an awaitable
 * ReportBug. Both flags have public setters, so any holder of the interface can change them, not
 * only the screen itself.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.UIEvents;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Logging;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Processes;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    /// <summary>
    /// The members of BugReportViewModel, as its callers use them.
    /// </summary>
    public interface IBugReportViewModel : IScreen
    {
        bool RequestedShowingSetLogging { get; set; }
        bool IsCollectingLogInProgress { get; set; }
        /// <summary>
        /// Returns a Task; callers await it to learn when reporting completes or to see its
        /// exceptions.
        /// </summary>
        Task ReportBug();
    }
}
