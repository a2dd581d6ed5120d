/*
 * Declares the access-code step of dedicated IP setup as a Caliburn.Micro screen: the subscription
 * and location it is given, the code entered twice, and an awaitable Continue guarded by
 * CanContinue, with IsValidating exposed alongside.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Services;
using Location = BrabeZa.Client.Engine.Services.Location;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.AccessCode
{
    /// <summary>
    /// The members of AccessCodeViewModel, as its callers use them.
    /// </summary>
    public interface IAccessCodeViewModel : IScreen
    {
        string DipSubscriptionId { get; set; }
        Location SelectedLocation { get; set; }
        bool CanContinue { get; }
        bool IsValidating { get; }
        /// <summary>
        /// AccessCode and AccessCodeRepeat are both settable, so each entry box can bind to its own
        /// property.
        /// </summary>
        string AccessCode { get; set; }
        string AccessCodeRepeat { get; set; }
        string CurrentStep { get; }
        Task Continue();
    }
}
