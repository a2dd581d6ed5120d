using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
    /// <summary>
    /// The members of PaymentFailedViewModel, as its callers use them.
    /// </summary>
    public interface IPaymentFailedViewModel : IScreen
    {
        IapType IapType { get; set; }
        void UpdatePaymentDetails();
        void Cancel();
    }
}
