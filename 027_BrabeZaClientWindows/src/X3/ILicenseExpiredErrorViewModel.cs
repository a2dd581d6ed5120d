using Caliburn.Micro;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The members of LicenseExpiredErrorViewModel, as its callers use them.
    /// </summary>
    public interface ILicenseExpiredErrorViewModel : IScreen
    {
        IXvStateMachine StateMachine { get; set; }
        void BuyNewSubscription();
        void ContactSupport();
        void SignOut();
    }
}
