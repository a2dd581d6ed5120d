/*
 * Declares the dedicated IP setup window's screen: its title, the subscription being set up,
 * whether setup is completed, and a back step.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.AccessCode;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup
{
    /// <summary>
    /// The members of SetupViewModel, as its callers use them.
    /// </summary>
    public interface ISetupViewModel : IScreen, IViewAware
    {
        string WindowTitle { get; }
        string DipSubscriptionId { get; set; }
        bool IsSetupCompleted { get; }
        /// <summary>
        /// By Caliburn.Micro's naming convention, CanGoBack is the guard for GoBack.
        /// </summary>
        bool CanGoBack { get; }
        void GoBack();
    }
}
