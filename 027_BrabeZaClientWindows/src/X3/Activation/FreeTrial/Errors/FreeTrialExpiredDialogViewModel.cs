/*
 * View model for the free-trial expired dialog. It adds nothing to the shared error-dialog base
 * and only passes the preferences and build configuration services on.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public class FreeTrialExpiredDialogViewModel : FreeTrialErrorDialogViewModelBase, IFreeTrialExpiredDialogViewModel
    {
        public FreeTrialExpiredDialogViewModel(IPreferencesService prefs, IBuildConfigurationHelper buildConfigurationHelper) : base(prefs, buildConfigurationHelper)
        {
        }
    }
}
