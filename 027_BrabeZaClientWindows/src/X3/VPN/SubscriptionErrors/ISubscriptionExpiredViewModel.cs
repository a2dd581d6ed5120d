/*
 * Declares the expired-subscription screen: the expiry text to show, plus Renew and Cancel
 * actions.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
    /// <summary>
    /// The members of SubscriptionExpiredViewModel, as its callers use them.
    /// </summary>
    public interface ISubscriptionExpiredViewModel : IScreen
    {
        /// <summary>
        /// Held as a string, so whatever sets it supplies the text exactly as it is shown.
        /// </summary>
        string ExpiredOn { get; set; }
        void Renew();
        void Cancel();
    }
}
