using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using System;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    /// <summary>
    /// The members of SendBugReportMailViewModel, as its callers use them.
    /// </summary>
    public interface ISendBugReportMailViewModel : IGenericDialogViewModelBase
    {
        string FilePath { get; set; }
        void ShowFolder();
    }
}
