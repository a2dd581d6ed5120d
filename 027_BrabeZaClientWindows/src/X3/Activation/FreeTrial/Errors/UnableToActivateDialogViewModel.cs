/*
 * View model for the unable-to-activate dialog. Besides the shared reason handling, it keeps a web
 * browser service so that its cancel action can open a page.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Windows.Managers.Urls;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class UnableToActivateDialogViewModel : FreeTrialErrorDialogViewModelBase, IUnableToActivateDialogViewModel
    {
        private readonly IUserWebBrowser _browser;

        public UnableToActivateDialogViewModel(IPreferencesService prefs, IUserWebBrowser browser, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs, buildConfigurationHelper)
        {
            _browser = browser;
        }

        public override void Cancel()
        {
            // Each cancel first opens the free-trial contact URL and then runs the base cancel
            // handling.
            _browser.OpenUrl(x => x.FreeTrialContactUs);
            base.Cancel();
        }
    }
}
