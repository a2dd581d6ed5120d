/*
 * Declares the dedicated-IP window's view model, an IScreen that is also IViewAware. It exposes
 * the loaded DedicatedIpInfo with Loaded, IsUnavailable and HasDedicatedIp flags, and
 * parameterless actions for copying, unlocking, set-up, errors, subscription management and
 * closing.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock;
using BrabeZa.Common.Shared.Threading;
using System.Threading.Tasks;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Platform.Browsers;
using System.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using System;
using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    /// <summary>
    /// The members of DedicatedIpViewModel, as its callers use them.
    /// </summary>
    public interface IDedicatedIpViewModel : IScreen, IViewAware
    {
        DedicatedIpInfo Info { get; }
        bool Loaded { get; }
        bool IsUnavailable { get; }
        string WindowTitle { get; }
        void CopySubscription();
        void CopyAccessCode();
        void Unlock();
        /// <summary>
        /// The only settable member, so a holder of the interface can switch it directly; all other
        /// state is read-only here.
        /// </summary>
        bool HasDedicatedIp { get; set; }
        void Close();
        void LearnMore();
        void Setup();
        void ViewError();
        void ManageSubscription();
    }
}
