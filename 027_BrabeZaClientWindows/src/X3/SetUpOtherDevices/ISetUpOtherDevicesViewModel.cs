/*
 * Declares the set-up-other-devices screen as an IScreen that is also IViewAware, so callers can
 * reach its view. It also has a window title, a busy flag and an awaitable SendEmailAsync.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.X3.SetUpOtherDevices
{
    /// <summary>
    /// The members of SetUpOtherDevicesViewModel, as its callers use them.
    /// </summary>
    public interface ISetUpOtherDevicesViewModel : IScreen, IViewAware
    {
        string WindowTitle { get; }
        /// <summary>
        /// Has a public setter, so any holder of the interface can change it.
        /// </summary>
        bool IsBusy { get; set; }
        Task SendEmailAsync();
    }
}
