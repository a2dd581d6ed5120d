/*
 * View model for the trial-expired screen with two user actions: opening the upgrade page in the
 * default browser, or moving on through the state machine's default transition to enter an
 * activation code.
 */
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3
{
    public class FreeTrialExpiredViewModel : StateWithDefaultTransitionViewModel
    {
        #region Constructors

        public FreeTrialExpiredViewModel(ILicensingService licensing, IUserWebBrowser browser, IApplicationCoreService coreService)
        {
            _browser = browser;
            _licensing = licensing;
            _coreService = coreService;
        }

        #endregion

        #region Public Methods

        public void UpgradeNow()
        {
            // The lambda selects the upgrade address from the URL source that BrowserHelper
            // supplies, and this view model is passed along with it.
            BrowserHelper.OpenUrl(_browser, this, u => u.UpgradeUrlFromTrialExpiredScreen, Browser.Default);
        }

        public void EnterActivationCode()
        {
            // Leaves navigation to the base class's default transition instead of choosing the
            // next screen here.
            ExecuteDefaultTransition();
        }

        #endregion

        #region Private Fields

        private readonly IUserWebBrowser _browser;
        private readonly ILicensingService _licensing;
        private readonly IApplicationCoreService _coreService;
        
        #endregion
    }
}
